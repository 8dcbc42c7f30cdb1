/*
 * Behavior tree action that keeps an enemy swimming between points ahead of it toward a shared
 * target until a shared stare timer runs out. On the first sighting OnStart chooses a point and
 * starts the attack selected by paramAttack. Each update after that counts down the stare timer
 * and the current leg's time, choosing a new point through NextPosition when the leg time runs
 * out. When the stare time is gone, the task stops any swimming attack and fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

using System;

public class SwimmingAroundAction : BehaviorDesigner.Runtime.Tasks.Action
{
    private EnemyView view;

    private Vector3? targetPosition = null;

    public SharedVector3 target;
    private float timeMove;
    public SharedFloat stareTime;
    public SharedBool firstSeeTarget;
    public SharedFloat stareTimeMax;

    public float defaultMoveAroundTime = 5;
    public SharedFloat safeRange;
    public SharedFloat moveAroundSpeed;
    public SharedVector3 point;
    public SharedInt paramAttack;
    public float speedScale = 1;

    public override void OnAwake()
    {
        base.OnAwake();
        
        view = GetComponent<EnemyView>();
        // A stareTimeMax of 0 falls back to defaultMoveAroundTime; this is the only place here
        // that fills stareTime, so once it runs out later runs fail unless something else refills
        // it.
        if (stareTimeMax.Value == 0)
        {
            stareTime.Value = defaultMoveAroundTime;
        }
        else
        {
            stareTime.Value = stareTimeMax.Value;
        }
        

        // A missing or zero safe range or speed is replaced with the master attack range or run
        // speed.
        if (safeRange == null || safeRange.Value == 0)
        {
            safeRange = view.Model.Master.AttackRange;
        }

        if (moveAroundSpeed == null || moveAroundSpeed.Value == 0)
        {
            moveAroundSpeed = view.Model.Master.RunSpeed;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        switch (this.firstSeeTarget.Value)
        {
            case true:
                // The flag is consumed here, so the attack starts only on the first run after it
                // is set.
                firstSeeTarget.Value = false;
                NextPosition();
                view.StopMove();
                view.StopAttack();
                view.TransformViewComponent.Agent.autoBraking = true;
                // Values 0 to 4 choose Attack through Attack5; any other value starts no attack.
                switch (paramAttack.Value)
                {
                    case 0:
                        view.Attack();
                        break;
                    case 1:
                        view.Attack2();
                        break;
                    case 2:
                        view.Attack3();
                        break;
                    case 3:
                        view.Attack4();
                        break;
                    case 4:
                        view.Attack5();
                        break;
                    default:
                        break;
                }

                break;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (stareTime.Value > 0)
        {

            stareTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;


            // timeMove starts at 0, so the first update always picks a point before targetPosition
            // is read.
            if (timeMove <= 0)
            {
                NextPosition();
            }
            else
            {
                // The move is sent again on every update while the leg lasts, and arrival also
                // calls NextPosition.
                view.MoveTo(targetPosition.Value, moveAroundSpeed.Value * speedScale, NextPosition);
            }

            return TaskStatus.Success;

        }
        else
        {
            // The StopAtk trigger and StopAttack are sent only when the animator is in a state
            // tagged Swimming.
            if (view.AnimationViewComponent.CurrentStateinfo.IsTag("Swimming"))
            {
                view.AnimationViewComponent.SetTrigger("StopAtk");
                view.StopAttack();
            }

            return TaskStatus.Failure;
        }

        
    }

    private void NextPosition()
    {
        view.TransformViewComponent.Agent.Stop();
        targetPosition = GetAroundMCPosition();
        // The chosen point is published only when a shared point variable is assigned.
        if(point != null)
        {
            if (targetPosition.HasValue)
            {
                point.Value = targetPosition.Value;
            }
            
        }

        Vector3 startPoint = transform.position;
        Vector3 dir = targetPosition.Value - startPoint;
        // The leg time is the straight distance divided by the speed, for example 9 units at speed
        // 3 gives 3 seconds before the next point.
        timeMove = dir.magnitude / moveAroundSpeed.Value;
    }


    public Vector3 GetAroundMCPosition()
    {
        var direct = (target.Value - transform.position).normalized;

        // The offset points toward the target, is turned by a whole-degree angle from -30 to 29,
        // and has the length of the safe range.
        Vector3 point = Quaternion.AngleAxis(UnityEngine.Random.Range(-30, 30), transform.up) * direct * safeRange.Value ;

        Vector3 directMCPoint = point + transform.position - view.Group.transform.position;

        // The result is kept within 1.3 times the group radius of the group center, for example
        // within 13 units when the radius is 10.
        return Vector3.ClampMagnitude(directMCPoint, view.Group.Model.Master.Radius*1.3f) + view.Group.transform.position;

    }
}
