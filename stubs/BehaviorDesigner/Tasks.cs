// Stand-in for Behavior Designer's tasks (BehaviorDesigner.Runtime.Tasks): Task, Action, Conditional,
// TaskStatus, the TaskCategory attribute and the Wait action. A task is run by the Behavior that holds it (see
// Behavior.cs); the parent tasks are in Composites.cs.
using System;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        public Behavior Owner { get; private set; }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnReset() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal void SetOwner(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        internal virtual Task Copy()
        {
            var copy = (Task)MemberwiseClone();
            foreach (var f in SharedFields())
                if (f.GetValue(copy) is SharedVariable v) f.SetValue(copy, v.Copy());
            return copy;
        }

        internal System.Collections.Generic.IEnumerable<FieldInfo> SharedFields()
        {
            for (Type t = GetType(); t != typeof(Task); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(SharedVariable).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) yield return f;
        }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    /// Runs until its time (in scaled game time) is over, then succeeds.
    public class Wait : Action
    {
        public SharedFloat waitTime = 1f;
        float end;

        public override void OnStart() { end = Time.time + waitTime.Value; }
        public override TaskStatus OnUpdate() { return Time.time < end ? TaskStatus.Running : TaskStatus.Success; }
    }
}
