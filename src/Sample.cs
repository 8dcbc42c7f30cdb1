/*
 * Exercises the CRUD layer from Unity. Awake opens the connection and registers one master and one
 * user model with full caching. It then runs a fixed sequence of delete, insert, find and query
 * calls and sets up change listeners. OnDestroy closes the connection. The other methods are run
 * by hand from the component's context menu, or, for TestMasterModel, from an on-screen button.
 * Most tests work on the user rows with ids "1" and "2", so their output depends on which tests
 * ran before.
 */
using SQLite4Unity3d;
using System.Collections.Generic;
using System.Diagnostics;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Sample : MonoBehaviour
{
	[ContextMenu("TestDelete")]
	void TestDelete()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Delete
		crud.Delete("1");
		// Awake runs this before TestInsert, so rows "1" and "2" are written fresh on each start.
		crud.Delete("2");
	}

	[ContextMenu("TestInsert")]
	void TestInsert()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Insert
		var lst = new List<long> ();
		// Both rows below receive this same list instance, so each is saved with the values 1 and
		// 2.
		lst.Add (1);
		lst.Add (2);
		SampleUserModel obj = new SampleUserModel()
		{
			Id = "1",
			Name = "Name 1",
			Age = 10
		};
		obj.TestListLong = lst;
		// Each call also raises the change notifications sent by UserCrud.InsertOrUpdate.
		crud.InsertOrUpdate(obj);

		obj = new SampleUserModel()
		{
			Id = "2",
			Name = "Name 2",
			Age = 20
		};
		obj.TestListLong = lst;
		crud.InsertOrUpdate(obj);
	}

	[ContextMenu("TestFindId")]
	void TestFindId()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Find
		var obj = crud.Find("1");
		// Awake runs TestInsert just before this, so row "1" exists here and its TestListLong
		// holds 1 and 2.
		Logger.Log(obj.Name);
		Logger.Log ("TestList:");
		foreach (var item in obj.TestListLong) {
			Logger.Log (item);
		}
	}

	[ContextMenu("TestQuery")]
	void TestQuery()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();
		
		// Query
		var obj = crud.Query().Where(item => item.Age > 10).FirstOrDefault();
		// With only the two rows TestInsert writes (ages 10 and 20), the strict Age > 10 filter
		// matches just "Name 2"; age 10 is excluded.
		Logger.Log ("Name: " + obj.Name);

		// A new Query is built for the loop, and enumerating it logs every matching row rather
		// than only the first.
		foreach (var item in crud.Query().Where(item => item.Age > 10))
		{
			Logger.Log (item.Name);
		}
	}

	[ContextMenu("TestQueryAsync")]
	void TestQueryAsync()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Query (async)
		crud.QueryAsync (q => 
			q.Where (item => item.Age > 10), 
			en => {
				// The callback receives an enumerator rather than a list, so results are read by
				// stepping it with MoveNext until it is exhausted.
				while(en.MoveNext()){
					var item = en.Current;
					Logger.Log (item.Name);
				}
			});
	}

	[ContextMenu("TestUpdate")]
	void TestUpdate()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Update an existing row.
		var obj = crud.Find("1");
		// Random.Range with int arguments excludes the upper bound, so the name ends in a number
		// from 1 to 99.
		obj.Name = "Name " + Random.Range(1, 100);
		crud.InsertOrUpdate(obj);
	}

	[ContextMenu("InsertByClassName")]
	void InsertByClassName()
	{
		// Create a model instance without knowing the class type in compile time
		var dict = new Dictionary<string, object>();
		dict.Add("id", 1);
		dict.Add("name", "Master name 1");
		dict.Add("age", 10);

		// The class is resolved from its name at run time, so ParseDict and the CRUD lookup below
		// go through reflection and the runtime Type instead of a generic argument.
		var obj = TypeHelper.CreateInstance(null, "SampleMasterModel");
		var _type = obj.GetType();

		// Convert dictionary to model
		_type.GetMethod("ParseDict").Invoke(obj, new object[] { dict });
		// The CRUD is picked by the runtime type, which InitDb registered as a master model.
		IBaseCrud crud = CrudFactory.GetCrudByType(_type);
		// Save
		crud.InsertOrUpdate(_type, (BaseModel)obj);
	}

	[ContextMenu("TestTransaction")]
	void TestTransaction()
	{
		// The 100 reads and rewrites of row "1" run inside one user-transaction callback; only the
		// last random name remains in the row.
		CrudFactory.RunInUserTransaction (() => {
			for(int i = 0; i < 100; i++)
			{
				TestUpdate();
			}
		});
	}

	void TestDataView()
	{
		//user data
		var view = CrudFactory.CreateUserDataView<SampleUserModel>("1", this);
		// UserCrud.Delete notifies with default(T), which is null for this class, so the null
		// branch handles a deleted row "1".
		view.OnChange(m => {
			if(m == null)
			{
				Logger.Log("Delete monster");
			}
			else
			{
				Logger.Log("Change Name: " + m.Name);
			}
		});

        //master data
        var view2 = CrudFactory.CreateMasterDataView<SampleMasterModel>(1L, this); ;
    }

	[ContextMenu("TestErrorHandling")]
	void TestErrorHandling()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// No test here writes id "15", so this deletes a row that normally does not exist.
		crud.Delete("15");
	}

	[ContextMenu("TestDbRx")]
	void TestDbRx()
	{
		// Each stream is both the target of the database calls at the bottom and the source of the
		// result events subscribed to here.
		var masterStream = new DbConnectionRx(DbUtil.GetMasterDbName());
		var userStream = new DbConnectionRx(DbUtil.GetUserDbName());
		// get field data
		userStream.Subscribe(x => {
			Logger.Log("userStream ResultCode: " + x.resultCode);
		});
		masterStream.Subscribe(x => {
			Logger.Log("masterStream ResultCode: " + x.resultCode);
		});
		// insert result
		userStream.Where(x => x.resultCode == DbResultCode.InsertSuccess).Subscribe(x => {
			Logger.Log("Insert Success : " + x.obj.ToString());
		});
		// find error
		userStream.Where(x => x.resultCode == DbResultCode.FindError).Subscribe(x => {
			Logger.Log("FindError Error : " + x.type.ToString());
		});

		// combine
		userStream.Merge(masterStream).Subscribe(x => {
			Logger.Log("MergeStream ResultCode : " + x.resultCode);
		});
		// Zip pairs the nth user event with the nth master event, so it fires only as often as the
		// shorter stream emits; each pair keeps the user result code and the master object.
		userStream.Zip(masterStream, (x,y) => new EventDBArgs(x.resultCode, y.obj, x.GetType())).Subscribe(x => {
			Logger.Log("ZipStream ResultCode : " + x.ToString());
		});

		// database action
		SampleUserModel model = new SampleUserModel { Id = "2", Name = "Name 2", Age = 20 };
		userStream.Update(model);
		// Row "100" is deleted before the insert below recreates it.
		userStream.Delete(typeof(SampleUserModel), "100");
		model = new SampleUserModel { Id = "100", Name = "Name 2", Age = 20 };
		userStream.Insert(model);
		// master item
		SampleMasterModel modelMaster = new SampleMasterModel();
		var dict = new Dictionary<string, object>();
		dict.Add("id", 1);
		// Only "id" is supplied, so the master row's Name and Age come from how JsonParser handles
		// absent keys.
		modelMaster.ParseDict(dict);
		masterStream.Insert(modelMaster);

	}

	[ContextMenu("TestAsync")]
	void TestAsync()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();

		// Each step starts only inside the previous step's callback and only on success, so the
		// order is find, save, delete; a missing row "1" ends the chain without logging.
		crud.FindAsync("1", obj => {
			if (obj != null) {
				obj.Name = "Name: " + Random.Range (1, 1000);
				crud.InsertOrUpdateAsync (obj, success => {
					if (success) {
						// This removes row "1", so later reads of row "1" find nothing until
						// TestInsert runs again.
						crud.DeleteAsync (obj.Id, delSuccess => {
							if (delSuccess) {
								Logger.Log ("Finish Async");
							}
						});
					}
				});
			}
		});
	}

	[ContextMenu("SwitchDb")]
	void SwitchDb()
	{
		// The lookup that follows goes through the user CRUD, not the master one.
		CrudFactory.SwitchMasterDb ("NewMasterDb");

		var crud = CrudFactory.GetUserCrud<SampleUserModel>();
		var obj = crud.Find("1");
		Logger.Log ("Name: " + obj.Name);
	}

	enum TestEnum
	{
		NONE,
		ONE,
		TWO,
	}

	[ContextMenu("TestMasterModel")]
	void TestMasterModel()
	{
		// Master data
		var dict = new Dictionary<string, object>();
		dict.Add("id", 1);
		dict.Add("name", "Master name 1");
		dict.Add("age", 10);
		SampleMasterModel obj = new SampleMasterModel();
		obj.ParseDict(dict);
		var crud = CrudFactory.GetMasterCrud<SampleMasterModel>();
		// Each call is timed separately; Find and Query assign back to obj, and Delete removes the
		// row inserted here.
		LogTime (() => crud.InsertOrUpdate (obj), "InsertOrUpdate");
		LogTime (() => obj = crud.Find(1), "Find");
		LogTime (() => obj = crud.Query().Where (item => item.Id == "1").FirstOrDefault(), "Query");
		LogTime (() => crud.Delete(1), "Delete");
	}

	/// <summary>
	/// Runs the action synchronously between Start and Stop, then logs the elapsed ticks divided by
	/// 10000 through LogError, so timings appear as error entries.
	/// </summary>
	void LogTime(System.Action action, string label)
	{
		var sw = new Stopwatch ();
		sw.Start ();
		action.Invoke ();
		sw.Stop ();
		Logger.LogError ("<< " + label + ": " + sw.ElapsedTicks / 10000f);
	}

	[ContextMenu("GetListAll")]
	void GetListAll()
	{
		var crud = CrudFactory.GetUserCrud<SampleUserModel>();
		var lstUser = crud.GetListAll();
		foreach (var item in lstUser)
		{
			Logger.Log (item.Name);
		}
	}

	[ContextMenu("ClearCache")]
	void ClearCache()
	{
		CrudFactory.ClearCache ();
	}

	[ContextMenu("TestUserPreference")]
	void TestUserPreference()
	{
		// Every value is stored as text and parsed back by the getters below; for example, true is
		// saved as "True" and read with bool.TryParse.
		UserPreference.SetBool ("bool", true);
		UserPreference.SetEnum ("enum", TestEnum.ONE);
		UserPreference.SetFloat ("float", 1.5f);
		UserPreference.SetInt ("int", 10);
		UserPreference.SetLong ("long", 100);
		UserPreference.SetString ("string", "hello");

		var b = UserPreference.GetBool ("bool");
		Logger.LogError (b);

		var e = UserPreference.GetEnum<TestEnum> ("enum", TestEnum.NONE);
		Logger.LogError (e);

		var f = UserPreference.GetFloat ("float");
		Logger.LogError (f);

		var i = UserPreference.GetInt ("int");
		Logger.LogError (i);

		var l = UserPreference.GetLong ("long");
		Logger.LogError (l);

		var s = UserPreference.GetString ("string");
		Logger.LogError (s);
	}

	[ContextMenu("TestUserPreferenceAsync")]
	void TestUserPreferenceAsync()
	{
		// Each getter runs in the callback after its matching save finishes; the success flag b is
		// ignored, so a failed save still logs whatever is stored.
		UserPreference.SetBoolAsync ("bool", true, (b) => {
			var bb = UserPreference.GetBool ("bool");
			Logger.LogError (bb);
		});
		UserPreference.SetEnumAsync ("enum", TestEnum.ONE, (b) => {
			var e = UserPreference.GetEnum<TestEnum> ("enum", TestEnum.NONE);
			Logger.LogError (e);
		});
		UserPreference.SetFloatAsync ("float", 1.5f, (b) => {
			var f = UserPreference.GetFloat ("float");
			Logger.LogError (f);
		});
		UserPreference.SetIntAsync ("int", 10, (b) => {
			var i = UserPreference.GetInt ("int");
			Logger.LogError (i);
		});
		UserPreference.SetLongAsync ("long", 100, (b) => {
			var l = UserPreference.GetLong ("long");
			Logger.LogError (l);
		});
		UserPreference.SetStringAsync ("string", "hello", (b) => {
			var s = UserPreference.GetString ("string");
			Logger.LogError (s);
		});
	}

	[ContextMenu("TestFindOne")]
	void TestFindOne()
	{
		var dict = new Dictionary<string, object>();
		dict.Add("id", 1);
		dict.Add("name", "Master name 1");
		dict.Add("age", 10);
		SampleMasterModel obj = new SampleMasterModel();
		obj.ParseDict(dict);
		var crud = CrudFactory.GetMasterCrud<SampleMasterModel>();
		crud.InsertOrUpdate(obj);
		// Deleting obj.Id and calling FindOne again shows the empty case: if no other rows remain,
		// it returns null and the else branch logs an error.
		obj = crud.FindOne();
		Logger.Log ("Object name: " + obj.Name);
		crud.Delete(obj.Id);
		Logger.Log ("Delete");
		obj = crud.FindOne();
		Logger.Log ("FindOne");
		if (obj != null) {
			Logger.Log (obj.Name);
		} else {
			Logger.LogError ("Object not found");
		}
	}

	[ContextMenu("TestCount")]
	void TestCount()
	{
		Logger.Log ("Count: " + CrudFactory.GetUserCrud<SampleUserModel> ().Count ());
	}

	void TestTableView()
	{
		// The callback takes no arguments, so it reports only that the SampleUserModel table
		// changed, not which row.
		var view = CrudFactory.CreateTableView<SampleUserModel> (this);
		view.OnChange (() => 
			Logger.Log ("Table changed: " + typeof(SampleUserModel).Name)
		);
	}

	[ContextMenu("ReloadDb")]
	void ReloadDb()
	{
		// Reading row "1" right after the reload shows whether the data is still there.
		CrudFactory.ReloadDb ();
		TestFindId ();
	}

	void Awake()
	{
		// InitDb runs first so the connection is open and both models are registered before any
		// test asks CrudFactory for a CRUD.
		InitDb();

		TestDelete();
		TestInsert();
		TestFindId();
		TestQuery();

		TestDataView();

		TestTableView();
	}

	void OnGUI()
	{
		// A 100 by 100 button at the top-left corner of the screen runs the timed master-model
		// test on each click.
		if(GUI.Button(new Rect(0,0,100,100), "t"))
		{
			TestMasterModel ();
		}
	}

	void OnDestroy()
	{
		CloseDb();
	}

	void InitDb()
	{
		CrudFactory.InitConnection();

		// Both models use Cache.FULL; in that mode UserCrud.Init loads every row into its cache.
		CrudFactory.RegistMasterModel<SampleMasterModel>(Cache.FULL);
		CrudFactory.RegistUserModel<SampleUserModel>(Cache.FULL);
	}

	void CloseDb()
	{
		CrudFactory.CloseConnection();
	}
}
