// Stand-in for the UIMan framework's (namespace ObreBex) common pieces: SingletonBehaviour, the Startup
// attribute, UnuLogger, ResourceFactory and UIEventDispatcher (named events with listeners called in order).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObreBex
{
    public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = (T)FindObjectOfType(typeof(T), true);
                    if (s_Instance == null) s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(s_Instance.gameObject);
                }
                return s_Instance;
            }
        }
    }

    public enum StartupType { NORMAL, PREFAB }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class StartupAttribute : Attribute
    {
        public StartupType Type { get; private set; }
        public Type ParentType { get; private set; }
        public string PrefabURL { get; private set; }

        public StartupAttribute(StartupType type = StartupType.NORMAL, Type parentType = null, string prefabURL = "")
        {
            Type = type;
            ParentType = parentType;
            PrefabURL = prefabURL;
        }
    }

    public static class UnuLogger
    {
        public static void LogWarning(object message) { Debug.LogWarning(message); }
    }

    public static class ResourceFactory
    {
        public static T Load<T>(string path) where T : UnityEngine.Object { return Resources.Load<T>(path); }
    }

    public class UIEventController
    {
        internal readonly Dictionary<string, List<Delegate>> m_Listeners = new Dictionary<string, List<Delegate>>();

        public bool ContainsEvent(string eventName)
        {
            return eventName != null && m_Listeners.TryGetValue(eventName, out var list) && list.Count > 0;
        }

        internal void Add(string eventName, Delegate listener)
        {
            if (eventName == null || listener == null) return;
            if (!m_Listeners.TryGetValue(eventName, out var list)) m_Listeners[eventName] = list = new List<Delegate>();
            list.Add(listener);
        }

        internal void Remove(string eventName, Delegate listener)
        {
            if (eventName == null || !m_Listeners.TryGetValue(eventName, out var list)) return;
            int i = list.LastIndexOf(listener);
            if (i >= 0) list.RemoveAt(i);
            if (list.Count == 0) m_Listeners.Remove(eventName);
        }

        internal void Trigger(string eventName, Action<Delegate> invoke)
        {
            if (eventName == null || !m_Listeners.TryGetValue(eventName, out var list)) return;
            foreach (var d in list.ToArray())
            {
                if (d.Target is UnityEngine.Object owner && owner == null) { list.Remove(d); continue; }
                try { invoke(d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class UIEventDispatcher
    {
        static readonly UIEventController s_Controller = new UIEventController();

        public static UIEventController Controller { get { return s_Controller; } }

        public static void AddEventListener<T>(string eventName, Action<T> listener) { s_Controller.Add(eventName, listener); }
        public static void RemoveEventListener<T>(string eventName, Action<T> listener) { s_Controller.Remove(eventName, listener); }

        public static void TriggerEvent<T>(string eventName, T arg)
        {
            s_Controller.Trigger(eventName, d => { if (d is Action<T> a) a(arg); });
        }
    }
}

namespace ObreBex.Service { }
namespace ObreBex.VM { }
