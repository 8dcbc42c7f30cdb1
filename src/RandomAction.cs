/*
 * Behavior tree action that succeeds by chance, and only while the shared check flag is true; when
 * the flag is false it fails without rolling.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

public class RandomAction : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedBool check;

    /// <summary>
    /// Holds the last roll; OnReset returns it to int.MaxValue.
    /// </summary>
    private int randomResult = int.MaxValue;

    public int maxNum = 100;
    public int successRate = 50;

    public override TaskStatus OnUpdate()
    {
        if (check.Value)
        {
            // The integer overload excludes maxNum, so the defaults roll 0 to 99 and the 50 values
            // from 0 to 49 succeed, a 50 percent chance.
            randomResult = UnityEngine.Random.Range(0, maxNum);

            if (randomResult <= successRate)
            {
                check.Value = true;

            }



            return randomResult < successRate ? TaskStatus.Success : TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }

    public override void OnReset()
    {
        randomResult = int.MaxValue;
    }
}
