// Stand-in for the UIMan framework's MVVM part (ObreBex.MVVM): view models that raise property changes,
// observable models and lists, binders that follow a view model member by name, the list binder that
// makes one item per list entry, and the tiling progress bar. Bindings are resolved by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace ObreBex
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class UIManPropertyAttribute : Attribute { }
}

namespace ObreBex.MVVM
{
    public interface IModule
    {
        object OriginalData { get; set; }
    }

    static class MemberPath
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static object Get(object target, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (target == null) return null;
                target = GetMember(target, part);
            }
            return target;
        }

        static object GetMember(object target, string name)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                var p = t.GetProperty(name, Flags);
                if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead) return p.GetValue(target);
                var f = t.GetField(name, Flags);
                if (f != null) return f.GetValue(target);
            }
            return null;
        }
    }

    public class ViewModelBehaviour : MonoBehaviour
    {
        class Binding
        {
            public string path;
            public string root;
            public Action<object> onChanged;
        }

        readonly List<Binding> m_Bindings = new List<Binding>();
        readonly Dictionary<string, ObservableModel> m_Models = new Dictionary<string, ObservableModel>();
        readonly Dictionary<string, Action<string>> m_ModelHandlers = new Dictionary<string, Action<string>>();

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (string.IsNullOrEmpty(propertyName)) return;
            Watch(propertyName);
            Refresh(b => b.root == propertyName);
        }

        public void NotifyModelChange(object model)
        {
            var roots = new List<string>();
            foreach (var b in m_Bindings) if (!roots.Contains(b.root)) roots.Add(b.root);
            foreach (var root in roots)
            {
                if (!ReferenceEquals(MemberPath.Get(this, root), model)) continue;
                Watch(root);
                Refresh(b => b.root == root);
            }
        }

        internal void AddBinding(string path, Action<object> onChanged)
        {
            var b = new Binding { path = path, root = path.Split('.')[0], onChanged = onChanged };
            m_Bindings.Add(b);
            Watch(b.root);
            Push(b);
        }

        internal void RemoveBinding(Action<object> onChanged)
        {
            m_Bindings.RemoveAll(b => b.onChanged == onChanged);
        }

        void Watch(string root)
        {
            if (!m_Bindings.Exists(b => b.root == root)) return;
            var model = MemberPath.Get(this, root) as ObservableModel;
            m_Models.TryGetValue(root, out var old);
            if (ReferenceEquals(old, model)) return;
            if (old != null && m_ModelHandlers.TryGetValue(root, out var h)) old.PropertyChanged -= h;
            m_Models[root] = model;
            if (model == null) return;
            Action<string> handler = prop =>
            {
                if (this == null) return;
                string prefix = root + "." + prop;
                Refresh(b => b.path == prefix || b.path.StartsWith(prefix + "."));
            };
            m_ModelHandlers[root] = handler;
            model.PropertyChanged += handler;
        }

        void Refresh(Predicate<Binding> which)
        {
            foreach (var b in m_Bindings.ToArray()) if (which(b)) Push(b);
        }

        void Push(Binding b)
        {
            try { b.onChanged(MemberPath.Get(this, b.path)); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class ObservableModel
    {
        public event Action<string> PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(propertyName);
        }
    }

    public interface IObservableList
    {
        int Count { get; }
        object GetItem(int index);
        event Action<object> OnAddObject;
        event Action<object> OnRemoveObject;
        event Action<int, object> OnChangeObject;
        event Action OnClearObjects;
    }

    [Serializable]
    public class ObservableList<T> : IList<T>, IObservableList
    {
        [SerializeField] List<T> m_Items = new List<T>();

        public event Action<object> OnAddObject;
        public event Action<object> OnRemoveObject;
        public event Action<int, object> OnChangeObject;
        public event Action OnClearObjects;

        public int Count { get { return m_Items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public object GetItem(int index) { return m_Items[index]; }

        public T this[int index]
        {
            get { return m_Items[index]; }
            set { m_Items[index] = value; OnChangeObject?.Invoke(index, value); }
        }

        public void Add(T item) { m_Items.Add(item); OnAddObject?.Invoke(item); }
        public void Insert(int index, T item) { m_Items.Insert(index, item); OnAddObject?.Invoke(item); }

        public bool Remove(T item)
        {
            if (!m_Items.Remove(item)) return false;
            OnRemoveObject?.Invoke(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item = m_Items[index];
            m_Items.RemoveAt(index);
            OnRemoveObject?.Invoke(item);
        }

        public void Clear() { m_Items.Clear(); OnClearObjects?.Invoke(); }
        public bool Contains(T item) { return m_Items.Contains(item); }
        public int IndexOf(T item) { return m_Items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { m_Items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return m_Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    [Serializable]
    public class BindingField
    {
        public string label = "";
        public string member = "";
        /// <summary>
        /// Not read anywhere in this stub. A member that reflection cannot find resolves to null,
        /// and that null is handed to the binder's callback like any other value.
        /// </summary>
        public bool isOptional;

        public BindingField() { }
        public BindingField(string label, bool isOptional = false)
        {
            this.label = label;
            this.isOptional = isOptional;
        }
    }

    public abstract class BinderBase : MonoBehaviour
    {
        protected ViewModelBehaviour dataContext;
        bool m_IsInit;
        readonly List<Action<object>> m_Subscribed = new List<Action<object>>();

        void Awake() { Init(false); }

        public abstract void Init(bool forceInit);

        protected bool CheckInit(bool forceInit)
        {
            if (m_IsInit && !forceInit) return false;
            if (dataContext != null) foreach (var a in m_Subscribed) dataContext.RemoveBinding(a);
            m_Subscribed.Clear();
            m_IsInit = true;
            dataContext = GetComponentInParent<ViewModelBehaviour>();
            return true;
        }

        protected void SubscribeOnChangedEvent(BindingField field, Action<object> onChanged)
        {
            if (field == null || string.IsNullOrEmpty(field.member) || dataContext == null || onChanged == null) return;
            m_Subscribed.Add(onChanged);
            dataContext.AddBinding(field.member, onChanged);
        }
    }

    public class ObservableListBinder : BinderBase
    {
        [HideInInspector]
        public BindingField observableList = new BindingField("Data Source");
        public GameObject contentPrefab;

        IObservableList m_List;
        readonly List<GameObject> m_Items = new List<GameObject>();
        readonly List<GameObject> m_Pool = new List<GameObject>();

        public int FocusedIndex { get; private set; }

        public int DataCount
        {
            get
            {
                Init(false);
                return m_List == null ? 0 : m_List.Count;
            }
        }

        public override void Init(bool forceInit)
        {
            if (CheckInit(forceInit)) SubscribeOnChangedEvent(observableList, OnListChanged);
        }

        void OnListChanged(object value)
        {
            var list = value as IObservableList;
            if (!ReferenceEquals(list, m_List))
            {
                if (m_List != null)
                {
                    m_List.OnAddObject -= OnItemEvent;
                    m_List.OnRemoveObject -= OnItemEvent;
                    m_List.OnChangeObject -= OnItemChanged;
                    m_List.OnClearObjects -= Sync;
                }
                m_List = list;
                if (m_List != null)
                {
                    m_List.OnAddObject += OnItemEvent;
                    m_List.OnRemoveObject += OnItemEvent;
                    m_List.OnChangeObject += OnItemChanged;
                    m_List.OnClearObjects += Sync;
                }
            }
            Sync();
        }

        void OnItemEvent(object item) { Sync(); }
        void OnItemChanged(int index, object item) { Sync(); }

        void Sync()
        {
            if (this == null) return;
            int count = m_List == null ? 0 : m_List.Count;
            while (m_Items.Count > count)
            {
                var go = m_Items[m_Items.Count - 1];
                m_Items.RemoveAt(m_Items.Count - 1);
                if (go == null) continue;
                go.SetActive(false);
                go.name = "hidden";
                m_Pool.Add(go);
            }
            while (m_Items.Count < count && contentPrefab != null)
            {
                GameObject go;
                if (m_Pool.Count > 0) { go = m_Pool[m_Pool.Count - 1]; m_Pool.RemoveAt(m_Pool.Count - 1); }
                else go = Instantiate(contentPrefab, transform);
                go.name = "showing";
                go.transform.SetAsLastSibling();
                go.SetActive(true);
                m_Items.Add(go);
            }
            for (int i = 0; i < m_Items.Count; i++)
            {
                var module = m_Items[i].GetComponent<IModule>();
                if (module == null) continue;
                try { module.OriginalData = m_List.GetItem(i); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public bool IsActive(GameObject item) { return item != null && m_Items.Contains(item) && item.activeSelf; }
        public bool IsViewable(int index) { return index >= 0 && index < m_Items.Count && m_Items[index] != null; }
        public GameObject GetItemV2(int index) { return IsViewable(index) ? m_Items[index] : null; }
        /// <summary>
        /// Only records the index; nothing in this stub scrolls to or highlights the item.
        /// </summary>
        public void FocusItem(int index) { FocusedIndex = index; }
        /// <summary>
        /// Always 0 in this stub, because no viewport or scroll view is measured.
        /// </summary>
        public float GetViewportHeight() { return 0f; }
    }

    [DisallowMultipleComponent]
    public class TilingProgressBar : MonoBehaviour
    {
        public RectTransform background;
        public RectTransform foreground;
        public float MaxWidthDefault = 100f;
        public float MaxWidth = 100f;
        public float spaceBg;
        public float CurrentValue = 1f;

        /// <summary>
        /// Only stores the value. This stub never resizes the foreground or background, and it
        /// never reads MaxWidth, MaxWidthDefault or spaceBg.
        /// </summary>
        public void UpdateValue(float value) { CurrentValue = value; }
    }
}
