/*
 * Blacksmith tutorial dialog. On show it pauses time, sets confirm and back footer buttons and a
 * localized title, and blocks normal back navigation in favour of closing itself. It then points
 * its image and four texts at fixed localization ids. A confirm press while shown closes it, and
 * after the hide transition the handlers, back navigation and pause are restored and
 * OnTutorialHide is raised.
 */
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class UITutorialWeapon : UIManDialog
{
    public ImageLoadMultiLanguage imageTut;
    public UIFontPrefabPro textTut1;
    public UIFontPrefabPro textTut2;
    public UIFontPrefabPro textTut3;
    public UIFontPrefabPro textTut4;

     public Footer footer;

     string _pageName = string.Empty;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        GM.TimeManager.Pause();

        SetFooter(FooterButtons.CIRCLE, FooterButtons.XXX);

        footer.UpdateButtonFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.UpdateButtonFooterText(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);


        PageName = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TUTORIAL");

        // Disabled until OnHideComplete; meanwhile the subscribed OnBack closes the dialog.
        GM.UI.AllowBack = false;

        
        GM.UI.OnBack += OnBack;

        LoadWeaponTut();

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
        // Runs after the hide transition, so time stays paused until the dialog has fully closed.
        base.OnHideComplete();
        GM.UI.OnBack -= OnBack;
        GM.UI.AllowBack = true;
        GM.TimeManager.Resume();
        if(GM.Tutorial.OnTutorialHide != null)
            GM.Tutorial.OnTutorialHide();       
    }

    private void Update () {
        if(GM.Controller.UIActions.Confirm.WasPressed && State == UIState.SHOW){
            HideMe();
        }
    }


    void LoadWeaponTut(){
        // The image component reloads its sprite only when OnChangeLanguage fires, so setting the
        // id alone changes nothing on screen.
        imageTut.idLocalize = "IMG_TUT_BLACK_SMITH";

        textTut1.idLocalize = "TXT_TUT_MESSAGE_LEVEL_ENHANCE";
        textTut2.idLocalize = "TXT_TUT_MESSAGE_CURENT_SWORD";
        textTut3.idLocalize = "TXT_TUT_MESSAGE_AFFTER_ENHANCE";
        textTut4.idLocalize = "TXT_TUT_MESSAGE_REQUIRE_MATERIAL";

        


        // Raising the language-change event directly makes its subscribers, such as
        // ImageLoadMultiLanguage, reload using the ids just set.
        GM.GameConfig.OnChangeLanguage();
    }

        public void OnBack()
    {
        HideMe();       
    }  
    
      public void SetFooter(params FooterButtons[] lst)
    {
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
