/*
 * Behavior-tree tasks that steer an enemy, found through its EnemyView, around, toward or away
 * from a target point, plus one range check and small tasks that set HP, combat state and a
 * growing shared number. Most movers pick a destination, estimate the travel time as distance
 * divided by a model speed, and count that timer down by Time.deltaTime scaled by
 * GM.TimeManager.TIMESCALE until it runs out. Results reach other tasks through shared variables
 * such as isBack, stareTime and moveComplete. OnAwake caches the EnemyView, which the later
 * OnStart and OnUpdate calls need.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Dashes in steps: each OnStart teleports the enemy a further 15% along a fixed segment toward a
/// random point beside the target. The first start sets percentComplete to 0.15, and after six more
/// starts the sum reaches 1.05, which is clamped to 1 and ends the dash.
/// </summary>
public class DashAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedVector3 target;

    public BehaviorDesigner.Runtime.SharedBool isBack;

    public bool Randomback;

    private EnemyView view;

    /// <summary>
    /// Null means no dash has been chosen yet, so OnStart must pick one before interpolating.
    /// </summary>
    Vector3? targetPosition = null;

    Vector3 startPos;

    float timeMove;

    /// <summary>
    /// The fraction of the current dash already covered, from 0 to 1.
    /// </summary>
    float percentComplete;

    public float speedMul = 1;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;

        // A new dash begins only when none exists or the last one reached its end; otherwise this
        // start continues the unfinished dash.
        if (targetPosition == null || percentComplete >= 1f)
        {
            NextPosition();
        }
        else
        {
            MoveByPercent();
        }
    }

    void MoveByPercent()
    {
        percentComplete += 0.15f;

        // Clamping leaves the value at exactly 1, so the completion check below and OnStart's >= 1
        // test agree.
        if (percentComplete > 1f)
            percentComplete = 1f;
        var tempPos = Vector3.Lerp(startPos, targetPosition.Value, percentComplete);
        // The effect is drawn from the old position to the new one, so it has to run before the
        // transform is moved.
        if (view.GetComponent<DashActionFX>() != null)
            view.GetComponent<DashActionFX>().ActivateDashFX(this.transform.position, tempPos);
        this.transform.position = tempPos;
        this.transform.LookAt(target.Value);
        // At the end of a dash, isBack is cleared and movement stops, and the next OnStart will
        // pick a new destination.
        if (percentComplete >= 1)
        {
            isBack.Value = false;
            timeMove = -1;
            view.StopMove();

        }
    }

    private void NextPosition()
    {
        percentComplete = 0f;

        // startPos is saved once per dash, so every Lerp step uses the same segment even though
        // the enemy moves between steps.
        startPos = transform.position;

        targetPosition = GetAroundMCPosition();
        MoveByPercent();
    }

    public Vector3 GetAroundMCPosition()
    {

        // Takes the unit vector from the enemy to the target, turns it about transform.up by a
        // random angle of about 60 to 110 degrees to either side, scales it by AttackRange, and
        // subtracts it from the target. With AttackRange 5 and factor 0.8, the point lies 4 units
        // from the target, off to one side; a negative factor puts it on the opposite side.
        var temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (Randomback ? -0.3f : 0.8f);
        // With Randomback, the first result is thrown away and a new one is drawn: half the time
        // 0.3 of AttackRange on the far side, otherwise 0.9 of AttackRange.
        if (Randomback)
        {
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (-0.3f);
            }
            else
            {
                temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (0.9f);

            }
        }
        return temPosition;
    }

}

/// <summary>
/// Spawns dash effects spaced along a straight path.
/// </summary>
public class DashActionFX : FXSpawnerBaseComponent 
{
    public int eff_dashIndex;

    public float spawnGap;

    public void ActivateDashFX(Vector3 startPos, Vector3 endPos)
    {
        float xGap = Mathf.Abs(((endPos - startPos).x));
        float zGap = Mathf.Abs((endPos - startPos).z);
        // The count weighs x fully and z at half. For a move of 4 in x and 2 in z with spawnGap 1,
        // (4 + 1) / 1 gives 5 effects, placed one fifth of the path apart. The count is never
        // below 1.
        int num = Mathf.Max(1,(int)((xGap + zGap / 2) / spawnGap));
        spawnByLine(eff_dashIndex, startPos, num, (endPos - startPos)/num, 0f, null);

    }
}

/// <summary>
/// OnUpdate reports Success at once and reads no field.
/// </summary>
public class FloatDecreaseAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedBool floatToDecrease;

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}

public class HPControlAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public bool keepConstantHP;

    public float HPPercentToKeep;

    private EnemyView ev;

    public override void OnAwake()
    {
        base.OnAwake();
        ev = GetComponent<EnemyView>();
    }
    public override void OnStart()
    {
        base.OnStart();
        if (keepConstantHP)
        {
            // HPPercentToKeep is on a 0 to 100 scale, and the result is truncated. For example, 50
            // with MaxHp 300 sets Hp to 150, and 33.3 with MaxHp 10 gives 3.33, stored as 3.
            ev.Model.Hp = (int)(HPPercentToKeep / 100 * ev.Model.MaxHp);
        }

    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        return base.OnUpdate();
    }

}

public class InCombatSettingAction : BehaviorDesigner.Runtime.Tasks.Action
{
    private EnemyView ev;

    public bool valueToSet;

    public override void OnAwake()
    {
        base.OnAwake();
        ev = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        // The shared value is written only when it differs from valueToSet.
        if (ev.InCombat.Value != valueToSet)
            ev.InCombat.Value = valueToSet;
    }
}

/// <summary>
/// Succeeds when the target is within range and closer than percentToCompare percent of that range.
/// With range 10 and 50, a distance of 4 (40%) succeeds and a distance of 6 fails. With the default
/// 100, a distance equal to the range fails because 100 is not below 100.
/// </summary>
public class InRangePercent : BehaviorDesigner.Runtime.Tasks.Conditional
{
    public BehaviorDesigner.Runtime.SharedFloat range;

    public BehaviorDesigner.Runtime.SharedVector3 target;

    public float percentToCompare = 100;

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        float dis = Vector3.Distance(transform.position, target.Value);
        if (dis <= range.Value)
        {
            // A range of 0 only passes the first test at distance 0, and then 0/0 gives NaN, which
            // fails this comparison.
            if (dis / range.Value * 100 < percentToCompare)
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
    }
}

public class IncreaseAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedFloat increaseValue;

    public BehaviorDesigner.Runtime.SharedFloat increase;

    public float initValue;

    public bool continuesIncrease;

    public float limitIncrease = 1;

    public override void OnAwake()
    {
        base.OnAwake();
        // A zero increaseValue counts as unset, so the counter starts from initValue instead.
        if(increaseValue.Value == 0)
        {
            increase.Value = initValue;
        }
        else
        {
            increase.Value = increaseValue.Value;
        }
    }
    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // Without continuesIncrease, growth stops once the value reaches limitIncrease. The last
        // frame can overshoot by one scaled deltaTime.
        if (increase.Value < limitIncrease || continuesIncrease)
            increase.Value += Time.deltaTime * GM.TimeManager.TIMESCALE;
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}

/// <summary>
/// Jumps once toward a spot the EnemyView picks from the player position. A walk-speed timer then
/// decides when the jump counts as finished and isBack is cleared.
/// </summary>
public class JumpAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedBool isBack;

    public BehaviorDesigner.Runtime.SharedVector3 playerPos;

    private EnemyView view;

    Vector3? targetPosition = null;

    float timeMove;

    private AnimationViewComponent anim;

    public override void OnAwake()
    {
        base.OnAwake();
        // Looks up the view only when it isn't cached or has no model yet. OnStart does nothing
        // while that is still true.
        if (view == null || view.Model == null)
            view = GetComponent<EnemyView>();

        anim = GetComponent<AnimationViewComponent>();
    }

    public override void OnStart()
    {
        base.OnStart();
        if (view == null || view.Model == null)
        {
            return;
        }
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;

        // A jump already in progress is not restarted; targetPosition is cleared again only by
        // OnReachWaypoint.
        if (targetPosition == null)
        {
            targetPosition = view.GetJumpPosition(playerPos.Value);
            CalBackTime();

            anim.SetTrigger(AnimatorParameter.JUMP);

            view.JumpTo(targetPosition.Value, view.Model.Master.RunSpeed, OnReachWaypoint);
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (timeMove > 0)
        {
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            // Runs on every update after the timer expires, so targetPosition stays null and
            // isBack false until a later OnStart starts another jump.
            OnReachWaypoint();
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    private void CalBackTime() {
        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        // The timer uses WalkSpeed, while JumpTo gets RunSpeed. For example, 6 units at WalkSpeed
        // 3 gives 2 seconds.
        float time = newTarget.magnitude / view.Model.Master.WalkSpeed;
        timeMove = time;
    }

    void OnReachWaypoint()
    {
        targetPosition = null;
        isBack.Value = false;
    }
}

/// <summary>
/// Wanders between points the enemy's group picks around the main target, for as long as the shared
/// stareTime stays positive. An optional delay makes it stand and face the player between moves.
/// </summary>
public class MoveAroundAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedVector3 target;
    public BehaviorDesigner.Runtime.SharedFloat stareTime;

    EnemyView view;
    float timeMove;
    float delayDuration;
    Vector3? targetPosition = null;

    public float delay;

    public BehaviorDesigner.Runtime.SharedVector3 point;

    public BehaviorDesigner.Runtime.SharedFloat safeRange;

    public BehaviorDesigner.Runtime.SharedFloat moveAroundSpeed;

    public float speedScale = 1;

    public BehaviorDesigner.Runtime.SharedBool MoveBackward;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        // A zero or unset shared value falls back to the model's AttackRange, or to RunSpeed
        // below.
        if(safeRange == null || safeRange.Value == 0)
        {
            safeRange = view.Model.Master.AttackRange;
        }

        if(moveAroundSpeed == null || moveAroundSpeed.Value == 0)
        {
            moveAroundSpeed = view.Model.Master.RunSpeed;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;

        if (targetPosition == null)
        {
            NextPosition();
        }
    }

    /// <summary>
    /// stareTime is shared, so this countdown also uses up time that other tasks read. Once it
    /// reaches zero, no new waypoints are chosen.
    /// </summary>
    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (stareTime.Value > 0)
            stareTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        if (stareTime.Value > 0)
        {
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            if (timeMove <= 0)
            {
                NextPosition();
            }
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    /// <summary>
    /// After a move, delayDuration holds the delay. Because timeMove stays at or below zero during
    /// the delay, OnUpdate calls this every frame, and each call removes one frame's time until a
    /// new point is picked.
    /// </summary>
    private void NextPosition()
    {
        view.TransformViewComponent.Agent.Stop();

        if (delayDuration > 0)
        {
            delayDuration -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }

        if (delayDuration > 0)
        {
            // 在延时的时候监视玩家
            view.transform.LookAt(GM.Player.PlayerView.transform.position);

            // 保持站立状态
            view.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, AnimSpeedParameter.STAND);
        }
        else
        {
            if (MoveBackward != null && MoveBackward.Value)
            {
                // A backward request is used once: the flag is reset, so the next pick goes around
                // again.
                targetPosition = view.Group.GetBackwardFromMCPosition(view.transform.position, 0.95f);
                MoveBackward.Value = false;
            }
            else
            {
                targetPosition = view.Group.GetAroundMCPosition(view.transform.position, safeRange.Value, 45, 125, true);
            }
            // Shares the chosen waypoint through point when one is bound.
            if (point != null && targetPosition != null)
                point.Value = targetPosition.Value;
            view.MoveTo(targetPosition.Value, moveAroundSpeed.Value * speedScale, OnReachWaypoint);

            var pos = this.view.transform.position;
            var newTarget = targetPosition.Value - pos;
            // Timer example: 8 units at moveAroundSpeed 4 gives 2 seconds. speedScale is not part
            // of this estimate.
            float time = newTarget.magnitude / moveAroundSpeed.Value;
            timeMove = time;

            delayDuration = delay;
        }
    }

    void OnReachWaypoint()
    {
        targetPosition = null;
    }
}

/// <summary>
/// Runs to the EnemyView's jump position at RunSpeed, with a RunSpeed timer. When the timer expires
/// it clears targetPosition and isBack.
/// </summary>
public class MoveAwayAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedBool isBack;

    public BehaviorDesigner.Runtime.SharedVector3 playerPos;

    private EnemyView view;

    Vector3? targetPosition = null;

    float timeMove;

    public override void OnAwake()
    {
        base.OnAwake();
        if (view == null || view.Model == null)
            view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        if(view == null || view.Model == null)
        {
            return;
        }
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;

        if (targetPosition == null)
        {
            targetPosition = view.GetJumpPosition(playerPos.Value);
            CalBackTime();
            view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed, OnReachWaypoint);
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if(timeMove > 0)
        {
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            OnReachWaypoint();
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    private void CalBackTime()
    {
        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        // Example: 10 units at RunSpeed 5 gives 2 seconds.
        float time = newTarget.magnitude / view.Model.Master.RunSpeed;
        timeMove = time;
    }

    void OnReachWaypoint()
    {
        targetPosition = null;
        isBack.Value = false;
    }
}

/// <summary>
/// Runs along the direction from the enemy to the target for SightRange, reissuing MoveTo each
/// update while timeMove is positive. A new point is taken when the timer has run out, or on
/// OnStart after the arrival callback.
/// </summary>
public class MoveForwardAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedVector3 target;

    public BehaviorDesigner.Runtime.SharedBool isMovingForward;

    public bool isWalking = false;

    EnemyView view;

    Vector3? targetPosition = null;

    float timeMove;

    /// <summary>
    /// Starts true so the first OnStart computes a point, and OnStart computes again only after
    /// ReachDes.
    /// </summary>
    bool shouldGetNewDes = true;
    public override void OnAwake()
    {
        base.OnAwake();

        view = GetComponent<EnemyView>();

    }
    public override void OnStart()
    {
        if (shouldGetNewDes == true)
            GetPosition();
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (timeMove > 0)
        {
            view.MoveTo(targetPosition.Value, isWalking ?  view.Model.Master.WalkSpeed : view.Model.Master.RunSpeed, ReachDes);

        }
        else
        {

            GetPosition();
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    void ReachDes()
    {
        // Arrival clears isMovingForward, and a new point is chosen on the next OnStart.
        isMovingForward.Value = false;
        shouldGetNewDes = true;
    }

    Vector3 GetForceDir()
    {
        return (target.Value - transform.position).normalized;
    }

    void GetPosition()
    {
        shouldGetNewDes = false;
        // The point is measured from the enemy, not from the target. With SightRange 10 and a
        // target 4 units away, it lies 6 units beyond the target.
        targetPosition = transform.position + (target.Value - transform.position).normalized * view.Model.Master.SightRange;

        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        // The estimate divides by the view's current Velocity rather than a model speed.
        float time = newTarget.magnitude / view.Velocity;
        timeMove = time;
    }
}

/// <summary>
/// Keeps choosing points on the far side of the group from the player and moving there. Each time
/// one is reached or its timer ends, the next is picked at once.
/// </summary>
public class MoveKeepAwayAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedBool isBack;

    public BehaviorDesigner.Runtime.SharedVector3 playerPos;

    private EnemyView view;

    Vector3? targetPosition = null;

    float timeMove;

    public float mulSpeed = 1;

    /// <summary>
    /// While this shared delay is positive, updates only count it down; the move timer is held and
    /// no MoveTo is issued.
    /// </summary>
    public BehaviorDesigner.Runtime.SharedFloat delayAction = 0;

    public override void OnAwake()
    {
        base.OnAwake();
        if (view == null || view.Model == null)
            view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        if (view == null || view.Model == null)
        {
            return;
        }
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;

        if (targetPosition == null)
        {
            NextPosition();
            CalBackTime();
        }
    }

    private void CalBackTime()
    {
        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        // Dividing by 0.7 allows about 1.43 times the travel time at RunSpeed times mulSpeed. For
        // example, 7 units at RunSpeed 5 and mulSpeed 1 gives 7 / 5 / 0.7 = 2 seconds.
        float time = newTarget.magnitude / view.Model.Master.RunSpeed / 0.7f / mulSpeed;
        timeMove = time;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (timeMove > 0)
        {
            if(delayAction.Value > 0)
            {
                delayAction.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
            }
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed * mulSpeed, OnReachWaypoint);
        }
        else
        {
            OnReachWaypoint();
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    private void NextPosition()
    {
        Vector3 groupToPlayer = view.Group.transform.position - playerPos.Value;
        // groupToPlayer points from the player to the group center, so adding it leads away from
        // the player. It is turned by a random whole angle from -50 to 49 degrees and scaled by
        // 0.75 to 1 of the group's Radius, measured from the group center.
        targetPosition = view.Group.transform.position + Quaternion.AngleAxis((UnityEngine.Random.Range(-50, 50)), transform.up) * (groupToPlayer.normalized) * view.Group.Model.Master.Radius * (UnityEngine.Random.Range(0.75f, 1f));

    }


    void OnReachWaypoint()
    {
        targetPosition = null;
       // Picking the next point at once means this task never settles while it keeps being
       // updated.
       NextPosition();
       CalBackTime();
    }
}

/// <summary>
/// Moves between random points beside the target. With justToMove, it stops after one point and
/// sets stareTime to -1 and isBack to false. A speedMul above 9 makes it teleport instead of
/// walking.
/// </summary>
public class MoveRandomAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedVector3 target;
    public BehaviorDesigner.Runtime.SharedBool isBack;
    public BehaviorDesigner.Runtime.SharedFloat stareTime;

    public BehaviorDesigner.Runtime.SharedFloat stareTimeMax;

    public bool justToMove;
    EnemyView view;

    Vector3? targetPosition = null;

    float timeMove;

    public float defaultMoveAroundTime = 5;

    public bool Randomback;
    public float speedMul = 1;

    bool waitForEnd;
    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        // A stareTimeMax of 0 counts as unset, so the stare countdown starts from
        // defaultMoveAroundTime.
        if (stareTimeMax.Value == 0)
            stareTime.Value = defaultMoveAroundTime;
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

        if (targetPosition == null || timeMove <= 0)
        {
            NextPosition();
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // In teleport mode, NextPosition has already placed the enemy, so updates leave the timers
        // and movement alone.
        if(speedMul > 9)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        if (stareTime.Value > 0)
            stareTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;

        timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        // When the timer runs out, justToMove ends the task's work; otherwise a new point is
        // chosen.
        if (timeMove <= 0)
        {
            // MOVE MULTI TYPE MC
            if (justToMove)
            {
                stareTime.Value = -1;
                isBack.Value = false;

                view.StopMove();
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
            }
            else
            {
                NextPosition();
            }   
        }
        else
        {
            // The arrival callback is NextPosition, so reaching the point early also moves on.
            // With justToMove, waitForEnd turns that call into the finishing branch.
            view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed * speedMul, NextPosition);
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    void OnMoveComplete()
    {
        if (justToMove)
        {
            stareTime.Value = -1;
            isBack.Value = false;
            timeMove = 0;
        }
        else
        {
            NextPosition();
        }
    }

    private void NextPosition()
    {
        // The first call in justToMove mode sets waitForEnd below, and the next call, on arrival,
        // finishes instead of choosing another point.
        if(waitForEnd && justToMove)
        {
            stareTime.Value = -1;
            isBack.Value = false;
            timeMove = 0;
            waitForEnd = false;
            view.StopMove();
            return;
        }
        view.TransformViewComponent.Agent.Stop();

        targetPosition = GetAroundMCPosition();

        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        // Example: 4 units at RunSpeed 5 and speedMul 1 gives 0.8 seconds.
        float time = newTarget.magnitude / (view.Model.Master.RunSpeed * speedMul);

        timeMove = time;

        // A speedMul above 9 skips walking: the enemy is placed on the point and turned toward the
        // target, and the timer is left negative.
        if (speedMul > 9)
        {
            timeMove = -1;
            view.transform.position = targetPosition.Value;
            view.transform.LookAt(target.Value);

            if (justToMove)
            {
                stareTime.Value = -1;
                isBack.Value = false;
                timeMove = -1;
                waitForEnd = false;
                view.StopMove();
            }
        }
        else
            waitForEnd = true;
    }

    public Vector3 GetAroundMCPosition()
    {

        // Same placement as DashAction's: about 60 to 110 degrees off the line to the target, at
        // 0.8 of AttackRange, or redrawn at -0.3 or 0.9 when Randomback is set.
        var temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (Randomback ? -0.3f : 0.8f);
        if(Randomback)
        {
            if(UnityEngine.Random.Range(0,2) == 1)
            {
                temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (-0.3f);
            }
            else
            {
                temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange) * (0.9f);

            }
        }
        return temPosition;
    }

}

/// <summary>
/// Moves to a random point one AttackRange from the target. moveComplete becomes true once the
/// timer expires; arriving early picks another point and resets the flag to false.
/// </summary>
public class MoveToCertainPointAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedVector3 target;
    public BehaviorDesigner.Runtime.SharedBool isBack;
    public BehaviorDesigner.Runtime.SharedBool moveComplete = false;

    EnemyView view;
    Vector3? targetPosition = null;

    float timeMove;

    public float speedMul = 1;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        // An unexpired move carries over into the next start of the task.
        if (targetPosition == null || timeMove <= 0)
        {
            NextPosition();
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        if (timeMove <= 0)
        {
            // After expiry, updates only keep setting moveComplete, and OnStart picks the next
            // point.
            moveComplete.Value = true;
        }
        else
        {
            view.MoveTo(targetPosition.Value, view.Model.Master.RunSpeed * speedMul, NextPosition);
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    private void NextPosition()
    {
        moveComplete.Value = false;
        view.TransformViewComponent.Agent.Stop();

        targetPosition = GetCertainPoint();

        var pos = this.view.transform.position;
        var newTarget = targetPosition.Value - pos;
        float time = newTarget.magnitude / (view.Model.Master.RunSpeed * speedMul);

        timeMove = time;
    }

    public Vector3 GetCertainPoint()
    {       
        // This is like the other around-target pickers, but with a factor of 1, so the point is
        // always a full AttackRange from the target.
        var temPosition = target.Value - Quaternion.AngleAxis((UnityEngine.Random.Range(0, 2) == 1) ? UnityEngine.Random.Range(-110, -60) : UnityEngine.Random.Range(60, 110), transform.up) * ((target.Value - view.transform.position).normalized) * (view.Model.Master.AttackRange);
        return temPosition;
    }
}
