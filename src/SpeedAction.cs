/*
 * Behavior tree task that copies the shared speed into the enemy view's velocity and sets the
 * animator speed parameter to match. A positive rest time sets the parameter to 0. A speed exactly
 * equal to the master run or walk speed picks the run or walk value; for example, 3.4 against a
 * run speed of 3.5 falls to the stand value.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class SpeedAction : Action
{
    public SharedFloat speed;
    public SharedFloat restTime;
    EnemyView view;

    public override void OnStart()
    {
        base.OnStart();
        view = GetComponent<EnemyView>();
    }
    public override TaskStatus OnUpdate()
    {

        // Without a view or model, the task succeeds and changes nothing, not even the velocity.
        if (view == null || view.Model == null)
        {
            return TaskStatus.Success;
        }

        var animCom = view.GetComponent<AnimationViewComponent>();
        if (restTime.Value > 0)
        {
            animCom.SetFloat(AnimatorParameter.SPEED, 0);

        }
        else if (speed.Value == view.Model.Master.RunSpeed)
        {
            animCom.SetFloat(AnimatorParameter.SPEED, AnimSpeedParameter.RUN);
        }
        else if (speed.Value == view.Model.Master.WalkSpeed)
        {
            animCom.SetFloat(AnimatorParameter.SPEED, AnimSpeedParameter.WALK);
        }
        else
        {
            animCom.SetFloat(AnimatorParameter.SPEED, AnimSpeedParameter.STAND);
        }
        view.Velocity = speed.Value;
        return TaskStatus.Success;
    }
}
