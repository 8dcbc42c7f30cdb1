/*
 * Gives typed access to one master model table T through an IDbConnection, adding id conversions
 * and change notifications on top of BaseCrud's type-based operations. Init can load the whole
 * table into the cache. InsertOrUpdate and Delete announce changes through CrudFactory.Notify,
 * where a null model means the row was deleted. The Async methods only forward to AsyncDb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using SQLite4Unity3d;

/// <summary>
/// Master用Crud
/// カテゴリ全般
/// </summary>
public class MasterCrud<T> : BaseCrud, IMasterCrud<T>
    where T : MasterModel, new()
{
    public MasterCrud(Cache cacheMode) : base(cacheMode)
    {
    }

    public override void Init(Type type, IDbConnection connection)
    {
        base.Init(type, connection);

        // キャッシュが有効の場合、キャッシュする
        if (cacheMode == Cache.FULL)
        {
            // With Cache.FULL the whole table is read once as an id-to-model dictionary; for a
            // FileDataConnection this is the stored table object itself.
            cache = dbConnection.GetDictAll<T>();
        }
    }

    /// <summary>
    /// 保存 - 存在する場合は、更新、存在しない場合は、登録
    /// </summary>
    public void InsertOrUpdate(T obj)
    {
        InsertOrUpdate(typeof(T), obj);
        // Notifies with the model's id after the write call returns.
        CrudFactory.Notify<T>(obj.GetId(), obj);
    }

    public T Find(long id)
    {
        // Numeric ids are converted to strings, so 42 looks up "42".
        return Find(id.ToString());
    }

    /// <summary>
    /// ファインド
    /// </summary>
    public T Find(string id)
    {
        return (T)Find(typeof(T), id);
    }

    /// <summary>
    /// Queryメソッドでのクエリ式を扱いたい場合に使用
    /// </summary>
    public TableQuery<T> Query()
    {
        return dbConnection.Query<T>();
    }

    /// <summary>
    /// デリート - 削除する
    /// </summary>
    public void Delete(long id)
    {
        Delete(id.ToString());
    }
    /// <summary>
    /// デリート - 削除する
    /// </summary>
    public void Delete(string id)
    {
        // Subscribes to dbEvent before deleting, because DbConnection raises the result
        // synchronously inside the delete call. Only a DeleteSuccess for this type and this exact
        // id string triggers the null notification.
        var subscription = Observable.FromEventPattern<EventHandler<EventDBArgs>, EventDBArgs>(
                h => h.Invoke,
                h => dbConnection.dbEvent += h,
                h => dbConnection.dbEvent -= h)
            .Where(x => x.EventArgs.type == typeof(T) && x.EventArgs.resultCode == DbResultCode.DeleteSuccess && (string)x.EventArgs.obj == id)
            .Subscribe(args =>
            {
                CrudFactory.Notify<T>(id, null);
            });

        Delete(typeof(T), id);
        // Unhooks the handler so later deletes do not trigger this notification again.
        subscription.Dispose();
    }

    public void FindAsync(long id, Action<T> callback)
    {
        FindAsync(id.ToString(), callback);
    }
    public void FindAsync(string id, Action<T> callback)
    {
        AsyncDb.Find<T>(id, callback);
    }

    public void InsertOrUpdateAsync(T obj, Action<bool> callback)
    {
        AsyncDb.InsertOrUpdate<T>(obj, callback);
    }

    /// <summary>
    /// [非推奨] DeleteAsync - キャッシュ対応してない - 呼ぶならキャッシュを更新すること
    /// </summary>
    public void DeleteAsync(long id, Action<bool> callback)
    {
        DeleteAsync(id.ToString(), callback);
    }

    /// <summary>
    /// [非推奨] DeleteAsync - キャッシュ対応してない - 呼ぶならキャッシュを更新すること
    /// </summary>
    public void DeleteAsync(string id, Action<bool> callback)
    {
        AsyncDb.Delete<T>(id, callback);
    }

    public void QueryAsync(Func<TableQuery<T>, TableQuery<T>> func, Action<IEnumerator<T>> callback)
    {
        AsyncDb.Query<T>(func, callback);
    }

    public List<T> GetListAll()
    {
        return GetListAll<T>();
    }

    public T FindOne()
    {
        return FindOne<T>();
    }
}
