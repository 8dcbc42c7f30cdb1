/*
 * Behavior tree condition that succeeds on the update where the enemy's HP differs from the last
 * value seen, rise or fall, then stores the new HP so each change is reported once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class IsHit : Conditional 
{
    EnemyView view;

    private float lastestHP;
    public SharedBool needUpdateHPNextTime = false;

    public override void OnAwake()
    {
        view = gameObject.GetComponent<EnemyView>();
        lastestHP = view.Model.Hp;
    }

    public override void OnStart()
    {
        base.OnStart();

    }

    public override TaskStatus OnUpdate()
    {
        // Setting this flag lets other tasks skip a change: the next update only resyncs the
        // stored HP and fails.
        if (needUpdateHPNextTime.Value)
        {
            needUpdateHPNextTime.Value = false;
            lastestHP = view.Model.Hp;
            return TaskStatus.Failure;
        }

        if (view.Model.Hp == lastestHP)
        {
            return TaskStatus.Failure;
        }
        else
        {
            lastestHP = view.Model.Hp;
            return TaskStatus.Success;
        }



    }
}
