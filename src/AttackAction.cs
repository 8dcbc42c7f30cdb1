/*
 * Behavior-tree action that runs an enemy's attack cooldown. While the shared timer is positive,
 * the enemy is held still and the timer drops by scaled frame time. Once the timer is zero or
 * below, the enemy faces the target, plays a random attack and refills the timer from the attack
 * rate. It returns Success on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackAction : Action
{
    public SharedFloat attackRate;

    public SharedFloat attackTimer;

    public SharedVector3 target;

	public SharedInt attackCount;

    private EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = this.GetComponent<EnemyView>();
        // A zero timer at wake makes the first update attack at once.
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
            view.transform.LookAt(target.Value);
			// The upper bound is excluded, so attackCount 3 picks Attack, Attack2 or Attack3; an
			// index above 5 plays nothing.
			switch (UnityEngine.Random.Range (0, attackCount.Value)) {
			case 0:
				view.Attack ();
				break;
			case 1:
				view.Attack2 ();
				break;
			case 2:
				view.Attack3 ();
				break;
			case 3:
				view.Attack4 ();
				break;
			case 4:
				view.Attack5 ();
				break;
			case 5:
				view.Attack6 ();
				break;
			default:
				break;
			}
            this.attackTimer.Value = this.attackRate.Value;
        }
        return TaskStatus.Success;
    }
}
