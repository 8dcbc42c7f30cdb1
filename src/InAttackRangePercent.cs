/*
 * Behavior tree condition that succeeds when the target point is within range scaled by percent,
 * taken as a fraction: a range of 4 and a percent of 0.5 succeed at 2 units or closer.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class InAttackRangePercent : Conditional 
{
    public SharedFloat range;
    public SharedVector3 target;
    public SharedFloat percent;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override TaskStatus OnUpdate()
    {
        float distance = Vector3.Distance(transform.position, target.Value);
        if (distance <= (range.Value * percent.Value))
        {


            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
