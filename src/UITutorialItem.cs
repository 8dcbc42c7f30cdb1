/*
 * Shows a two-slide item tutorial. OnShow fills the bound page name, title and two messages,
 * replacing {UseItem} and {Tab} with gamepad sprite tags or the player's item keys. It loads both
 * slide images from the EN or JP folder and starts on the first slide. The first confirm in Update
 * moves to the second slide and the next one hides the dialog. Time is paused and back disabled
 * while it is open, and OnHideComplete restores both and removes the OnBack handler.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ObreBex;

public class UITutorialItem : UIManDialog
{    
    #region views
    public CanvasGroup slide1;
    public CanvasGroup slide2;
    public Image imagePage1;
    public Image imagePage2;
    public Footer footer;
    /// <summary>
    /// 0 shows the first slide and 1 the second; reset to 0 on every show.
    /// </summary>
    private int pageIndex;
    private string imagePath = "TutorialImages/EN/"; 
    
    public static readonly string TXT_TUT_ITEM_MESSAGE1 = "TXT_TUT_ITEM_MESSAGE1";
    public static readonly string TXT_TUT_ITEM_MESSAGE2 = "TXT_TUT_ITEM_MESSAGE2";
    
    /// <summary>
    /// Placeholder i is replaced by element i of the matching array, so all four arrays must keep
    /// the same length and order.
    /// </summary>
    private string[] arrKeyText = { "{UseItem}", "{Tab}" };
    
    private string[] arrKeyGamePadSprite = { "<sprite=20>", "<sprite=7>" };
    
    /// <summary>
    /// Holds the same tags as the generic gamepad array.
    /// </summary>
    private string[] arrKeyGamePadPs4Sprite = { "<sprite=20>", "<sprite=7>"};
    
    /// <summary>
    /// Built once when the component is created: keys 1, 2 and 3 for the three item slots give
    /// "&lt;color=red&gt;1 2 3&lt;/color&gt; " for {UseItem}.
    /// </summary>
    private string[] arrKeyKeyboardSprite = { "<color=red>" + GM.Controller.CurrentKeysSetting.UseItem1 
                                                + " " + GM.Controller.CurrentKeysSetting.UseItem2 
                                                + " " + GM.Controller.CurrentKeysSetting.UseItem3 + "</color> " 
                                                , "<color=red>" + GM.Controller.CurrentKeysSetting.ChangeItemPallet + "</color> "};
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
        Title = GM.Service<MessageService>().GetCommonMessageValueById("TXT_TUT_TITLE_ITEM");
        Message1 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_ITEM_MESSAGE1);
        Message1 = ConvertTextToSprite(Message1);
        Message2 = GM.Service<MessageService>().GetCommonMessageValueById(TXT_TUT_ITEM_MESSAGE2);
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
        // LoadPage(0) shows the first slide and hides the second, undoing any slide state from a
        // previous show.
        pageIndex = 0;
        LoadPage(pageIndex);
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
        if (GM.Controller.UIActions.Confirm.WasPressed && (State == UIState.SHOW))
        {
            // From slide 0 the first confirm shows slide 1, and a confirm on slide 1 hides the
            // dialog; a back press hides it from either slide.
            if (pageIndex < 1)
            {
                pageIndex ++;
                LoadPage(pageIndex);
            }
            else
            {
                HideMe();
            }
        }
    }

    void LoadPage(int page)
    {
        // Switches slides by alpha alone; a page other than 0 or 1 leaves both alphas unchanged.
        if (page == 0)
        {
            slide1.alpha = 1;
            slide2.alpha = 0;
        }

        if (page == 1)
        {
            slide1.alpha = 0;
            slide2.alpha = 1;
        }
    }
    
    void LoadImage()
    {
        // Concatenating the enum uses its name, for example TutorialImages/EN/ItemPage1.
        imagePage1.sprite = Resources.Load<Sprite>(imagePath + TutorialType.ItemPage1);
        imagePage2.sprite = Resources.Load<Sprite>(imagePath + TutorialType.ItemPage2);
    }

    /// <summary>
    /// Gamepads use sprite tags, PS4 pads their own set and any other controller the keyboard
    /// strings; text without placeholders comes back unchanged.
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
