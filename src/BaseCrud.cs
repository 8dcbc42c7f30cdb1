using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite4Unity3d;
using System.Linq;
using System.Reflection;
using UniRx;

/// <summary>
/// Chooses what a crud keeps in its id-keyed cache. Find checks the cache in every mode before the
/// database.
/// </summary>
public enum Cache
{
  //cache all model in crud
  FULL,
  //cache in crud. first calling find will be queried from DB
  FIRST_GET,
  //do not cache
  NO,
}

/// <summary>
/// Per-model access over one connection. Init runs again whenever the connection is replaced, and
/// the cache survives that.
/// </summary>
public abstract class BaseCrud : IBaseCrud
{

  public IDbConnection dbConnection { get; set; }
  protected Cache cacheMode;
  protected Dictionary<string, BaseModel> cache = new Dictionary<string, BaseModel>();
  private Type type;

  public BaseCrud(Cache cacheMode){
    this.cacheMode = cacheMode;
  }

  public virtual void Init(Type type, IDbConnection connection)
  {
    this.type = type;
    this.dbConnection = connection;
    // Runs on every Init, so a newly opened database file has the table before first use.
    dbConnection.CreateTable(type);

    var dbEvent = Observable.FromEventPattern<EventHandler<EventDBArgs>, EventDBArgs>(
      h => new EventHandler<EventDBArgs>(h),
      h => dbConnection.dbEvent += h,
      h => dbConnection.dbEvent -= h);

    dbEvent.Where(x => x.EventArgs.type == type).Subscribe(args=>{
      DbResultCode resultCode = args.EventArgs.resultCode;
      object result = args.EventArgs.obj;
    });
  }

  public void InsertOrUpdate(Type type, BaseModel obj)
  {
    var id = TypeHelper.GetProperty(obj,"Id").ToString();
    // The existing row decides between Insert and Update. In FIRST_GET mode this lookup may also
    // fill the cache.
    var beforeObj = Find(type, id);
    if (beforeObj == null)
    {
      dbConnection.Insert(obj);
    }else {
      dbConnection.Update(obj);
    }
    // Only FULL mode adds written objects to the cache. The other modes fill it through Find and
    // FindOne, and a write replaces an entry they already hold.
    if(cacheMode == Cache.FULL || cache.ContainsKey(id)){
      if(!cache.ContainsKey(id)){
        cache.Add(id, obj);
      }else{
        cache[id] = obj;
      }
    }

    CrudFactory.NotifyTable(type.Name);
  }

  //only find in cache if cache mode is not NO
  public BaseModel Find(Type type, string id)
  {
    //search in cache
    if(cache.ContainsKey(id)){
      return cache[id];
    }
    //search in DB
    var obj = dbConnection.Find(type, id);
    if(obj != null){
      if(cacheMode == Cache.FIRST_GET){
        cache.Add(id, (BaseModel)obj);
      }
    }
    return (BaseModel)obj;
  }

  public void Delete(Type type, string id)
  {
    if(cache.ContainsKey(id)){
      cache.Remove(id);
    }
    dbConnection.Delete(type, id);

    CrudFactory.NotifyTable(type.Name);
  }

  public TableQuery<T> Query<T>() where T : BaseModel, new()
  {
    return dbConnection.Query<T>();
  }

  /// <summary>
  /// Reads only the cache: the models written or loaded since it was last cleared.
  /// </summary>
  public List<T> GetListAll<T>() where T : BaseModel, new()
  {
    if(cacheMode != Cache.FULL){
      throw new Exception("Model "+ typeof(T).Name +" must Cache.FULL to use GetListAll");
    }
    var list = new List<T>();
    foreach (var item in cache)
    {
      list.Add((T)item.Value);
    }
    return list;
  }

  public int Count()
  {
    if (cacheMode == Cache.FULL)
    {
      return cache.Count;
    }
    // Outside FULL mode the count comes from the table named after the model type.
    return dbConnection.Count(type.Name);
  }

  //clear cache (auto clear when LoadSlot, ResetDb)
  public void ClearCache()
  {
    cache.Clear();
  }

  //pick the first model in db (order by rowid, that mean insert first)
  public T FindOne<T>() where T : BaseModel, new()
  {
    // If the cache holds anything, one of its entries is returned without querying the database.
    foreach(var item in this.cache){
      return (T)item.Value;
    }
    var result = dbConnection.Query<T>().FirstOrDefault();
    if(result != null){
      if(cacheMode == Cache.FIRST_GET){
        cache.Add(result.GetId(), result);
      }
    }
    return result;
  }

  /// <summary>
  /// Returns the live cache dictionary itself, so callers' changes affect the crud.
  /// </summary>
  public Dictionary<string, BaseModel> GetDictBaseModel()
  {
    return  cache;
  }

  public Type GetReflectType(){
    return type;
  }

}
