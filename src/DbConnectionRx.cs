/*
 * Wraps one SQLite connection and reports each insert, update, find and delete as an EventDBArgs
 * pushed to every subscribed observer, rather than returning a result. Subscribe adds to a shared
 * observer list that OnNext, OnError and OnCompleted walk. Close ends the connection and signals
 * completion. Query, GetDictAll and RunInTransaction hand back data or delegate work directly,
 * raising no events.
 */
using System;
using System.Collections.Generic;
using SQLite4Unity3d;
using UniRx;
using UnityEngine;

/// <summary>
///     데이터 관련 기본 연결 Observable Observer
/// </summary>
public class DbConnectionRx : IDbConnectionRx
{
	/// <summary>
	///     DB연결
	/// </summary>
	private SQLiteConnection conn;

	/// <summary>
	/// Duplicates are allowed, so subscribing the same observer twice notifies it twice; each
	/// disposal removes only one occurrence.
	/// </summary>
	public List<IObserver<EventDBArgs>> listObserver = new List<IObserver<EventDBArgs>>();

	public DbConnectionRx(string dbName)
	{
		var dbPath = DbUtil.GetPath(dbName);

		// The Create flag makes the database file when it does not yet exist at the resolved path.
		conn = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
	}

	/// <summary>
	///     DB 연결 종료
	/// </summary>
	public void Close()
	{
		// The null check makes a second Close do nothing, so observers get OnCompleted only once
		// per open connection.
		if (conn != null)
		{
			conn.Close();
			conn = null;
			OnCompleted();
		}
	}

	/// <summary>
	///     테이블 생성
	/// </summary>
	public void CreateTable(Type type)
	{
		conn.CreateTable(type, CreateFlags.None);
	}

	/// <summary>
	///     Insert
	/// </summary>
	public void Insert(object obj)
	{
		try
		{
			var result = conn.Insert(obj);
			// Zero affected rows counts as a failure, the same as an exception, and the exception
			// itself is discarded.
			if (result <= 0)
				OnNext(new EventDBArgs(DbResultCode.InsertError, obj, obj.GetType()));
			else
				OnNext(new EventDBArgs(DbResultCode.InsertSuccess, obj, obj.GetType()));
		}
		catch
		{
			OnNext(new EventDBArgs(DbResultCode.InsertError, obj, obj.GetType()));
		}
	}

	/// <summary>
	///     Update
	/// </summary>
	public void Update(object obj)
	{
		try
		{
			var result = conn.Update(obj);

			if (result <= 0)
				OnNext(new EventDBArgs(DbResultCode.UpdateError, obj, obj.GetType()));
			else
				OnNext(new EventDBArgs(DbResultCode.UpdateSuccess, obj, obj.GetType()));
		}
		catch
		{
			OnNext(new EventDBArgs(DbResultCode.UpdateError, obj, obj.GetType()));
		}
	}

	/// <summary>
	///     Find
	/// </summary>
	public void Find(Type type, object id)
	{
		// Unlike the other operations, Find has no try block, so a query exception reaches the
		// caller. The event carries the id, not the found row.
		var result = conn.Find(type, id);
		if (result == null)
			OnNext(new EventDBArgs(DbResultCode.FindError, id, type));
		else
			OnNext(new EventDBArgs(DbResultCode.FindSuccess, id, type));
	}

	public TableQuery<T> Query<T>() where T : BaseModel, new()
	{
		return conn.Table<T>();
	}

	/// <summary>
	///     Delete
	/// </summary>
	public void Delete(Type type, string id)
	{
		try
		{
			var result = conn.Delete(type, id);
			if (result <= 0)
				OnNext(new EventDBArgs(DbResultCode.DeleteError, id, type));
			else
				OnNext(new EventDBArgs(DbResultCode.DeleteSuccess, id, type));
		}
		catch
		{
			OnNext(new EventDBArgs(DbResultCode.DeleteError, id, type));
		}
	}

	public void OnCompleted()
	{
		Array.ForEach(listObserver.ToArray(), x => { x.OnCompleted(); });
	}

	public void OnError(Exception error)
	{
		Array.ForEach(listObserver.ToArray(), x => { x.OnError(error); });
	}

	public void OnNext(EventDBArgs value)
	{
		// Listeners are called in the order they subscribed, on the caller's thread. A copy is walked,
		// since an observer that stops disposes its subscription, which takes it off the list.
		Array.ForEach(listObserver.ToArray(), x => { x.OnNext(value); });
	}

	public IDisposable Subscribe(IObserver<EventDBArgs> observer)
	{
		listObserver.Add(observer);
		// Disposing the returned handle takes this observer off the list.
		return Disposable.Create(() => listObserver.Remove(observer));
	}

	public Dictionary<string, BaseModel> GetDictAll<T>() where T : BaseModel, new()
	{
		var dic = new Dictionary<string, BaseModel>();
		// Rows are keyed by GetId, so two rows with the same id make Dictionary.Add throw.
		var items = conn.Table<T>().GetEnumerator();
		while (items.MoveNext()) dic.Add(items.Current.GetId(), items.Current);

		return dic;
	}

	public void RunInTransaction(Action action, Action rollback = null)
	{
		// Both delegates are passed straight to the connection, which controls commit and
		// rollback.
		conn.RunInTransaction(action, rollback);
	}
}
