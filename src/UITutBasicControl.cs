/*
 * Shows the basic-controls tutorial dialog, pausing time and turning off back handling while it is
 * open. OnShow fills the bound page name, title and two messages from the message service,
 * swapping {Move} and {Esc} placeholders for gamepad sprite tags or the player's keyboard keys. It
 * then loads an EN or JP tutorial image. A confirm press in Update or a back press hides it, and
 * OnHideComplete removes the OnBack handler, re-enables back and resumes time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ObreBex;

public class UITutBasicControl : UIManDialog
{    
    #region views
    public Footer footer;
    public Image tutImage;
    /// <summary>
    /// Resources folder prefix; OnShow picks EN or JP before LoadImage reads it.
    /// </summary>
    private string imagePath = "TutorialImages/EN/"; 
    
    public static readonly string TXT_TUT_BASIC_CONTROL_MESSAGE1 = "TXT_TUT_BASIC_CONTROL_MESSAGE1";
    public static readonly string TXT_TUT_BASIC_CONTROL_MESSAGE2 = "TXT_TUT_BASIC_CONTROL_MESSAGE2";
    
    /// <summary>
    /// Placeholder i is replaced by element i of the array matching the controller, so all four
    /// arrays must keep the same length and order.
    /// </summary>
    private string[] arrKeyText = { "{Move}", "{Esc}" };
    
    private string[] arrKeyGamePadSprite = { "<sprite=21>", "<sprite=12>" };
    
    /// <summary>
    /// Holds the same tags as the generic gamepad array.
    /// </summary>
    private string[] arrKeyGamePadPs4Sprite = { "<sprite=21>", "<sprite=12>"};
    
    /// <summary>
    /// Built once when the component is created, from the bindings at that moment: Up W, Left A,
    /// Right D, Down S give " &lt;color=red&gt;W A D S&lt;/color&gt; " for {Move}.
    /// </summary>
    private string[] arrKeyKeyboardSprite = { " <color=red>" + GM.Controller.CurrentKeysSetting.Up 
                                                + " " + GM.Controller.CurrentKeysSetting.Left 
                                                + " " + GM.Controller.CurrentKeysSetting.Right 
                                                + " " + GM.Controller.CurrentKeysSetting.Down + "</color> " 
                                                , " <color=red>ESC</color> "};
    #endregion
    #region variables

    
    private string _pageName = string.Empty;
    private string _title = string.Empty;
    private string _message1 = string.Empty;
    private string _message2 = string.Empty;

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
        Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_BASIC_CONTROL");
        Message1 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_BASIC_CONTROL_MESSAGE1);
        // Replacement runs once per show, using the controller type at that moment.
        Message1 = ConvertTextToSprite(Message1);
        Message2 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_BASIC_CONTROL_MESSAGE2);
        Message2 = ConvertTextToSprite(Message2);
        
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
        // The enum name is the asset name, for example TutorialImages/JP/BasicControl.
        tutImage.sprite = Resources.Load<Sprite>(imagePath + TutorialType.BasicControl.ToString());
    }

    /// <summary>
    /// Gamepads use sprite tags, PS4 pads their own set and any other controller the keyboard
    /// strings; text without placeholders is returned unchanged.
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
}
