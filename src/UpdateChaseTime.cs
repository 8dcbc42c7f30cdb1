/*
 * Behavior tree task that lowers the shared chase time on each tick by frame time scaled by the
 * game's time scale, and always succeeds. There is no lower bound, so the value can go negative.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class UpdateChaseTime : Action
{
    public SharedFloat chaseTime;
    EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override TaskStatus OnUpdate()
    {
        SharedFloat sharedChaseTime=chaseTime;
        sharedChaseTime.Value -= Time.deltaTime* GM.TimeManager.TIMESCALE;
        return TaskStatus.Success;
    }


}
