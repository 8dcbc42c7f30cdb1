/*
 * Kills the enemy once: it stops attack and movement, then marks Hp -1 and calls Die.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
public class DieAction : Action
{
    EnemyView view;

    public override void OnStart()
    {
        base.OnStart();
        view = GetComponent<EnemyView>();
        view.StopAttack();
        view.TransformViewComponent.StopMove();
        // Hp -1 is the marker that Die already ran, so restarting this task does not kill the
        // enemy again.
        if (view.Model.Hp != -1)
        {
            view.Model.Hp = -1;
            view.Die(true);
        }
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
