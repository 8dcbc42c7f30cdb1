/*
 * Behavior tree condition that succeeds only when checkCloneAlive is set and at least one entry in
 * the enemy view's clone list is non-null; in every other case it fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class CheckCloneCondition : Conditional 
{
    public bool checkCloneAlive;
    private EnemyView view;

    public override TaskStatus OnUpdate()
    {
        if (checkCloneAlive)
        {
            foreach (var item in view.cloneList)
            {
                if (item != null)
                {
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
    }

    public override void OnAwake()
    {
        view = GetComponent<EnemyView>();
    }

}
