// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem's selection (SetSelectedGameObject
// really calls the deselect and select handlers), the event data classes, the handler interfaces and
// ExecuteEvents, by which a host or test sends pointer, submit or move events; EventTrigger's Select entry. No input modules or
// raycasts: nothing is under the pointer.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used { get { return m_Used; } }
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { moveDir = MoveDirection.None; }
        public MoveDirection moveDir;
    }

    public interface IEventSystemHandler { }
    /// <summary>
    /// These pointer, move and submit interfaces declare no methods here, while in Unity each
    /// declares its callback, such as OnPointerClick.
    /// </summary>
    public interface IPointerEnterHandler : IEventSystemHandler { }
    public interface IPointerExitHandler : IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { }
    public interface ISubmitHandler : IEventSystemHandler { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        [SerializeField] GameObject m_FirstSelected;
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;

        public static EventSystem current
        {
            get { s_Systems.RemoveAll(e => e == null); return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                s_Systems.RemoveAll(e => e == null);
                if (value == null) return;
                // A system not in the list is put first here, while Unity logs an error and leaves
                // the current system as it was.
                s_Systems.Remove(value);
                s_Systems.Insert(0, value);
            }
        }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        /// <summary>
        /// This does nothing here, while Unity's collects the input modules on the object.
        /// </summary>
        public void UpdateModules() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }
        protected override void Start()
        {
            base.Start();
            if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
        }
        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

        static List<T> Handlers<T>(GameObject target)
        {
            var list = new List<T>();
            if (target == null || !target.activeInHierarchy) return list;
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        /// Calls the functor on every active handler of type T on the target; returns whether there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }
    }

    /// The Select entry of a prefab's EventTrigger (Unity's component): selecting the object calls what it names.
    public class SelectTrigger : MonoBehaviour, ISelectHandler
    {
        public UnityEngine.Events.UnityEvent onSelect = new UnityEngine.Events.UnityEvent();

        public void OnSelect(BaseEventData eventData) { onSelect.Invoke(); }
    }
}
