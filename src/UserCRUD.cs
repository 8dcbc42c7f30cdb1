/*
 * Typed CRUD for user models built on BaseCrud. Synchronous writes go to the database, then notify
 * per-id subscribers through CrudFactory and broadcast a USER_DATA_CHANGE event. Async variants
 * delegate to AsyncDb, call the caller's callback first, and broadcast only after success. In
 * Cache.FULL mode, Init loads all rows into the cache once.
 */
using SQLite4Unity3d;
using System;
using System.Collections;
using System.Collections.Generic;

public class UserCrud<T> : BaseCrud, IUserCrud<T> where T : UserModel, new()
{
	public UserCrud(Cache cacheMode) : base(cacheMode)
	{
	}

	public override void Init (Type type, IDbConnection connection)
	{
		base.Init (type, connection);

		// This runs after base.Init, which sets up dbConnection for GetDictAll.
		if (cacheMode == Cache.FULL) {
			cache = dbConnection.GetDictAll<T> ();
		}
	}

	public void InsertOrUpdate(T obj)
	{
		var type = typeof(T);
		// Insert to DB
		InsertOrUpdate(type, obj);
		// send event
		CrudFactory.Notify (obj.Id, obj);
		NotifyDataChange(type.Name, obj.Id, UserDataChangeAction.INSERT_OR_UPDATE);
	}

	public T Find(string id)
	{
		return (T)Find (typeof(T), id);
	}

	public TableQuery<T> Query()
	{
		return dbConnection.Query<T>();
	}

	public void Delete(string id)
	{
		var type = typeof(T);
		// Delete from DB
		Delete(type, id);
		// send event
		CrudFactory.Notify (id, default(T));
		NotifyDataChange(type.Name, id, UserDataChangeAction.DELETE);
	}

	public void FindAsync(string id, Action<T> callback)
	{
		AsyncDb.Find (id, callback);
	}

	public void InsertOrUpdateAsync(T obj, Action<bool> callback)
	{
		// The async path skips CrudFactory.Notify, so only USER_DATA_CHANGE listeners hear about
		// async writes, and only after success.
		AsyncDb.InsertOrUpdate (obj, success => {
			callback.Invoke (success);
			if (success) {
				NotifyDataChange (typeof(T).Name, obj.Id, UserDataChangeAction.INSERT_OR_UPDATE);
			}
		});
	}

	public void DeleteAsync(string id, Action<bool> callback)
	{
		AsyncDb.Delete<T> (id, success => {
			callback.Invoke (success);
			if (success) {
				NotifyDataChange (typeof(T).Name, id, UserDataChangeAction.DELETE);
			}
		});
	}

	public void QueryAsync(Func<TableQuery<T>, TableQuery<T>> func, Action<IEnumerator<T>> callback)
	{
		AsyncDb.Query (func, callback);
	}

	/// <summary>
	/// Gets a list all.
	/// </summary>
	/// <returns>The list all.</returns>
	public List<T> GetListAll()
	{
		return base.GetListAll<T>();
	}

	/// <summary>
	/// Finds the one.
	/// </summary>
	/// <returns>The one.</returns>
	public T FindOne()
	{
		return base.FindOne<T>();
	}

	private void NotifyDataChange(string modelType, string id, UserDataChangeAction actionType)
	{
		var changeInfo = new UserDataChangeInfo() {
			Model = modelType,
			Id = id,
			ActionType = actionType
		};
		// Both the synchronous methods and the AsyncDb callbacks send the broadcast through
		// RunInMainThread.
		CrudFactory.RunInMainThread (() => 
			EventNotifier<DataEvent>.Inst.Notify ("USER_DATA_CHANGE", changeInfo)
		);
	}
}
