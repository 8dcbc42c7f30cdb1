/*
 * Behavior tree task that randomly raises either the shared wait flag or the shared attack flag,
 * using waitPercent as the percentage chance of waiting.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class ThinkAction : Action
{
    EnemyView view;
    public SharedFloat waitPercent;
    public SharedBool isWait;
    public SharedBool isAttack;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {

        // A waitPercent of 30 gives weights of 0.3 for waiting and 0.7 for attacking. The flag
        // that is not chosen keeps its previous value.
        ProportionValue<bool>[] prop = {
            ProportionValue.Create(waitPercent.Value / 100, true),
            ProportionValue.Create(1 - waitPercent.Value / 100, false)
        };

        if (ProportionValue.ChooseByRandom(prop))
        {
            isWait.Value = true;
        }
        else
        {
            isAttack.Value = true;

        }

        return TaskStatus.Success;
    }
}
