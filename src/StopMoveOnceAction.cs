/*
 * Behavior tree action that on start clears the enemy's combat flag and turns on agent
 * auto-braking, then keeps running. In reset mode it re-arms the shared canStopOnce flag on each
 * update; otherwise it stops the enemy the first time the flag is set and clears it.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class StopMoveOnceAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    public SharedBool canStopOnce;
    public bool toResetData = false;
    private EnemyView ev;

    public override void OnAwake()
    {
        base.OnAwake();
        ev = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        if (toResetData)
        {
            canStopOnce.Value = true;
        }
        else
        {
            if (canStopOnce.Value)
            {
                canStopOnce.Value = false;
                ev.StopMove();
            }
        }
   
        return TaskStatus.Running;
    }

    public override void OnStart()
    {
        base.OnStart();
        ev.InCombat.Value = false;
        ev.TransformViewComponent.Agent.autoBraking = true;
    }
}
