// Stand-in for InControl's PlayerActionSet, PlayerAction and PlayerTwoAxisAction: an action's state is read from its
// bindings (the UnityEngine.Input stand-in) when asked, so it is current in every Update of the frame; a hidden runner
// listens for new bindings and reports the last input type.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();

        public ReadOnlyCollection<PlayerAction> Actions { get; }
        public ulong UpdateTick { get; protected set; }
        public BindingSourceType LastInputType { get; private set; }
        public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();
        public event Action<BindingSourceType> OnLastInputTypeChanged;

        protected PlayerActionSet()
        {
            Actions = actions.AsReadOnly();
            PlayerActionSetRunner.Register(this);
        }

        public PlayerAction CreatePlayerAction(string name) { return new PlayerAction(name, this); }

        public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        internal void AddAction(PlayerAction action) { actions.Add(action); }

        internal void Tick()
        {
            BindingSourceType type = LastInputType;
            foreach (var action in actions.ToArray())
            {
                if (action.IsListeningForBinding) { action.ListenStep(); continue; }
                foreach (var binding in action.Bindings)
                    if (binding.GetState(InputDevice.Null)) type = binding.BindingSourceType;
            }
            if (type == LastInputType) return;
            LastInputType = type;
            OnLastInputTypeChanged?.Invoke(type);
        }
    }

    public class PlayerAction
    {
        readonly List<BindingSource> bindings = new List<BindingSource>();
        bool listening;
        int listenFrame;

        public string Name { get; }
        public PlayerActionSet Owner { get; }
        public ReadOnlyCollection<BindingSource> Bindings { get; }
        public bool IsListeningForBinding { get { return listening; } }
        public static implicit operator bool(PlayerAction action) { return action != null && action.IsPressed; }

        public PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            Bindings = bindings.AsReadOnly();
            owner.AddAction(this);
        }

        bool ReadState(bool lastFrame)
        {
            if (listening) return false;
            foreach (var binding in bindings)
                if (lastFrame ? binding.GetLastState() : binding.GetState(InputDevice.Null)) return true;
            return false;
        }

        public bool IsPressed { get { return ReadState(false); } }
        public bool LastState { get { return ReadState(true); } }
        public bool WasPressed { get { return IsPressed && !LastState; } }
        /// <summary>
        /// Gives only 0 or 1, whereas InControl reports the analog amount of the binding (a
        /// half-pulled trigger gives about 0.5 there). So each side of a PlayerTwoAxisAction is all
        /// or nothing here, and right plus up yields (1, 1), which is clamped to about (0.71,
        /// 0.71).
        /// </summary>
        public float Value { get { return IsPressed ? 1f : 0f; } }

        public void AddDefaultBinding(Key key) { AddDefaultBinding(new KeyBindingSource(key)); }
        public void AddDefaultBinding(Mouse control) { AddDefaultBinding(new MouseBindingSource(control)); }
        public void AddDefaultBinding(InputControlType control) { AddDefaultBinding(new DeviceBindingSource(control)); }
        /// <summary>
        /// Only calls AddBinding here. InControl also keeps default bindings in their own list so
        /// that resetting the action restores them; nothing in this stub does that.
        /// </summary>
        public void AddDefaultBinding(BindingSource binding) { AddBinding(binding); }

        public bool HasBinding(BindingSource binding) { return bindings.Contains(binding); }

        public bool AddBinding(BindingSource binding)
        {
            if (binding == null || HasBinding(binding)) return false;
            bindings.Add(binding);
            return true;
        }

        public void RemoveBinding(BindingSource binding) { bindings.Remove(binding); }

        public void ClearBindings() { bindings.Clear(); }

        public void StopListeningForBinding() { listening = false; }

        internal void ListenStep()
        {
            if (Time.frameCount == listenFrame) return;
            var options = Owner.ListenOptions;
            foreach (var listener in PlayerActionSetRunner.Listeners)
            {
                var found = listener.Listen(options, InputDevice.Null);
                if (found == null) continue;
                if (options.OnBindingFound != null && !options.OnBindingFound(this, found)) return;
                if (HasBinding(found))
                {
                    options.OnBindingRejected?.Invoke(this, found, BindingSourceRejectionType.DuplicateBindingOnAction);
                    return;
                }
                if (options.UnsetDuplicateBindingsOnSet)
                    foreach (var other in Owner.Actions) if (other != this) other.RemoveBinding(found);
                if (options.MaxAllowedBindings > 0)
                    while (bindings.Count >= options.MaxAllowedBindings) RemoveBinding(bindings[0]);
                AddBinding(found);
                listening = false;
                options.OnBindingAdded?.Invoke(this, found);
                return;
            }
        }
    }

    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        public PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            negativeX = negativeXAction;
            positiveX = positiveXAction;
            negativeY = negativeYAction;
            positiveY = positiveYAction;
        }

        public Vector2 Value { get { return Vector2.ClampMagnitude(new Vector2(positiveX.Value - negativeX.Value, positiveY.Value - negativeY.Value), 1f); } }
        public float X { get { return Value.x; } }
        public float Y { get { return Value.y; } }
    }

    class PlayerActionSetRunner : MonoBehaviour
    {
        static PlayerActionSetRunner s_Runner;
        /// <summary>
        /// Sets are held by weak reference, so a set stops being ticked once it is garbage
        /// collected. In InControl, a set stays registered until its Destroy method is called.
        /// </summary>
        static readonly List<WeakReference<PlayerActionSet>> s_Sets = new List<WeakReference<PlayerActionSet>>();
        internal static readonly BindingSourceListener[] Listeners = { new KeyBindingSourceListener(), new MouseBindingSourceListener() };

        internal static void Register(PlayerActionSet set)
        {
            if (s_Runner == null)
            {
                s_Sets.Clear();
                var go = new GameObject("[InControl]");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<PlayerActionSetRunner>();
            }
            s_Sets.Add(new WeakReference<PlayerActionSet>(set));
        }

        void Update()
        {
            s_Sets.RemoveAll(w => !w.TryGetTarget(out _));
            foreach (var w in s_Sets.ToArray())
                if (w.TryGetTarget(out var set)) set.Tick();
        }
    }
}
