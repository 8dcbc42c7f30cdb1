/*
 * Runs the name-entry dialog. English, hiragana and katakana keyboards sit on tabs, and characters
 * from key presses or keyboard buttons are appended to NameInput up to ten characters. OK opens a
 * yes/no popup, and yes stores the name and closes the dialog. One keyboard CanvasGroup is made
 * visible at a time, tracked by codeLanguageCurrent, and the same field decides which start or end
 * input list gets focus. The static Waiting flag and a disabled back action cover the time from
 * OnShow until the dialog hides or the name is confirmed.
 */
using UnityEngine;
using System.Collections;
using ObreBex;
using UnityEngine.UI;

public class UINameEntry : UIManDialog
{
    /// <summary>
    /// The values double as tab indexes: OnShow selects tab 0 or 1 by this order, and OnTabSelect
    /// casts the incoming tab index back to this enum.
    /// </summary>
    private enum CodeLanguage{
        ENGLISH,
        HIRAGANA,
        KATAKANA
    }
    public TabInputController tabController;
    public Footer footer;
    public Transform highLighObj;
    public CanvasGroup keyboardEnglish;
    public CanvasGroup keyboardHiragana;
    public CanvasGroup keyboardKatakana;
    public NameEntryListInputController lstStartInputsEnglish;
    public NameEntryListInputController lstStartInputsHiragana;
    public NameEntryListInputController lstStartInputsKatakana;
    public NameEntryListInputController lstEndInputsEnglish;
    public NameEntryListInputController lstEndInputsHiragana;
    public NameEntryListInputController lstEndInputsKatakana;
    public NameEntryListInputController[] allListInput;

    CodeLanguage codeLanguageCurrent;
    /// <summary>
    /// Maximum name length; OnCharacterClick refuses input once NameInput already has this many
    /// characters.
    /// </summary>
    int maxReget = 10;
    string defaultNameEn = "Edge";
    string defaultNameJp = "エッジ";
    private string _nameInput = "EDGE";
    [ObreBex.UIManProperty]
    public string NameInput { 
        get{ return _nameInput;}
        set{ _nameInput = value; OnPropertyChanged();}
    }
    /// <summary>
    /// Raised in OnShow and lowered on confirm and in OnHideComplete, so it is true only while a
    /// name is still being entered.
    /// </summary>
    public static bool Waiting = false;
    public override void OnShow (params object[] args)
    {
        base.OnShow (args);
        Waiting = true;
        GM.UI.AllowBack = false;
        // Every showing resets the name to the default for the game language, Edge for English and
        // defaultNameJp otherwise.
        NameInput = GM.GameConfig.Language == GameLanguge.EN ? defaultNameEn : defaultNameJp;
        tabController.Enable = true;
        // An English game starts on the English tab (0) and any other language starts on hiragana
        // (1); katakana is never the opening tab.
        codeLanguageCurrent = (CodeLanguage)(GM.GameConfig.Language == GameLanguge.EN ? 0 : 1);
        if(codeLanguageCurrent == 0)
        {
            keyboardEnglish.alpha = 1f;
            keyboardHiragana.alpha = 0f;
            keyboardKatakana.alpha = 0f;
        }else
        {
            keyboardEnglish.alpha = 0f;
            keyboardHiragana.alpha = 1f;
            keyboardKatakana.alpha = 0f;
        }
        tabController.Sort();
        tabController.Select((int)codeLanguageCurrent);
    }

    public override void OnShowComplete ()
    {
        base.OnShowComplete ();
        // Initial focus goes to the start list of the keyboard chosen in OnShow.
        if(codeLanguageCurrent == 0)
            lstStartInputsEnglish.Select();
        else
            lstStartInputsHiragana.Select();
        ShowFooter();
    }
    public override void OnHide ()
    {
        base.OnHide ();
        tabController.Enable = false;
    }

    public override void OnHideComplete ()
    {
        base.OnHideComplete ();
        Waiting = false;
        GM.UI.AllowBack = true;
    }

