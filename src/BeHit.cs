/*
 * Behavior Designer condition that succeeds only while the EnemyView on the same GameObject
 * reports CharacterAction.HIT as its current action.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class BeHit : Conditional
{
    private EnemyView view;

    public override void OnAwake()
    {
        view = gameObject.GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        if (view.CurrentAction == CharacterAction.HIT)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
