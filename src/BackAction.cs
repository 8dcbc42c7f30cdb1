/*
 * Backs the enemy away to a point from view.GetBackPosition and clears the shared isBack flag when
 * it gets there or when a timer runs out. OnStart picks the target once, sets the timer and starts
 * the move. OnUpdate counts the timer down and forces the arrival handler at zero. Either path
 * ends in OnReachWaypoint, which empties targetPosition so the next start picks a new point.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class BackAction : Action
{
    public SharedBool isBack;

    public SharedVector3 backPosition;

    private EnemyView view;

    /// <summary>
    /// A null value means no retreat is under way. A value that survives a restart keeps the same
    /// target instead of choosing a new one.
    /// </summary>
    private Vector3? targetPosition;
    private float timeMove;

    public float distanceBackMulti = 1f;


    public override void OnStart()
    {
        base.OnStart();

        // The cached view is looked up again whenever it or its model is missing.
        if (view == null || view.Model == null)
        {
            view = GetComponent<EnemyView>();
        }

        if (view == null || view.Model == null)
        {
            return;
        }

        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;
        if (!targetPosition.HasValue)
        {
            // distanceBackMulti scales the retreat distance passed to GetBackPosition.
            targetPosition = view.GetBackPosition(distanceBackMulti);
            CalBackTime();
            backPosition.Value = targetPosition.Value;
            view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed, OnReachWaypoint);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (timeMove>0)
        {
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            OnReachWaypoint();
        }

        return TaskStatus.Success;
    }

    private void CalBackTime()
    {
        var currentPosition = view.transform.position;
        var dis = targetPosition.Value - currentPosition;
        // The timer is distance over WalkSpeed, not the RunSpeed given to MoveTo. For example, 6
        // units at WalkSpeed 3 gives 2 seconds.
        timeMove = dis.magnitude / view.Model.Master.WalkSpeed;
    }

    private void OnReachWaypoint()
    {
        view.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, 0);
        targetPosition = null;
        isBack.Value = false;
    }
}
