// Stand-in for UnityEngine.Events: UnityAction delegates, UnityEvent listener lists and a button's persistent
// call with an argument (own plain code).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (var l in m_Listeners.ToArray()) l(); }
        /// A clone keeps the persistent calls (listeners on objects), pointed at the clone's own objects.
        internal void CopyListeners(UnityEvent from, IDictionary<Object, Object> map)
        {
            foreach (var l in from.m_Listeners)
                if (l.Target is Object target)
                    m_Listeners.Add(map.TryGetValue(target, out var clone) ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), clone, l.Method) : l);
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
        public void Invoke(T0 arg0) { foreach (var l in m_Listeners.ToArray()) l(arg0); }
    }

    /// A Button's persistent call, as Unity serializes it: the target, its method's name and the argument (an object
    /// of the prefab, a bool or a number; none for null); the click calls the method with it.
    public class ArgumentCall : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public object argument;

        public void Call() { target.GetType().GetMethod(method).Invoke(target, argument == null ? null : new[] { argument }); }
    }
}
