/*
 * Behavior tree action that spawns a copy of this enemy: it asks GM.Objects to instance the same
 * master ID and, in the callback, sets the copy up in the same group, places it beside the
 * original, marks it through behavior tree variables as a clone and records it in cloneList.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class CloneAction : Action
{
    public bool isImmortal;
    public SharedVector3 target;

    private EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override void OnStart()
    {
        base.OnStart();
        EnemyView ev = null;
        // ev is assigned only inside the callback, so it is null until InstanceView invokes it.
        GM.Objects.InstanceView(view.Model.MasterID, enemyObject =>
        {
            ev = enemyObject.GetComponent<EnemyView>();
            // The copy is deactivated before setup and is not reactivated here.
            enemyObject.SetActive(false);
            ev.Setup(view.Group, false);
            ev.transform.position = GetCloneSpawnPos();
            ev.transform.rotation = Quaternion.Euler(new Vector3(0f,180f,0f));
            ev.BehaviorTree.SetVariableValue("IsClone", true);
            ev.BehaviorTree.SetVariableValue("IsImmortal", isImmortal);
            view.cloneList.Add(enemyObject);
            // Cloning effects are spawned only when the original has a RevelViewComponent.
            if(view.GetComponent<RevelViewComponent>()!= null)
            {
                view.GetComponent<RevelViewComponent>().spawnCloningFXfor(enemyObject);
            }
        });


    }

    public Vector3 GetAroundMCPosition()
    {
        Vector3 targetVector = target.Value - Quaternion.AngleAxis((Random.Range(0, 2) == 1 ? Random.Range(-110, -60) : Random.Range(60, 110)), transform.up) * (target.Value - view.transform.position).normalized * view.Model.Master.AttackRange;
        return targetVector;

    }

    public Vector3 GetCloneSpawnPos()
    {
        Vector3 spawnPos = view.transform.position;
        spawnPos.z += 3.5f;
        // The count is read before the new clone is added, so the first clone goes to x-3, the
        // second to x+3, alternating, all 3.5 units ahead on z.
        spawnPos.x += view.cloneList.Count % 2 == 1 ? 3 : -3;
        return spawnPos;
    }
}
