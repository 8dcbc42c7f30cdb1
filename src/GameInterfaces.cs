/*
 * These are contracts only, with no implementations. A crud object receives an IDbConnection in
 * Init and works on model types passed as a Type. IMasterCrud and IUserCrud extend IBaseCrud with
 * typed members, and their Async members report through callbacks instead of return values.
 * IDbConnection reports changes through a dbEvent event, while IDbConnectionRx is itself a UniRx
 * subject of EventDBArgs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SQLite4Unity3d;
using UniRx;
using UnityEngine;

/// <summary>
/// Untyped members take the model Type on each call, so the table can be chosen at runtime.
/// </summary>
public interface IBaseCrud
{
    void Init(Type type, IDbConnection connection);
    void InsertOrUpdate(Type type, BaseModel obj);
    BaseModel Find(Type type, string id);
    void Delete(Type type, string id);
    /// <summary>
    /// The new() constraint lets the query create rows as T.
    /// </summary>
    TableQuery<T> Query<T>() where T : BaseModel, new();
    List<T> GetListAll<T>() where T : BaseModel, new();
    Dictionary<string, BaseModel> GetDictBaseModel();
    void ClearCache();
    T FindOne<T>() where T : BaseModel, new();
    int Count();
    Type GetReflectType();
}

public interface ICharacterProperties
{
    float Velocity { get; set; }

    Vector3 LookDirection { get; set; }
}

public interface IDataView<T> where T : BaseModel
{
    void OnChange(Action<T> onChange);
    string GetDataId();
    void Delete();
}

public interface IDbConnection
{
    void CreateTable(Type type);
    void Insert(object obj);
    object Find(Type type, object id);
    TableQuery<T> Query<T>() where T : BaseModel, new();
    void Update(object obj);
    void Delete(Type type, object id);
    Dictionary<string, BaseModel> GetDictAll<T>() where T : BaseModel, new();
    event EventHandler<EventDBArgs> dbEvent;
    /// <summary>
    /// BeginTransaction and Commit let a caller manage a transaction by hand; there is no
    /// standalone rollback member.
    /// </summary>
    void RunInTransaction(Action action, Action rollback);
    void BeginTransaction();
    void Commit();
    void Close();
    int Count(string tableName);
}

/// <summary>
/// Changes are observed by subscribing to this subject rather than through an event; Find returns
/// nothing here, unlike IDbConnection.Find.
/// </summary>
public interface IDbConnectionRx : ISubject<EventDBArgs>
{
    void CreateTable(Type type);
    void Insert(object obj);
    void Find(Type type, object id);
    TableQuery<T> Query<T>() where T : BaseModel, new();
    void Update(object obj);
    void Delete(Type type, string id);
    Dictionary<string, BaseModel> GetDictAll<T>() where T : BaseModel, new();
    void RunInTransaction(Action action, Action rollback);
    void Close();
}

public interface IKnockBackable
{
    bool IsBacking { get; set; }
    float Endurance { get; set; }
    /// <summary>
    /// Both return IEnumerator, so they can run as Unity coroutines.
    /// </summary>
    IEnumerator BeginKnockBack(BaseObjectView knocker);
    IEnumerator EndKnockBack();
}

public interface IKnocker
{
    float Force { get; set; }
    void Knock(BaseObjectView target);
}

public interface IManager<T>
{
    T Init();
    bool IsReady { get; set; }
}

/// <summary>
/// Master rows can be addressed by a long or a string id; in IUserCrud, user rows take only a
/// string id.
/// </summary>
public interface IMasterCrud<T> : IBaseCrud where T : MasterModel
{
    void InsertOrUpdate(T obj);
    T Find(long id);
    T Find(string id);
    TableQuery<T> Query();
    void Delete(long id);
    void Delete(string id);
    void FindAsync(long id, Action<T> callback);
    void FindAsync(string id, Action<T> callback);
    void InsertOrUpdateAsync(T obj, Action<bool> callback);
    void DeleteAsync(long id, Action<bool> callback);
    void DeleteAsync(string id, Action<bool> callback);
    /// <summary>
    /// The func receives a TableQuery&lt;T&gt; and returns a refined one; results arrive as an
    /// IEnumerator&lt;T&gt; through the callback.
    /// </summary>
    void QueryAsync(Func<TableQuery<T>, TableQuery<T>> func, Action<IEnumerator<T>> callback);
    List<T> GetListAll();
    T FindOne();
}

public interface IService
{
    void Init();
}

/// <summary>
/// OnChange here takes a callback without the changed row, unlike IDataView&lt;T&gt;.
/// </summary>
public interface ITableView<T> where T : BaseModel
{
    void OnChange(Action onChange);
    void Delete();
}

public interface IUserCrud<T> : IBaseCrud where T : UserModel
{
    void InsertOrUpdate(T obj);
    T Find(string id);
    TableQuery<T> Query();
    void Delete(string id);
    void FindAsync(string id, Action<T> callback);
    void InsertOrUpdateAsync(T obj, Action<bool> callback);
    void DeleteAsync(string id, Action<bool> callback);
    void QueryAsync(Func<TableQuery<T>, TableQuery<T>> func, Action<IEnumerator<T>> callback);
    List<T> GetListAll();
    T FindOne();
}

public interface IView
{
    BaseObjectModel Model { get; }
    string ObjectID { get; set; }
    void Trigger();
    void Binding(BaseObjectModel Model);
    void Destroy();
    void Update();
}

public interface JsonInterface
{
    Dictionary<string, object> GetDict();
    void ParseDict(Dictionary<string, object> dict);
}
