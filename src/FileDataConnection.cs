/*
 * Serves model lookups from a file holding an LZ4-compressed, BinaryFormatter-serialized
 * dictionary of type name to id to model, loaded whole in the constructor. Find,
 * FindWithErrorCallback and GetDictAll read that in-memory map. Writes, deletes, table creation
 * and transactions do nothing, Count returns 0 and Query returns null, and no method writes back
 * to the file. It implements the same IDbConnection as DbConnection, so MasterCrud can use either.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LZ4;
using System.Runtime.Serialization.Formatters.Binary;
using SQLite4Unity3d;

/// <summary>
/// DBを直接叩くことのできるConnection
/// </summary>
public class FileDataConnection : IDbConnection
{

    /// <summary>
    /// The outer key is a model type's Name without its namespace; the inner key is the id string.
    /// </summary>
    Dictionary<string, Dictionary<string, BaseModel>> db;

    /// <summary>
    /// ファイル読み込み
    /// </summary>
    public FileDataConnection(string dbName)
    {
        // dbName is opened as given, not resolved through DbUtil.GetPath; a missing file throws
        // here.
        using (var fileStream = new FileStream(dbName, FileMode.Open, FileAccess.Read))
        using (var compressionStream = new LZ4Stream(fileStream, LZ4StreamMode.Decompress
            , LZ4StreamFlags.None, 1024 * 1024))
        {
            // The stream must hold exactly the dictionary shape cast below, or the cast throws.
            var f = new BinaryFormatter();
            db = (Dictionary<string, Dictionary<string, BaseModel>>)f.Deserialize(compressionStream);
        }
    }

    public event EventHandler<EventDBArgs> dbEvent;

    /// <summary>
    /// Close
    /// </summary>
    public void Close()
    {

    }

    /// <summary>
    /// 個数取得 - 動作未保証
    /// </summary>
    public int Count(string tableName)
    {
        return 0;
    }

    /// <summary>
    /// テーブル作成
    /// </summary>
    public void CreateTable(Type type)
    {

    }

    /// <summary>
    /// 新規登録
    /// msIdやbelongingなどListではないデータの登録はこちら
    /// </summary>
    public void Insert(object obj)
    {

    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update(object obj)
    {

    }

    /// <summary>
    /// 取得
    /// </summary>
    public object Find(Type type, object id)
    {
        Dictionary<string, BaseModel> table;
        BaseModel model;
        // Both lookups use strings, so Find(typeof(Item), 5) reads db["Item"]["5"]; a missing
        // table or id returns null.
        if (db.TryGetValue(type.Name, out table) && table.TryGetValue(id.ToString(), out model))
        {
            return model;
        }
        return null;
    }

    /// <summary>
    /// 取得(エラーToast表示あり)
    /// </summary>
    public object FindWithErrorCallback(Type type, object id)
    {

        var obj = Find(type, id);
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
        return null;
    }

    /// <summary>
    /// 削除 - 動作未保証
    /// </summary>
    public void Delete(Type type, object id)
    {

    }

    /// <summary>
    /// すべて取得
    /// </summary>
    public Dictionary<string, BaseModel> GetDictAll<T>()
        where T : BaseModel, new()
    {
        if (db.ContainsKey(typeof(T).Name))
        {
            // Returns the stored dictionary itself, so any changes the caller makes alter this
            // connection's data.
            return db[typeof(T).Name];
        }
        else
        {
            var dict = new Dictionary<string, BaseModel>();
            // A missing table is added empty, so later calls for T share the same dictionary.
            db.Add(typeof(T).Name, dict);
            return dict;
        }
    }

    /// <summary>
    /// トランザクション開始 - 動作未保証
    /// </summary>
    public void RunInTransaction(Action action, Action rollback)
    {

    }

    /// <summary>
    /// BeginTransaction - CommitとともにRunInTransactionの代替処理
    /// Update時のみRunInTransactionの代わりに使用できる(SQLite-net固有仕様)
    /// GCが増えるので、やたらと使わないこと
    /// </summary>
    public void BeginTransaction()
    {

    }

    /// <summary>
    /// Commit - BeginTransactionとともにRunInTransactionの代替処理
    /// Update時のみRunInTransactionの代わりに使用できる(SQLite-net固有仕様)
    /// GCが増えるので、やたらと使わないこと
    /// </summary>
    public void Commit()
    {

    }
}
