/*
 * Serves as the access point for master data (spawn points, enemy groups and settings, gimmicks,
 * NPCs, map jumps, save, sound and region points, safe zones, weapons, attacks, combat data) and
 * for user enemy and object records. The constructor runs Init, which fetches every store handle
 * from CrudFactory, and all reads and writes then go through those handles. Enemy lookups chain a
 * spawn point to its group through ObjectId, then the group to its settings through
 * EnemySettingIds. New IDs are made by scanning a store for the highest number after the '_'
 * separator and adding one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FieldService
{
    // CRUDクラス

    // マスター
    IMasterCrud<MasterSpawnPoint> crudSpawnPoint;
    /// <summary>
    /// Each handle is null until Init runs; the constructor calls Init, so a constructed instance
    /// always has them set.
    /// </summary>
    IMasterCrud<MasterGimmick> crudGimmick;
    IMasterCrud<MasterEnemyGroup> crudEnemyGroup;
    IMasterCrud<MasterEnemySetting> crudEnemySetting;
    IMasterCrud<MasterEnemy> crudEnemy;
    IMasterCrud<MasterNPC> crudNPC;
    IMasterCrud<MasterMapJump> crudMapJump;
    IMasterCrud<MasterSavePoint> crudSavePoint;
    IMasterCrud<MasterSafeZone> crudSafeZone;
    IMasterCrud<MasterSoundPoint> crudSoundPoint;
    IMasterCrud<MasterRegionPoint> crudRegionPoint;
    IMasterCrud<MasterWeapon> crudWeapon;
    IMasterCrud<MasterAttackData> crudAttack;
    IMasterCrud<CustomCombatData> crudCombat;

    // ユーザー
    IUserCrud<UserObject> crudUserObject;
    IUserCrud<UserEnemy> crudUserEnemy;

    // 一時
    const char SEPARE = '_';
    /// <summary>
    /// Standard numeric format for a zero-padded minimum of four digits: 13 becomes "0013", while
    /// 12345 keeps all five digits.
    /// </summary>
    const string LEADING_ZEROS = "D4"; // 0埋め表示

    public FieldService()
    {
        // Init is public, so calling it again later fetches every handle from CrudFactory anew.
        Init();
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // マスター
        crudSpawnPoint = CrudFactory.GetMasterCrud<MasterSpawnPoint>();
        crudGimmick = CrudFactory.GetMasterCrud<MasterGimmick>();
        crudEnemyGroup = CrudFactory.GetMasterCrud<MasterEnemyGroup>();
        crudEnemySetting = CrudFactory.GetMasterCrud<MasterEnemySetting>();
        crudEnemy = CrudFactory.GetMasterCrud<MasterEnemy>();
        crudNPC = CrudFactory.GetMasterCrud<MasterNPC>();
        crudMapJump = CrudFactory.GetMasterCrud<MasterMapJump>();
        crudSavePoint = CrudFactory.GetMasterCrud<MasterSavePoint>();
        crudSafeZone = CrudFactory.GetMasterCrud<MasterSafeZone>();
        crudSoundPoint = CrudFactory.GetMasterCrud<MasterSoundPoint>();
        crudRegionPoint = CrudFactory.GetMasterCrud<MasterRegionPoint>();
        crudWeapon = CrudFactory.GetMasterCrud<MasterWeapon>();
        crudAttack = CrudFactory.GetMasterCrud<MasterAttackData>();
        crudCombat = CrudFactory.GetMasterCrud<CustomCombatData>();

        // ユーザー
        crudUserObject = CrudFactory.GetUserCrud<UserObject>();
        crudUserEnemy = CrudFactory.GetUserCrud<UserEnemy>();
    }

    /// <summary>
    /// エリア毎のスポーンデータを取得
    /// 指定したマップにスポーンする敵グループとその設定データ一覧を取得
    /// </summary>
    public List<AreaSpawnData> GetSpawnData(string mapId)
    {
        // Results follow the order of the store's list; points on other maps are skipped.
        var spawnList = new List<AreaSpawnData>();
        var points = crudSpawnPoint.GetListAll();

        for (int i = 0; i < points.Count; i++)
        {
            // MapId must equal mapId exactly, with ordinal string equality, so case differences do
            // not match.
            if (points[i].MapId == mapId)
            {
                var spawnPoint = points[i];
                // 敵スポーンポイント
                if (spawnPoint.PointType == PointType.ENEMY_GROUP)
                {
                    // For enemy-group points, ObjectId is used as the group's Id. Each
                    // EnemySettingIds entry is then looked up in turn, so the settings keep the
                    // group's order.
                    var group = crudEnemyGroup.Find(points[i].ObjectId);
                    var settings = new List<MasterEnemySetting>();

                    // 敵セッティングリスト作成
                    for (int n = 0; n < group.EnemySettingIds.Count; n++)
                    {
                        settings.Add(crudEnemySetting.Find(group.EnemySettingIds[n]));
                    }
                    spawnList.Add(new AreaSpawnData(spawnPoint, group, settings));
                }
                // 敵以外のスポーンポイント
                else
                {

                    // Non-enemy points carry no group or settings. Both are passed as null, so a
                    // consumer of AreaSpawnData must check the point type before using them.
                    spawnList.Add(new AreaSpawnData(spawnPoint, null, null));
                }
            }
        }

        return spawnList;
    }

    public List<MasterSpawnPoint> GetAllSpawnpointByArea(string areaId)
    {
        // Matches the same MapId as GetSpawnData but returns the raw points, without resolving
        // groups or settings.
        var allList = GetAllSpawnpoint();
        var filterdList = new List<MasterSpawnPoint>();
        foreach (var item in allList)
        {
            if (item.MapId == areaId)
            {
                filterdList.Add(item);
            }
        }
        return filterdList;
    }

    //CustomCombat

    public CustomCombatData GetCustomCombatDataBySizeID(string SizeID)
    {
        // Does a linear scan over all combat data, comparing SizeID with each Id. It returns the
        // first match, or null when nothing matches.
        var list = GetAllCombatData();
        foreach (var item in list)
        {
            if(item.Id == SizeID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// スポーンポイントの敵セッティングの一覧を取得
    /// </summary>
    public List<MasterEnemySetting> GetSpawnPointSettings(string spawnPointId)
    {
        // Follows the same point, group and settings chain as the enemy branch of GetSpawnData, so
        // the point's ObjectId has to name an existing enemy group.
        var point = GetSpawnPointById(spawnPointId);
        var group = crudEnemyGroup.Find(point.ObjectId);
        var settings = new List<MasterEnemySetting>();

        // 敵セッティングリスト作成
        for (int n = 0; n < group.EnemySettingIds.Count; n++)
        {
            settings.Add(crudEnemySetting.Find(group.EnemySettingIds[n]));
        }

        return settings;
    }

    /// <summary>
    /// グループに紐づく敵の設定情報一覧を取得
    /// </summary>
    public List<MasterEnemySetting> GetGroupSettings(string groupId)
    {
        // Starts the same settings lookup from a group Id directly; the result has one entry per
        // EnemySettingIds element, in that order.
        var group = crudEnemyGroup.Find(groupId);
        var settings = new List<MasterEnemySetting>();

        // 敵セッティングリスト作成
        for (int n = 0; n < group.EnemySettingIds.Count; n++)
        {
            settings.Add(crudEnemySetting.Find(group.EnemySettingIds[n]));
        }

        return settings;
    }

    /// <summary>
    /// 指定の型の一覧からIDの一覧にして返却する
    /// </summary>
    public string[] GetIdList<T>() where T : MasterModel, new()
    {
        // Fetches a store for T from CrudFactory instead of using the fields, so any MasterModel
        // type works; the IDs follow the store's list order.
        IMasterCrud<T> csv = CrudFactory.GetMasterCrud<T>();
        List<T> list = csv.GetListAll();

        var idList = new List<string>();
        foreach (var n in list)
        {
            idList.Add(n.Id);
        }

        return idList.ToArray();
    }

    /// <summary>
    /// 指定の型の一覧からIDの一覧にして返却する
    /// filterで指定したタイプのIDだけ返す
    /// </summary>
    public string[] GetIdList<T>(params PointType[] filter) where T : MasterSpawnPoint, new()
    {
        // Spawn-point variant: only points whose PointType appears in filter contribute their Id.
        IMasterCrud<T> csv = CrudFactory.GetMasterCrud<T>();
        List<T> list = csv.GetListAll();

        var idList = new List<string>();

        foreach (var n in list)
        {
            var n2 = n as MasterSpawnPoint;
            // An Id is added once for each filter entry equal to its PointType. An empty filter
            // therefore returns an empty array, and a type listed twice adds the Id twice.
            foreach (var f in filter)
            {
                if (n2.PointType == f) idList.Add(n2.Id);
            }
        }

        return idList.ToArray();
    }

    /// <summary>
    /// 全てのスポーンポイント取得
    /// </summary>
    public List<MasterSpawnPoint> GetAllSpawnpoint()
    {
        var sp = crudSpawnPoint.GetListAll();
        return sp;
    }

    /// <summary>
    /// 全ての敵情報取得
    /// </summary>
    public List<MasterEnemy> GetAllEnemy()
    {
        // GetAllEnemy and GetAllMasterEnemy both read the same enemy store and return the same
        // list.
        var sp = crudEnemy.GetListAll();
        return sp;

    }

    /// <summary>
    /// 全ての判定ポイント取得
    /// </summary>
    public List<MasterRegionPoint> GetAllRegionPoint()
    {
        var sp = crudRegionPoint.GetListAll();
        return sp;
    }

    /// <summary>
    /// 全ての敵グループ取得
    /// </summary>
    public List<MasterEnemyGroup> GetAllEnemyGroup()
    {
        var egs = crudEnemyGroup.GetListAll();
        return egs;
    }

    /// <summary>
    /// 全ての武器マスター取得
    /// </summary>
    public List<MasterWeapon> GetAllWeapons()
    {
        var list = crudWeapon.GetListAll();
        return list;
    }

    /// <summary>
    /// 全てのギミック取得
    /// </summary>
    public List<MasterGimmick> GetAllGimmicks()
    {
        var sp = crudGimmick.GetListAll();
        return sp;
    }

    /// <summary>
    /// 全てのNPC取得
    /// </summary>
    public List<MasterNPC> GetAllNPC()
    {
        var npcs = crudNPC.GetListAll();
        return npcs;
    }

    /// <summary>
    /// 全て攻撃情報マスター取得
    /// </summary>
    public List<MasterAttackData> GetAllAttack()
    {
        var atkData = crudAttack.GetListAll();
        return atkData;
    }

    /// <summary>
    /// 全てのユーザー敵データ一覧を取得
    /// </summary>
    public List<UserEnemy> GetAllUserEnemy()
    {
        var enemys = crudUserEnemy.GetListAll();
        return enemys;
    }

    /// <summary>
    /// 全ての敵マスター一覧を取得
    /// </summary>
    public List<MasterEnemy> GetAllMasterEnemy()
    {
        var enemys = crudEnemy.GetListAll();
        return enemys;
    }

    /// <summary>
    /// カスタム戦闘データ一覧を取得
    /// </summary>
    public List<CustomCombatData> GetAllCombatData()
    {
        var list = crudCombat.GetListAll();
        return list;
    }


    /// <summary>
    /// スポーンポイント取得
    /// </summary>
    public MasterSpawnPoint GetSpawnPointById(string id)
    {
        var sp = crudSpawnPoint.Find(id);
        return sp;
    }

    /// <summary>
    /// 攻撃情報マスター取得
    /// </summary>
    public MasterAttackData GetAttackDataById(string id)
    {
        var attack = crudAttack.Find(id);
        return attack;
    }

    /// <summary>
    /// 敵グループマスター取得
    /// </summary>
    public MasterEnemyGroup GetEnemyGroup(string id)
    {
        var group = crudEnemyGroup.Find(id);
        return group;
    }

    /// <summary>
    /// ギミックマスター取得
    /// </summary>
    public MasterGimmick GetGimmick(string id)
    {
        var gimmick = crudGimmick.Find(id);
        return gimmick;
    }

    /// <summary>
    /// マップ移動マスター取得
    /// </summary>
    public MasterMapJump GetMapJump(string id)
    {
        var mapJump = crudMapJump.Find(id);
        return mapJump;
    }

    /// <summary>
    /// サウンドポイントマスター取得
    /// </summary>
    public MasterSoundPoint GetSoundPoint(string id)
    {
        var SoundPoint = crudSoundPoint.Find(id);
        return SoundPoint;
    }

    /// <summary>
    /// 判定ポイントマスター取得
    /// </summary>
    public MasterRegionPoint GetRegionPoint(string id)
    {
        var RegionPoint = crudRegionPoint.Find(id);
        return RegionPoint;
    }

    /// <summary>
    /// セーブポイントマスター取得
    /// </summary>
    public MasterSavePoint GetSavePoint(string id)
    {
        var savePoint = crudSavePoint.Find(id);
        return savePoint;
    }

    /// <summary>
    /// 安全地帯マスター取得
    /// </summary>
    public MasterSafeZone GetSafeZone(string id)
    {
        var safeZone = crudSafeZone.Find(id);
        return safeZone;
    }

    /// <summary>
    /// NPCマスター取得
    /// </summary>
    public MasterNPC GetNPC(string id)
    {
        var npc = crudNPC.Find(id);
        return npc;
    }

    /// <summary>
    /// 武器マスター取得
    /// </summary>
    public MasterWeapon GetWeaponById(string id)
    {
        var weapon = crudWeapon.Find(id);
        return weapon;
    }

    /// <summary>
    /// 敵マスター取得
    /// </summary>
    public MasterEnemy GetEnemyById(string id)
    {
        var enemy = crudEnemy.Find(id);
        return enemy;
    }

    /// <summary>
    /// 開始ポイント取得
    /// </summary>
    public MasterSpawnPoint GetStartPointById(string id)
    {
        var sp = crudSpawnPoint.Find(id);
        // Returns null both when no point has this id and when the point exists but is not a
        // START_POINT.
        if (sp != null && sp.PointType == PointType.START_POINT) return sp;
        return null;
    }

    /// <summary>
    /// 指定したギミックIDに紐づくスポーンポイントを返却
    /// </summary>
    public List<MasterSpawnPoint> GetSpawnPointByGimmickId(string gimmickId)
    {
        var spawnPointList = new List<MasterSpawnPoint>();
        var allPointList = GetAllSpawnpoint();

        for (int i = 0; i < allPointList.Count; i++)
        {
            // Compares ObjectId with gimmickId for every point type, not only gimmick points.
            if (allPointList[i].ObjectId == gimmickId) spawnPointList.Add(allPointList[i]);
        }
        return spawnPointList;
    }

    /// <summary>
    /// 全ての開始地点を取得
    /// </summary>
    public List<MasterSpawnPoint> GetAllStartPoint()
    {
        // Uses the generic GetListAll overload; null entries are skipped before PointType is read.
        var sp = crudSpawnPoint.GetListAll<MasterSpawnPoint>();
        var list = new List<MasterSpawnPoint>();
        foreach (var n in sp)
        {
            if (n != null && n.PointType == PointType.START_POINT)
            {
                list.Add(n);
            }
        }
        return list;
    }

    /// <summary>
    /// ユーザーオブジェクトデータを取得
    /// </summary>
    public UserObject GetUserObject(string id)
    {
        var user = crudUserObject.Find(id);
        return user;
    }

    /// <summary>
    /// ユーザー敵データを取得
    /// </summary>
    public UserEnemy GetUserEnemy(string id)
    {
        // When no record exists, one is created with KillCount 0 and stored at once, so a later
        // call finds it instead of creating it again.
        var enemy = crudUserEnemy.Find(id);
        if (enemy == null)
        {
            enemy = new UserEnemy { Id = id, KillCount = 0 };
            crudUserEnemy.InsertOrUpdate(enemy);
        }
        return enemy;
    }


    /// <summary>
    /// デバック用ユーザーエネミーデータを取得
    /// </summary>
    public UserEnemy GetUserEnemyWithoutInsert(string id)
    {
        // Unlike GetUserEnemy, this returns null for an unknown id and writes nothing.
        var enemy = crudUserEnemy.Find(id);
        return enemy;
    }

    /// <summary>
    /// スポーンポイントセーブ
    /// </summary>
    public void SaveSpawnPoint(MasterSpawnPoint sp)
    {
        // A point with no Id gets the next sequential spawn point ID before saving. The caller's
        // object is changed, so its Id is available afterwards.
        if (string.IsNullOrEmpty(sp.Id)) sp.Id = GenerateSpawnPointId();
        crudSpawnPoint.InsertOrUpdate(sp);
    }

    /// <summary>
    /// 敵設定セーブ
    /// </summary>
    public void SaveEnemySetting(MasterEnemySetting setting)
    {
        crudEnemySetting.InsertOrUpdate(setting);
    }

    /// <summary>
    /// 武器マスターセーブ
    /// </summary>
    public void SaveWeapon(MasterWeapon weapon)
    {
        crudWeapon.InsertOrUpdate(weapon);
    }


    /// <summary>
    /// 攻撃情報マスターセーブ
    /// </summary>
    public void SaveAttack(MasterAttackData attack)
    {
        crudAttack.InsertOrUpdate(attack);
    }

    /// <summary>
    /// ユーザーオブジェクトデータセーブ
    /// </summary>
    public void SaveUserObjectData(UserObject userData)
    {
        crudUserObject.InsertOrUpdate(userData);
    }

    /// <summary>
    /// 敵グループセット
    /// </summary>
    public void UpdateEnemyGroup(string groupId, List<string> enemies, bool autoSpawn, float radius, float respawnTime)
    {
        // Loads the stored group and overwrites four of its fields, leaving the others as stored;
        // groupId has to name an existing group.
        var targetGroup = crudEnemyGroup.Find(groupId);
        // Assigns the caller's list itself as EnemySettingIds.
        targetGroup.EnemySettingIds = enemies;
        targetGroup.AutoSpawn = autoSpawn;
        targetGroup.Radius = radius;
        targetGroup.RespawnTime = respawnTime;
        crudEnemyGroup.InsertOrUpdate(targetGroup);
    }

    /// <summary>
    /// ギミック更新
    /// </summary>
    public void UpdateGimmick(MasterGimmick gimmick)
    {
        crudGimmick.InsertOrUpdate(gimmick);
    }

    /// <summary>
    /// 敵更新
    /// </summary>
    public void UpdateEnemy(MasterEnemy enemy)
    {
        crudEnemy.InsertOrUpdate(enemy);
    }

    /// <summary>
    /// マップジャンプ更新
    /// </summary>
    public void UpdateMapJump(MasterMapJump mapJump)
    {
        crudMapJump.InsertOrUpdate(mapJump);
    }

    /// <summary>
    /// サウンドポイント更新
    /// </summary>
    public void UpdateSoundPoint(MasterSoundPoint soundPoint)
    {
        crudSoundPoint.InsertOrUpdate(soundPoint);
    }

    /// <summary>
    /// 判定ポイント更新
    /// </summary>
    public void UpdateRegionPoint(MasterRegionPoint regionPoint)
    {
        crudRegionPoint.InsertOrUpdate(regionPoint);
    }

    /// <summary>
    /// セーブポイント更新
    /// </summary>
    public void UpdateSavePoint(MasterSavePoint savePoint)
    {
        crudSavePoint.InsertOrUpdate(savePoint);
    }

    /// <summary>
    /// 安全地帯更新
    /// </summary>
    public void UpdateSafeZone(MasterSafeZone safeZone)
    {
        crudSafeZone.InsertOrUpdate(safeZone);
    }

    public void SaveUserEnemy(UserEnemy userData)
    {
        crudUserEnemy.InsertOrUpdate(userData);
    }

    public void SaveAllUserEnemy()
    {
        // Writes one record with KillCount 1 for every enemy master Id, whatever count each had
        // before.
        var enemies = GetAllEnemy();
        foreach (var n in enemies)
        {
            crudUserEnemy.InsertOrUpdate(new UserEnemy { Id = n.Id, KillCount = 1 });
        }
    }

    // CREATE

    /// <summary>
    /// エネミーセッティング追加
    /// </summary>
    public string CreateEnemySetting(MasterEnemySetting setting)
    {
        // Any Id already set on setting is replaced by a newly generated one, and that value is
        // returned.
        setting.Id = GenerateEnemySettingId();
        crudEnemySetting.InsertOrUpdate(setting);
        return setting.Id;
    }

    /// <summary>
    /// エネミーセッティングID生成
    /// </summary>
    public string GenerateEnemySettingId()
    {
        // Reads every enemy setting so the new number is one past the highest found.
        var list = crudEnemySetting.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                // Takes the text between the first and second '_' and parses it as a number. An ID
                // with no '_', or with non-numeric text there, throws, and the empty catch skips
                // that record.
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        // With IDs whose numbers are 7 and 12, biggestId is 12 and the new number is 13, formatted
        // as "0013". An empty store gives "0001".
        biggestId++;
        string newId = GlobalDefine.ENEMY_SETTING + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// スポーンポイントID生成
    /// </summary>
    public string GenerateSpawnPointId()
    {
        // Same scan and numbering as GenerateEnemySettingId, over spawn points; each generator
        // reads only its own store, so each type numbers independently.
        var list = crudSpawnPoint.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.SPAWN_POINT + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// マップジャンプID生成
    /// </summary>
    public string GenerateMapJumpId()
    {
        // Same scan as the other generators, over map jumps; nothing here stores the result, so
        // two calls before a save return the same ID.
        var list = crudMapJump.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.MAP_JUMP + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// サウンドポイントID生成
    /// </summary>
    public string GenerateSoundPointId()
    {
        // Same scan and numbering, over sound points.
        var list = crudSoundPoint.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.SOUND_POINT + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// 判定ポイントID生成
    /// </summary>
    public string GenerateRegionPointId()
    {
        // Same scan and numbering, over region points.
        var list = crudRegionPoint.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.REGION_POINT + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// セーブポイントID生成
    /// </summary>
    public string GenerateSavePointId()
    {
        // Same scan and numbering, over save points.
        var list = crudSavePoint.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.SAVE_POINT + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// 安全地帯ID生成
    /// </summary>
    public string GenerateSafeZoneId()
    {
        // Same scan and numbering, over safe zones, with the SAFE_POINT prefix.
        var list = crudSafeZone.GetListAll();
        long biggestId = 0;

        foreach (var n in list)
        {
            try
            {
                string subStr = n.Id.Split(SEPARE)[1];
                long subId = long.Parse(subStr);
                if (subId > biggestId) biggestId = subId;
            }
            catch { }
        }
        biggestId++;
        string newId = GlobalDefine.SAFE_POINT + SEPARE + biggestId.ToString(LEADING_ZEROS);
        return newId;
    }

    /// <summary>
    /// 敵グループ作成
    /// </summary>
    public bool CreateEnemyGroup(string name)
    {
        // name becomes the group's Id as given, with no generated number; new groups start with
        // AutoSpawn on and an empty settings list.
        var group = new MasterEnemyGroup
        {
            Id = name,
            AutoSpawn = true,
            EnemySettingIds = new List<string>()
        };
        // Returns false and stores nothing when a group with this Id already exists.
        if (crudEnemyGroup.Find(name) != null) return false;

        crudEnemyGroup.InsertOrUpdate(group);
        return true;
    }

    /// <summary>
    /// 攻撃情報作成
    /// </summary>
    public bool CreateMasterAttack(string name)
    {
        // Refuses an existing Id before creating anything; the new record has only Id set, with
        // every other field left at its default.
        if (crudAttack.Find(name) != null) return false;
        var attackData = new MasterAttackData();

        attackData.Id = name;

        crudAttack.InsertOrUpdate(attackData);
        return true;
    }


    // DELETE

    /// <summary>
    /// スポーンポイント削除
    /// </summary>
    public void DeleteSpawnPoint(MasterSpawnPoint p)
    {
        // Points with a null or empty Id are ignored, since they were never given a stored ID.
        if (!string.IsNullOrEmpty(p.Id)) crudSpawnPoint.Delete(p.Id);
    }

    /// <summary>
    /// マップジャンプ削除
    /// </summary>
    public void DeleteMapJump(MasterMapJump p)
    {
        // Same Id check as DeleteSpawnPoint.
        if (!string.IsNullOrEmpty(p.Id)) crudMapJump.Delete(p.Id);
    }

    /// <summary>
    /// サウンドポイント削除
    /// </summary>
    public void DeleteSoundPoint(MasterSoundPoint p)
    {
        if (!string.IsNullOrEmpty(p.Id)) crudSoundPoint.Delete(p.Id);
    }

    /// <summary>
    /// 判定ポイント削除
    /// </summary>
    public void DeleteRegionPoint(MasterRegionPoint p)
    {
        if (!string.IsNullOrEmpty(p.Id)) crudRegionPoint.Delete(p.Id);
    }
}
