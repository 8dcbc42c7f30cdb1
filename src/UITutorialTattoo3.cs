/*
 * Tutorial dialog that, while shown, pauses game time and blocks normal back navigation, routing
 * the back event to closing itself. It also shows confirm and back footer buttons and a localized
 * title. A confirm press while fully shown closes it as well. Once the hide transition completes,
 * the handlers and pause are undone and the tutorial manager's OnTutorialHide callback is raised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObreBex;

public class UITutorialTattoo3 : UIManDialog
{
    public CanvasGroup slide1;

    
    int currentPage = 0; 

    public Footer footer;

    string _pageName = string.Empty;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        GM.UI.OnBack += OnBack;
        // Disabled until OnHideComplete; meanwhile the subscribed OnBack closes the dialog.
        GM.UI.AllowBack = false;
        GM.TimeManager.Pause();

        SetFooter(FooterButtons.CIRCLE, FooterButtons.XXX);

        footer.UpdateButtonFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.UpdateButtonFooterText(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);


        
        PageName = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TUTORIAL");


        currentPage = 0;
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
        // Cleanup waits for the hide transition to finish, so time stays paused while the dialog
        // animates out.
        base.OnHideComplete();
        GM.UI.OnBack -= OnBack;
        GM.TimeManager.Resume();
        GM.UI.AllowBack = true;
        if(GM.Tutorial.OnTutorialHide != null)
            GM.Tutorial.OnTutorialHide();
        
    }


    private void Update () {
        // Closing only from the SHOW state ignores confirm presses while the dialog is still
        // opening or already hiding.
        if(GM.Controller.UIActions.Confirm.WasPressed && State == UIState.SHOW){
            HideMe();
        }
    }

    public void OnBack()
    {
        HideMe();       
    }       

    
    public void SetFooter(params FooterButtons[] lst)
    {
        // The params array is copied into a list because ShowFooter takes a list.
        List<FooterButtons> list = new List<FooterButtons>();
        foreach(FooterButtons item in lst)
        {
            list.Add(item);
        }
        footer.ShowFooter(list);
    }

    [UIManProperty]
    public string PageName
    {
        get
        {
            return _pageName;
        }
        set
        {
            _pageName = value;

            OnPropertyChanged();

        }
    }

}
