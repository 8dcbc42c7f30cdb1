/*
 * Behavior tree action that strafes an enemy between random points near a shared target while a
 * shared duration runs down. Each time the frequency countdown runs out, MoveNext picks a new
 * point and moves there, and arrival calls MoveNext again, so the points also chain on arrival.
 * When the duration is used up, the countdown is reset, ready for the next strafe.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using System;

public class StrafeAction : BehaviorDesigner.Runtime.Tasks.Action
{
    private EnemyView view;

    private float timeFrequencyCountDown;
    public SharedFloat timeFrequency;
    /// <summary>
    /// Spent by this task through the shared variable, so another task has to refill it before
    /// strafing can start again.
    /// </summary>
    public SharedFloat strafeDuration;
    public SharedFloat strafeSpeed;

    public float strafeAngle = 40;
    public SharedVector3 strafeTarget;
    public SharedVector3 strafePoint;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        timeFrequencyCountDown = timeFrequency.Value;
    }

    public override void OnStart()
    {
        base.OnStart();
        view.StopAttack();
        view.TransformViewComponent.Agent.autoBraking = true;
    }
    public override TaskStatus OnUpdate()
    {

        if (strafeDuration.Value > 0)
        {
            strafeDuration.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            timeFrequencyCountDown -= Time.deltaTime * GM.TimeManager.TIMESCALE;

            if (timeFrequencyCountDown <= 0)
            {
                MoveNext();
            }

            timeFrequencyCountDown -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            timeFrequencyCountDown = timeFrequency.Value;

        }

        return TaskStatus.Success;
    }

    public void MoveNext()
    {
        // Skipped while the enemy is being hit, and the countdown is not reset then, so the next
        // update tries again.
        if(view.CurrentAction == CharacterAction.HIT)
        {
            return;
        }
        timeFrequencyCountDown = timeFrequency.Value;
        strafePoint.Value = GetStrafeAroundPlayerPosition();
        // A strafe speed of 0 falls back to the master walk speed.
        view.MoveTo(strafePoint.Value, strafeSpeed.Value == 0? view.Model.Master.WalkSpeed: strafeSpeed.Value, MoveNext);

    }


    public Vector3 GetStrafeAroundPlayerPosition()
    {
        var direct = (transform.position - strafeTarget.Value).normalized;

        // Takes the direction from the target to the enemy, turns it by up to strafeAngle either
        // way and scales it to 1 to 1.3 times the attack range, so the point stays on the enemy's
        // side of the target.
        Vector3 point = strafeTarget.Value + Quaternion.AngleAxis(UnityEngine.Random.Range(-strafeAngle, strafeAngle), transform.up) * direct * view.Model.Master.AttackRange * UnityEngine.Random.Range(1f, 1.3f);
 
        Vector3 directMCPoint =  (point - view.Group.transform.position);
        
        // The point is pulled back to within the group radius plus 2 of the group center, for
        // example within 10 units when the radius is 8.
        return view.Group.transform.position + Vector3.ClampMagnitude(directMCPoint, view.Group.Model.Master.Radius + 2);

    }
}
