/*
 * Succeeds or fails at random with equal chance on each tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class RandomBoolean : Conditional
{

    public override TaskStatus OnUpdate()
    {
        // The integer overload excludes the upper bound, so the result is 0 or 1.
        var result = Random.Range(0, 2);

        if (result == 0)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
