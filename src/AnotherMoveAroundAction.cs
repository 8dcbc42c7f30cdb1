/*
 * Behavior tree action that makes an enemy circle its target by running between points beside it
 * at attack range while a shared stare timer counts down. OnAwake seeds the timer, OnStart stops
 * attacking and picks a first point only when firstSeeTarget is set, and each update ticks the
 * timers and either keeps moving or chooses the next point.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AnotherMoveAroundAction : Action
{
    public SharedVector3 target;
    public SharedFloat stareTime;
    public SharedFloat stareTimeMax;
    public float defaultMoveAroundTime = 5f;

    public SharedBool firstSeeTarget;
    public SharedBool isBack;
    private EnemyView view;
    private Vector3? targetPosition;
    private float timeMove;

    public bool justToMove;
    
    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        // A zero stareTimeMax falls back to defaultMoveAroundTime, 5 unless changed.
        if (stareTimeMax.Value == 0)
        {
            stareTime.Value = defaultMoveAroundTime;
        }
        else
        {
            stareTime.Value = stareTimeMax.Value;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;
        if (firstSeeTarget.Value)
        {
            firstSeeTarget.Value = false;
            NextPosition();
        }
    }

    public override TaskStatus OnUpdate()
    {
        
        // timeMove is the estimated travel time to the current point; when it runs out a new point
        // is picked, or with justToMove the stare timer is cleared, isBack reset and the move
        // ends.
        if (stareTime.Value > 0)
        {
            stareTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            timeMove -= Time.deltaTime*GM.TimeManager.TIMESCALE;
            if(timeMove<=0f)
            {
                if(justToMove)
                {
                    stareTime.Value = 0f;
                    isBack.Value = false;
                    return TaskStatus.Success;
                }

                NextPosition();
            }
            else view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed, NextPosition);
        }
        return TaskStatus.Success;
    }

    private void NextPosition()
    {
        view.TransformViewComponent.Agent.Stop();
        targetPosition = GetAroundMCPosition();
        var dir = view.transform.position - targetPosition.Value;
        // Travel time is distance over run speed, so 10 units at speed 5 gives 2 seconds.
        timeMove = (dir.magnitude / view.Model.Master.RunSpeed);
    }

    public Vector3 GetAroundMCPosition()
    {
        // The direction from this enemy to the target is turned roughly 60 to 110 degrees to a
        // random side about the up axis, scaled to attack range and subtracted from the target.
        Vector3 targetVector = target.Value - Quaternion.AngleAxis((Random.Range(0, 2) == 1 ? Random.Range(-110, -60) : Random.Range(60, 110)), transform.up) 
            * (target.Value - view.transform.position).normalized * view.Model.Master.AttackRange;
        return targetVector;

    }
}
