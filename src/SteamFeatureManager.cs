/*
 * Records Steam achievements. achievementInfoList maps each achievement type to the enemy, weapon
 * or map ids that trigger it. The public check methods take an id from gameplay, find every type
 * whose list holds that id, and either set the achievement at once or raise its progress. Progress
 * is the count of listed ids already marked in PlayerPrefs by saveUnlockRef. That count is written
 * to the Steam stat "currentValue" plus the type name and compared with the stat "maxValue" plus
 * the type name. Awake copies SteamManager.Initialized once, and each method that calls Steam
 * returns early while that copy is false, so Steam must be initialised before this component
 * awakes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Steamworks;

/// <summary>
/// Init only sets IsReady; whether Steam calls run is decided separately in Awake, so IsReady says
/// nothing about Steam being available.
/// </summary>
public class SteamFeatureManager : MonoBehaviour, IManager<SteamFeatureManager> {
    public SteamFeatureManager() { }

    /// <summary>
    /// Written only in Awake, so Steam coming up after this component awakes is never noticed.
    /// </summary>
    private bool m_bInitialized = false;

    /// <summary>
    /// Holding these Steamworks.NET callback objects in fields keeps their registrations alive for
    /// the life of the component.
    /// </summary>
    protected Callback<UserAchievementStored_t> m_UserAchievementStored_t;
    protected Callback<UserStatsStored_t> m_UserStatsStored_t;


    public bool IsReady { get; set; }
    public SteamFeatureManager Init() {
        if (IsReady) {
            return this;
        }

        IsReady = true;
        return this;
    }
    

    //===STEAM EXTENSION

    public bool SteamInitialized { get { return m_bInitialized; } }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so OnEnable already sees this flag.
    /// </summary>
    private void Awake() {
        m_bInitialized = SteamManager.Initialized;

        if (!m_bInitialized) {
            return;
        }
    }

    private void OnEnable() {
        if (!m_bInitialized) {
            return;
        }

        m_UserStatsStored_t = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored_t = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback) {
    }

    private void OnUserAchievementStored(UserAchievementStored_t pCallback) {
    }

    private void Update() {
        if (!m_bInitialized) {
            return;
        }
    }

    /// <summary>
    /// Each member's ToString() is used as the Steam achievement name and as part of the stat
    /// names, so renaming a member changes which Steam entry it touches.
    /// </summary>
    public enum AchievementType {
        GOKEN,
        DRAGON_SLAYER,
        GREAT_SWORD,
        HERE_I_COME,
        I_AM_THE_LEGENDARY,
        NEW_CHAMPION,
        BETTER_THAN_CLONE,
        KUNAI,
        SHIELDSWORD,
        FIRST_FLOOR,
        FIVE_SWORD,
        LAST_ENEMY,
        NO_MATCH,
        WEAPON_IS_MINE,
        TWINSCYTHES
    }

    /// <summary>
    /// Serializable lets Unity store achievementInfoList on the component, so values saved in a
    /// scene or prefab replace the initializer below.
    /// </summary>
    [System.Serializable]
    public class GokenAchievementInfo {
        public AchievementType type;
        public string[] refInfo;

        public GokenAchievementInfo(AchievementType _type, string[] _info) {
            this.type = _type;
            this.refInfo = _info;
        }
    }


    /// <summary>
    /// An id may sit in several entries: "EBT_BOSS_DRAGON" triggers both DRAGON_SLAYER and
    /// NO_MATCH, and "WEA_0002" triggers GREAT_SWORD, WEAPON_IS_MINE and FIVE_SWORD. GOKEN and
    /// HERE_I_COME have no entry here, so no id lookup returns them.
    /// </summary>
    public GokenAchievementInfo[] achievementInfoList = new GokenAchievementInfo[]{
        new GokenAchievementInfo(AchievementType.DRAGON_SLAYER  , new string[]{ "EBT_BOSS_DRAGON", "EBT_0602", "EBT_0603", "EBT_0604", "EBT_0605" }),
        new GokenAchievementInfo(AchievementType.I_AM_THE_LEGENDARY , new string[]{ "EBT_9012" }),
        new GokenAchievementInfo(AchievementType.LAST_ENEMY  , new string[]{ "EBT_9009" }),
        new GokenAchievementInfo(AchievementType.NO_MATCH , new string[]{ "EBT_BOSS_DRAGON", "EBT_0602", "EBT_0603", "EBT_0604", "EBT_0605" }),
        new GokenAchievementInfo(AchievementType.BETTER_THAN_CLONE , new string[]{ "EBT_9004_2" }),
        new GokenAchievementInfo(AchievementType.NEW_CHAMPION , new string[]{ "EBT_9007" }),

        new GokenAchievementInfo(AchievementType.GREAT_SWORD , new string[]{ "WEA_0002"}),
        new GokenAchievementInfo(AchievementType.KUNAI , new string[]{ "WEA_0003" }),
        new GokenAchievementInfo(AchievementType.TWINSCYTHES  , new string[]{ "WEA_0004" }),
        new GokenAchievementInfo(AchievementType.SHIELDSWORD , new string[]{ "WEA_0005" }),
        new GokenAchievementInfo(AchievementType.WEAPON_IS_MINE , new string[]{ "WEA_0001","WEA_0002", "WEA_0003", "WEA_0004", "WEA_0005" }),
        new GokenAchievementInfo(AchievementType.FIVE_SWORD , new string[]{ "WEA_0001","WEA_0002", "WEA_0003", "WEA_0004", "WEA_0005" }),

        new GokenAchievementInfo(AchievementType.FIRST_FLOOR  , new string[]{ "SPP_0306" }),
    };


    /// <summary>
    /// Set Achievement
    /// </summary>
    /// <param name="ach">Achievement</param>
    public void ActiveAchievement( AchievementType ach ) {
        Debug.LogWarning("test --------------- Active Achievement: "+ach.ToString());
        if (!m_bInitialized) {
            return;
        }

        bool achieved = false;
        // Reading the current flag first means an achievement already earned is neither set again
        // nor stored again; the log above prints even when Steam is off.
        SteamUserStats.GetAchievement(ach.ToString(), out achieved);
        if (achieved == false) {
            bool ret = SteamUserStats.SetAchievement(ach.ToString());
            SteamUserStats.StoreStats();

            Debug.Log("SetAchievement " + ach.ToString() + ret);
        }
    }


    public void ClearAllAchievement() {
        if (!m_bInitialized) {
            return;
        }

        // Passing true resets achievements as well as stats. DeleteAll also removes the unlock
        // marks that progress counts rely on, and every other pref, including the save slot
        // summaries StorageManager reads.
        SteamUserStats.ResetAllStats(true);
        PlayerPrefs.DeleteAll();

        GM.Service<WeaponService>().DeleteWeaponList();
    }


    //-- Extension --

    public void AddProgressAchievement( AchievementType ach ) {
        if (!m_bInitialized) {
            return;
        }

        int max = 0;
        int current = 0;

        // The names are built from the type, e.g. "maxValueFIVE_SWORD"; if the max read fails
        // nothing is written, and a failed current read leaves current at 0.
        bool ok = SteamUserStats.GetStat("maxValue" + ach.ToString(), out max);
        bool ok2 = SteamUserStats.GetStat("currentValue" + ach.ToString(), out current);

        // Counts how many of the type's listed ids are marked in PlayerPrefs, not how many Steam
        // has recorded.
        int result = getAchievementProgress(ach);


        // Only a rise is written, so repeated calls with an unchanged count do nothing. Example:
        // max 5, current 2, three ids marked gives result 3, so the stat becomes 3 and Steam shows
        // 3/5.
        if (ok && result > current) {
            bool ok3 = SteamUserStats.SetStat("currentValue" + ach.ToString(), result);
            Debug.LogWarning("!!! Active Achievement Progress: " + ach.ToString() + " -> "+result + "/"+max);
            
            if (result < max) {
                SteamUserStats.IndicateAchievementProgress(ach.ToString(), (uint)result, (uint)max);
                SteamUserStats.StoreStats();
            } else {
                SteamUserStats.IndicateAchievementProgress(ach.ToString(), (uint)result, (uint)max);
                bool ret = SteamUserStats.SetAchievement(ach.ToString());
                SteamUserStats.StoreStats();
            }
        }
    }


    /// <summary>
    /// tickAchievement FIRST_FLOOR
    /// </summary>
    /// <param name="id"></param>
    public void checkMapJumpAchievement(string id) {
        AchievementType[] types = getAchievementTypeById(id);
        
        // Any type other than FIRST_FLOOR matched by this id is ignored here.
        foreach (AchievementType t in types) {
            if (t == AchievementType.FIRST_FLOOR) {
                ActiveAchievement(t);
            } else {
                continue;
            }
        }
        
    }



    /// <summary>
    /// Check this enemy is the target if it ok create new records
    /// </summary>
    /// <param name="enemyId"></param>
    public void checkEnemyKillAchievement( string enemyId) {
        // The kill is marked before the lookup, so the NO_MATCH progress count below already
        // includes this enemy.
        if ( !checkHasUnlocked(enemyId) ) {
            saveUnlockRef(enemyId);
        }

        AchievementType[] types = getAchievementTypeById(enemyId);

        foreach (AchievementType t in types) {
            switch (t) {
                case AchievementType.DRAGON_SLAYER:
                case AchievementType.I_AM_THE_LEGENDARY:
                case AchievementType.NEW_CHAMPION:
                case AchievementType.BETTER_THAN_CLONE:
                case AchievementType.LAST_ENEMY:
                    ActiveAchievement( t );
                    break;
                // NO_MATCH is not set directly: its progress stat is raised, and
                // AddProgressAchievement sets it when the marked count reaches the Steam max.
                case AchievementType.NO_MATCH:
                    GokenAchievementInfo info = getAchievementInfoByType(t);
                    if ( info != null ) {
                        checkAllEnemyHaveBeenKilled(info.refInfo, t);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the first entry for the type, or null when no entry has it, as with GOKEN.
    /// </summary>
    public GokenAchievementInfo getAchievementInfoByType( AchievementType type ) {
        foreach ( GokenAchievementInfo a in achievementInfoList ) {
            if (a.type == type) {
                return a;
            }
        }

        return null;
    }

    /// <summary>
    /// Check if the enemy is target add them to the list
    /// </summary>
    /// <param name="enemyId"></param>
    /// <returns></returns>
    private AchievementType[] getAchievementTypeById(string enemyId) {
        // Adds a type once for each of its ids that matches, so an id unknown to every list gives
        // an empty array.
        List<AchievementType> result = new List<AchievementType>();

        foreach (GokenAchievementInfo info in achievementInfoList) {
            foreach (string refInfo in info.refInfo) {
                if (enemyId == refInfo){
                    result.Add(info.type);
                }else{
                    continue;
                }
            }
        }

        return result.ToArray();
    }



    /// <summary>
    /// checkAllEnemyInList
    /// </summary>
    /// <param name="enemyList"></param>
    /// <returns></returns>
    private bool checkAllEnemyHaveBeenKilled( string[] enemyList, AchievementType progressType ) {
        // Done only if FieldService returns a record for every listed id. Each found id calls
        // AddProgressAchievement. With three of five found, it is called three times, and the
        // later calls write nothing because the marked count has not changed between them.
        bool done = true;

        foreach ( string id in enemyList ){
            if ( GM.Service<FieldService>().GetUserEnemyWithoutInsert(id) == null ) {
                done = false;
            } else {
                //UpdateProgress
                this.AddProgressAchievement(progressType);
            }
        }

        return done;
    }


    private int getAchievementProgress(AchievementType type) {
        // Same first-match rule as getAchievementInfoByType; the list copy exists only to use
        // Find.
        List<GokenAchievementInfo> list = new List<GokenAchievementInfo>(achievementInfoList);
        GokenAchievementInfo info = list.Find( a => a.type == type );

        if (info == null) {
            return 0;
        }

        int result = 0;
        // Example: FIVE_SWORD lists five weapon ids; if three are marked in PlayerPrefs the result
        // is 3.
        foreach ( string refInfo in info.refInfo ){
            if (checkHasUnlocked(refInfo) == true) {
                result++;
            }
        }

        return result;
    }


    //===WEAPON
    public void checkWeaponAchievement(string weapID) {
        // Same scan as getAchievementTypeById, so one weapon id can yield several types.
        AchievementType[] types = getAchievementTypeByWeaponId(weapID);

        foreach (AchievementType t in types) {
            switch ( t ) {
                case AchievementType.KUNAI:
                case AchievementType.SHIELDSWORD:
                case AchievementType.TWINSCYTHES:
                case AchievementType.GREAT_SWORD:
                    ActiveAchievement( t );
                    break;

                case AchievementType.FIVE_SWORD:
                    GokenAchievementInfo info = getAchievementInfoByType(t);
                    if (info != null) {
                        // FIVE_SWORD needs each of its listed weapons at level 3 or higher before
                        // its count reaches the full list.
                        checkAllWeaponsHaveReachLevel(info.refInfo, 3, t);
                    }
                    break;

                case AchievementType.WEAPON_IS_MINE:
                    UserWeapon uw = GM.Service<WeaponService>().GetUserWeapon(weapID);
                    if (uw != null) {
                        // Only an exact level of 2 on the weapon passed in sets WEAPON_IS_MINE;
                        // its id list just decides that this case is reached.
                        if (uw.Level == 2) {
                            ActiveAchievement(t);
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }


    private AchievementType[] getAchievementTypeByWeaponId(string weapID){
        List<AchievementType> result = new List<AchievementType>();

        foreach (GokenAchievementInfo info in achievementInfoList) {
            foreach (string refInfo in info.refInfo) {
                if (weapID == refInfo) {
                    result.Add(info.type);
                }else{
                    continue;
                }
            }
        }

        return result.ToArray();
    }



    /// <summary>
    /// checkAllWeaponsInList
    /// </summary>
    /// <param name="weaponList"></param>
    /// <returns></returns>
    private bool checkAllWeaponsHaveReachLevel( string[] weaponList, int level, AchievementType progressType ) {
        // Done only if every listed weapon is owned and at least at the given level.
        bool done = true;

        foreach ( string id in weaponList ){
            UserWeapon userWeap = GM.Service<WeaponService>().GetUserWeapon(id);

            if (userWeap == null) { 
                //not have the weapon
                done = false;
            } else{
                if (userWeap.Level < level) {
                    done = false; //not level 3
                } else {
                    // Marking first makes the progress count in AddProgressAchievement include
                    // this weapon.
                    if (checkHasUnlocked(id) == false) {
                        saveUnlockRef(id); //unlock the weapon if it have level 3 already and have not been unlocked
                    }
                    
                    this.AddProgressAchievement(progressType);
                }
            }            
        }

        return done;
    }


    /// <summary>
    /// The stored value is irrelevant; checkHasUnlocked tests only whether the key exists, and the
    /// raw id is the key, in the same PlayerPrefs space as the game's other prefs.
    /// </summary>
    private void saveUnlockRef( string id ){
        PlayerPrefs.SetInt(id, 1);
    }


    private bool checkHasUnlocked(string id) {
        return PlayerPrefs.HasKey(id);
    }
}
