/*
 * Behavior tree action that, on start, calls Die(false) on every clone in the enemy's cloneList,
 * skipping destroyed entries and objects without an EnemyView.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class CloneDeleteAction : Action
{
    private EnemyView view;
    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }
    public override void OnStart()
    {
        base.OnStart();
        foreach (var item in view.cloneList)
        {
            if(item!=null)
            {
                var cloneView = item.GetComponent<EnemyView>();
                if(cloneView!=null)
                {
                    cloneView.Die(false);
                }
            }
        }
    }
}
