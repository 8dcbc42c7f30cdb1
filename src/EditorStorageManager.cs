using System.Collections.Generic;
using UnityEngine;


public class EditorStorageManager
{
    private static EditorStorageManager _instance;
    public EditorStorageManager ()
    {

    }
    public static EditorStorageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EditorStorageManager();
                _instance.Init();
            }
            return _instance;
        }
    }
    public bool IsReady { get; set; }
    public bool MasterDbReady { get; set; }
    public bool UserDbReady { get; set; }

    public EditorStorageManager Init ()
    {
#if LOGGER
        Logger.Log("Init storage editor!");
#endif
        CrudFactory.ClearAll();
        CrudFactory.InitDefaultConnection();
        RegistMasterModel();
        IsReady = true;
        return this;
    }

    #region Registry model
    private void RegistMasterModel ()
    {
        // camera
        CrudFactory.RegistMasterModel<MasterCamera>(Cache.FULL);
        
        // event
        CrudFactory.RegistMasterModel<MasterGameEvent>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterSubGameEvent>(Cache.FULL);
        
        // enemy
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
        
        // enemy drop
        CrudFactory.RegistMasterModel<MasterEnemyDrop>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropData>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropGroup>(Cache.FULL);

        // Stamp
        CrudFactory.RegistMasterModel<MasterStampData>(Cache.FULL);
        
        //Save point
        CrudFactory.RegistMasterModel<MasterSavePoint>(Cache.FULL);
        
        // Ink color
        CrudFactory.RegistMasterModel<MasterInk>(Cache.FULL);

        // Attribute
        CrudFactory.RegistMasterModel<MasterTattooAttribute>(Cache.FULL);

        //Tattoo buff
        CrudFactory.RegistMasterModel<MasterTattooBuff>(Cache.FULL);
        
        //innPrice
        CrudFactory.RegistMasterModel<MasterInnPrice>(Cache.FULL);

        //Tattoo point
        CrudFactory.RegistMasterModel<MasterTattooPoint>(Cache.FULL);

        //History Enemy
        CrudFactory.RegistMasterModel<MasterHistoryEnemy>(Cache.FULL);
        
        //SafeZone
        CrudFactory.RegistMasterModel<MasterSafeZone>(Cache.FULL);
        
        //SoundPoint
        CrudFactory.RegistMasterModel<MasterSoundPoint>(Cache.FULL);
        
        //Tutorial
        CrudFactory.RegistMasterModel<MasterTutorial>(Cache.FULL);
        
        //Tutorial data
        CrudFactory.RegistMasterModel<MasterTutorialData>(Cache.FULL);
        
        CrudFactory.RegistMasterModel<CustomCombatData>(Cache.FULL);
        
        //Game Version
        CrudFactory.RegistMasterModel<MasterGameVersion>(Cache.FULL);
        
        //Shop
        CrudFactory.RegistMasterModel<MasterShop>(Cache.FULL);
        
        //Material Weapon 
        CrudFactory.RegistMasterModel<MasterMaterial>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterWeaponRequire>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterWeaponLevel>(Cache.FULL);
        
        //NPC Shop
        CrudFactory.RegistMasterModel<MasterNPCShop>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterNPCShopData>(Cache.FULL);
        
        //Drop Description
        CrudFactory.RegistMasterModel<MasterDropSource>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterDropLocation>(Cache.FULL);

        //Skill list
        CrudFactory.RegistMasterModel<MasterSkillList>(Cache.FULL);

        //Story Info
        CrudFactory.RegistMasterModel<MasterStoryInfo>(Cache.FULL);

        //Bad Status List
        CrudFactory.RegistMasterModel<MasterBadStatus>(Cache.FULL);
        CrudFactory.RegistMasterModel<MasterBadStatusData>(Cache.FULL);

        //Region Point
        CrudFactory.RegistMasterModel<MasterRegionPoint>(Cache.FULL);
    }

    private void RegistUserModel()
    {
        //Event
        CrudFactory.RegistUserModel<UserGameEvent>(Cache.FULL);
        CrudFactory.RegistUserModel<UserSubQuest>(Cache.FULL);
        CrudFactory.RegistUserModel<UserObject>(Cache.FULL);
        CrudFactory.RegistUserModel<UserBaseObject>(Cache.FULL);

        //User DB
        CrudFactory.RegistUserModel<UserGameConfig>(Cache.FULL);
        CrudFactory.RegistUserModel<UserInfo>(Cache.FULL);
        CrudFactory.RegistUserModel<UserItem>(Cache.FULL);
        CrudFactory.RegistUserModel<UserTreasureGroup>(Cache.FULL);

        //Stamp
        CrudFactory.RegistUserModel<UserStampDBModel>(Cache.FULL);

        //InnReward
        CrudFactory.RegistUserModel<UserInnReward>(Cache.FULL);
        
        //tattoo
        CrudFactory.RegistUserModel<UserTattooAttribute>(Cache.FULL);
        CrudFactory.RegistUserModel<UserInk>(Cache.FULL);
        
        // storage
        CrudFactory.RegistUserModel<UserStorageItem>(Cache.FULL);
        CrudFactory.RegistUserModel<UserStorageMaterial>(Cache.FULL);
        
        //user info
        CrudFactory.RegistUserModel<UserDataVersion>(Cache.FULL);
        CrudFactory.RegistUserModel<UserMaterial>(Cache.FULL);
        CrudFactory.RegistUserModel<UserWeapon>(Cache.FULL);
        
        //Shop
        CrudFactory.RegistUserModel<ItemShopData>(Cache.FULL);

        //History Enemy
        CrudFactory.RegistUserModel<UserEnemy>(Cache.FULL);
        
        //User Visited
        CrudFactory.RegistUserModel<UserVisited>(Cache.FULL);
        
        //NPCShop
        CrudFactory.RegistUserModel<UserRepurchase>(Cache.FULL);
        
        //Status
        CrudFactory.RegistUserModel<UserStatus>(Cache.FULL);
        
        //NPCEvent
        CrudFactory.RegistUserModel<UserHistory>(Cache.FULL);
        CrudFactory.RegistUserModel<UserNPC>(Cache.FULL);
        
        //Tutorial
        CrudFactory.RegistUserModel<UserTutorial>(Cache.FULL);
        
        //BigMapVisited
        CrudFactory.RegistUserModel<UserBigMapVisited>(Cache.FULL);

    } 
    #endregion
    
    #region Destroy
    private void OnDestroy()
    {
        CloseDb();
    }

    private void CloseDb()
    {
        CrudFactory.CloseConnection();
    }
    #endregion
}
