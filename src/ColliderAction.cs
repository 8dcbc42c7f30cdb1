/*
 * Behavior tree action that sets the object's CapsuleCollider enabled state to TurnColliderON on
 * start.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class ColliderAction : Action
{

    public bool TurnColliderON = true;

    public override void OnStart()
    {
        base.OnStart();
        GetComponent<CapsuleCollider>().enabled = TurnColliderON;
    }
}
