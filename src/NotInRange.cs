/*
 * Succeeds only when the target is strictly farther than range from the agent.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class NotInRange : Conditional
{
    public SharedFloat range;

    public SharedVector3 target;

    public override TaskStatus OnUpdate()
    {
        if (Vector3.Distance(target.Value, transform.position) > range.Value)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
