/*
 * Behavior tree task that moves the enemy back and waits before switching it to attack. On start
 * it stops any attack. Unless a move is already pending, it walks the enemy to
 * GetBackPosition(1f), shares that point through waitPosition and starts the waitTime countdown.
 * Reaching the point or running out the countdown clears the wait flag and sets the attack flag.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class WaitAction : Action
{
    EnemyView view;
    public SharedBool isAttack;
    public SharedBool isWait;
    public SharedFloat waitTime;
    public SharedVector3 waitPosition;


    Vector3? targetPosition = null;
    float time = 0;

    public override void OnStart()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;
        // targetPosition stays set until OnReachWaypoint runs, so a restart partway through keeps
        // the current move and countdown.
        if (!targetPosition.HasValue)
        {
            time = waitTime.Value;
            targetPosition = view.GetBackPosition(1f);
            waitPosition.Value = targetPosition.Value;
            view.MoveTo(targetPosition.Value, view.Model.Master.WalkSpeed, OnReachWaypoint);

        }
    }

    public override TaskStatus OnUpdate()
    {

        if (time > 0)
        {
            time -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {

            OnReachWaypoint();
        }
        return TaskStatus.Success;
    }

    void OnReachWaypoint()
    {
        time = 0;
        targetPosition = null;
        isAttack.Value = true;
        isWait.Value = false;
    }
}
