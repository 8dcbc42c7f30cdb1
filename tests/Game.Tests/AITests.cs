using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using ObreBex;
using UnityEngine;
using Xunit;

/// Enemy AI and boss behaviours: the enemies of map_1100 from a new game, run by the behaviour trees their
/// prefabs hold (Assets/Prefabs/Prefabs.AI.cs), ticked by the frame loop; rule tests of single tasks hand them to a
/// tree of their own on the enemy.
public class AITests : GameTest
{
    /// A task's reference to one of the tree's shared variables, by name, as a tree asset stores it.
    static T Var<T>(string name) where T : SharedVariable, new() { return new T { Name = name, IsShared = true }; }
    static SharedFloat F(string name) { return Var<SharedFloat>(name); }
    static SharedInt I(string name) { return Var<SharedInt>(name); }
    static SharedBool B(string name) { return Var<SharedBool>(name); }
    static SharedVector3 V(string name) { return Var<SharedVector3>(name); }

    static object Value(Behavior tree, string name) { return tree.GetVariable(name).GetValue(); }
    static object Value(EnemyView e, string name) { return Value(e.BehaviorTree, name); }

    static EnemyView[] Enemies(string masterId) { return GM.Objects.GetListView<EnemyView>(masterId).Where(e => e != null).ToArray(); }

    static Animator Anim(EnemyView e) { return e.AnimationViewComponent.Animator; }

    static Transform Player { get { return GM.Player.PlayerView.transform; } }

    static float Distance(Component a, Vector3 b) { return Vector3.Distance(a.transform.position, b); }

    /// A tree of the test's own on the enemy, running the tasks handed to it (woken at once); the enemy's own
    /// tree no longer ticks, nor moves it.
    static BehaviorTree Give(EnemyView e, params Task[] tasks)
    {
        Still(e);
        var tree = e.gameObject.AddComponent<BehaviorTree>();
        tree.RestartWhenComplete = true;
        foreach (var t in tasks) tree.AddTask(t);
        tree.EnableBehavior();
        return tree;
    }

    /// The enemy's own tree no longer ticks; it stops where it is.
    static void Still(EnemyView e)
    {
        e.BehaviorTree.enabled = false;
        e.StopMove();
    }

    /// A part some enemy prefab would hold, given its fields before it wakes.
    static T Part<T>(EnemyView e, System.Action<T> fill = null) where T : Component
    {
        e.gameObject.SetActive(false);
        var part = e.gameObject.AddComponent<T>();
        fill?.Invoke(part);
        e.gameObject.SetActive(true);
        return part;
    }

    static GameObject Child(EnemyView e, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(e.transform, false);
        return go;
    }

