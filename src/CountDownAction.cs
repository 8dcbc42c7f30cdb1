/*
 * Behavior tree action that lowers a shared countdown by scaled frame time on every update and
 * always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class CountDownAction : Action
{

    public BehaviorDesigner.Runtime.SharedFloat countDownValue;
    public BehaviorDesigner.Runtime.SharedFloat countDown;

    public float initValue;
    public bool continuesCount;

    public override void OnAwake()
    {
        base.OnAwake();

        // A zero countDownValue falls back to initValue.
        if (countDownValue.Value == 0)
        {
            countDown.Value = initValue;
        }
        else
        {
            countDown.Value = countDownValue.Value;
        }
    }

    public override TaskStatus OnUpdate()
    {

        // With continuesCount set, the countdown keeps falling below zero instead of stopping once
        // it reaches zero.
        if (countDown.Value > 0 || continuesCount)
        {
            countDown.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;

        }
        return TaskStatus.Success;
    }


}
