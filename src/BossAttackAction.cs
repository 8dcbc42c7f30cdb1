using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;

#if LOGGER
using ME;
#endif

public class BossAttackAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    public SharedFloat attackRate;
    public SharedFloat attackTimer;

    public SharedFloat backPercent;
    public SharedBool isBack;

    public SharedVector3 target;
    public SharedInt AttackIndex;

    private EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = this.GetComponent<EnemyView>();
        attackTimer.Value = 0f;

    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override TaskStatus OnUpdate()
    {
        if (attackTimer.Value > 0)
        {
            if (attackTimer.Value == attackRate.Value) 
            {
                view.StopMove();
            }
            attackTimer.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;

        }
        else
        {
            view.StopMove();
            Logger.LogWarning("Boss HP: " + view.Model.Hp);
            view.transform.LookAt(target.Value);
            switch (AttackIndex.Value)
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
                case 5:
                    view.Attack6();
                    break;
                default:
                    break;
            }
            attackTimer.Value = attackRate.Value;
        }
        return TaskStatus.Running;
    }
}
