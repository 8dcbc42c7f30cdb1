/*
 * Chases the shared target each tick while the attack cooldown counts down. The enemy is sent to a
 * point short of the target, so it stops inside attack range rather than on top of it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine.AI;

public class ChaseAction : Action
{
    public SharedFloat attackTimer;

    public SharedVector3 target;

    public SharedFloat attackRange;

    public bool chasePercentAtkRange;
    public SharedFloat percentChase;

    private NavMeshAgent agent;
    EnemyView view;

    public override void OnStart()
    {
        base.OnStart();
        view = GetComponent<EnemyView>();
        view.StopAttack();
        agent = GetComponent<NavMeshAgent>();
        // The agent slows down as it nears each destination.
        agent.autoBraking = true;
    }

    public override TaskStatus OnUpdate()
    {
        view.Chase();

        // Here the attack cooldown is scaled by TIMESCALE once, matching the single factor used in
        // the other timers.
        if (attackTimer.Value > 0)
        {
            attackTimer.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }

        if (chasePercentAtkRange)
        {
            // The offset runs along the enemy's own forward axis, not the line to the target. For
            // example, attackRange 4 and percentChase 0.5 place the stop point 2 units short.
            view.MoveTo(target.Value - transform.forward * attackRange.Value * percentChase.Value, view.Model.Master.RunSpeed);
        }
        else
        {
            view.MoveTo(target.Value - transform.forward * attackRange.Value * 0.9f/*参考wait任务中，允许敌人比攻击范围远0.1*/, view.Model.Master.RunSpeed);
        }

        return TaskStatus.Success;
    }
}
