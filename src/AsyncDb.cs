/*
 * Runs each CRUD call for a registered model on a background thread through Observable.Start, then
 * moves back to the main thread to pass the outcome to a callback. Each method looks up its crud
 * with CrudFactory.GetCrudByType. Any exception in the work, including one from a missing
 * registration, goes to the error branch, which reports false or null. Writes and deletes also
 * fire the per-object notification after the callback.
 */
using System;
using System.Collections.Generic;
using UniRx;
using SQLite4Unity3d;

public static class AsyncDb
{
  public static void InsertOrUpdate<T>(T obj, Action<bool> callback) where T : BaseModel
  {
    Observable.Start(() =>
    {
      var type = typeof(T);
      var crud = CrudFactory.GetCrudByType(type);
      crud.InsertOrUpdate(type, obj);

      return Unit.Default;
    })
    .ObserveOnMainThread()
    .Subscribe(_ =>
    {
      callback(true);

      CrudFactory.Notify<T>(obj.GetId(), obj);
    }, error =>
    {
      callback(false);
    });
  }

  public static void Find<T>(string id, Action<T> callback) where T : BaseModel
  {
    // The background lambda writes this captured variable and the callback reads it after
    // ObserveOnMainThread, so the callback sees the found object.
    T result = null;
    Observable.Start(() =>
    {
      var type = typeof(T);
      var crud = CrudFactory.GetCrudByType(type);
      result = (T)crud.Find(type, id);

      return Unit.Default;
    })
    .ObserveOnMainThread()
    .Subscribe(_ =>
    {
      callback(result);
    }, error =>
    {
      callback(null);
    });
  }

  public static void Delete<T>(string id, Action<bool> callback) where T : BaseModel
  {
    Observable.Start(() =>
    {
      var type = typeof(T);
      var crud = CrudFactory.GetCrudByType(type);
      crud.Delete(type, id);

      return Unit.Default;
    }).ObserveOnMainThread()
    .Subscribe(_ =>
    {
      callback(true);

      // Runs only on success, and passes null as the object so views listening on this id see the
      // removal.
      CrudFactory.Notify<T>(id, null);
    }, error =>
    {
      callback(false);
    });
  }

  public static void Query<T>(Func<TableQuery<T>,TableQuery<T>> func, Action<IEnumerator<T>> callback) where T : BaseModel, new()
  {
    // Filled on the worker thread and handed to the callback on the main thread; the error branch
    // passes null instead.
    IEnumerator<T> result = null;
    Observable.Start(() =>
    {
      var query = CrudFactory.GetCrudByType(typeof(T)).Query<T>();
      query = func.Invoke(query);
      result = query.GetEnumerator();
      return Unit.Default;
    }).ObserveOnMainThread()
    .Subscribe(_ =>
    {
      callback(result);
    }, error =>
    {
      callback(null);
    });
  }
}
