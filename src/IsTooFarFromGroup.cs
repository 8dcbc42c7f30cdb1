/*
 * Behavior tree condition that succeeds when the enemy view reports it is too far from its group.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class IsTooFarFromGroup : Conditional 
{
    EnemyView ev;
    public override void OnAwake()
    {
        base.OnAwake();
        ev = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        // With no EnemyView on the object, the check succeeds rather than fails.
        if (ev == null)
            return TaskStatus.Success;
        if (ev.IsTooFarFromGroup())
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
