/*
 * Leaves combat by clearing InCombat and, if the tree contains a PatrolAction, telling it to move
 * to a new patrol point at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class QuitAction : Action
{

    EnemyView view;

    public override void OnStart()
    {
        base.OnStart();
        view = GetComponent<EnemyView>();
        view.InCombat.Value = false;
        // The patrol task is looked up in the enemy's own tree. Without one, only the combat flag
        // changes.
        var patrol = view.BehaviorTree.FindTask<PatrolAction>();
        if (patrol != null)
        {
            patrol.Move();
        }
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
