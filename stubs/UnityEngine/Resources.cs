// Stand-in for UnityEngine.Resources, Object.Instantiate's cloning and the engine's field serialization.
// A data asset (ScriptableObject) loads from Assets/Resources/<path>.json; a prefab whose last path segment
// names a game MonoBehaviour type (whole, or after a naming prefix such as "cp_" in cp_PlayerView) loads as a blank placeholder GameObject with that component (its null
// Unity-object fields given blank placeholders); any other missing asset is a blank placeholder object,
// of the type asked for, or of the kind a blank art file beside it names (Resources/<path>.png: a texture).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// In this stub a missing asset still comes back as a blank placeholder of the asked type,
        /// cached under path plus type name, unlike Unity, where Load returns null when nothing
        /// exists at the path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = path + "|" + systemTypeInstance.FullName;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            Object asset = Create(path, systemTypeInstance);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The request is finished before it is returned, unlike Unity, where a ResourceRequest
            // completes on a later frame and is not yet done right after LoadAsync.
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Only the .json files directly in the folder are listed, sorted by name, unlike Unity,
        /// which returns every asset of the given type found in the folder.
        /// </summary>
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), type))
                .Where(o => o != null).ToArray();
        }

        static Object Create(string path, Type type)
        {
            string last = path.TrimEnd('/').Split('/').Last();
            string json = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (File.Exists(json))
            {
                Type soType = typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) ? type : EngineLoop.FindGameType(last, typeof(ScriptableObject));
                if (soType != null && type.IsAssignableFrom(soType))
                {
                    var so = ScriptableObject.CreateInstance(soType);
                    so.name = last;
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
                    return so;
                }
            }
            string art = Directory.Exists(Path.GetDirectoryName(json)) ? Directory.GetFiles(Path.GetDirectoryName(json), last + ".*").FirstOrDefault(f => !f.EndsWith(".json")) : null;
            if (art != null && type == typeof(Object))
            {
                string ext = Path.GetExtension(art).ToLowerInvariant();
                type = ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : ext == ".wav" || ext == ".ogg" ? typeof(AudioClip) : typeof(GameObject);
            }
            // A prefab asked for as Object is the same asset as the one asked for as GameObject.
            if (type == typeof(Object)) return Load(path, typeof(GameObject));
            if (type == typeof(GameObject)) return Prefab(last);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab.GetComponent(type) ?? (type.IsAbstract ? null : Prefab(last, type).GetComponent(type));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = last;
            return placeholder;
        }

        /// A blank prefab: a GameObject named by the path's last segment, with the game component that the name gives.
        internal static GameObject Prefab(string name, Type component = null)
        {
            bool was = EngineLoop.CreatingAsset;
            EngineLoop.CreatingAsset = true;
            try
            {
                var go = new GameObject(name);
                Type t = EngineLoop.FindGameType(name, typeof(MonoBehaviour))
                    ?? (name.Contains("_") ? EngineLoop.FindGameType(name.Substring(name.IndexOf('_') + 1), typeof(MonoBehaviour)) : null);
                if (component != null && (t == null || !component.IsAssignableFrom(t))) t = component.IsAbstract ? null : component;
                if (t != null && t != typeof(Transform) && t != typeof(RectTransform))
                {
                    var c = go.AddComponent(t);
                    Placeholders.Fill(c, go, 0);
                }
                return go;
            }
            finally { EngineLoop.CreatingAsset = was; }
        }
    }

    /// Unity's serialization rule: public fields and [SerializeField] fields, not static, const, readonly or [NonSerialized].
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        public static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsInitOnly || fi.IsLiteral || fi.Attributes.HasFlag(FieldAttributes.NotSerialized)) continue;
                    if (!fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                    list.Add(fi);
                }
            return s_Fields[type] = list.ToArray();
        }
        public static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && t.Attributes.HasFlag(TypeAttributes.Serializable) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true
                && t.GetConstructor(Type.EmptyTypes) != null;
        }
    }

    internal static class Placeholders
    {
        public static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in Serialized.Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v is Object uo ? uo : v != null) continue;
                object made = Make(t, f.Name, owner, depth);
                if (made != null) f.SetValue(target, made);
            }
        }

        static object Make(Type t, string fieldName, GameObject owner, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject)) { var go = new GameObject(fieldName); go.transform.SetParent(owner.transform, false); return go; }
            if (t == typeof(Transform) || t == typeof(RectTransform)) { var go = new GameObject(fieldName); go.transform.SetParent(owner.transform, false); return go.transform; }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || depth >= 2) return null;
                var go = new GameObject(fieldName);
                go.transform.SetParent(owner.transform, false);
                var c = go.AddComponent(t);
                Fill(c, go, depth + 1);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return t.IsAbstract ? null : ScriptableObject.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
                var o = (Object)Activator.CreateInstance(t);
                o.name = fieldName;
                return o;
            }
            if (depth < 2 && Serialized.IsPlainSerializable(t))
            {
                var o = Activator.CreateInstance(t);
                Fill(o, owner, depth + 1);
                return o;
            }
            return null;
        }
    }

    /// Object.Instantiate: clones a GameObject hierarchy (or a single asset) with its components' serialized fields;
    /// references inside the cloned hierarchy point at the clones.
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            bool was = EngineLoop.CreatingAsset;
            EngineLoop.CreatingAsset = true;
            GameObject root;
            try { root = CloneTree(srcGo, map); }
            finally { EngineLoop.CreatingAsset = was; }
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (parent != null && worldSpace) { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
            MakeLive(root);
            EngineLoop.HierarchyActiveChanged(root, root.activeInHierarchy);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchoredPosition = st.anchoredPosition; dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || Object.IsNull(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = dt;
                dt.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void MakeLive(GameObject go)
        {
            go.m_IsAsset = false;
            EngineLoop.Register(go);
            foreach (Transform c in go.transform.m_Children) MakeLive(c.gameObject);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            foreach (var f in Serialized.Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object uo: return map.TryGetValue(uo, out var m) ? m : uo;
                case string _: return v;
                case Array arr:
                    var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth));
                    return nl;
            }
            Type t = v.GetType();
            if (depth < 8 && Serialized.IsPlainSerializable(t))
            {
                var o = Activator.CreateInstance(t);
                foreach (var f in Serialized.Fields(t)) f.SetValue(o, CopyValue(f.GetValue(v), map, depth + 1));
                if (v is Events.UnityEvent ue) ((Events.UnityEvent)o).CopyListeners(ue, map);
                return o;
            }
            return v;
        }
    }
}
