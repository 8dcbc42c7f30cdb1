/*
 * Behavior tree action that on start stores percentToSet percent of floatValue into storeResult,
 * then succeeds on its first update.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class SetFloatValueByPercentAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    public float percentToSet = 100f;
    public SharedFloat storeResult;
    public SharedFloat floatValue;

    public bool isRandomPerCent;
    public float randomMin = 0f, randomMax = 100f;

    public override void OnStart()
    {
        if (isRandomPerCent)
        {
            // This overwrites percentToSet on each start; a pick of 25 with a floatValue of 8
            // stores 2.
            percentToSet = UnityEngine.Random.Range(randomMin, randomMax);
        }

        storeResult.Value = percentToSet / 100f * floatValue.Value;

    }

    public override TaskStatus OnUpdate()
    {


        return TaskStatus.Success;
    }
}
