/*
 * Fails while the enemy is attacking, being hit or dying, and succeeds in any other action state.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IsAvailable : Conditional
{
    EnemyView view;

    public override void OnAwake()
    {
        view = gameObject.GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        if (view.CurrentAction == CharacterAction.ATTACK || view.CurrentAction == CharacterAction.HIT || view.CurrentAction == CharacterAction.DIE)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
