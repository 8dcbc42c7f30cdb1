/*
 * Lists save slots for either saving or loading, as chosen by the first argument to OnShow. In
 * save mode, choosing a slot saves into it, with a confirmation first when the slot already holds
 * data. In load mode, choosing a filled slot loads it and closes the dialog. After a save the slot
 * list is rebuilt and focus returns to the chosen row.
 */
using UnityEngine;
using UnityEngine.UI;
using ObreBex;
using ObreBex.MVVM;

public class UISaveGame : UIManDialog
{
    public ObservableList<SaveSlotData> saveSlots = new ObservableList<SaveSlotData>();
    private bool save = false;
    private bool saveByCampMenu = false;
    public ListInputController lic;
    private int selectedIndex = 0;
    private bool _isLoadGame = false;
    [ObreBex.UIManProperty]
    public bool IsLoadGame {
        get{ return _isLoadGame; }
        set{ _isLoadGame = value; OnPropertyChanged();}
    }
    public override void OnShow (params object[] args)
    {
        base.OnShow (args);
        // IsLoadGame is true when the dialog is opened from the start scene.
        IsLoadGame = UIMan.Instance.GetActiveScene() == UnityScene.START;
        // When any arguments are given both are read, args[0] for save mode and args[1] for saving
        // from the camp menu, so callers pass two bools or none.
        if (args.Length > 0) {
            save = (bool)(args [0]);
            saveByCampMenu = (bool)(args [1]);
        } else {
            save = false;
            saveByCampMenu = false;
        }
        RefreshSaveSlots ();
        ShowFooter ();
    }

    public override void OnShowComplete ()
    {
        base.OnShowComplete ();
    }
    public override void OnHide ()
    {
        base.OnHide ();
    }

    public override void OnHideComplete ()
    {
        base.OnHideComplete ();
    }

    void RefreshSaveSlots(){
        saveSlots.Clear ();
        int start = 0;
        // Save mode skips the first stored slot, so it never appears as a save target.
        if (save) {
            start = 1;
        }
        var _saveSlots = GM.Storage.GetSaveSlotPreferences ();
        for (int i = start; i < _saveSlots.Count; i++) {
            // Slot names and mission keys are rewritten to localized text on the objects returned
            // by storage before they are listed.
            if(_saveSlots[i].slotName == "Auto")
            {
                _saveSlots[i].slotName = GM.Service<MessageService> ().GetCommonMessageValueById("TXT_AUTO");
            }
            if(!_saveSlots[i].Empty)
                _saveSlots[i].mission = TrimEnterRegex(GM.Service<MessageService> ().GetCommonMessageValueById(_saveSlots[i].mission));
            saveSlots.Add (_saveSlots [i]);
        }
    }

    string TrimEnterRegex(string str){
        str = str.Replace ("\n", " ");

        // Newlines become spaces, then one pass turns each pair of spaces into one: A, newline,
        // space, B gives A B.
        return str.Replace ("  ", " ");
    }

    public void OnSelectSlot(SaveSlotData data)
    {
        int slot = data.slot;
        // Kept so DoSave and CancelSave can put focus back on the same row.
        selectedIndex = slot - 1;
        if (save) {
            if (!saveSlots [slot-1].Empty) {
                // Back is blocked while the overwrite popup is up, and DoSave or CancelSave
                // re-enables it. The slot number travels through the popup as DoSave's argument.
                GM.UI.AllowBack = false;
                lic.Deselect();
                UIManExt.ShowLocalizePopup (UIMan.Instance, string.Empty, LocalizeKey.TXT_OVERRIDESAVE, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, DoSave, CancelSave, slot);
            } else {
                DoSave (slot);
            }
        } else {
            if (data.Empty) {
                return;
            }
            GM.Storage.LoadGame (slot);
            HideMe ();
        }
    }

    void DoSave(params object[] args)
    {
        if (args != null && args.Length > 0) {
            int slot = (int)args [0];
            // Saving from the camp menu first records the player's position and status, so they
            // are written by SaveGame.
            if (saveByCampMenu) {
                GM.Service<UserInfoService> ().SetLastPosition (GM.Player.PlayerView.transform.position);
                GM.Player.SaveStatus ();
            }
            GM.Storage.SaveGame (slot);
            RefreshSaveSlots ();
        }
        // Runs on both the direct save path and the popup path.
        lic.Select (selectedIndex);
        GM.UI.AllowBack = true;
    }
    void CancelSave(params object[] args)
    {
        lic.Select (selectedIndex);
        GM.UI.AllowBack = true;
    }
    public void ShowFooter()
    {
        // Footer hints are set only when the camp UI exists.
        if(GM.UI.Camp != null)
        {
            GM.UI.Camp.ShowStats = false;
            GM.UI.Camp.SetFooter(FooterButtons.CIRCLE, FooterButtons.XXX, FooterButtons.UP_DOWN_ARROW);
            GM.UI.Camp.UpdateFooterText(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
            GM.UI.Camp.UpdateFooterText(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        }
    }
}
