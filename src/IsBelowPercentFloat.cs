/*
 * Behavior tree condition that succeeds when curValue is strictly below percent percent of
 * valueCompare; for example, 30 of 200 is 15, which passes a percent of 20.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class IsBelowPercentFloat : Conditional 
{
    public SharedFloat valueCompare;
    public SharedFloat curValue;
    public float percent;

    public override TaskStatus OnUpdate()
    {
        var cur = curValue.Value / valueCompare.Value * 100f;
        if (cur < percent)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
