/*
 * Banner dialog that looks up a common message by the id in args[0], binds its JP and EN texts,
 * plays the ShowRegionName animation and hides itself after six seconds through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class UIDialogRegionName : UIManDialog
{
    public Animator regionName;

    private string _nameJP = string.Empty;
    [UIManProperty]
    public string NameJP
    {
        get
        {
            return _nameJP;
        }
        set
        {
            _nameJP = value;
            OnPropertyChanged();
        }
    }

    private string _nameEN = string.Empty;
    [UIManProperty]
    public string NameEN
    {
        get
        {
            return _nameEN;
        }
        set
        {
            _nameEN = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // args[0] is required and used in string form; both language texts are bound regardless of
        // the configured language.
        MasterCommonMessage message = GM.Service<MessageService>().GetCommonMessageById(args[0].ToString());
        NameJP = message.JP;
        NameEN = message.EN;

        regionName.Play("ShowRegionName");
        StartCoroutine(DelayHide());
    }

    IEnumerator DelayHide()
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 stalls the hide.
        yield return new WaitForSeconds(6f);
        this.HideMe();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }
}