    [Fact]
    public void EnemiesPatrolSenseChaseAttackAlertTheirGroupLeaveCombatAndDieByTheirTree()
    {
        NewGame();
        var group = GM.Objects.GetView<EnemyGroupView>("EGR_0701");
        var center = group.transform.position;
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        var all = Enemies("EBT_0701").Append(bat).ToArray();
        Assert.Equal(3, group.EnemyCount);
        Assert.Equal(2f, Value(goblin, EnemyParameter.ATTACK_RANGE));
        Assert.Same(goblin.transform, Value(goblin, EnemyParameter.EYE));

        // The player far off (36 m), they walk their zone.
        EngineLoop.Frames(30);
        Assert.All(all, e => Assert.False(e.InCombat.Value));
        Assert.All(all, e => Assert.InRange(Distance(e, center), 0f, 6.01f));
        Assert.Equal(AnimSpeedParameter.WALK, Anim(bat).GetFloat(AnimatorParameter.SPEED));

        // The player 4 m ahead of the goblin resting (facing one way), in its field of view: sensed (every Sensitive,
        // 0.5 s), the goblin alerts its group and runs at the player, stops short in its attack range and attacks with
        // one of its three.
        goblin.BehaviorTree.SetVariableValue(EnemyParameter.REST_RATE, 100);
        for (int i = 0; i < 900 && (float)Value(goblin, "RemainRestTime") <= 0f; i++) EngineLoop.Frame();
        bat.TransformViewComponent.Agent.Warp(goblin.transform.position);
        Player.position = goblin.transform.position + goblin.transform.forward * 4f;
        EngineLoop.Frames(40);
        Assert.True(goblin.InCombat.Value);
        EngineLoop.Frames(90);
        Assert.InRange(Distance(goblin, Player.position), 0f, 2f);
        Assert.Subset(new HashSet<int> { 0, 1, 2 }, Host.Attacks(goblin).ToHashSet());
        Assert.NotEmpty(Host.Attacks(goblin));
        // Its group was alerted: all have the target; the bat, the player in its sight range, fights too.
        Assert.All(all, e => Assert.True((bool)Value(e, EnemyParameter.HAS_TARGET)));
        Assert.True(bat.InCombat.Value);

        // The player safe in a safe zone: they leave combat and walk their zone; out of it, they fight again (in
        // combat from their next attack).
        GM.Player.StaySafeZone("SFZ_0601");
        EngineLoop.Frames(2);
        Assert.All(all, e => Assert.False(e.InCombat.Value));
        GM.Player.IsInSafeZone = false;
        EngineLoop.Frames(100);
        Assert.True(goblin.InCombat.Value);

        // The player runs off: the goblin chases beyond the square root of half the enemy range (about 24.5 m) from
        // its group's centre, then leaves combat and walks back.
        Player.position = center + Vector3.right * 40f;
        EngineLoop.Frames(480);
        Assert.False(goblin.InCombat.Value);
        Assert.InRange(Distance(goblin, center), 0f, 24.5f);

        // Its life gone other than by a blow, its tree ends it: it dies, is counted and leaves its group.
        var batAnim = Anim(bat);
        bat.Model.Hp = 0;
        EngineLoop.Frame();
        Assert.Equal(-1, bat.Model.Hp);
        Assert.True(batAnim.GetBool(AnimatorParameter.DIE));
        Assert.Equal(2, group.EnemyCount);
        Assert.Equal(1, GM.Service<FieldService>().GetUserEnemy("EBT_0702").KillCount);
        EngineLoop.Frames(70);
        Assert.True(bat == null);
        NoErrors();
    }

    [Fact]
    public void AttackWaitsOutItsRateAndPicksOnlyTheEnemysAttacks()
    {
        NewGame();
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        // The player in their zone, between them and in both attack ranges; their group has the target.
        Player.position = goblin.Group.transform.position;
        foreach (var e in new[] { goblin, bat }) e.BehaviorTree.SetVariableValue(EnemyParameter.HAS_TARGET, true);
        goblin.TransformViewComponent.Agent.Warp(Player.position + Vector3.left);
        bat.TransformViewComponent.Agent.Warp(Player.position + Vector3.right);
        EngineLoop.Frames(60);
        var attacked = new Dictionary<EnemyView, List<int>> { { goblin, new List<int>() }, { bat, new List<int>() } };
        var used = new Dictionary<EnemyView, HashSet<int>> { { goblin, new HashSet<int>() }, { bat, new HashSet<int>() } };
        Random.InitState(34);
        for (int tick = 0; tick < 180; tick++)
        {
            foreach (var e in used.Keys) e.StopAttack();
            EngineLoop.Frame(0.25f);
            foreach (var e in used.Keys)
                if (Host.Attacks(e).Length > 0) { attacked[e].Add(tick); used[e].UnionWith(Host.Attacks(e)); }
        }
        // Ticks of 0.25 s wait out the rate (goblin 1.5 s, bat 2 s); the next one attacks.
        Assert.All(attacked[goblin].Zip(attacked[goblin].Skip(1), (a, b) => b - a), d => Assert.Equal(7, d));
        Assert.All(attacked[bat].Zip(attacked[bat].Skip(1), (a, b) => b - a), d => Assert.Equal(9, d));
        Assert.Equal(new[] { 0, 1, 2 }, used[goblin].OrderBy(i => i));
        Assert.Equal(new[] { 0, 1 }, used[bat].OrderBy(i => i));
    }

