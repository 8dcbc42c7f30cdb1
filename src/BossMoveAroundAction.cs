/*
 * Behavior tree action that moves a boss to a point chosen relative to the player and its group,
 * then reports arrival through a shared flag. OnStart picks the point with NextPosition, copies it
 * into backPosition and estimates the travel time with CalBackTime before it issues the move.
 * OnUpdate counts that estimate down and calls OnReachWaypoint when it runs out, alongside the
 * MoveTo arrival callback. The pending targetPosition ties these steps together: OnReachWaypoint
 * clears it, and while it is set a restarted task keeps its old destination instead of choosing a
 * new one.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using System;
using DG.Tweening;

public class BossMoveAroundAction : BehaviorDesigner.Runtime.Tasks.Action
{
    
    public SharedFloat MoveSpeed = 0;
    public SharedBool Reached;
    /// <summary>
    /// The value written into Reached on arrival; the animation stop and the turn toward the player
    /// happen only when this differs from Reached's current value.
    /// </summary>
    public bool reachedValue;

    public SharedFloat attackRange = 5;
    public SharedFloat sightRange = 10;

    public SharedBool MoveClose = false;
    public int MoveCloseMinAngle;
    public int MoveCloseMaxAngle = 70;

    public SharedBool MoveAway = false;
    public int MoveAwayMinAngle = 40;
    public int MoveAwayMaxAngle = 80;

    private EnemyView view;

    private Vector3? targetPosition = null;

    public bool MoveInsideZone = true;
    public SharedVector3 backPosition;

    private float timeMove;
    public override void OnAwake()
    {
        base.OnAwake();
        if (view == null)
        {
            view = GetComponent<EnemyView>();
        }

        // Falls back to the master run speed only when no shared variable is assigned; an assigned
        // value of 0 is kept as it is.
        if (MoveSpeed == null)
        {
            MoveSpeed = view.Model.Master.RunSpeed;
        }
    }

    public override void OnStart()
    {
        base.OnStart();

        if (view == null || view.Model == null)
        {
            return;
        }

        // A destination is chosen only when none is pending, so re-entering the task mid-move does
        // not redirect the boss.
        if (!targetPosition.HasValue)
        {
            view.TransformViewComponent.Agent.autoBraking = true;
            view.StopAttack();
            targetPosition = NextPosition();
            // backPosition publishes the chosen point to other tasks through the shared variable.
            backPosition.Value = targetPosition.Value;
            CalBackTime();
            view.MoveTo(targetPosition.Value, MoveSpeed.Value, OnReachWaypoint);
        }
    }


    private void CalBackTime()
    {
        // Travel time is the straight-line distance divided by speed, for example 12 units at
        // speed 4 gives 3 seconds, and it ignores any detour along the navigation path.
        Vector3 startPoint = transform.position;
        Vector3 dir = targetPosition.Value - startPoint;
        timeMove = dir.magnitude / MoveSpeed.Value;
    }

    private void OnReachWaypoint()
    {
        targetPosition = null;
        if (reachedValue != Reached.Value)
        {
            view.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, 0);
            transform.LookAt(GM.Player.PlayerView.transform.position);
        }
        Reached.Value = reachedValue;
    }

    private Vector3 NextPosition()
    {
        // With both flags set, the distance to the player picks the branch: inside attackRange it
        // retreats, inside sightRange it uses the away angles at a closer radius, and beyond that
        // it approaches with the close angles.
        if (MoveAway.Value && MoveClose.Value)
        {
            float distanceTarget = Vector3.Distance(GM.Player.PlayerView.transform.position, transform.position);
            if (distanceTarget < attackRange.Value)
            {
                // With attackRange 5 the radius falls between 5.5 and 7.5; if the point still
                // lands inside attackRange of the player, one retry with the 45 to 90 angle bounds
                // is returned whatever it gives.
                var point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(1.1f, 1.5f), MoveAwayMinAngle, MoveAwayMaxAngle, MoveInsideZone);
                if (Vector3.Distance(point, GM.Player.PlayerView.transform.position) < attackRange.Value)
                {
                    point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(1.1f, 1.5f), 45, 90, MoveInsideZone);
                }
                return point;
            }
            else
            {
                float distance01 = Vector3.Distance(transform.position, view.Group.transform.position);
                float distance02 = Vector3.Distance(GM.Player.PlayerView.transform.position, view.Group.transform.position);
                if (distanceTarget < sightRange.Value)
                {
                    // Between the two ranges the radius is 0.7 to 1.2 times attackRange, and the
                    // retry threshold is only half of attackRange.
                    var point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f) , MoveAwayMinAngle, MoveAwayMaxAngle, MoveInsideZone);
                    if (Vector3.Distance(point, GM.Player.PlayerView.transform.position) < attackRange.Value / 2)
                    {
                        point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f), 45, 90, MoveInsideZone);
                    }
                    return point;

                }
                else
                {
                    var point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f), MoveCloseMinAngle, MoveCloseMaxAngle, MoveInsideZone);
                    if (Vector3.Distance(point, GM.Player.PlayerView.transform.position) < attackRange.Value / 2)
                    {
                        point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f), 45, 90, MoveInsideZone);
                    }
                    return point;
                }
            }
        }


        if (MoveClose.Value)
        {
            var point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f), MoveCloseMinAngle, MoveCloseMaxAngle, MoveInsideZone);
            if (Vector3.Distance(point, GM.Player.PlayerView.transform.position) < attackRange.Value/2)
            {
                point = view.Group.GetAroundMCPosition(transform.position, attackRange.Value * UnityEngine.Random.Range(0.7f, 1.2f), 45, 90, MoveInsideZone);
            }
            return point;
        }
        else
        {
            // Reached when MoveClose is off, whatever MoveAway holds; this branch uses the wider
            // sightRange-based radius, for example 12 to 15 with sightRange 10.
            var point = view.Group.GetAroundMCPosition(transform.position, sightRange.Value * UnityEngine.Random.Range(1.2f, 1.5f), MoveAwayMinAngle, MoveAwayMaxAngle, MoveInsideZone);
            if (Vector3.Distance(point, GM.Player.PlayerView.transform.position) < attackRange.Value)
            {
                point = view.Group.GetAroundMCPosition(transform.position, sightRange.Value * UnityEngine.Random.Range(1.2f, 1.5f), 45, 90, MoveInsideZone);
            }
            return point;
        }



    }

    public override TaskStatus OnUpdate()
    {
        // During attack, hit or death the countdown is frozen and movement is stopped on every
        // update.
        if(view.CurrentAction == CharacterAction.ATTACK || view.CurrentAction == CharacterAction.HIT || view.CurrentAction == CharacterAction.DIE)
        {
            view.StopMove(0f);
        }
        else
        {
            if (timeMove > 0)
            {
                timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
            else
            {
                // Once timeMove reaches zero, OnReachWaypoint runs on every later update,
                // re-setting Reached each time.
                OnReachWaypoint();
            }
        }

        // Returns Success on every update, so the tree never waits here for the boss to arrive.
        return TaskStatus.Success;
    }

}