    void Update()
    {
        if (State == UIState.SHOW) {
            // By operator precedence this reads as (Back pressed and Escape not pressed this
            // frame) or Backspace pressed; either case deletes one character.
            if (!Input.GetKeyDown (KeyCode.Escape) && GM.Controller.UIActions.Back.WasPressed || Input.GetKeyDown (KeyCode.Backspace)) {
                DeleteChar ();
            } else if (Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Return) && !Input.GetKeyDown(KeyCode.Backspace)) {
                // Any other key press except Return and Backspace passes Input.inputString, which
                // OnCharacterClick drops when it is empty.
                OnCharacterClick (Input.inputString);
            }
        }
    }

    void ShowFooter()
    {
        // The delete hint is shown only for gamepads; keyboard users delete with Backspace through
        // Update.
        if (GM.Controller.CurrentController == ControllerType.GAMEPAD) {
            footer.ShowFooterButton (FooterButtons.XXX, LocalizeKey.FOOTER_DELETE);
        }
        footer.ShowFooterButton (FooterButtons.FOUR_DIRECTION, LocalizeKey.FOOTER_SELECT);
        footer.ShowFooterButton (FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.ShowFooterButton (FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
    }

    void InputSpace()
    {
        OnCharacterClick (" ");
    }

    void DeleteChar()
    {
        // The cancel sound plays even when there is nothing left to delete; otherwise the last
        // character is cut, e.g. Edge becomes Edg.
        GM.Sound.PlayEffect (SoundType.SFX_CANCEL);
        if (!string.IsNullOrEmpty (NameInput)) {
            NameInput = NameInput.Substring (0, NameInput.Length - 1);
        }
    }

    void ResetNameToDefault()
    {
        NameInput = GM.GameConfig.Language == GameLanguge.EN ? defaultNameEn : defaultNameJp;
    }

    public void OnTabSelect(int iSelect)
    {
        // Clears selection on every list before switching, so no key on the keyboard being hidden
        // stays focused.
        for (int i = 0; i < allListInput.Length; i++)
            allListInput [i].Deselect ();
        switch (codeLanguageCurrent) {
        case CodeLanguage.ENGLISH:
            keyboardEnglish.alpha = 0f;
            break;
        case CodeLanguage.HIRAGANA:
            keyboardHiragana.alpha = 0f;
            break;
        case CodeLanguage.KATAKANA:
            keyboardKatakana.alpha = 0f;
            break;
        }
        // An index outside 0 to 2 matches no case below and leaves every keyboard hidden.
        codeLanguageCurrent = (CodeLanguage)iSelect;
        switch (codeLanguageCurrent) {
        case CodeLanguage.ENGLISH:
            keyboardEnglish.alpha = 1f;
            break;
        case CodeLanguage.HIRAGANA:
            keyboardHiragana.alpha = 1f;
            break;
        case CodeLanguage.KATAKANA:
            keyboardKatakana.alpha = 1f;
            break;
        }
        // Focus on the new keyboard's first key is set one frame later by CompleteChangeTab.
        StartCoroutine (CompleteChangeTab ());
    }
    IEnumerator CompleteChangeTab()
    {
        // Waits one frame so the selection happens after the rest of this frame's tab switch.
        yield return null;
        switch (codeLanguageCurrent) {
        case CodeLanguage.ENGLISH:
            lstStartInputsEnglish.Select(0);
            break;
        case CodeLanguage.HIRAGANA:
            lstStartInputsHiragana.Select(0);
            break;
        case CodeLanguage.KATAKANA:
            lstStartInputsKatakana.Select(0);
            break;
        }
    }

    public void OnOK()
    {
        GM.Sound.PlayEffect (SoundType.SFX_ENTER);
        // An empty name plays the enter sound but opens no popup.
        if (string.IsNullOrEmpty (NameInput)) {
            return;
        }
        switch (codeLanguageCurrent) {
        case CodeLanguage.ENGLISH:
            lstEndInputsEnglish.Deselect ();
            break;
        case CodeLanguage.HIRAGANA:
            lstEndInputsHiragana.Deselect ();
            break;
        case CodeLanguage.KATAKANA:
            lstEndInputsKatakana.Deselect ();
            break;
        }
        // The popup body repeats the bold title, then a blank line, then the name at size 50.
        var title = "<b>" + GM.Service<MessageService> ().GetCommonMessageValueById (LocalizeKey.TXT_POPUP_TITTLE_NAMECONFIRM) + "</b>";
        var txtYes = GM.Service<MessageService> ().GetCommonMessageValueById (LocalizeKey.TXT_YES);
        var txtNo = GM.Service<MessageService> ().GetCommonMessageValueById (LocalizeKey.TXT_NO);
        UIMan.Instance.ShowPopup (title, (title + "\n\n<size=50>" + NameInput + "</size>"), txtYes, txtNo, OnConfirm, OnCancel);
        // Disabling the tabs also makes OnCharacterClick ignore input while the popup is open;
        // OnCancel turns them back on.
        tabController.Enable = false;
    }

    /// <summary>
    /// Yes in the confirmation popup: hands the name to UserInfoService and closes the dialog.
    /// </summary>
    void OnConfirm(params object[] args){
        GM.Service<UserInfoService> ().CreateUserName (NameInput);
        HideMe ();
        Waiting = false;
    }
    /// <summary>
    /// No in the popup: puts focus back on the current language's end list, which OnOK deselected,
    /// and re-enables typing.
    /// </summary>
    void OnCancel(params object[] args){
        switch (codeLanguageCurrent) {
        case CodeLanguage.ENGLISH:
            lstEndInputsEnglish.Select();
            break;
        case CodeLanguage.HIRAGANA:
            lstEndInputsHiragana.Select();
            break;
        case CodeLanguage.KATAKANA:
            lstEndInputsKatakana.Select();
            break;
        }
        tabController.Enable = true;
    }

    public void OnCharacterClick(string ch)
    {
        //InputSpace can't be in front of name
        if (NameInput.Length < 1 && ch.Equals (" ")) {
            return;
        }
        // Also rejects input at the length limit, empty strings, and input while the tab
        // controller is off. Starting from Edge (4 characters), six more characters fit before
        // maxReget stops them.
        if (NameInput.Length >= maxReget || string.IsNullOrEmpty (ch) || !tabController.Enable) {
            return;
        }
        NameInput += ch;
        GM.Sound.PlayEffect (SoundType.SFX_ENTER);
    }

    public void OnCharacterSelect(Transform trans)
    {
        // Moves the shared highlight marker onto the key that just got focus.
        highLighObj.position = trans.position;
    }
}
