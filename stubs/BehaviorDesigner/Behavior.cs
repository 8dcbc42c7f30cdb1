// Stand-in for Behavior Designer's Behavior and BehaviorTree components (BehaviorDesigner.Runtime). Tree assets
// are not there: a tree runs the tasks handed to it (AddTask: the prefab part's tree, or a test's tasks) in order,
// as one sequence, ticked by its Update (or by Tick); a task may be a parent of others (Composites.cs). A running
// task goes on at the next tick; once all have ended the tree ends, or starts over at the next tick. It holds the
// named shared variables that its tasks' same-named Shared* fields are bound to. Tasks handed to a prefab's tree
// are copied for each instance when it wakes them.
using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler(Behavior behavior);
        public event BehaviorHandler OnBehaviorEnd;

        [SerializeField] bool startWhenEnabled = true;
        [SerializeField] bool restartWhenComplete;
        [SerializeField] List<SharedVariable> variables = new List<SharedVariable>();
        [SerializeField] List<Task> tasks = new List<Task>();
        readonly List<Task> running = new List<Task>();
        bool awoken, started, paused;
        int current, run;

        public bool StartWhenEnabled { get { return startWhenEnabled; } set { startWhenEnabled = value; } }
        public bool RestartWhenComplete { get { return restartWhenComplete; } set { restartWhenComplete = value; } }
        public TaskStatus ExecutionStatus { get; private set; }

        public void AddTask(Task task)
        {
            task.SetOwner(this);
            tasks.Add(task);
            if (awoken) tasks[tasks.Count - 1] = AwakeTask(task);
        }

        public SharedVariable GetVariable(string name) { return variables.FirstOrDefault(v => v.Name == name); }

        public void SetVariable(string name, SharedVariable item)
        {
            item.Name = name;
            item.IsShared = true;
            int i = variables.FindIndex(v => v.Name == name);
            if (i >= 0) variables[i] = item; else variables.Add(item);
            if (awoken) foreach (var t in All(tasks)) Bind(t);
        }

        public void SetVariableValue(string name, object value)
        {
            var v = GetVariable(name);
            if (v != null) { v.SetValue(value); return; }
            if (value == null) return;
            var type = typeof(SharedVariable).Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType
                && t.BaseType.GetGenericTypeDefinition() == typeof(SharedVariable<>) && t.BaseType.GetGenericArguments()[0].IsInstanceOfType(value));
            if (type == null) return;
            v = (SharedVariable)Activator.CreateInstance(type);
            v.SetValue(value);
            SetVariable(name, v);
        }

        public T FindTask<T>() where T : Task { return All(tasks).OfType<T>().FirstOrDefault(); }

        public void EnableBehavior()
        {
            paused = false;
            if (ExecutionStatus == TaskStatus.Running || tasks.Count == 0) return;
            if (!awoken)
            {
                awoken = true;
                for (int i = 0; i < tasks.Count; i++) tasks[i] = AwakeTask(tasks[i]);
            }
            run++;
            current = 0;
            ExecutionStatus = TaskStatus.Running;
        }

        public void DisableBehavior() { DisableBehavior(false); }

        public void DisableBehavior(bool pause)
        {
            if (ExecutionStatus != TaskStatus.Running) return;
            if (pause) { paused = true; return; }
            run++;
            var ended = running.ToArray();
            running.Clear();
            for (int i = ended.Length - 1; i >= 0; i--) ended[i].OnEnd();
            End(TaskStatus.Inactive);
        }

        public void Tick()
        {
            int id = run;
            while (ExecutionStatus == TaskStatus.Running && !paused)
            {
                var status = Run(tasks[current]);
                if (id != run || paused || status == TaskStatus.Running) return;
                if (status == TaskStatus.Success && ++current < tasks.Count) continue;
                current = 0;
                if (restartWhenComplete) return;
                End(status);
            }
        }

        /// Starts the task unless it is running, updates it and ends it unless it still runs. Running also
        /// stands for "stop here" when the task stopped or paused the tree.
        internal TaskStatus Run(Task task)
        {
            int id = run;
            if (!running.Contains(task))
            {
                running.Add(task);
                task.OnStart();
                if (id != run || paused) return TaskStatus.Running;
            }
            var status = task.OnUpdate();
            if (id != run || paused || status == TaskStatus.Running) return TaskStatus.Running;
            running.Remove(task);
            task.OnEnd();
            return id != run ? TaskStatus.Running : status;
        }

        /// A task handed to another tree (a prefab's) is copied; the copy, its children and their shared fields are
        /// this tree's.
        Task AwakeTask(Task task)
        {
            if (task.Owner != this) task = task.Copy();
            task.SetOwner(this);
            Bind(task);
            if (task is ParentTask parent)
                for (int i = 0; i < parent.Children.Count; i++) parent.Children[i] = AwakeTask(parent.Children[i]);
            task.OnAwake();
            return task;
        }

        static IEnumerable<Task> All(IEnumerable<Task> tasks)
        {
            return tasks.SelectMany(t => new[] { t }.Concat(t is ParentTask p ? All(p.Children) : Enumerable.Empty<Task>()));
        }

        void Bind(Task task)
        {
            foreach (var f in task.SharedFields())
            {
                var v = (SharedVariable)f.GetValue(task);
                if (v == null)
                {
                    if (!f.FieldType.IsAbstract) f.SetValue(task, Activator.CreateInstance(f.FieldType));
                    continue;
                }
                if (!v.IsShared || string.IsNullOrEmpty(v.Name)) continue;
                var tv = GetVariable(v.Name);
                if (tv == null) variables.Add(v);
                else if (f.FieldType.IsInstanceOfType(tv)) f.SetValue(task, tv);
            }
        }

        void End(TaskStatus status)
        {
            ExecutionStatus = status;
            current = 0;
            paused = false;
            OnBehaviorEnd?.Invoke(this);
        }

        void Start()
        {
            started = true;
            if (startWhenEnabled) EnableBehavior();
        }

        void OnEnable()
        {
            if (started && startWhenEnabled) EnableBehavior();
        }

        void Update() { Tick(); }
    }

    public class BehaviorTree : Behavior { }
}
