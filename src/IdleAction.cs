/*
 * Drives the IDLE animator flag and optionally stops movement each tick, according to three
 * inspector switches.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IdleAction : Action
{
    EnemyView view;

    public bool idleAction;
    public bool useRealIdle;
    public bool stopMove;

    public override void OnStart()
    {
        base.OnStart();
        view = GetComponent<EnemyView>();
    }

    public override void OnReset()
    {
        base.OnReset();
        Debug.Log("idle reset");
    }

    public override TaskStatus OnUpdate()
    {
        
        // The animation component is looked up on every tick.
        var animComponent = view.GetComponent<AnimationViewComponent>();
        // The two flags are applied in order. With both set, IDLE ends true because useRealIdle
        // runs second.
        if (idleAction)
        {
            animComponent.SetBool(AnimatorParameter.IDLE, false);
        }
        if(useRealIdle){
            animComponent.SetBool(AnimatorParameter.IDLE, true);
        }
        if (stopMove)
        {
            view.StopMove();
        }
        return TaskStatus.Success;
    }

}
