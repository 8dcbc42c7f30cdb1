/*
 * Checks distance to the target against specialRange when that value is positive, and otherwise
 * against the normal range.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class InSpecialRange : Conditional
{
    public SharedFloat range;

    public SharedVector3 target;

    public SharedFloat specialRange;

    public override void OnAwake()
    {
        base.OnAwake();
    }
    
    public override TaskStatus OnUpdate()
    {
        // A specialRange of 0 or less means no special range, so the branch below uses range
        // instead.
        if (specialRange.Value > 0)
        {
            // Inside this branch, range is ignored even if it is larger than specialRange.
            if (Vector3.Distance(transform.position, target.Value) <= specialRange.Value)
            {
                return TaskStatus.Success;
            }
        }
        else if (Vector3.Distance(transform.position, target.Value) <= range.Value)
        {
            return TaskStatus.Success;
        }


        return TaskStatus.Failure;
    }
}
