/*
 * Shows a one-image tutorial named by the first show argument, such as Gimmick, Teleport or
 * BadStatus. That name is both the sprite file under the EN or JP folder and the key LoadTutTitle
 * uses to pick the title. Confirm closes the dialog, except that StoreBlackSmithInn is followed by
 * a StoreInkTattoo page first. Time is paused and back disabled while it is shown, and both are
 * restored in OnHideComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ObreBex;

public class UITutorialBasic : UIManDialog
{    
    #region views
    public Footer footer;
    public Image tutImage;
    /// <summary>
    /// Name of the content on screen; Update compares it to choose between advancing and closing.
    /// </summary>
    private string tutType;
    private string imagePath = "TutorialImages/EN/"; 


    #endregion
    #region variables

    
    private string _pageName = string.Empty;
    private string _title = string.Empty;

    #endregion

    #region Behaviors

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        GM.TimeManager.Pause();
        GM.UI.AllowBack = false;
        UIManager uiMan = GM.UI;
        uiMan.OnBack += OnBack;

        SetFooter(FooterButtons.CIRCLE, FooterButtons.XXX);

        footer.UpdateButtonFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.UpdateButtonFooterText(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        
        PageName = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TUTORIAL");
        
        // Any language other than EN uses the JP images.
        if (GM.GameConfig.Language == GameLanguge.EN)
        {
            imagePath = "TutorialImages/EN/";
        }
        else
        {
            imagePath = "TutorialImages/JP/";
        }
        
        // With a null argument no title or image is loaded.
        if (args[0] != null)
        {
            tutType = args[0].ToString();
            LoadContent(tutType);
        }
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
        
        UIManager uiMan = GM.UI;
        uiMan.OnBack -= OnBack;
        // Undoes the pause, the back block and the OnBack subscription made in OnShow.
        GM.UI.AllowBack = true;
        GM.TimeManager.Resume();
    }

    void OnBack()
    {
        HideMe();
    }

    void Update()
    {
        if (GM.Controller.UIActions.Confirm.WasPressed && (State == UIState.SHOW))
        {
            // Opened with StoreBlackSmithInn, the first confirm loads StoreInkTattoo; that name no
            // longer matches, so the next confirm hides.
            if (tutType != TutorialType.StoreBlackSmithInn.ToString())
            {
                HideMe();  
            }
            else
            {
                tutType = TutorialType.StoreInkTattoo.ToString();
                LoadContent(tutType);
            }
        }
    }

    void LoadContent(string imageName)
    {
        LoadTutTitle(imageName);
        tutImage.sprite = Resources.Load<Sprite>(imagePath + imageName);
        // Resizes the Image to the loaded sprite's own pixel size.
        tutImage.SetNativeSize();
    }

    void LoadTutTitle(string tutType)
    {
        // Both store pages share one title; an unlisted name leaves Title as it was.
        switch (tutType)
        {
            case "Gimmick":
                Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_GIMMICK");
                break;
            case "Teleport":
                Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_TELEPORT");
                break;
            case "StoreBlackSmithInn":
                Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_STORE");
                break;
            case "StoreInkTattoo":
                Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_STORE");
                break;
            case "BadStatus":
                Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_BAD_STATUS");
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Wraps the given buttons in a list for the footer, in the order passed.
    /// </summary>
    public void SetFooter(params FooterButtons[] lst)
    {
        List<FooterButtons> temp = new List<FooterButtons>();
        foreach (var s in lst)
        {
            temp.Add(s);
        }

        footer.ShowFooter(temp);
    }

    /// <summary>
    /// Each bindable setter raises OnPropertyChanged so the bound view refreshes.
    /// </summary>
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

    [UIManProperty]
    public string Title
    {
        get
        {
            return _title;
        }
        set
        {
            _title = value;
            OnPropertyChanged();
        }
    }
}
