/*
 * Reports whether the enemy is alive from its model's Hp.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IsAlive : Conditional
{
    EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        //临时对应看见已被释放的view
        if (view == null || view.Model == null)
        {
            // Inactive is neither success nor failure, so a missing view is kept apart from a dead
            // enemy.
            return TaskStatus.Inactive;
        }

        // Hp 0 and the -1 death marker both count as not alive.
        return view.Model.Hp > 0 ? TaskStatus.Success : TaskStatus.Failure;
    }
}
