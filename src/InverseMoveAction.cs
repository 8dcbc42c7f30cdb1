/*
 * Sets the SPEED_UP animator float to -1 or 1 each tick, depending on inverseMove.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class InverseMoveAction : Action
{
    EnemyView view;

    public bool inverseMove;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        view.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED_UP, inverseMove ? -1 : 1);

        return TaskStatus.Success;
    }
}
