/*
 * Sets up the ObreBex CrudFactory storage. Init opens the default connection and registers the
 * master and user model types, each with Cache.FULL; IsReady makes later calls return at once.
 * Save, load and new-game requests go straight to CrudFactory. Loading also resets the GM services
 * and the game event cache, then runs GM again. Save slot summaries come from PlayerPrefs, and
 * destroying the component resets services and closes the connection.
 */
using UnityEngine;
using ObreBex;
using System.Collections.Generic;

public class StorageManager : MonoBehaviour, IManager<StorageManager> {
    public StorageManager() { }

    public bool IsReady { get; set; }

    public bool MasterDbReady { get; set; }
    public bool UserDbReady { get; set; }

    /// <summary>
    /// The connection is opened before the registrations, and IsReady is set only after both, so a
    /// second call repeats none of them.
    /// </summary>
    public StorageManager Init() {
        if (IsReady) {
            return this;
        }

        CrudFactory.InitDefaultConnection();
        RegistMasterModel();
        RegistUserModel();

        IsReady = true;
        return this;
    }

    /// <summary>
    /// Services are reset before the connection closes, so they are dropped while it is still open.
    /// </summary>
    void OnDestroy(){
        CloseDb();
    }

    private void CloseDb() {
        GM.ResetService();
        CrudFactory.CloseConnection();
    }

    /// <summary>
    /// Unlike LoadGame, this does not reset GM services or run GM again.
    /// </summary>
    public void NewGame() {
        CrudFactory.ResetDb();
    }

    public System.Collections.Generic.List<SaveSlotData> GetSaveSlotPreferences() {
        var data = new System.Collections.Generic.List<SaveSlotData>();
        // Reads four slots, 0 to 3 inclusive, each under GlobalDefine.SAVESLOT_PREF_NAME formatted
        // with its index. A missing or empty pref gives a placeholder with empty date and
        // playHours "00:00".
        for (int i = 0; i <= 3; i++) {
            var rawData = PlayerPrefs.GetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, i), string.Empty);
            if (!string.IsNullOrEmpty(rawData)) {
                data.Add(new SaveSlotData(rawData));
            } else {
                data.Add(new SaveSlotData() { slot = i, slotName = i.ToString(), mission = string.Empty, date = string.Empty, playerName = string.Empty, playHours = "00:00"});
            }
        }

        return data;
    }

    /// <summary>
    /// Returns CrudFactory's summary; this method itself writes nothing to PlayerPrefs.
    /// </summary>
    public SaveSlotData SaveGame(int slot) {
        return CrudFactory.SaveSlot(slot);
    }

    /// <summary>
    /// The slot is loaded first, then services and the event cache are cleared so nothing cached
    /// from the earlier game survives into the new run.
    /// </summary>
    public void LoadGame(int slot) {
        CrudFactory.LoadSlot(slot);

        GM.ResetService();
        GM.GameEvent.ClearCache();
        SystemSingleton<GM>.Instance.Run();
    }

    //check if has save data
    public bool HasSaved() {
        // A slot counts as saved only when its date is non-empty; placeholders always have an
        // empty date.
        var slotdata = GetSaveSlotPreferences();
        foreach (var slot in slotdata) {
            if (!string.IsNullOrEmpty(slot.date)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// DATA SETUP
    /// </summary>
    private void RegistMasterModel() {
        // Each type goes through RegistMasterModel with Cache.FULL; a type not listed here is not
        // registered by Init.
        CrudFactory.RegistMasterModel<MasterCamera>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterGameEvent>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSubGameEvent>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterEnemy>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterArea>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterGimmick>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterNPC>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterPlayer>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterPlayerLV>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterEnemyLV>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterWeapon>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterMainEventMessage>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSubEventMessage>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterCommonMessage>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterBGM>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSFX>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterEnemyGroup>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterEnemySetting>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSpawnPoint>(Cache.FULL);

        CrudFactory.RegistMasterModel<MasterAttackData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterItem>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterMapJump>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterEnemyDrop>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropGroup>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterStampData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterInnReward>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterInnRewardData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSavePoint>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterInk>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterTattooAttribute>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterTattooBuff>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterInnPrice>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterTattooPoint>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterHistoryEnemy>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSafeZone>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSoundPoint>(Cache.FULL);

        CrudFactory.RegistMasterModel<MasterTutorial>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterTutorialData>(Cache.FULL);
        CrudFactory.RegistMasterModel<CustomCombatData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterGameVersion>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterShop>(Cache.FULL);

        CrudFactory.RegistMasterModel<MasterMaterial>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterWeaponRequire>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterWeaponLevel>(Cache.FULL);

        CrudFactory.RegistMasterModel<MasterNPCShop>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterNPCShopData>(Cache.FULL);

        CrudFactory.RegistMasterModel<MasterDropSource>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropLocation>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSkillList>(Cache.FULL);   

        CrudFactory.RegistMasterModel<MasterStoryInfo>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterBadStatus>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterBadStatusData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterRegionPoint>(Cache.FULL);
    }

    private void RegistUserModel() {
        // Called after RegistMasterModel in Init; same pattern for the user model types.
        CrudFactory.RegistUserModel<UserGameEvent>(Cache.FULL);
        CrudFactory.RegistUserModel<UserSubQuest>(Cache.FULL);
        CrudFactory.RegistUserModel<UserObject>(Cache.FULL);
        CrudFactory.RegistUserModel<UserBaseObject>(Cache.FULL);
        CrudFactory.RegistUserModel<UserGameConfig>(Cache.FULL);
        CrudFactory.RegistUserModel<UserInfo>(Cache.FULL);
        CrudFactory.RegistUserModel<UserItem>(Cache.FULL);
        CrudFactory.RegistUserModel<UserTreasureGroup>(Cache.FULL);
        CrudFactory.RegistUserModel<UserStampDBModel>(Cache.FULL);
        CrudFactory.RegistUserModel<UserInnReward>(Cache.FULL);
        CrudFactory.RegistUserModel<UserTattooAttribute>(Cache.FULL);
        CrudFactory.RegistUserModel<UserInk>(Cache.FULL);
        CrudFactory.RegistUserModel<UserStorageItem>(Cache.FULL);
        CrudFactory.RegistUserModel<UserStorageMaterial>(Cache.FULL);
        CrudFactory.RegistUserModel<UserDataVersion>(Cache.FULL);

        CrudFactory.RegistUserModel<UserMaterial>(Cache.FULL);
        CrudFactory.RegistUserModel<UserWeapon>(Cache.FULL);

        CrudFactory.RegistUserModel<ItemShopData>(Cache.FULL);

        CrudFactory.RegistUserModel<UserEnemy>(Cache.FULL);
        CrudFactory.RegistUserModel<UserVisited>(Cache.FULL);
        CrudFactory.RegistUserModel<UserRepurchase>(Cache.FULL);
        CrudFactory.RegistUserModel<UserStatus>(Cache.FULL);

        CrudFactory.RegistUserModel<UserHistory>(Cache.FULL);
        CrudFactory.RegistUserModel<UserNPC>(Cache.FULL);
        CrudFactory.RegistUserModel<UserTutorial>(Cache.FULL);
        CrudFactory.RegistUserModel<UserBigMapVisited>(Cache.FULL);
    }
}
