/*
 * Behavior-tree action that runs the same cooldown as a random attack, but always fires the attack
 * chosen by paramAttack. While the shared timer is positive, the enemy is held still and the timer
 * counts down by scaled frame time. At zero, the enemy turns to the player, attacks and the timer
 * is refilled from attackRate. It returns Success every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackActionWithParam : Action
{
    public SharedFloat attackRate;

    public SharedFloat attackTimer;

    public SharedVector3 target;
    
    public SharedInt paramAttack;

    private EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = this.GetComponent<EnemyView>();
        this.attackTimer.Value = 0;
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override TaskStatus OnUpdate()
    {
        if (this.attackTimer.Value > 0)
        {
            // True only on the update right after a refill, when the timer still equals the rate
            // exactly, so the enemy turns once per cooldown.
            if (this.attackTimer.Value == this.attackRate.Value)
            {
                view.transform.LookAt(target.Value);
            }
            view.StopMove(0);
            this.attackTimer.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            view.StopMove(0);
            // Faces the player's current position rather than the shared target.
            view.transform.LookAt(GM.Player.PlayerView.transform.position);
            // Values 0 to 6 map to Attack through Attack7; any other value plays nothing but still
            // restarts the cooldown below.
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
                case 5:
                    view.Attack6();
                    break;
                case 6:
                    view.Attack7();
                    break;
                default:
                    break;
            }
            this.attackTimer.Value = this.attackRate.Value;
        }
        return TaskStatus.Success;
    }
}
