/*
 * Moves the enemy to a random point around its group's zone and sets Reached to a configured value
 * on arrival. OnStart picks the point once, stores it in backPosition, works out a timeout from
 * distance over MoveSpeed and starts the move. OnUpdate either stops early when the enemy enters
 * attack, hit or die, or counts down and forces arrival. Arrival clears the target, zeroes the
 * speed parameter and turns the enemy to face the player.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class MoveAroundZoneAction : Action
{
    public SharedBool Reached;

    public bool reachedValue;

    public SharedVector3 backPosition;

    EnemyView view;

    /// <summary>
    /// A null value means no move is pending, so the next OnStart chooses a fresh point.
    /// </summary>
    private Vector3? targetPosition;
    private float timeMove;

    public float minRadius = 0.5f;
    public float maxRadius = 0.95f;

    public SharedFloat MoveSpeed = 0;
    public SharedFloat clampMove = 0;
    public bool AvoidPlayer = true;

    public override void OnStart()
    {
        base.OnStart();

        if (view == null || view.Model == null)
        {
            view = GetComponent<EnemyView>();
        }

        if (view == null || view.Model == null)
        {
            return;
        }

        // An unset MoveSpeed falls back to the master run speed.
        if (MoveSpeed == null)
        {
            MoveSpeed = view.Model.Master.RunSpeed;
        }

        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;
        if (!targetPosition.HasValue)
        {
            // The radius is drawn between minRadius and maxRadius. AvoidPlayer, 1.5f and clampMove
            // shape the point that GetAwayFromPlayerAndAroundZone returns.
            targetPosition = view.Group.GetAwayFromPlayerAndAroundZone(transform.position, Random.Range(minRadius, maxRadius), AvoidPlayer,1.5f,clampMove.Value);
            backPosition.Value = targetPosition.Value;
            // This must run after targetPosition is set, because CalBackTime reads it.
            CalBackTime();
            view.MoveTo(targetPosition.Value, MoveSpeed.Value, OnReachWaypoint);
        }
    }

    public override TaskStatus OnUpdate()
    {
        // The move is stopped but Reached is left alone, so targetPosition stays set for a later
        // start.
        if (view.CurrentAction == CharacterAction.ATTACK || view.CurrentAction == CharacterAction.HIT || view.CurrentAction == CharacterAction.DIE)
        {
            view.StopMove();
            return TaskStatus.Success;
        }

        if (timeMove > 0)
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
        // With 4 units to cover at MoveSpeed 2, the timeout is 2 seconds.
        timeMove = dis.magnitude / MoveSpeed.Value;
    }

    private void OnReachWaypoint()
    {
        targetPosition = null;
        Reached.Value = reachedValue;
		view.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, 0);
        // This reads the player view without a null check.
        view.transform.LookAt(GM.Player.PlayerView.transform.position);
    }
}
