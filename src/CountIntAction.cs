/*
 * Behavior tree action that adds countDelta to a shared integer each time it runs and always
 * succeeds; a negative delta counts down.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class CountIntAction : Action
{
    public SharedInt StoreValue;
    public int countDelta = 1;
    public override TaskStatus OnUpdate()
    {
        StoreValue.Value += countDelta;
        return TaskStatus.Success;
    }
}
