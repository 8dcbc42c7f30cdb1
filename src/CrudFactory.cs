/*
 * Keeps a static registry of crud objects keyed by model type name, each bound to either the
 * master database connection or the user database connection. A connection must be opened with
 * InitConnection or InitDefaultConnection before its models are registered, because registration
 * calls Init with the current connection. Whenever a connection is replaced, the matching cruds
 * are re-Init'd with the new one. User data lives in a temporary file inside an open transaction
 * that SaveSlot commits and copies out to slot files. Change notifications are posted to the main
 * thread under keys that data views and table views listen on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using UnityEngine;
using UniRx;
using SQLite4Unity3d;

public class CrudFactory
{
  /// <summary>
  /// Keyed by Type.Name. Registering the same name a second time makes Add throw, so each model is
  /// registered once until ClearAll empties the registry.
  /// </summary>
  private static IDictionary<string, IBaseCrud> crudDict = new Dictionary<string, IBaseCrud>();
  private static IDbConnection masterConnection;
  private static IDbConnection userConnection;

  public static void InitConnection()
  {
    DbUtil.CreateDbFolderIfNot();
    masterConnection = new DbConnection(DbUtil.GetMasterDbName());
    userConnection = new DbConnection(DbUtil.GetUserDbName());
    RegistUserModel<UserPreferenceModel>(Cache.FULL);
  }

  public static void RegistMasterModel<T>(Cache cacheMode) where T : MasterModel, new()
  {
    var modelName = typeof(T).Name;
    var crud = new MasterCrud<T>(cacheMode);
    crudDict.Add(modelName, crud);
    // Init runs after Add and uses masterConnection as it stands, creating the model's table on
    // it, so the connection must already be open.
    crud.Init(typeof(T), masterConnection);
  }

  /// <summary>
  /// Registers the user model. (only user model support cache mode)
  /// </summary>
  /// <typeparam name="T">The 1st type parameter.</typeparam>
  public static void RegistUserModel<T>(Cache cacheMode) where T : UserModel, new()
  {
    var modelName = typeof(T).Name;
    var crud = new UserCrud<T>(cacheMode);
    crudDict.Add(modelName, crud);
    crud.Init(typeof(T), userConnection);
  }

  public static IMasterCrud<T> GetMasterCrud<T>() where T : MasterModel, new()
  {
    var modelName = typeof(T).Name;
    if (crudDict.ContainsKey(modelName))
    {
      return (IMasterCrud<T>)crudDict[modelName];
    }
    else
    {
      Logger.LogError("Cannot find Crud: " + modelName);
    }
    return null;
  }

  public static IUserCrud<T> GetUserCrud<T>() where T : UserModel, new()
  {
    var modelName = typeof(T).Name;
    if (crudDict.ContainsKey(modelName))
    {
      return (IUserCrud<T>)crudDict[modelName];
    }
    else
    {
      Logger.LogError("Cannot find Crud: " + modelName);
    }
    return null;
  }

  /// <summary>
  /// Looks up by Type.Name, the same key the Regist methods use. A miss logs and returns null, and
  /// in AsyncDb that null then throws inside the background work.
  /// </summary>
  public static IBaseCrud GetCrudByType(Type type)
  {
    var modelName = type.Name;
    if (crudDict.ContainsKey(modelName))
    {
      return crudDict[modelName];
    }
    else
    {
      Logger.LogError("Cannot find Crud: " + modelName);
    }
    return null;
  }


  public static void CloseMasterConnection()
  {
    if (masterConnection != null)
    {
      masterConnection.Close();
      masterConnection = null;
    }
  }

  public static void CloseUserConnection()
  {
    if (userConnection != null)
    {
      userConnection.Close();
      userConnection = null;
    }
  }

  public static void CloseConnection()
  {
    CloseMasterConnection();
    CloseUserConnection();
  }

  /// <summary>
  /// Switchs the master file. only can switch master db
  /// </summary>
  /// <returns>The master file.</returns>
  /// <param name="newFileName">New file name. must be name only. does not support another foler </param>
  public static void SwitchMasterDb(string newFileName)
  {
    // Does nothing when the new file is absent. Otherwise the master connection closes, the
    // current master file is deleted and the new file is moved to its name, then the connection
    // reopens. Every MasterCrud is re-Init'd with it, while user cruds keep their connection.
    var path = DbUtil.GetPath(newFileName);
    if (File.Exists(path))
    {
      if (masterConnection != null)
      {
        masterConnection.Close();
      }
      var oldFile = DbUtil.GetPath(DbUtil.GetMasterDbName());
      File.Delete(oldFile);
      File.Move(path, oldFile);

      masterConnection = new DbConnection(DbUtil.GetMasterDbName());
      foreach (var crud in crudDict)
      {
        // The registry holds only the MasterCrud<T> and UserCrud<T> instances added by the Regist
        // methods, so GetGenericTypeDefinition tells the two apart and GetGenericArguments()[0]
        // recovers T for Init.
        var type = crud.Value.GetType().GetGenericTypeDefinition();
        if(type == typeof(MasterCrud<>)){
          crud.Value.Init(crud.Value.GetType().GetGenericArguments()[0], masterConnection);
        }
      }
    }
  }

  public static void ReloadDb()
  {
    // Reopens both databases under their normal names and binds every crud to the matching new
    // connection. Unlike InitUserConnection, this opens the user file by GetUserDbName and starts
    // no transaction.
    CloseConnection();
    masterConnection = new DbConnection(DbUtil.GetMasterDbName());
    userConnection = new DbConnection(DbUtil.GetUserDbName());

    foreach (var crud in crudDict)
    {
      var type = crud.Value.GetType().GetGenericTypeDefinition();
      if(type == typeof(MasterCrud<>)){
        crud.Value.Init(crud.Value.GetType().GetGenericArguments()[0], masterConnection);
      }else if(type == typeof(UserCrud<>)){
        crud.Value.Init(crud.Value.GetType().GetGenericArguments()[0], userConnection);
      }
    }
  }

  public static void RunInMasterTransaction(Action action, Action rollback = null)
  {
	  masterConnection.RunInTransaction(action, rollback);
  }

  public static void RunInUserTransaction(Action action, Action rollback = null){
    userConnection.RunInTransaction(action, rollback);
  }

  public static IDataView<T> CreateUserDataView<T>(string objId, MonoBehaviour mono) where T : UserModel
  {
    return CreateDataView<T>(objId, mono);
  }

  public static IDataView<T> CreateMasterDataView<T>(long objId, MonoBehaviour mono) where T : MasterModel
  {
    return CreateDataView<T>(objId.ToString(), mono);
  }

  private static IDataView<T> CreateDataView<T>(string objId, MonoBehaviour mono) where T : BaseModel
  {
    DataView<T> dataView = new DataView<T>();
    var type = typeof(T);
    // The initial data is read synchronously on the calling thread through Find, which may be
    // served from the crud cache.
    dataView.data = (T)GetCrudByType(type).Find(type, objId);
    // The key is type name plus id, the same string Notify builds: type Item with id 12 gives
    // Item12. This is why master ids are converted to strings.
    var key = typeof(T).Name + objId;
    dataView.listener = EventNotifier<DataEvent>.Inst.Listen<T>(key, (obj) =>
    {
      if(dataView.onChange != null){
        dataView.onChange(obj);
      }
    });
    // The listener is removed when the MonoBehaviour runs its QueueOnDestroy actions.
    mono.QueueOnDestroy(()=>{
      if(dataView != null){
        dataView.Delete();
      }
    });
    return dataView;
  }

  public static ITableView<T> CreateTableView<T>(MonoBehaviour mono) where T : BaseModel
  {
    TableView<T> tableView = new TableView<T>();
    // The table key is the bare type name, matching the NotifyTable(type.Name) call that BaseCrud
    // makes after each insert, update or delete.
    var key = typeof(T).Name;
    tableView.listener = EventNotifier<DataEvent>.Inst.Listen(key, () =>
    {
      if(tableView.onChange != null){
        tableView.onChange();
      }
    });
    mono.QueueOnDestroy(()=>{
      if(tableView != null){
        tableView.Delete();
      }
    });
    return tableView;
  }

  public static void NotifyTable(string tableName)
  {
    // Posting through the dispatcher makes listeners run on the main thread even when the write
    // itself ran on an AsyncDb worker thread.
    RunInMainThread(() =>
    {
      EventNotifier<DataEvent>.Inst.Notify(tableName);
    });
  }

  public static void Notify<T>(string objId, T obj) where T : BaseModel
  {
    var key = typeof(T).Name + objId;
    RunInMainThread(() =>
    {
      EventNotifier<DataEvent>.Inst.Notify(key, obj);
    });
  }

  //clear db cache (cache auto clear when load/reset db)
  public static void ClearCache()
  {
    foreach (var crud in crudDict)
    {
      crud.Value.ClearCache();
    }
  }

  public static void RunInMainThread(Action action)
  {
    // The state argument is not used; only the closure runs.
    MainThreadDispatcher.Post((_) =>
    {
      action();
    }, string.Empty);
  }

  public static void BeginUserTransaction()
  {
    Logger.Log("BeginUserTransaction");
    userConnection.BeginTransaction();
  }

  public static void CommitUserTransaction()
  {
    Logger.Log("CommitUserTransaction");
    userConnection.Commit();
  }

  /// <summary>
  /// Leaves both connections open. Models must be registered again before any lookup succeeds.
  /// </summary>
  public static void ClearAll()
  {
    ClearCache();
    crudDict.Clear();
  }


  public static List<string> GetListEmptyMasterModel()
  {
    var result = new List<string>();
    foreach (var crud in crudDict)
    {
      var type = crud.Value.GetType().GetGenericTypeDefinition();
      // A master model counts as empty when Count returns 0, which is the cache size in FULL mode
      // and a table count on the database otherwise.
      if(type == typeof(MasterCrud<>) && crud.Value.Count() == 0){
        result.Add(crud.Key);
      }
    }
    return result;
  }

  #region User DB
  public static void InitDefaultConnection()
  {
    DbUtil.CreateDbFolderIfNot();
    DbUtil.InitDbFile();
    masterConnection = new DbConnection(DbUtil.GetMasterDbName());
    InitUserConnection();
  }

  /// <summary>
  /// Every session works on the temporary user file. In play mode a transaction opens at once, so
  /// writes stay uncommitted until SaveSlot commits them.
  /// </summary>
  private static void InitUserConnection()
  {
    userConnection = new DbConnection(DbUtil.GetTmpUserDbName());
    if(Application.isPlaying){
      BeginUserTransaction();
    }
  }

  public static void ResetDb()
  {
    // The user connection closes before the user database file is copied over the temporary file.
    // A new connection and transaction then open on the copy, and every UserCrud is re-Init'd with
    // it.
    CloseUserConnection();
    DbUtil.CopySaveFile(DbUtil.GetUserDbName(), DbUtil.GetTmpUserDbName());
    InitUserConnection();
    ReloadUserDb();
  }

  public static void LoadSlot(int slot)
  {
    // The music pref saved with the slot becomes the current one before the database is swapped.
    PlayerPrefs.SetString(GlobalDefine.CUR_LAST_BGM, PlayerPrefs.GetString(string.Format(GlobalDefine.LAST_BGM, slot)));
    PlayerPrefs.Save();
    CloseUserConnection();

    // For slot 0 or below nothing is copied, so the temporary file, which SaveSlot(0) commits in
    // place, is reopened as it stands. A positive slot's file is copied over it. An empty slot
    // name only logs a warning and then leads to the same reopen.
    if (slot > 0)
    {
      var dbName = DbUtil.GetSaveSlotName(slot);
      if (!string.IsNullOrEmpty(dbName))
      {
        DbUtil.CopySaveFile(DbUtil.GetSaveSlotName(slot), DbUtil.GetTmpUserDbName());
      }
      else
      {
        Logger.LogWarning("Load game error! Save file is not exist!");
      }
    }
    InitUserConnection();
    ReloadUserDb();
  }

  public static SaveSlotData SaveSlot(int slot)
  {
    //NOTE: Cannot save when Steam is not initialized (developed in Unity Editor mode)
    // => UserInfo.HintKey should not be recorded
    if (!GM.SteamFeatureManager.SteamInitialized)
    {
      return new SaveSlotData();
    }

    // Play hours are written before the commit so they are part of the saved data.
    GM.Service<UserInfoService>().UpdatePlayHours();
    CommitUserTransaction();
    var info = GM.Service<UserInfoService>().GetUserInfo();
    // PlayHours is taken as seconds. For 3725, hours is 1 and minutes is (3725 - 3600) / 60 = 2,
    // shown as 01:02.
    int hours = (int)info.PlayHours / 3600;
    int minutes = (int)(info.PlayHours - hours * 3600) / 60;
    var slotData = new SaveSlotData()
    {
      date = System.DateTime.Now.ToString("G"),
      slot = slot,
      slotName = slot == 0 ? "Auto" : slot.ToString(),
      playHours = string.Format("{0:00}:{1:00}", hours, minutes),
      mission = string.IsNullOrEmpty(info.LastRegion) ? string.Empty : info.LastRegion,
      playerName = info.Name
    };
    PlayerPrefs.SetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, slot), slotData.ToString());
    PlayerPrefs.SetString(string.Format(GlobalDefine.LAST_BGM, slot), GM.Sound.CurrentMusicId);
    PlayerPrefs.Save();
    // A numbered save also overwrites the Auto entry's prefs with the same data and then copies
    // the committed temporary file to the slot's file. Slot 0 keeps its data only in the temporary
    // file.
    if (slot > 0)
    {
      slotData.slot = 0;
      slotData.slotName = "Auto";
      PlayerPrefs.SetString(string.Format(GlobalDefine.SAVESLOT_PREF_NAME, 0), slotData.ToString());
      PlayerPrefs.SetString(string.Format(GlobalDefine.LAST_BGM, 0), GM.Sound.CurrentMusicId);
      PlayerPrefs.Save();
      DbUtil.CopySaveFile(DbUtil.GetTmpUserDbName(), DbUtil.GetSaveSlotName(slot));
    }
    // Reopens the transaction so that later writes again stay pending until the next save.
    BeginUserTransaction();
    return slotData;
  }

  public static void ReloadUserDb()
  {
    foreach (var crud in crudDict)
    {
      var type = crud.Value.GetType().GetGenericTypeDefinition();
      // Only UserCrud instances are bound again, each to the current userConnection; master cruds
      // keep theirs.
      if(type == typeof(UserCrud<>)){
        crud.Value.Init(crud.Value.GetType().GetGenericArguments()[0], userConnection);
      }
    }
  }
  #endregion
}
