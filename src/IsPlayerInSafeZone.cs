/*
 * Behavior tree condition that succeeds while GM.Player.IsInSafeZone is set and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class IsPlayerInSafeZone : Conditional 
{
    public override TaskStatus OnUpdate()
    {
        if (GM.Player.IsInSafeZone)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
