/*
 * Shows the weapon-change tutorial dialog, pausing time and turning off back handling while it is
 * open. OnShow fills the bound page name, title and three messages from the message service. In
 * the second and third messages, {attack1} and {attack2} are replaced by gamepad sprite tags, PS4
 * tags or the player's two weapon-attack keys. It then loads the ChangeWeapon image from the EN or
 * JP folder. Confirm or back hides the dialog, and OnHideComplete removes the handler, re-enables
 * back and resumes time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ObreBex;

public class UITutorialChangeWeapon : UIManDialog
{    
    #region views
    public Footer footer;
    public Image tutImage;
    /// <summary>
    /// Resources folder prefix; OnShow picks EN or JP before LoadImage reads it.
    /// </summary>
    private string imagePath = "TutorialImages/EN/"; 
    
    public static readonly string TXT_TUT_CHANGE_WEAPON_MESSAGE1 = "TXT_TUT_CHANGE_WEAPON_MESSAGE1";
    public static readonly string TXT_TUT_CHANGE_WEAPON_MESSAGE2 = "TXT_TUT_CHANGE_WEAPON_MESSAGE2";
    public static readonly string TXT_TUT_CHANGE_WEAPON_MESSAGE3 = "TXT_TUT_CHANGE_WEAPON_MESSAGE3";
    
    /// <summary>
    /// Placeholder i is replaced by element i of the matching array, so all four arrays must keep
    /// the same length and order.
    /// </summary>
    private string[] arrKeyText = { "{attack1}", "{attack2}" };
    
    private string[] arrKeyGamePadSprite = { "<sprite=8>", "<sprite=11>" };
    
    /// <summary>
    /// PS4 pads get different tags from other gamepads for both attacks.
    /// </summary>
    private string[] arrKeyGamePadPs4Sprite = { "<sprite=15>", "<sprite=17>"};
    
    /// <summary>
    /// Built once when the component is created, from the bindings at that moment; the first entry
    /// ends with a space and the second does not.
    /// </summary>
    private string[] arrKeyKeyboardSprite = { "<color=red>" + GM.Controller.CurrentKeysSetting.WP1Attack + "</color> "
                                                , "<color=red>" +GM.Controller.CurrentKeysSetting.WP2Attack +"</color>"};
    #endregion
    #region variables

    
    private string _pageName = string.Empty;
    private string _title = string.Empty;
    private string _message1 = string.Empty;
    private string _message2 = string.Empty;
    private string _message3 = string.Empty;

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
        Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_CHANGE_WEAPON");
        // Message1 is shown as stored; only Messages 2 and 3 go through placeholder replacement.
        Message1 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_CHANGE_WEAPON_MESSAGE1);
        Message2 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_CHANGE_WEAPON_MESSAGE2);
        Message2 = ConvertTextToSprite(Message2);
        Message3 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_CHANGE_WEAPON_MESSAGE3);
        Message3 = ConvertTextToSprite(Message3);
        
        // Any language other than EN uses the JP images.
        if (GM.GameConfig.Language == GameLanguge.EN)
        {
            imagePath = "TutorialImages/EN/";
        }
        else
        {
            imagePath = "TutorialImages/JP/";
        }
        
        LoadImage();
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
        // Removes the OnBack handler added in OnShow so repeated shows don't stack it.
        uiMan.OnBack -= OnBack;
        GM.UI.AllowBack = true;
        GM.TimeManager.Resume();
    }

    void OnBack()
    {
        HideMe();
    }

    void Update()
    {
        // Confirm only closes the dialog while State is SHOW.
        if (GM.Controller.UIActions.Confirm.WasPressed && (State == UIState.SHOW))
        {
            HideMe();
        }
    }

    void LoadImage()
    {
        // The enum name is the asset name, for example TutorialImages/EN/ChangeWeapon.
        tutImage.sprite = Resources.Load<Sprite>(imagePath + TutorialType.ChangeWeapon.ToString());
    }

    /// <summary>
    /// Replacements run in array order for the controller active now; a message with neither
    /// placeholder comes back unchanged.
    /// </summary>
    private string ConvertTextToSprite(string s)
    {
        if (GM.Controller.CurrentController == ControllerType.GAMEPAD)
        {
            if (!GM.Controller.IsPS4Connect)
            {
                for (var index = 0; index < arrKeyText.Length; index++)
                {
                    s = s.Replace(arrKeyText[index], arrKeyGamePadSprite[index]);
                }
            }
            else
            {
                for (var index = 0; index < arrKeyText.Length; index++)
                {
                    s = s.Replace(arrKeyText[index], arrKeyGamePadPs4Sprite[index]);
                }
            }
        }
        else
        {
            for (var index = 0; index < arrKeyText.Length; index++)
            {
                s = s.Replace(arrKeyText[index], arrKeyKeyboardSprite[index]);
            }
        }
        return s;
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

    [UIManProperty]
    public string Message1
    {
        get
        {
            return _message1;
        }
        set
        {
            _message1 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Message2
    {
        get
        {
            return _message2;
        }
        set
        {
            _message2 = value;
            OnPropertyChanged();
        }
    }
    
    [UIManProperty]
    public string Message3
    {
        get
        {
            return _message3;
        }
        set
        {
            _message3 = value;
            OnPropertyChanged();
        }
    }
}
