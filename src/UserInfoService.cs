/*
 * Keeps one persisted player record and a set of per-source status records, read and written
 * through the stores that Init takes from CrudFactory. Nearly every getter and setter goes through
 * GetUserInfo. If no record is stored yet, GetUserInfo builds a default one from the level-1
 * master row and the start spawn point. Setters change that record and write it back through
 * SaveUserInfo. Experience gains promote the player one level at a time while the total experience
 * reaches the next level's cumulative threshold, firing OnLevelUp on each step. Play time is
 * tracked by differencing Time.realtimeSinceStartup against the shared GlobalDefine.TimePlay mark.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class UserInfoService
{
    /// <summary>
    /// Player record store; each lookup goes through FindOne, and the record written by
    /// InitUserData uses FixedId.ZERO as its id.
    /// </summary>
    private IUserCrud<UserInfo> userInfoCrud;
    private IUserCrud<UserStatus> userStatusCrud;
    private IMasterCrud<MasterPlayerLV> playerLvCrud;
    /// <summary>
    /// Invoked once per level gained, after Level, HP and Stamina are already updated; it may be
    /// left null.
    /// </summary>
    public System.Action<UserInfo> OnLevelUp { get; set; }

    public UserInfoService()
    {
        // Stores are assigned here so every method can use them straight after construction.
        this.Init();
    }

    public void Init()
    {
        this.userInfoCrud = CrudFactory.GetUserCrud<UserInfo>();
        this.userStatusCrud = CrudFactory.GetUserCrud<UserStatus>();
        this.playerLvCrud = CrudFactory.GetMasterCrud<MasterPlayerLV>();
    }

    /// <summary>
    /// True only while no player record is stored; any call to GetUserInfo creates one, so this
    /// turns false from then on.
    /// </summary>
    public bool IsFirstPlayTimes()
    {
        return this.userInfoCrud.FindOne() == null;
    }

    /// <summary>
    /// Deletes only the player record; status records are kept. The next GetUserInfo rebuilds the
    /// defaults.
    /// </summary>
    public void Reset()
    {
        UserInfo userInfo = this.userInfoCrud.FindOne();
        if (userInfo != null)
        {
            this.userInfoCrud.Delete(userInfo.Id);
        }
    }

    /// <summary>
    /// Lazily creates and stores the default record on first access, so callers never get null
    /// here.
    /// </summary>
    public UserInfo GetUserInfo()
    {
        UserInfo userInfo = this.userInfoCrud.FindOne();
        if (userInfo == null)
        {
            userInfo = this.InitUserData();
        }
        return userInfo;
    }

    /// <summary>
    /// A null or empty name falls back to the localized common message used as the default player
    /// name.
    /// </summary>
    public void CreateUserName(string name)
    {
        UserInfo userInfo = this.GetUserInfo();
        if (string.IsNullOrEmpty(name))
        {
            name = GM.Service<MessageService>().GetCommonMessageValueById(GlobalDefine.PLAYER_ID);
        }
        userInfo.Name = name;
        SaveUserInfo(userInfo);
    }
    public UserInfo InitUserData()
    {
        // Throws if the level table has no row with Level 1, because mLv is used without a null
        // check.
        var playerLv1 = this.playerLvCrud.GetListAll();
        MasterPlayerLV mLv = playerLv1.Find(ml => ml.Level == 1);

        // Level holds the master row's Id, not the numeric level; GetCurrentRealLevel maps it back
        // through GetLevel.
        UserInfo userInfo = new UserInfo()
        {
            Id = FixedId.ZERO,
            PlayerId = "PLY_0001",
            MainWeaponId = "WEA_0001",
            SubWeaponId = string.Empty,
            LastPositionX = 0,
            LastPositionY = 0,
            LastPositionZ = 0,
            LastCamTriggerID = string.Empty,
            LastMapId = "map_1100",
            Level = mLv.Id,
            HP = mLv.HpMax,
            Stamina = mLv.StaminaMax,
            Gold = 0,
            Name = GM.Service<MessageService>().GetCommonMessageValueById(GlobalDefine.PLAYER_ID),
            LastRegion = "REGIONNAME_1100_FirstRegion"
        };
        this.userInfoCrud.InsertOrUpdate(userInfo);
        // Game event data is initialised after the record is inserted, so it runs once per fresh
        // record.
        GM.Service<GameEventService>().InitDataFirstTimes();

        // The start point position and rotation are applied to the returned object after the
        // insert.
        MasterSpawnPoint startSpawnPoint = GM.Map.GetStartPoint(userInfo.LastMapId);
        userInfo.LastPositionX = startSpawnPoint.PosX;
        userInfo.LastPositionY = startSpawnPoint.PosY;
        userInfo.LastPositionZ = startSpawnPoint.PosZ;
        userInfo.LastRotation = startSpawnPoint.RotY;
        return userInfo;
    }

    public void SaveUserInfo(UserInfo newInfo)
    {
        // Makes sure a record exists, creating the default if needed; the object passed in is what
        // gets written.
        UserInfo userInfo = this.GetUserInfo();

        this.userInfoCrud.InsertOrUpdate(newInfo);
    }

    /// <summary>
    /// Keeps the current map and changes only the coordinates.
    /// </summary>
    public void SetLastPosition(Vector3 position)
    {
        UserInfo userInfo = this.GetUserInfo();
        this.SetLastPosition(userInfo.LastMapId, position);
    }
    public void SetLastRegion(string id)
    {
        UserInfo userInfo = this.GetUserInfo();
        userInfo.LastRegion = id;
        this.SaveUserInfo(userInfo);
    }

    public void UpdateWeaponInfo(bool isMainWeapon, string weaponID)
    {
        UserInfo userInfo = this.GetUserInfo();
        if (isMainWeapon)
        {
            userInfo.MainWeaponId = weaponID;
        }
        else
        {
            userInfo.SubWeaponId = weaponID;
        }
        SaveUserInfo(userInfo);
    }

    public void SetLastPosition(string mapId, Vector3 position)
    {
        UserInfo userInfo = this.GetUserInfo();
        userInfo.LastMapId = mapId;
        userInfo.LastPositionX = position.x;
        userInfo.LastPositionY = position.y;
        userInfo.LastPositionZ = position.z;
        this.SaveUserInfo(userInfo);
    }

    public void SetLastRotation(float rotation)
    {
        UserInfo userInfo = this.GetUserInfo();
        userInfo.LastRotation = rotation;
        this.SaveUserInfo(userInfo);
    }

    public Vector3 GetLastPosition()
    {
        UserInfo userInfo = this.GetUserInfo();
        return new Vector3(userInfo.LastPositionX, userInfo.LastPositionY, userInfo.LastPositionZ);
    }

    /// <summary>
    /// Get Level Data
    /// </summary>
    /// <param name="lvId"></param>
    /// <returns></returns>
    public MasterPlayerLV GetLevel(string lvId)
    {
        return this.playerLvCrud.Find(lvId);
    }

    /// <summary>
    /// Sum of ExpNeed over every level row; for example, rows needing 100, 200 and 300 give 600.
    /// </summary>
    public int GetTotalRequireExp()
    {
        var allLv = this.playerLvCrud.GetListAll();
        return allLv.Sum(lv => lv.ExpNeed);
    }

    /// <summary>
    /// Cumulative experience to reach targetLv: the ExpNeed of every row with a lower Level. With
    /// rows L1=100, L2=200 and L3=300, targetLv 3 gives 100+200=300.
    /// </summary>
    public int GetTotalLevelExp(int targetLv)
    {
        var allLv = this.playerLvCrud.GetListAll();
        allLv.Sort((x, y) => Comparer<int>.Default.Compare(x.Level, y.Level));
        return allLv.Where(lv => lv.Level < targetLv).Sum(lv => lv.ExpNeed);
    }

    /// <summary>
    /// CheckLevelUp
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="expReceive"></param>
    public void CheckLevelUp(UserInfo userInfo, int expReceive)
    {
        int currentExp = userInfo.Exp;
        // Stores the new total, then repeats CheckNextLevel until it fails, so one large gain can
        // raise several levels. Nothing is saved here; the caller saves. With thresholds L2=100
        // and L3=300, 250 total experience moves L1 to L2 and stops.
        int newExp = userInfo.Exp + expReceive;
        userInfo.Exp = newExp;
        while (this.CheckNextLevel(userInfo, newExp)) ;
    }

    /// <summary>
    /// CheckNextLevel
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="newExp"></param>
    /// <returns></returns>
    private bool CheckNextLevel(UserInfo userInfo, int newExp)
    {
        // Looks up the player's current row through the stored Level id.
        MasterPlayerLV mplv = this.GetLevel(userInfo.Level);
        // An empty NextLevel marks the top level, which returns false and ends the loop in
        // CheckLevelUp.
        if (!String.IsNullOrEmpty(mplv.NextLevel))
        {
            MasterPlayerLV mplv2 = this.GetLevel(mplv.NextLevel);
            int totalReq = this.GetTotalLevelExp(mplv2.Level);
            // Compares against the cumulative threshold, not against that level's own ExpNeed.
            if (newExp >= totalReq)
            {
                //level up now
                userInfo.Level = mplv2.Id;
                // Levelling up refills HP and Stamina to the new level's maximums.
                userInfo.HP = mplv2.HpMax;
                userInfo.Stamina = mplv2.StaminaMax;
                if (OnLevelUp != null)
                {
                    OnLevelUp(userInfo);
                }
                return true;
            }
        }
        return false;
    }

    public void ReceiveGoldExp(int gold, int exp)
    {
        // Tattoo buffs are percentages: gold 50 with a 10% buff gives 5 extra, so 55 gold is
        // added.
        float goldBuff = GM.Service<TattooService>().GetBuff(TattooType.GOLD) / 100f;
        float expBuff = GM.Service<TattooService>().GetBuff(TattooType.EXP) / 100f;
        float gold2Exp = gold * goldBuff;
        float exp2Exp = exp * expBuff;
        // Any positive buff grants at least 1 extra. Gold 3 at 10% gives 0.3, raised to 1, so 4 is
        // added.
        if (goldBuff > 0)
        {
            gold2Exp = Mathf.Max(1, gold2Exp);
        }
        if (expBuff > 0)
        {
            exp2Exp = Mathf.Max(1, exp2Exp);
        }
        UserInfo info = this.GetUserInfo();
        info.Gold += gold + Mathf.RoundToInt(gold2Exp);
        // While the player is dead, gold is still added but no experience is applied.
        if (!GM.Player.isDie)
            this.CheckLevelUp(info, exp + Mathf.RoundToInt(exp2Exp));
        
        this.SaveUserInfo(info);
    }

    public IDataView<UserInfo> GetUserInfoView(MonoBehaviour mono)
    {
        // View bound to the FixedId.ZERO record and to the given MonoBehaviour.
        return CrudFactory.CreateUserDataView<UserInfo>(FixedId.ZERO, mono);
    }

    public void SetStartPoint(string startPointId)
    {
        Logger.Log("st Id " + startPointId);
        // Moves the player to the start point's map and position and takes its Y rotation; each
        // setter saves separately.
        MasterSpawnPoint startPoint = GM.Service<FieldService>().GetStartPointById(startPointId);
        this.SetLastPosition(startPoint.MapId, startPoint.Position);
        this.SetLastRotation(startPoint.RotY);
    }

    public double UpdatePlayHours()
    {
        // Seconds elapsed since the TimePlay mark. The mark is then moved to now so the same
        // interval is not counted twice.
        float timePlay = Time.realtimeSinceStartup - GlobalDefine.TimePlay;
        GlobalDefine.TimePlay = Time.realtimeSinceStartup;
        UserInfo info = this.GetUserInfo();
        info.PlayHours += timePlay;
        this.SaveUserInfo(info);
        return info.PlayHours;
    }
    public double GetRealtimePlayHours()
    {
        UserInfo info = this.GetUserInfo();
        // Adds only the time elapsed since the last UpdatePlayHours call to the saved total.
        return info.PlayHours + (Time.realtimeSinceStartup - GlobalDefine.TimePlay);
    }
    public string GetFormatedPlayHours()
    {
        // PlayHours holds seconds. TimeSpan.Hours drops whole days, so 90000 seconds (1 day 1
        // hour) prints as "01:00".
        TimeSpan timeSpan = TimeSpan.FromSeconds(GetRealtimePlayHours());
        return string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
    }

    public int GetCurrentRealLevel()
    {
        // Turns the stored level id into the numeric Level of that master row.
        return this.GetLevel(this.GetUserInfo().Level).Level;
    }
    #region Status Info
    public void SaveStatus(string sourceId, float timeRemain, float timeLife, float val)
    {
        // Status records are keyed by sourceId, one per source.
        var uS = this.userStatusCrud.Find(sourceId);
        if (uS == null)
        {
            uS = new UserStatus()
            {
                Id = sourceId,
                TimeLifeRemain = timeRemain,
                TimeLife = timeLife,
                BuffValue = val
            };
        }
        else
        {
            // An existing status updates only its remaining time; TimeLife and BuffValue keep the
            // values from its first save.
            uS.TimeLifeRemain = timeRemain;
        }

        this.userStatusCrud.InsertOrUpdate(uS);
    }
    public void RemoveStatus(string Id)
    {
        // Delete is called only when the record exists, so unknown ids are ignored.
        var uS = this.userStatusCrud.Find(Id);
        if (uS != null)
        {
            this.userStatusCrud.Delete(Id);
        }
    }
    public List<UserStatus> GetAllStatus()
    {
        return this.userStatusCrud.GetListAll();
    }
    #endregion
}
