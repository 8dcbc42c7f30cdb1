/*
 * Runs the patrol loop: walk to a group patrol point, then on arrival either rest or pick the next
 * point. The choice is rolled against restRate. remainRestTime is shared, with -1 meaning no rest
 * in progress. buffTimeCounter delays movement after idling so the animation can switch. timeMove
 * is a timeout that forces arrival if the agent never reports reaching the point. OnReachWaypoint
 * can be called by the agent callback or by the timeout, and QuitAction calls Move directly.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class PatrolAction : Action
{
    EnemyView view;

    public SharedFloat remainRestTime;
    public SharedInt restRate;
    public SharedBool hasTarget;
    private Vector3? currentTargetPosition;
    private bool resting;
    public bool idleAction;
    /// <summary>
    /// This counts down the delay before MoveTo is issued after leaving idle.
    /// </summary>
    private float buffTimeCounter;
    private float timeMove;
    AnimationViewComponent animComponent;
    public bool patrolWithRunSpeed;

    public float buffTimeTranFromIdleToMove = 0.5f;

    /// <summary>
    /// This is a percentage. It is divided by 100 before being passed to GetPatrolPosition, so 100
    /// gives 1.
    /// </summary>
    public float percentBoundPatrol = 100;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        // With braking off, the agent does not slow down before each patrol point.
        view.ViewComponent<TransformViewComponent>().Agent.autoBraking = false;
        // -1 is the sentinel for no rest under way.
        remainRestTime.Value = -1;
        buffTimeCounter = buffTimeTranFromIdleToMove;
        animComponent = view.GetComponent<AnimationViewComponent>();
    }

    public override void OnStart()
    {
        base.OnStart();
        view.InCombat.Value = false;
        view.StopAttack();
        // A point already chosen survives restarts, so the patrol resumes the same leg.
        if (!currentTargetPosition.HasValue)
        {
            NextPosition();
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (view==null||view.Model == null)
        {
            return TaskStatus.Success;
        }

        if (resting)
        {
            // While rest time remains, it counts down in scaled time and holds the idle animation
            // if idleAction is set.
            if (remainRestTime.Value > 0)
            {
                remainRestTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
                if (idleAction)
                {
                    animComponent.SetBool(AnimatorParameter.IDLE, true);
                }
            }
            else
            {
                // Ending a real rest resets the sentinel and clears idle before choosing the next
                // point. With the sentinel already at -1, a new point is picked directly.
                if (remainRestTime.Value <= 0 && remainRestTime.Value != -1)
                {
                    remainRestTime.Value = -1;
                    if (idleAction)
                    {
                        animComponent.SetBool(AnimatorParameter.IDLE, false);
                    }
                    NextPosition();
                }
                else
                {
                    NextPosition();
                }
            }
        }
        else
        {
            // The timeout keeps running during the start-up delay, because that delay is already
            // included in it.
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            if (timeMove <= 0)
            {
                OnReachWaypoint();
            }
            else if (buffTimeCounter > 0)
            {
                buffTimeCounter -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
            else
            {
                // MoveTo is issued on every tick once the delay is over, at RunSpeed or at the
                // current Velocity.
                view.MoveTo(currentTargetPosition.Value,
                    patrolWithRunSpeed ? view.Model.Master.RunSpeed : view.Velocity,
                    OnReachWaypoint);
            }
        }

        return TaskStatus.Success;
    }

    public void NextPosition()
    {
        if (view == null || view.Group == null)
        {
            return;
        }
        
        // The start-up delay applies only when coming out of rest or the idle animation. Otherwise
        // movement starts at once.
        if (resting || animComponent.GetBool(AnimatorParameter.IDLE))
        {
            buffTimeCounter = buffTimeTranFromIdleToMove;
        }
        else
        {
            buffTimeCounter = 0;
        }
        animComponent.SetBool(AnimatorParameter.IDLE, false);
        resting = false;
        currentTargetPosition = view.Group.GetPatrolPosition(percentBoundPatrol/100);
        var currentPosition = view.transform.position;
        var dis = currentTargetPosition.Value - currentPosition;
        // For example, 10 units at WalkSpeed 2 plus a 0.5 delay gives a 5.5 second timeout.
        timeMove = dis.magnitude / view.Model.Master.WalkSpeed + buffTimeCounter;
    }

    /// <summary>
    /// This starts moving to a new patrol point at once without setting timeMove. GetPatrolPosition
    /// is called without the bound percent.
    /// </summary>
    public void Move()
    {
        currentTargetPosition = view.Group.GetPatrolPosition();
        if (resting || animComponent.GetBool(AnimatorParameter.IDLE))
        {
            buffTimeCounter = buffTimeTranFromIdleToMove;
        }
        else
        {
            buffTimeCounter = 0;
        }
        animComponent.SetBool(AnimatorParameter.IDLE, false);
        resting = false;
        view.MoveTo(currentTargetPosition.Value,
            view.Velocity);
    }

    private void OnReachWaypoint()
    {
        // While the tree has a target, only the resting flag is cleared and no new point is
        // chosen.
        if (hasTarget.Value)
        {
            resting = false;
        }
        else
        {
            // A second arrival call during a rest is ignored.
            if (resting)
            {
                return;
            }

            // An enemy moving at run speed goes straight to the next point without rolling for
            // rest.
            if (view.Velocity == view.Model.Master.RunSpeed)
            {
                NextPosition();
                return;
            }

            // For example, restRate 30 gives weight 0.3 to resting and 0.7 to moving on.
            var tuple = new ProportionValue<bool>[]
            {
                ProportionValue.Create(restRate.Value / 100f, true),
                ProportionValue.Create((1 - restRate.Value / 100f), false)
            };

            var restResult = ProportionValue.ChooseByRandom(tuple);

            if (restResult)
            {
                resting = true;
                remainRestTime.Value = view.Model.Master.RestDuration;
                // The rest length comes from RestDuration, and OnUpdate counts it down.
                view.StopMove();
            }
            else
            {
                NextPosition();
            }
        }
    }

}
