/*
 * Succeeds when the shared target lies within range scaled by percent of the agent.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class InAttackRange : Conditional
{
    public SharedFloat range;

    public SharedVector3 target;

    public float percent = 1;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override TaskStatus OnUpdate()
    {
        // The boundary counts as inside. For example, range 5 with percent 0.8 accepts a distance
        // of exactly 4.
        if (Vector3.Distance(transform.position, target.Value) <= range.Value*percent)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
