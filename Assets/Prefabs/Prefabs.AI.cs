// The AI's part of the enemy prefab: its behaviour tree asset restarts when its tasks complete and declares the
// variables the AI tasks share by name (the field's part gives the view components and the variables that
// EnemyView.SetupBehaviour fills from MasterEnemy).
using BehaviorDesigner.Runtime;
using UnityEngine;

public static partial class Prefabs
{
    static partial void FillAI()
    {
        var tree = Resources.Load<GameObject>("Character/Enemy/ce_EnemyView/ce_EnemyView").GetComponent<BehaviorTree>();
        tree.RestartWhenComplete = true;
        AIShared<SharedFloat>(tree, "AttackTimer", "RemainRestTime", "StareTime", "WaitTime");
        AIShared<SharedInt>(tree, "AttackIndex");
        AIShared<SharedBool>(tree, "IsClone", "IsImmortal", "IsBack", "IsWait", "IsAttack", "FirstSeeTarget", "Reached");
        AIShared<SharedVector3>(tree, "Target", "BackPosition", "WaitPosition");
    }

    static void AIShared<T>(BehaviorTree tree, params string[] names) where T : SharedVariable, new()
    {
        foreach (var name in names)
            if (tree.GetVariable(name) == null) tree.SetVariable(name, new T());
    }
}