    [Fact]
    public void PatrolRestsAtAPointByItsRestRate()
    {
        NewGame();
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        // The goblin made to rest at each point (rest rate 100), the bat never rests (0).
        System.Func<bool> walking = () => (float)Value(goblin, "RemainRestTime") == -1f;
        for (int i = 0; i < 300 && !walking(); i++) EngineLoop.Frame();
        goblin.BehaviorTree.SetVariableValue(EnemyParameter.REST_RATE, 100);
        for (int i = 0; i < 600 && walking(); i++) EngineLoop.Frame();

        // Arrived (the agent walked it there), it rests its RestDuration (2 s) idle on the spot.
        var point = goblin.TransformViewComponent.Agent.destination;
        Assert.InRange(Distance(goblin, point), 0f, 0.2f);
        EngineLoop.Frames(60);
        Assert.True(Anim(goblin).GetBool(AnimatorParameter.IDLE));
        Assert.Equal(0f, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        Assert.InRange((float)Value(goblin, "RemainRestTime"), 0.9f, 1.1f);
        Assert.Equal(-1f, Value(bat, "RemainRestTime"));
        Assert.Equal(AnimSpeedParameter.WALK, Anim(bat).GetFloat(AnimatorParameter.SPEED));

        // After the rest (and half a second to get going) it clears the rest time, leaves the idle pose and walks
        // to a new point.
        EngineLoop.Frames(100);
        Assert.Equal(-1f, Value(goblin, "RemainRestTime"));
        Assert.False(Anim(goblin).GetBool(AnimatorParameter.IDLE));
        Assert.NotEqual(point, goblin.TransformViewComponent.Agent.destination);
        Assert.Equal(AnimSpeedParameter.WALK, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        NoErrors();
    }

    [Fact]
    public void RangeFacingAndSideTests()
    {
        NewGame();
        var group = GM.Objects.GetView<EnemyGroupView>("EGR_0701");
        var goblin = Enemies("EBT_0701")[0];
        var facing = new IsFacing { fieldOfView = F("FieldOfView"), eye = Var<SharedTransform>("Eye"), target = V("Target") };
        var inRange = new InAttackRange { range = F("AttackRange"), target = V("Target") };
        var halfRange = new InAttackRange { range = F("AttackRange"), target = V("Target"), percent = 0.5f };
        var notInRange = new NotInRange { range = F("AttackRange"), target = V("Target") };
        var inZone = new IsInRange { self = false, group = true, center = V("GroupCenter"), range = F("GroupRadius"), target = V("Target") };
        var onRight = new InRangeDirection { target = V("Target"), CheckOnTheRight = true };
        var tooFar = new IsTooFarFromGroup();
        var safe = new IsPlayerInSafeZone();
        var tree = Give(goblin, facing, inRange, halfRange, notInRange, inZone, onRight, tooFar, safe);
        foreach (var name in new[] { "FieldOfView", "Eye", "AttackRange", "GroupCenter", "GroupRadius" }) tree.SetVariable(name, goblin.BehaviorTree.GetVariable(name));
        var t = goblin.transform;
        t.rotation = Quaternion.identity;
        System.Func<Conditional, Vector3, TaskStatus> at = (c, p) => { tree.SetVariableValue("Target", t.position + p); return c.OnUpdate(); };
        // Field of view 60 is a half-angle: 59 degrees off the eye's forward is seen, 61 and behind are not.
        Assert.Equal(TaskStatus.Success, at(facing, Quaternion.Euler(0, 59, 0) * Vector3.forward * 5f));
        Assert.Equal(TaskStatus.Failure, at(facing, Quaternion.Euler(0, -61, 0) * Vector3.forward * 5f));
        Assert.Equal(TaskStatus.Failure, at(facing, Vector3.back * 3f));
        // Attack range 2: in range up to and at 2 (1 at half), not in range only beyond it.
        Assert.Equal(TaskStatus.Success, at(inRange, Vector3.forward * 2f));
        Assert.Equal(TaskStatus.Failure, at(inRange, Vector3.forward * 2.01f));
        Assert.Equal(TaskStatus.Failure, at(halfRange, Vector3.forward * 1.01f));
        Assert.Equal(TaskStatus.Failure, at(notInRange, Vector3.forward * 2f));
        Assert.Equal(TaskStatus.Success, at(notInRange, Vector3.forward * 2.01f));
        Assert.Equal(TaskStatus.Success, at(onRight, Vector3.right));
        Assert.Equal(TaskStatus.Failure, at(onRight, Vector3.left));
        // The target's distance to the group centre against the group radius 6.
        tree.SetVariableValue("Target", group.transform.position + Vector3.left * 5.9f);
        Assert.Equal(TaskStatus.Success, inZone.OnUpdate());
        tree.SetVariableValue("Target", group.transform.position + Vector3.left * 6.1f);
        Assert.Equal(TaskStatus.Failure, inZone.OnUpdate());
        // Too far from the group past the square root of half the enemy range (about 24.5 units).
        t.position = group.transform.position + Vector3.right * 24f;
        Assert.Equal(TaskStatus.Failure, tooFar.OnUpdate());
        t.position = group.transform.position + Vector3.right * 25f;
        Assert.Equal(TaskStatus.Success, tooFar.OnUpdate());
        Assert.Equal(TaskStatus.Failure, safe.OnUpdate());
        GM.Player.StaySafeZone("SFZ_0601");
        Assert.Equal(TaskStatus.Success, safe.OnUpdate());
    }

    [Fact]
    public void AlertReachesTheGroupAfterAQuarterToOneSecondAndOnlyFromAlertingEnemies()
    {
        NewGame();
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        var all = Enemies("EBT_0701").Append(bat).ToArray();
        System.Func<EnemyView, bool> alerted = e => (bool)Value(e, EnemyParameter.HAS_TARGET);

        // The bat cannot alert (CanAlert 0): a hit tells no one.
        bat.BeHit(5f);
        EngineLoop.Frames(70);
        Assert.DoesNotContain(all, e => alerted(e));

        // A hit on the goblin alerts its group: each member has the target after its own delay.
        goblin.BeHit(5f);
        var when = new Dictionary<EnemyView, float>();
        for (float time = 0; time < 1.2f; time += 1f / 60f)
        {
            EngineLoop.Frame();
            foreach (var e in all.Where(alerted)) if (!when.ContainsKey(e)) when[e] = time;
        }
        Assert.Equal(3, when.Count);
        Assert.All(when.Values, s => Assert.InRange(s, 0.24f, 1.02f));
    }

    [Fact]
    public void EnemyThinksBacksOffAndCirclesThePlayer()
    {
        NewGame();
        var goblins = Enemies("EBT_0701");
        var bat = Enemies("EBT_0702")[0];
        Player.position = goblins[0].transform.position + Vector3.forward;

        // Thinking: the bat (WaitPercent 0) always attacks, a goblin made to wait always waits; then they roar.
        var thinking = new[] { bat, goblins[1] }.Select(e => Give(e, new ThinkAction { waitPercent = F("WaitPercent"), isWait = B("IsWait"), isAttack = B("IsAttack") },
            new AnimAction { trigger = "Roar", intParam = "AttackType", intValue = 2 })).ToArray();
        thinking[1].SetVariableValue(EnemyParameter.WAIT_PERCENT, 100f);
        EngineLoop.Frame();
        Assert.True(Anim(bat).GetBool("Roar"));
        Assert.Equal(2, Anim(bat).GetInteger("AttackType"));
        Assert.True((bool)Value(thinking[0], "IsAttack"));
        Assert.False((bool)Value(thinking[0], "IsWait"));
        Assert.True((bool)Value(thinking[1], "IsWait"));

        // Backing off: a point one attack range away, on the side away from the player, run to; reaching it
        // ends the retreat.
        var goblin = goblins[0];
        var tree = Give(goblin, new UpdatePlayerPosition { sensitive = F("Sensitive"), lastPlayerPosition = V("Target") },
            new BackAction { isBack = B("IsBack"), backPosition = V("BackPosition") },
            new AnotherMoveAroundAction { target = V("Target"), stareTime = F("StareTime"), stareTimeMax = F("StareTimeMax"),
                firstSeeTarget = B("FirstSeeTarget"), isBack = B("IsBack"), justToMove = true });
        tree.SetVariableValue("IsBack", true);
        tree.SetVariableValue("FirstSeeTarget", true);
        var start = goblin.transform.position;
        EngineLoop.Frame();
        var back = (Vector3)Value(tree, "BackPosition");
        Assert.Equal(2f, Vector3.Distance(back, start), 3);
        Assert.InRange(Vector3.Angle(back - start, start - Player.position), 0f, 90f);
        Assert.Equal(5f, (float)Value(tree, "StareTime"), 1);

        // Circling: a point at attack range around the player, run to; its time used up, it clears the tree's
        // stare time and the retreat.
        var around = goblin.TransformViewComponent.Agent.destination;
        Assert.Equal(2f, Vector3.Distance(new Vector3(around.x, Player.position.y, around.z), Player.position), 2);
        Assert.Equal(AnimSpeedParameter.RUN, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        EngineLoop.Frames(60);
        Assert.Equal(0f, Value(tree, "StareTime"));
        Assert.False((bool)Value(tree, "IsBack"));
        NoErrors();
    }

    [Fact]
    public void TheStoryHidingAGroupEndsItsTreesAndPutsItsEnemiesBackInTheirZone()
    {
        NewGame();
        var group = GM.Objects.GetView<EnemyGroupView>("EGR_0701");
        var bat = Enemies("EBT_0702")[0];
        bat.Chase();
        bat.TransformViewComponent.Agent.Warp(group.transform.position + Vector3.left * 20f);
        GM.GameEvent.Controller.HideEnemyGroup("EGR_0701", true, true);
        EngineLoop.Frames(2);
        Assert.Equal(TaskStatus.Inactive, bat.BehaviorTree.ExecutionStatus);
        Assert.False((bool)Value(bat, EnemyParameter.IN_COMBAT));
        Assert.InRange(Distance(bat, group.transform.position), 0f, 6.2f);
        NoErrors();
    }

    [Fact]
    public void TheWhipBossAttacksByItsHPClonesItselfTeleportsAndChangesIntoItsDragonWhoseDeathIsTheStorys()
    {
        NewGame();
        GM.GameEvent.Controller.SpawnEnemy("EGR_0790");
        EngineLoop.Frames(2);
        var center = GM.Objects.GetView<EnemyGroupView>("EGR_0790").transform.position;
        var boss = Enemies("EBT_0790").Single();

        // The player in its sight range (in its zone): it closes in and attacks, above 60 % of its life with one of
        // attacks 0-2.
        Player.position = center;
        EngineLoop.Frames(150);
        Assert.InRange(Distance(boss, Player.position), 0f, 4f);
        Assert.NotEmpty(Host.Attacks(boss));
        Assert.Subset(new HashSet<int> { 0, 1, 2 }, Host.Attacks(boss).ToHashSet());

        // A tenth of its life lost: it teleports (its animator's Teleport, whose event puts it 1.2-1.5 of its range 3
        // from the player).
        boss.BeHit(45f);
        EngineLoop.Frame();
        Assert.True(Anim(boss).GetBool("Teleport"));
        boss.SendMessage("TeleportMove");
        Assert.InRange(Distance(boss, Player.position), 3.59f, 4.51f);

        // A quarter lost: its clone, which drops nothing, comes out beside it 2.1 s later.
        boss.BeHit(45f);
        EngineLoop.Frames(3);
        var clone = boss.cloneList.Single().GetComponent<EnemyView>();
        Assert.True((bool)Value(clone, "IsClone"));
        Assert.False(clone.gameObject.activeSelf);
        EngineLoop.Frames(130);
        Assert.True(clone.gameObject.activeSelf);

        // Below 60 %: its heavy attacks 3-5.
        boss.BeHit(45f);
        EngineLoop.Frames(20);
        boss.StopAttack();
        EngineLoop.Frames(200);
        Assert.NotEmpty(Host.Attacks(boss));
        Assert.Subset(new HashSet<int> { 3, 4, 5 }, Host.Attacks(boss).ToHashSet());

        // Worn down to 30 %: its clone ends and it changes (its animator's Transforming, whose event brings out its
        // dragon form, queued for the story); the dragon fights with the field's tree.
        int items = Object.FindObjectsOfType<CollectibleItem>().Length;
        Player.position = center + Vector3.back * 3f;
        boss.BeHit(80f);
        EngineLoop.Frame();
        Assert.True(clone.IS_DEAD);
        Assert.True(Anim(boss).GetBool("Transforming"));
        boss.SendMessage("OnTransformingToDragon");
        EngineLoop.Frames(3);
        Assert.False(boss.gameObject.activeSelf);
        var dragon = Enemies("EBT_0791").Single();
        Assert.True(dragon.eventCharacter && dragon.queueForNextEvent);
        EngineLoop.Frames(60);
        Assert.True(dragon.InCombat.Value);

        // Its death keeps it in the scene and tells the story a frame later.
        string died = null;
        UIEventDispatcher.AddEventListener<string>(GameEventName.ON_ENEMY_DIE, id => died = id);
        dragon.BeHit(5000f);
        Assert.True(dragon.IS_DEAD);
        EngineLoop.Frames(3);
        Assert.Equal("EBT_0791", died);
        Assert.False(dragon == null);
        Assert.Equal(items, Object.FindObjectsOfType<CollectibleItem>().Length);
        Assert.Equal(1, GM.Service<FieldService>().GetUserEnemy("EBT_0791").KillCount);
        NoErrors();
    }

    [Fact]
    public void TheWhipBossWornDownWhileItsCloneIsSummonedEndsItOnceItIsOn()
    {
        NewGame();
        GM.GameEvent.Controller.SpawnEnemy("EGR_0790");
        EngineLoop.Frames(2);
        var boss = Enemies("EBT_0790").Single();
        Player.position = GM.Objects.GetView<EnemyGroupView>("EGR_0790").transform.position;
        boss.BeHit(90f);
        EngineLoop.Frames(3);
        var clone = boss.cloneList.Single();
        Assert.False(clone.activeSelf);
        // Below 30 % before the clone is on: the boss waits for it, then ends it and changes.
        boss.BeHit(130f);
        EngineLoop.Frames(200);
        Assert.True(clone == null || clone.GetComponent<EnemyView>().IS_DEAD);
        Assert.True(Anim(boss).GetBool("Transforming"));
        NoErrors();
    }

    [Fact]
    public void AnEventBossLastOfItsGroupPlaysTheFinishAtItsDeath()
    {
        NewGame();
        var group = GM.Objects.GetView<EnemyGroupView>("EGR_0790");
        group.SpawnEnemy(true);
        EngineLoop.Frames(2);
        var boss = Enemies("EBT_0790")[0];
        Assert.True(boss.eventCharacter);
        Assert.True(Anim(boss).GetBool(AnimatorParameter.IS_EVENT));
        GM.GameEvent.Controller.StartFight("EGR_0790");
        Assert.False(boss.eventCharacter);
        Assert.False(Anim(boss).GetBool(AnimatorParameter.IS_EVENT));

        // Its death: its gold comes straight to the player, the cleared group plays the boss finish in slow
        // motion and tells the story the boss died once it is over.
        string died = null;
        UIEventDispatcher.AddEventListener<string>(GameEventName.ON_ENEMY_DIE, id => died = id);
        int gold = GM.Service<UserInfoService>().GetUserInfo().Gold;
        boss.BeHit(500f);
        Assert.Equal(gold + 100, GM.Service<UserInfoService>().GetUserInfo().Gold);
        Assert.Equal(0, group.EnemyCount);
        EngineLoop.Frames(30);
        Assert.InRange(GM.TimeManager.TIMESCALE, 0.1f, 0.9f);
        Assert.Null(died);
        EngineLoop.Frames(600);
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);
        Assert.Equal("EBT_0790", died);
        Assert.False(boss == null);
        NoErrors();
    }

    [Fact]
    public void HPThresholdsChooseTheBossAttackAndItsLostHPSteps()
    {
        NewGame();
        GM.GameEvent.Controller.SpawnEnemy("EGR_0790");
        EngineLoop.Frames(2);
        var boss = Enemies("EBT_0790")[0];
        var lost = new CheckHPLostPercent { HpPercentlostToCheck = 20 };
        var lostCarried = new CheckHPLostPercent { HpPercentlostToCheck = 20, fixLostPercent = true };
        var half = new AttackBaseOnHP { AttackList = new[] { 2, 5 }, HPPercentToCheckBelow = 50, AttackIndex = I("AttackIndex") };
        var noList = new AttackBaseOnHP { AttackList = new int[0], HPPercentToCheckBelow = 80, AttackIndex = I("AttackIndex") };
        var keep = new HPControlAction { keepConstantHP = true, HPPercentToKeep = 75 };
        var tree = Give(boss, lost, lostCarried, half, noList, keep);

        // Losing exactly 20 % is not more than 20 %; 30 % is. The carried check keeps the 10 % over its step.
        boss.BeHit(60f);
        Assert.Equal(TaskStatus.Failure, lost.OnUpdate());
        Assert.Equal(TaskStatus.Failure, lostCarried.OnUpdate());
        boss.BeHit(30f);
        Assert.Equal(TaskStatus.Success, lost.OnUpdate());
        Assert.Equal(TaskStatus.Success, lostCarried.OnUpdate());
        boss.BeHit(45f);
        Assert.Equal(TaskStatus.Failure, lost.OnUpdate());
        Assert.Equal(TaskStatus.Success, lostCarried.OnUpdate());

        // At 55 % the half-HP attacks are not chosen; at 50 % one of the list is; an empty list chooses none.
        Assert.Equal(TaskStatus.Failure, half.OnUpdate());
        boss.BeHit(15f);
        Assert.Equal(TaskStatus.Success, half.OnUpdate());
        int chosen = (int)Value(tree, "AttackIndex");
        Assert.Contains(chosen, new[] { 2, 5 });
        Assert.Equal(TaskStatus.Success, noList.OnUpdate());
        Assert.Equal(chosen, Value(tree, "AttackIndex"));

        keep.OnStart();
        Assert.Equal(225, boss.Model.Hp);
    }

    [Fact]
    public void BossTeleportsIntoItsZoneRushesAndChangesToItsRobot()
    {
        NewGame();
        GM.GameEvent.Controller.SpawnEnemy("EGR_0790");
        EngineLoop.Frames(2);
        var boss = Enemies("EBT_0790")[0];
        var center = boss.Group.transform.position;
        Part<NPCRobot>(boss, r => { Child(boss, "Parts"); r.model1 = new GameObject[0]; r.model2 = new[] { new GameObject("armor") }; });
        Give(boss, new IsRobotCanChange(), new RobotChangeAction());
        EngineLoop.Frame();

        // With the player far outside the zone, both sides of the teleport are clamped into the zone and either may
        // be taken.
        Player.position = center + Vector3.right * 30f;
        var sides = new HashSet<bool>();
        for (int i = 0; i < 30; i++)
        {
            boss.transform.position = center;
            boss.Teleport(2f);
            Assert.InRange(Vector3.Distance(boss.transform.position, center), 9.9f, 10.01f);
            sides.Add(boss.transform.position.z > center.z);
        }
        Assert.Equal(2, sides.Count);

        // Rush through the player and come back to the zone's centre from off-screen.
        boss.transform.position = center;
        Player.position = center + Vector3.right * 5f;
        boss.SendMessage("OnRush");
        boss.SendMessage("RushMove");
        EngineLoop.Frames(40);
        Assert.True(Anim(boss).GetBool("Rush"));
        Assert.Equal(55f, Vector3.Distance(boss.transform.position, center), 0);
        boss.SendMessage("OnRushBack");
        boss.SendMessage("RushMoveBack");
        EngineLoop.Frames(60);
        Assert.Equal(center, boss.transform.position);

        // Below 100 HP the robot changes its model once.
        Assert.NotNull(boss.transform.Find("Parts"));
        boss.BeHit(250f);
        EngineLoop.Frames(2);
        Assert.True(boss.GetComponent<NPCRobot>().bChanged);
        Assert.Null(boss.transform.Find("Parts"));
        Assert.NotNull(boss.transform.Find("armor(Clone)"));
        Assert.True(Anim(boss).GetBool("ChangeModel"));
        NoErrors();
    }

    [Fact]
    public void FireMonsterBombsNearThePlayerMammutChargesAndCaptainThrowsHisRock()
    {
        NewGame();
        var goblins = Enemies("EBT_0701");
        var bat = Enemies("EBT_0702")[0];
        foreach (var e in goblins.Append(bat)) Still(e);

        // Fire mode on and off (kneeling), then bomb mode: the player coming within 2 units is burnt and the
        // monster dies, dropping nothing.
        var fire = Part<FireMonsterViewComponent>(goblins[0], f =>
        {
            foreach (var name in new[] { "onFireParticle", "onExplosionParticle" })
                typeof(FireMonsterViewComponent).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(f, Child(goblins[0], name).AddComponent<ParticleSystem>());
            f.IsBomb = true;
        });
        fire.StartFireMode();
        Assert.True(fire.IsInFireMode);
        fire.StopFireMode();
        Assert.False(fire.IsInFireMode);
        Assert.True(Anim(goblins[0]).GetBool(AnimatorParameter.KNEEL_DOWN));
        fire.StartFireMode();
        goblins[0].SendMessage("OnBombMode");
        float hp = GM.Player.PlayerModel.Hp;
        int items = Object.FindObjectsOfType<CollectibleItem>().Length;
        EngineLoop.Frame();
        Assert.False(goblins[0].IS_DEAD);
        Player.position = goblins[0].transform.position + Vector3.forward;
        EngineLoop.Frame();
        Assert.True(goblins[0].IS_DEAD);
        Assert.True(GM.Player.PlayerModel.Hp < hp);
        Assert.Equal(items, Object.FindObjectsOfType<CollectibleItem>().Length);

        // The mammut's charge: straight ahead for its distance, no stagger while charging, then it stops.
        var mammut = Part<MammutAttackComponent>(bat, m => { m.moveSpeed = 6f; m.moveDistance = 3f; });
        EngineLoop.Frame();
        bat.transform.rotation = Quaternion.identity;
        var start = bat.transform.position;
        mammut.MammutAttack();
        EngineLoop.Frames(5);
        bat.BeHit(1f, 10f);
        Assert.False(Anim(bat).GetBool(AnimatorParameter.HIT));
        EngineLoop.Frames(40);
        Assert.False(mammut.isActive);
        Assert.Equal(3f, bat.transform.position.z - start.z, 1);
        Assert.True(Anim(bat).GetBool("StopAtk"));
        bat.BeHit(1f, 10f);
        Assert.True(Anim(bat).GetBool(AnimatorParameter.HIT));

        // The captain lifts his rock, keeps facing the player's (next) position, and throws a copy that flies off and bursts.
        var captainView = goblins[1];
        var rock = new GameObject("rock");
        rock.SetActive(false);
        rock.AddComponent<ExplosionProjectViewComponent>().detachOnExplodeList = new GameObject[0];
        new GameObject("mesh").AddComponent<Animator>().transform.SetParent(rock.transform, false);
        rock.AddComponent<CaptainRock>().flyWind = new GameObject("wind");
        rock.GetComponent<CaptainRock>().flyWind.transform.SetParent(rock.transform, false);
        var captain = Part<CaptainViewComponent>(captainView, c =>
        {
            c.attachedRock = Child(captainView, "rock");
            c.attachedBottle = Child(captainView, "bottle");
            c.dustParticle = Child(captainView, "dust");
            c.throwAnchor = Child(captainView, "anchor").transform;
            c.rockTemplate = rock;
            c.cloneFXList = new CloneFXInfo[0];
        });
        EngineLoop.Frame();
        Assert.False(captain.attachedRock.activeSelf);
        Player.position = captainView.transform.position + Vector3.left * 5f;
        captain.OnPreThrow();
        EngineLoop.Frame();
        Assert.True(captain.attachedRock.activeSelf);
        Assert.Equal(0f, Vector3.Angle(captainView.transform.forward, GM.Player.PlayerView.GUEST_POSITION - captainView.transform.position), 0);
        captain.OnThrow();
        Assert.False(captain.attachedRock.activeSelf);
        var thrown = Object.FindObjectsOfType<CaptainRock>().Single();
        Assert.True(thrown.flyWind.activeSelf);
        Assert.True(thrown.GetComponent<ExplosionProjectViewComponent>().active);
        EngineLoop.Frames(80);
        Assert.True(thrown == null || !thrown.GetComponent<ExplosionProjectViewComponent>().active);
        NoErrors();
    }

    [Fact]
    public void NpcWalksAroundItsPlaceRestsAndStopsToIdle()
    {
        NewGame();
        var npc = GM.Objects.GetView<NpcView>("NPC_9003");
        var home = npc.transform.position;
        // The NPC prefab's behaviour tree, handed its patrol.
        var tree = npc.gameObject.AddComponent<BehaviorTree>();
        tree.AddTask(new NPCPatrolAction());
        tree.EnableBehavior();
        EngineLoop.Frame();
        var agent = npc.TransformViewComponent.Agent;
        var first = agent.destination;
        float walk = Vector3.Distance(first, home);
        Assert.InRange(walk, 0f, 3f);
        Assert.Equal(AnimSpeedParameter.WALK, npc.AnimationViewComponent.GetFloat(AnimatorParameter.SPEED));

        // Its walk time (the distance at run speed) over, it rests one to two and a half seconds, then walks on.
        EngineLoop.Frames((int)(walk * 60) + 30);
        Assert.False(npc.TransformViewComponent.IsMoving);
        Assert.Equal(0f, npc.AnimationViewComponent.GetFloat(AnimatorParameter.SPEED));
        EngineLoop.Frames(160);
        Assert.NotEqual(first, agent.destination);
        Assert.InRange(Vector3.Distance(agent.destination, home), 0f, 3f);

        // Another NPC walking stops and eases to idle.
        var other = GM.Objects.GetView<NpcView>("NPC_9002");
        other.MoveTo(other.transform.position + Vector3.forward * 3f);
        var idle = other.gameObject.AddComponent<BehaviorTree>();
        idle.AddTask(new NPCIdleAction());
        idle.EnableBehavior();
        EngineLoop.Frames(20);
        Assert.False(other.TransformViewComponent.IsMoving);
        Assert.Equal(0f, other.AnimationViewComponent.GetFloat(AnimatorParameter.SPEED));
        NoErrors();
    }
}
