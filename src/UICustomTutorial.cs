/*
 * Combat tutorial dialog that pauses time and fills its bound text from localized common messages.
 * OnShow pauses, blocks the generic back action while routing the back event to HideMe, sets up a
 * confirm/back footer and loads the text; OnHideComplete undoes the subscription, back lock and
 * pause in reverse order. Attack and dash messages pass through ConvertTextToSprite, which swaps
 * the {attack1}, {attack2} and {dash} placeholders for gamepad sprite tags or coloured keyboard
 * key names depending on the current controller. Confirm pressed while shown also closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class UICustomTutorial : UIManDialog {

    /// <summary>
    /// Message ids looked up through GetCommonMessageValueById; each constant's value equals its
    /// name.
    /// </summary>
    public static readonly string TXT_TUT_TITLE_COMBAT = "TXT_TUT_TITLE_COMBAT";
    public static readonly string TXT_TUT_NAME_ATTACK = "TXT_TUT_NAME_ATTACK";
    public static readonly string TXT_TUT_NAME_DASH = "TXT_TUT_NAME_DASH";
    public static readonly string TXT_TUT_NAME_POWERATTACK = "TXT_TUT_NAME_POWERATTACK";
    public static readonly string TXT_TUT_MESSAGE_ATTACK = "TXT_TUT_MESSAGE_ATTACK";
    public static readonly string TXT_TUT_MESSAGE_DASH = "TXT_TUT_MESSAGE_DASH";
    public static readonly string TXT_TUT_MESSAGE_POWER_ATTACK = "TXT_TUT_MESSAGE_POWER_ATTACK";

    /// <summary>
    /// Footer that SetFooter and the OnShow label updates act on; it must be assigned before the
    /// dialog is shown.
    /// </summary>
    public Footer footer;

    private string _title = string.Empty;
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

    private string _pageName = string.Empty;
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

    private string _mainImage = string.Empty;
    [UIManProperty]
    public string MainImage
    {
        get
        {
            return _mainImage;
        }
        set
        {
            _mainImage = value;
            OnPropertyChanged();
        }
    }

    private string _tutName1 = string.Empty;
    [UIManProperty]
    public string TutName1
    {
        get
        {
            return _tutName1;
        }
        set
        {
            _tutName1 = value;
            OnPropertyChanged();
        }
    }

    private string _message1 = string.Empty;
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

    private string _message2 = string.Empty;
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

    private string _message3 = string.Empty;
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

    private string _message4 = string.Empty;
    [UIManProperty]
    public string Message4
    {
        get
        {
            return _message4;
        }
        set
        {
            _message4 = value;
            OnPropertyChanged();
        }
    }

    private string _tutName2 = string.Empty;
    [UIManProperty]
    public string TutName2
    {
        get
        {
            return _tutName2;
        }
        set
        {
            _tutName2 = value;
            OnPropertyChanged();
        }
    }

    private string _tutName3 = string.Empty;
    [UIManProperty]
    public string TutName3
    {
        get
        {
            return _tutName3;
        }
        set
        {
            _tutName3 = value;
            OnPropertyChanged();
        }
    }

    private string _tutName4 = string.Empty;
    [UIManProperty]
    public string TutName4
    {
        get
        {
            return _tutName4;
        }
        set
        {
            _tutName4 = value;
            OnPropertyChanged();
        }
    }

    private string _tutTitle = string.Empty;
    [UIManProperty]
    public string TutTitle
    {
        get
        {
            return _tutTitle;
        }
        set
        {
            _tutTitle = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // This Pause is balanced by Resume in OnHideComplete, so the two must stay paired.
        GM.TimeManager.Pause();
        // AllowBack is switched off while OnBack is subscribed; OnHideComplete unsubscribes and
        // re-enables it.
        GM.UI.AllowBack = false;
        GM.UI.OnBack += OnBack;

        // The footer shows the CIRCLE and XXX buttons, relabelled as confirm and back.
        SetFooter(FooterButtons.CIRCLE, FooterButtons.XXX);

        footer.UpdateButtonFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.UpdateButtonFooterText(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        // Content is rebuilt on every show, so placeholder substitution uses the controller type
        // and gamepad pattern current at that moment.
        ShowContent();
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
        GM.UI.OnBack -= OnBack;
        GM.UI.AllowBack = true;
        GM.TimeManager.Resume();
    }

    /// <summary>
    /// Subscribed to GM.UI.OnBack only between OnShow and OnHideComplete, so back input closes this
    /// dialog just while it is up.
    /// </summary>
    void OnBack()
    {
      
        this.HideMe();
    }

    /// <summary>
    /// Confirm closes the dialog only while State is SHOW; presses in any other state are ignored.
    /// </summary>
    void Update()
    {
        if(GM.Controller.UIActions.Confirm.WasPressed && this.State == UIState.SHOW)
        {
            HideMe();
        }
    }

    /// <summary>
    /// Fills the page title, section title and three name/message pairs; only the first two
    /// messages go through ConvertTextToSprite.
    /// </summary>
    void ShowContent()
    {
        PageName = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TUTORIAL");
        TutTitle = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_TITLE_COMBAT);

        TutName1 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_NAME_ATTACK);
        Message1 = ConvertTextToSprite(GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_MESSAGE_ATTACK));

        TutName2 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_NAME_DASH);
        Message2 = ConvertTextToSprite(GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_MESSAGE_DASH));

        TutName3 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_NAME_POWERATTACK);
        Message3 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_MESSAGE_POWER_ATTACK);

    }

    /// <summary>
    /// Tokens and replacements are matched by index: entry i of each replacement array replaces
    /// arrKeyText[i], so all arrays must keep the same length and order.
    /// </summary>
    string[] arrKeyText = {"{attack1}", "{attack2}", "{dash}"};
    string[] arrKeyGamePadSprite = { "<sprite=8>", "<sprite=11>", "<sprite=10>" };
    string[] arrKeyGamePadType2Sprite = { "<sprite=8>", "<sprite=11>", "<sprite=13>" };
    string[] arrKeyGamePadPs4Sprite = { "<sprite=15>", "<sprite=17>", "<sprite=9>" };
    string[] arrKeyGamePadPs4Type2Sprite = { "<sprite=15>", "<sprite=17>", "<sprite=14>" };
    /// <summary>
    /// Keyboard replacements wrap the bound key names in red colour tags with padding spaces; as a
    /// field initializer, this reads the key settings once, when the component instance is created.
    /// </summary>
    string[] arrKeyKeyboardSprite = { "<color=red>"+GM.Controller.CurrentKeysSetting.WP1Attack + "</color> ",
                                      " <color=red>"+ GM.Controller.CurrentKeysSetting.WP2Attack + "</color> ",
                                      " <color=red>"+ GM.Controller.CurrentKeysSetting.Roll + "</color> " };
    /// <summary>
    /// Picks one replacement array from the controller type, IsPS4Connect and GamepadPattern, then
    /// replaces every occurrence of each token in turn. For example, on a gamepad with IsPS4Connect
    /// false, "{dash}" becomes "&lt;sprite=13&gt;" with GamepadPattern 1 and "&lt;sprite=10&gt;"
    /// otherwise. Any controller type other than GAMEPAD uses the keyboard array.
    /// </summary>
    string ConvertTextToSprite(string s)
    {
        if(GM.Controller.CurrentController == ControllerType.GAMEPAD)
        {
            if (!GM.Controller.IsPS4Connect)
            {
                // Any pattern value other than 1 selects the first table, so only 1 selects the
                // alternate layout.
                if (GM.Controller.GamepadPattern != 1)
                {
                    for (int i = 0; i < arrKeyText.Length; i++)
                    {
                        s = s.Replace(arrKeyText[i], arrKeyGamePadSprite[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < arrKeyText.Length; i++)
                    {
                        s = s.Replace(arrKeyText[i], arrKeyGamePadType2Sprite[i]);
                    }
                }
            }
            else
            {
                if (GM.Controller.GamepadPattern != 1)
                {
                    for (int i = 0; i < arrKeyText.Length; i++)
                    {
                        s = s.Replace(arrKeyText[i], arrKeyGamePadPs4Sprite[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < arrKeyText.Length; i++)
                    {
                        s = s.Replace(arrKeyText[i], arrKeyGamePadPs4Type2Sprite[i]);
                    }
                }
            }

        }
        else
        {
            for (int i = 0; i < arrKeyText.Length; i++)
            {
                s = s.Replace(arrKeyText[i], arrKeyKeyboardSprite[i]);
            }
        }
        return s;
    }

    /// <summary>
    /// Copies the params array into a List for ShowFooter, keeping the given order; an empty call
    /// passes an empty list.
    /// </summary>
    public void SetFooter(params FooterButtons[] lst)
    {
        List<FooterButtons> list = new List<FooterButtons>();
        foreach (FooterButtons item in lst)
        {
            list.Add(item);
        }
        footer.ShowFooter(list);
    }
}
