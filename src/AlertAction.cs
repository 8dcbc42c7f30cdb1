/*
 * Behavior-tree action that, on start, has the enemy's view alert its group, then succeeds on its
 * first update.
 */
using UnityEngine;

public class AlertAction : BehaviorDesigner.Runtime.Tasks.Action {

    private EnemyView view;

    public override void OnStart()
    {
        base.OnStart();
        view = this.GetComponent<EnemyView>();
        view.AlertToGroup();
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}
