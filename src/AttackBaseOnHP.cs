/*
 * Behavior tree condition that succeeds when the enemy's HP is at or below HPPercentToCheckBelow
 * percent of its master HP. On success it writes a random entry of AttackList into the shared
 * AttackIndex, and leaves it unchanged if the list is empty.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class AttackBaseOnHP : Conditional 
{
    public int[] AttackList;

    public int HPPercentToCheckBelow;
    public SharedInt AttackIndex;

    private EnemyView view;

    private int maxHP = 0;

    public override TaskStatus OnUpdate()
    {
        GetMaxHP();

        // Example: Hp 300 against a max of 1000 gives 30, which passes a threshold of 30 because
        // the test is inclusive.
        float currentPercent = view.Model.Hp * 1f /maxHP * 100f;

        if(currentPercent <= HPPercentToCheckBelow)
        {
            if (AttackList.Length > 0) 
            {
                int _index = UnityEngine.Random.Range(0, AttackList.Length);

                AttackIndex.Value = AttackList[_index];
            }
           
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }


    public override void OnAwake()
    {
        GetMaxHP();
    }

    void GetMaxHP()
    {
        // The value is cached after the first successful lookup; while the model is missing, maxHP
        // stays 0 and the lookup repeats on each call.
        if (maxHP != 0)
            return;

        view = GetComponent<EnemyView>();
        if (view != null && view.Model != null)
        {
            maxHP = view.Model.Master.Hp;
        }
    }

}
