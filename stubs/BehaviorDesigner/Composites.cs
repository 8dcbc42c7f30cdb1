// Stand-in for Behavior Designer's parent tasks (BehaviorDesigner.Runtime.Tasks), the plain ones the enemies' trees
// use: a Sequence runs its children in order until one fails, a Selector until one succeeds, an Inverter turns its
// child's success into failure and back. A child still running makes its parent run, and the next tick goes on
// with it. No conditional aborts.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        public List<Task> Children = new List<Task>();

        internal override Task Copy()
        {
            var copy = (ParentTask)base.Copy();
            copy.Children = new List<Task>(Children);
            return copy;
        }
    }

    public abstract class Composite : ParentTask
    {
        int current;

        /// The child's status that goes on to the next child (Success for a sequence, Failure for a selector); any
        /// other ends the composite with it.
        protected abstract TaskStatus GoesOn { get; }

        public override void OnStart() { current = 0; }

        public override TaskStatus OnUpdate()
        {
            for (; current < Children.Count; current++)
            {
                var status = Owner.Run(Children[current]);
                if (status != GoesOn) return status;
            }
            return GoesOn;
        }
    }

    public class Sequence : Composite { protected override TaskStatus GoesOn { get { return TaskStatus.Success; } } }

    public class Selector : Composite { protected override TaskStatus GoesOn { get { return TaskStatus.Failure; } } }

    public class Inverter : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            var status = Owner.Run(Children[0]);
            return status == TaskStatus.Success ? TaskStatus.Failure : status == TaskStatus.Failure ? TaskStatus.Success : status;
        }
    }
}
