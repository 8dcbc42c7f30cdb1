/*
 * A service locator that keeps one object per type, keyed by the type's name string. Get returns
 * the stored object or else builds one with the parameterless constructor, calls Init on it if it
 * is an IService, and stores it. Set adds or replaces an entry, and Reset clears them all.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;



public class SF : MonoBehaviour, IManager<SF>
{
	 IDictionary<string, object> serviceDict = new Dictionary<string, object> ();
	object syncLock = new object ();
	public bool IsReady { get; set; }
	#region IManager implementation
	public SF Init ()
	{
		if (IsReady) {
			return this;

		}
		return this;
	}
	#endregion
	public void Reset ()
	{
		lock (syncLock) {
			serviceDict.Clear ();
		}
	}

	public void Set<T> (object service)
	{
		string key = typeof(T).ToString ();
		if (serviceDict.ContainsKey (key)) {
			serviceDict [key] = service;
		} else {
			serviceDict.Add (key, service);
		}
	}

	public T Get<T> () where T : new()
	{
		string key = typeof(T).ToString ();
		if (serviceDict.ContainsKey (key)) {
			return (T)serviceDict [key];
		}
		T instance = new T ();
		if (instance is IService) {
			((IService)instance).Init ();

		}
		lock (syncLock) {
			// The check is repeated under the lock so an entry added meanwhile is kept, though
			// this call still returns its own new instance.
			if (!serviceDict.ContainsKey (key)) {
				serviceDict.Add (key, instance);
			}
		}
		return instance;
	}
}
