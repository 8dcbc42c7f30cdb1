// The AI's part of the enemy prefabs: their behaviour tree assets, made of the game's tasks and the plain Behavior
// Designer parents, and the whip boss's parts that its tree and its animation events use. A tree starts over each
// tick once it has run through, and declares the variables its tasks share by name (the field's part gives the view
// components and the variables that EnemyView.SetupBehaviour fills from MasterEnemy). ce_EnemyView holds the field's
// enemies (slimes, wolf, goblins, bats, the whip boss's dragon form), ce_Revel the whip boss.
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public static partial class Prefabs
{
    static partial void FillAI()
    {
        Tree(View<BehaviorTree>("Character/Enemy/ce_EnemyView/ce_EnemyView"), new Selector { Children = {
            Dies(),
            new Sequence { Children = {
                Senses(),
                // In combat, or it meets the player: in its sight range and field of view (or in its sight range once
                // its group was alerted), near its group, the player out of safe zones; it alerts its group if it can.
                new Selector { Children = {
                    Is(EnemyParameter.IN_COMBAT),
                    new Sequence { Children = {
                        Not(new IsTooFarFromGroup()), Not(new IsPlayerInSafeZone()), InRange(EnemyParameter.SIGHT_RANGE),
                        new Selector { Children = { Is(EnemyParameter.HAS_TARGET),
                            new IsFacing { fieldOfView = Shared<SharedFloat>(EnemyParameter.FOV), eye = Shared<SharedTransform>(EnemyParameter.EYE), target = Target() } } },
                        new Selector { Children = { Not(Is(EnemyParameter.CAN_ALERT)), new AlertAction() } } } } } },
                // It leaves combat when too far from its group or the player is safe, else attacks in its attack range
                // (its cooldown, one of its attacks) or chases.
                new Selector { Children = {
                    new Sequence { Children = { new Selector { Children = { new IsTooFarFromGroup(), new IsPlayerInSafeZone() } }, new QuitAction() } },
                    new Sequence { Children = { InRange(EnemyParameter.ATTACK_RANGE), new AttackAction { attackRate = Shared<SharedFloat>(EnemyParameter.ATTACK_RATE),
                        attackTimer = Shared<SharedFloat>("AttackTimer"), target = Target(), attackCount = Shared<SharedInt>(EnemyParameter.ATTACK_COUNT) } } },
                    Chases() } } } },
            Patrols() } });

        var boss = Enemy("ce_Revel");
        var revel = boss.gameObject.AddComponent<RevelViewComponent>();
        revel.bActive = true;
        revel.notCloneHitFX = Part<Transform>(boss, "notCloneHitFX").gameObject;
        revel.cloneFXList = System.Array.ConvertAll(Children(boss, "cloneFX", 4), fx => new CloneFXInfo { template = fx });
        boss.gameObject.AddComponent<TeleportViewComponent>().Range = 3f;
        var dragon = boss.gameObject.AddComponent<MomDragonViewComponent>();
        dragon.transformingID = "EBT_0791";
        dragon.weaponMesh = Part<SkinnedMeshRenderer>(boss, "whip");
        dragon.weaponMesh.materials = new[] { new Material((Shader)null) };
        dragon.cloneFXList = new CloneFXInfo[0];
        dragon.elementDataList = System.Array.ConvertAll(Children(boss, "element", 5), fx =>
        {
            fx.AddComponent<PSMeshRendererUpdater>();
            return new MomDragonViewComponent.ElementSkillInfo { weapElement = fx };
        });
        // Its clones fight as it does, but neither clone themselves nor change.
        Tree(boss.GetComponent<BehaviorTree>(), new Selector { Children = {
            Dies(),
            // Worn down to 30 %, it ends its clone and changes into its dragon form (the animator's Transforming,
            // whose event OnTransformingToDragon brings the dragon out).
            new Sequence { Children = { Not(Is("IsClone")), Below(30), new CloneDeleteAction(), new SendMessageAction { actionName = "OnReachHPToTransforming" } } },
            // Each quarter of its life lost, its clone gives way to a new one, which it waits for until the clone is
            // loaded and switched on (RevelViewComponent's two delays); each tenth, it teleports (the animator's
            // Teleport, whose event TeleportMove puts it by the player).
            new Sequence { Children = { Not(Is("IsClone")), new CheckHPLostPercent { HpPercentlostToCheck = 25 }, new CloneDeleteAction(), new CloneAction { target = Target() },
                new Wait { waitTime = revel.cloneMasterDelay + revel.spawnCloneDelay + 0.5f } } },
            new Sequence { Children = { new CheckHPLostPercent { HpPercentlostToCheck = 10 }, new SendMessageAction { actionName = "OnTeleport" } } },
            // The player in its sight range: it attacks in its attack range (below 60 % of its life, its heavy attacks
            // 3-5, else 0-2), or closes in.
            new Sequence { Children = {
                Senses(),
                InRange(EnemyParameter.SIGHT_RANGE),
                new Selector { Children = {
                    new Sequence { Children = {
                        InRange(EnemyParameter.ATTACK_RANGE),
                        new Selector { Children = { Below(60, 3, 4, 5), Below(100, 0, 1, 2) } },
                        new AttackActionWithParam { attackRate = Shared<SharedFloat>(EnemyParameter.ATTACK_RATE), attackTimer = Shared<SharedFloat>("AttackTimer"),
                            target = Target(), paramAttack = Shared<SharedInt>("AttackIndex") } } },
                    Chases() } } } },
            Patrols() } });
    }

    /// The tree asset of an enemy prefab: its root task and the variables its tasks share.
    static void Tree(BehaviorTree tree, Task root)
    {
        tree.RestartWhenComplete = true;
        tree.AddTask(root);
        AIShared<SharedFloat>(tree, "AttackTimer", "RemainRestTime");
        AIShared<SharedInt>(tree, "AttackIndex");
        AIShared<SharedVector3>(tree, "Target");
    }

    static void AIShared<T>(BehaviorTree tree, params string[] names) where T : SharedVariable, new()
    {
        foreach (var name in names)
            if (tree.GetVariable(name) == null) tree.SetVariable(name, new T());
    }

    /// A task's field bound to the tree's variable of that name.
    static T Shared<T>(string name) where T : SharedVariable, new() { return new T { Name = name, IsShared = true }; }

    static SharedVector3 Target() { return Shared<SharedVector3>("Target"); }

    /// A flag of the tree's: RandomAction passes (at a rate of 100 in 100) while the flag holds.
    static Task Is(string flag) { return new RandomAction { check = Shared<SharedBool>(flag), successRate = 100 }; }

    static Task Not(Task task) { return new Inverter { Children = { task } }; }

    /// The player's position (Target) within the range the tree's variable of that name holds.
    static Task InRange(string range) { return new InAttackRange { range = Shared<SharedFloat>(range), target = Target() }; }

    /// Its life at or below the percent of its full life; picks one of the attacks (AttackIndex) if any are given.
    static Task Below(int percent, params int[] attacks)
    {
        return new AttackBaseOnHP { HPPercentToCheckBelow = percent, AttackList = attacks, AttackIndex = Shared<SharedInt>("AttackIndex") };
    }

    /// Out of life, it dies.
    static Task Dies() { return new Sequence { Children = { Not(new IsAlive()), new DieAction() } }; }

    /// It takes the player's position every Sensitive seconds.
    static Task Senses()
    {
        return new UpdatePlayerPosition { sensitive = Shared<SharedFloat>(EnemyParameter.SENSITIVE), lastPlayerPosition = Target() };
    }

    static Task Chases()
    {
        return new ChaseAction { attackTimer = Shared<SharedFloat>("AttackTimer"), target = Target(), attackRange = Shared<SharedFloat>(EnemyParameter.ATTACK_RANGE) };
    }

    /// It walks its group's zone at walk speed and rests by its rest rate (not when its group has a target).
    static Task Patrols()
    {
        return new Sequence { Children = {
            new SpeedAction { speed = Shared<SharedFloat>(EnemyParameter.WALK_SPEED), restTime = Shared<SharedFloat>("RemainRestTime") },
            new PatrolAction { remainRestTime = Shared<SharedFloat>("RemainRestTime"), restRate = Shared<SharedInt>(EnemyParameter.REST_RATE),
                hasTarget = Shared<SharedBool>(EnemyParameter.HAS_TARGET), idleAction = true } } };
    }
}
