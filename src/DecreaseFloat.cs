/*
 * Lowers a shared float every tick by scaled time multiplied by delta, so a blackboard countdown
 * can run from the tree.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class DecreaseFloat : Action
{
    public SharedFloat FloatValue;

    public float delta=1;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    // override on start
    public override void OnStart()
    {
        base.OnStart();
    }

    public override TaskStatus OnUpdate()
    {
        // With delta 2, the value drops by 2 per second of scaled time.
        FloatValue.Value -=Time.deltaTime* GM.TimeManager.TIMESCALE*delta;
        return TaskStatus.Success;
    }
}
