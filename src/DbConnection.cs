/*
 * Wraps one SQLite4Unity3d connection to a database file under the app's persistent data folder,
 * found through DbUtil.GetPath. Insert, Update, Delete and FindWithErrorCallback report each
 * outcome by raising dbEvent with a DbResultCode, the object or id, and the type. Callers such as
 * MasterCrud.Delete therefore subscribe before calling and read the result from the event rather
 * than from a return value. Find, Query, Count and GetDictAll return data directly and raise no
 * events. Close releases the connection and clears the field, so a second Close does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// DBを直接叩くことのできるConnection
/// </summary>
public class DbConnection : IDbConnection
{

    /// <summary>
    /// Set once in the constructor and cleared by Close; every other member calls through it.
    /// </summary>
    private SQLiteConnection conn;

    /// <summary>
    /// DB接続
    /// </summary>
    /// <param name="dbName">DB名</param>
    public DbConnection(string dbName)
    {
        // DB接続
        var dbPath = DbUtil.GetPath(dbName);
        // ReadWrite combined with Create opens the file, or makes an empty database if none exists
        // at that path.
        conn = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
    }

    public event EventHandler<EventDBArgs> dbEvent;

    /// <summary>
    /// Close
    /// </summary>
    public void Close()
    {
        if (conn != null)
        {
            conn.Close();
            conn = null;
        }
    }

    /// <summary>
    /// 個数取得
    /// </summary>
    public int Count(string tableName)
    {
        // The name is wrapped in double quotes with any inner quotes doubled, so it is read as one
        // identifier; for example a"b becomes "a""b".
        var quotedName = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
        return conn.CreateCommand ("SELECT count(*) FROM " + quotedName).ExecuteScalar<int> ();
    }

    /// <summary>
    /// テーブル作成
    /// </summary>
    public void CreateTable(Type type)
    {
        conn.CreateTable(type);
    }

    /// <summary>
    /// 新規登録
    /// msIdやbelongingなどListではないデータの登録はこちら
    /// </summary>
    public void Insert(object obj)
    {
        try
        {
            var result = conn.Insert(obj);
            // A row count of zero or less is handled the same way as an exception: both raise
            // InsertError.
            if (result <= 0)
            {
                dbEvent(this, new EventDBArgs(DbResultCode.InsertError, obj, obj.GetType()));
            }
            else
            {
                dbEvent(this, new EventDBArgs(DbResultCode.InsertSuccess, obj, obj.GetType()));
            }
        }
        catch
        {
            // Any exception is swallowed and turned into an InsertError event, so callers see
            // failures only through dbEvent.
            dbEvent(this, new EventDBArgs(DbResultCode.InsertError, obj, obj.GetType()));
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update(object obj)
    {
        try
        {
            var result = conn.Update(obj);
            // Follows the same pattern as Insert: a result below one and an exception both become
            // UpdateError.
            if (result <= 0)
            {
                dbEvent(this, new EventDBArgs(DbResultCode.UpdateError, obj, obj.GetType()));
            }
            else
            {
                dbEvent(this, new EventDBArgs(DbResultCode.UpdateSuccess, obj, obj.GetType()));
            }
        }
        catch
        {
            dbEvent(this, new EventDBArgs(DbResultCode.UpdateError, obj, obj.GetType()));
        }
    }

    /// <summary>
    /// 取得
    /// </summary>
    public object Find(Type type, object id)
    {

        // Returns null when no row has that primary key, and raises no event.
        var obj = conn.Find(type, id);

        return obj;
    }

    /// <summary>
    /// 取得(エラーToast表示あり)
    /// </summary>
    public object FindWithErrorCallback(Type type, object id)
    {

        var obj = conn.Find(type, id);
        // Unlike Find, this reports the lookup on dbEvent, and the payload is the id rather than
        // the found object.
        if (obj == null)
        {
            dbEvent(this, new EventDBArgs(DbResultCode.FindError, id, type));
        }
        else
        {
            dbEvent(this, new EventDBArgs(DbResultCode.FindSuccess, id, type));
        }

        return obj;
    }

    /// <summary>
    /// Query用
    /// </summary>
    public TableQuery<T> Query<T>() where T : BaseModel, new()
    {
        // Returns a deferred query over T's table; any filters the caller adds run only when the
        // query is enumerated.
        return conn.Table<T>();
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void Delete(Type type, object id)
    {
        try
        {
            // The event carries the id, which MasterCrud.Delete compares against its own id string
            // to recognise its own deletion.
            var result = conn.Delete(type, id);
            if (result <= 0)
            {
                dbEvent(this, new EventDBArgs(DbResultCode.DeleteError, id, type));
            }
            else
            {
                dbEvent(this, new EventDBArgs(DbResultCode.DeleteSuccess, id, type));
            }
        }
        catch
        {
            dbEvent(this, new EventDBArgs(DbResultCode.DeleteError, id, type));
        }
    }

    /// <summary>
    /// Loads every row of T into a dictionary keyed by GetId; when two rows share an id, the first
    /// is kept and each later one is logged and skipped.
    /// </summary>
    public Dictionary<string, BaseModel> GetDictAll<T>()
        where T : BaseModel, new()
    {
        var dict = new Dictionary<string, BaseModel>();
        foreach (var model in conn.Table<T>())
        {
            if (dict.ContainsKey(model.GetId()))
            {
                Logger.LogError("DB Error: " + typeof(T).ToString() + " - " + model.GetId());
                continue;
            }
            dict.Add(model.GetId(), model);
        }
        return dict;
    }

    /// <summary>
    /// トランザクション開始
    /// 複数のテーブルを1トランザクションにしたい場合などに使用
    /// </summary>
    public void RunInTransaction(Action action, Action rollback)
    {
        // Delegates to the library's transaction helper, passing both callbacks unchanged.
        conn.RunInTransaction(action, rollback);
    }

    /// <summary>
    /// BeginTransaction - CommitとともにRunInTransactionの代替処理
    /// Update時のみRunInTransactionの代わりに使用できる(SQLite-net固有仕様)
    /// GCが増えるので、やたらと使わないこと
    /// </summary>
    public void BeginTransaction()
    {
        conn.BeginTransaction();
    }

    /// <summary>
    /// Commit - BeginTransactionとともにRunInTransactionの代替処理
    /// Update時のみRunInTransactionの代わりに使用できる(SQLite-net固有仕様)
    /// GCが増えるので、やたらと使わないこと
    /// </summary>
    public void Commit()
    {
        conn.Commit();
    }
}
