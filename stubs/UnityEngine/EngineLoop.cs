// Stand-in for the Unity player loop: the host calls EngineLoop.Frame() once per frame; it runs Start,
// FixedUpdate, the physics step, Update, coroutines, Invoke, the navmesh agents' moves, LateUpdate and end-of-frame
// coroutines, then destroys what Destroy() marked. Own plain code for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation { public string method; public float at; public float rate; }
        class PendingDestroy { public Object obj; public float at; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool CreatingAsset;
        internal static bool InFrame;

        /// Clears every object, scene and time value and reloads the scripts' static state, as a new start of the player
        /// does, then runs the methods marked [RuntimeInitializeOnLoadMethod].
        public static void Reset(string persistentDataPath = null)
        {
            Broadcast("OnApplicationQuit");
            foreach (var go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyGameObject(go, true);
            s_Objects.Clear(); s_Destroy.Clear(); s_StartQueue.Clear();
            ReloadStatics();
            Time.ResetClock();
            Input.ResetState();
            Screen.ResetState();
            Resources.ClearCache();
            SceneManager.ResetScenes();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reload();
            if (s_InitMethods == null)
                s_InitMethods = typeof(EngineLoop).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))).ToArray();
            foreach (var m in s_InitMethods) m.Invoke(null, null);
        }
        static MethodInfo[] s_InitMethods;

        /// Unity reloads the scripts' domain at each start: static fields return to their first values
        /// (taken at the first Reset, before any script ran; collections get their first content back).
        /// A generic class's statics are not reached: they hold destroyed objects, which read as null.
        static List<(FieldInfo field, object value)> s_Statics;
        static void ReloadStatics()
        {
            if (s_Statics == null)
            {
                s_Statics = new List<(FieldInfo, object)>();
                foreach (var t in typeof(EngineLoop).Assembly.GetTypes())
                {
                    if (t.ContainsGenericParameters || t == typeof(EngineLoop) || t.Name.StartsWith("<")) continue;
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral) s_Statics.Add((f, CopyOf(f.GetValue(null))));
                }
                return;
            }
            foreach (var (f, value) in s_Statics)
            {
                // Only the saved value is put back, and a reference that is not a List, HashSet,
                // Dictionary, Queue or Stack is the same object that was saved, so changes made
                // inside that object (an array's elements, say) survive the reset, unlike Unity's
                // domain reload, which runs the static initializers again and builds fresh
                // objects.
                if (!f.IsInitOnly) { f.SetValue(null, CopyOf(value)); continue; }
                object current = f.GetValue(null);
                // A readonly field gets its first content back only when it holds a dictionary, a
                // list that is not an array, or a HashSet; a readonly array, queue, stack or other
                // object keeps whatever the scripts put in it, where Unity's reload would start it
                // over.
                if (current is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in (IDictionary)value) d.Add(e.Key, e.Value); }
                else if (current is IList l && !(current is Array)) { l.Clear(); foreach (var item in (IEnumerable)value) l.Add(item); }
                else if (current != null && current.GetType().IsGenericType && current.GetType().GetGenericTypeDefinition() == typeof(HashSet<>))
                {
                    current.GetType().GetMethod("Clear").Invoke(current, null);
                    current.GetType().GetMethod("UnionWith").Invoke(current, new[] { value });
                }
            }
        }
        static object CopyOf(object value)
        {
            if (value == null || value is string || value is Array || !(value is IEnumerable)) return value;
            var t = value.GetType();
            if (!t.IsGenericType) return value;
            var def = t.GetGenericTypeDefinition();
            if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Dictionary<,>) || def == typeof(Queue<>) || def == typeof(Stack<>))
                return Activator.CreateInstance(t, value);
            return value;
        }

        /// Runs one frame of dt seconds of unscaled time.
        public static void Frame(float dt = 1f / 60f)
        {
            InFrame = true;
            try
            {
                SceneManager.ProcessPending();
                Time.Advance(dt);
                Input.BeginFrame();
                RunStarts();
                // FixedUpdate and the physics step run exactly once per frame here, whatever dt
                // is, unlike Unity, which runs them zero or more times per frame in steps of
                // Time.fixedDeltaTime.
                Broadcast("FixedUpdate");
                Rigidbody.MoveBodies();
                Broadcast("Update");
                RunCoroutines(false);
                RunInvokes();
                AI.NavMeshAgent.MoveAgents();
                RunStarts();
                Broadcast("LateUpdate");
                RunCoroutines(true);
                RunDestroys();
            }
            finally { InFrame = false; }
            Input.EndFrame();
        }

        public static void Frames(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Frame(dt); }

        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static void Register(GameObject go)
        {
            go.m_Scene = SceneManager.CreatingScene;
            s_Objects.Add(go);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                    if (!Object.IsNull(c) && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        internal static Type FindGameType(string name, Type baseType)
        {
            Type found = null;
            foreach (var t in typeof(EngineLoop).Assembly.GetTypes())
            {
                if (t.Name != name || !baseType.IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                if (t.Namespace == null) return t;
                found = found ?? t;
            }
            return found;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
            s_Methods[key] = m;
            return m;
        }

        /// Calls a message on a component or asset: returns whether it had one. Exceptions are logged, as Unity does.
        internal static bool Call(object target, string name, object arg, bool withArg)
        {
            MethodInfo m = null;
            if (withArg && arg != null) m = FindMethod(target.GetType(), name, 1);
            if (m == null) m = FindMethod(target.GetType(), name, 0);
            if (m == null && withArg) m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        static void Broadcast(string message)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Enabled && mb.m_Started && go.activeInHierarchy)
                        Call(mb, message, null, false);
            }
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null, false);
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled)
            {
                Call(mb, "OnEnable", null, false);
                if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_StartQueue.Add(mb); }
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable", null, false);
            foreach (var c in mb.m_Coroutines.ToArray()) c.Stop();
        }

        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            var list = new List<MonoBehaviour>();
            CollectBehaviours(root, list);
            foreach (var mb in list)
            {
                if (mb.m_Destroyed) continue;
                if (active) { if (mb.gameObject.activeInHierarchy) Activate(mb); }
                else Deactivate(mb);
            }
        }

        /// The behaviours of the object whose activity changed and of its children that are active themselves.
        static void CollectBehaviours(GameObject go, List<MonoBehaviour> list, bool root = true)
        {
            if (go != go.transform.gameObject) return;
            if (!root && !go.m_ActiveSelf) return;
            list.AddRange(go.m_Components.OfType<MonoBehaviour>());
            foreach (var child in go.transform.m_Children.ToArray()) CollectBehaviours(child.gameObject, list, false);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (enabled)
            {
                if (!mb.m_Awoken) { Activate(mb); return; }
                Call(mb, "OnEnable", null, false);
                if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_StartQueue.Add(mb); }
            }
            else if (mb.m_Awoken) Call(mb, "OnDisable", null, false);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                var batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    Call(mb, "Start", null, false);
                }
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroy.Add(new PendingDestroy { obj = obj, at = Time.time + delay });
        }

        static void RunDestroys()
        {
            var due = s_Destroy.Where(d => d.at <= Time.time).ToArray();
            foreach (var d in due) { s_Destroy.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go, true);
            else if (obj is Transform tr) DestroyGameObject(tr.gameObject, true);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Deactivate(mb);
                if (c is MonoBehaviour mb2 && mb2.m_Awoken) Call(mb2, "OnDestroy", null, false);
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                Call(obj, "OnDisable", null, false);
                Call(obj, "OnDestroy", null, false);
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy) go.SetActive(false);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject, false);
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy", null, false);
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            if (detach && go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            s_Objects.Remove(go);
        }

        /// Destroys the root objects of the given scenes that are not kept by DontDestroyOnLoad.
        internal static void DestroySceneObjects(Func<Scene, bool> which)
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy && which(go.m_Scene)) DestroyGameObject(go, true);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            owner.m_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool IsWaiting(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            switch (w)
            {
                case null: return false;
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return Time.time < co.m_WaitUntil;
                case Coroutine other: return !other.m_Done;
                case AsyncOperation op: return !op.isDone;
                case CustomYieldInstruction cy: return cy.keepWaiting;
                default: return false;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Coroutines.Count == 0) continue;
                    foreach (var co in mb.m_Coroutines.ToArray())
                    {
                        if (co.m_Done || mb.m_Destroyed || !go.activeInHierarchy) continue;
                        if (endOfFrame && !(co.m_Wait is WaitForEndOfFrame)) continue;
                        if (!endOfFrame && co.m_Wait is WaitForEndOfFrame) continue;
                        if (co.m_Resumed == Time.frameCount && !endOfFrame) continue;
                        if (IsWaiting(co, endOfFrame)) continue;
                        Step(co);
                    }
                }
            }
        }

        static void Step(Coroutine co)
        {
            co.m_Resumed = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Stop();
                    return;
                }
                if (co.m_Done) return;
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                if (y is CustomYieldInstruction cy && !cy.keepWaiting) { co.m_Wait = null; return; }
                co.m_Wait = y;
                if (y is WaitForSeconds ws) co.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
            co.Stop();
        }

        static void RunInvokes()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Invokes.Count == 0 || mb.m_Destroyed) continue;
                    foreach (var inv in mb.m_Invokes.ToArray())
                    {
                        if (inv.at > Time.time || !mb.m_Invokes.Contains(inv)) continue;
                        if (inv.rate >= 0) inv.at += Math.Max(inv.rate, 0.0001f); else mb.m_Invokes.Remove(inv);
                        Call(mb, inv.method, null, false);
                    }
                }
            }
        }
    }
}
