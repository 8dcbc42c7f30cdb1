using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using ObreBex;
using UnityEngine;
using Xunit;

/// Enemy AI and boss behaviours (J34-J35): enemies spawned from master data by the story's SpawnEnemy, their
/// behaviour trees handed the tasks their tree asset would hold (one sequence), ticked by the frame loop.
public class AITests : GameTest
{
    /// A task's reference to one of the tree's shared variables, by name, as a tree asset stores it.
    static T Var<T>(string name) where T : SharedVariable, new() { return new T { Name = name, IsShared = true }; }
    static SharedFloat F(string name) { return Var<SharedFloat>(name); }
    static SharedInt I(string name) { return Var<SharedInt>(name); }
    static SharedBool B(string name) { return Var<SharedBool>(name); }
    static SharedVector3 V(string name) { return Var<SharedVector3>(name); }

    static object Value(EnemyView e, string name) { return e.BehaviorTree.GetVariable(name).GetValue(); }

    static EnemyView[] Enemies(string masterId) { return GM.Objects.GetListView<EnemyView>(masterId).Where(e => e != null).ToArray(); }

    static Animator Anim(EnemyView e) { return e.AnimationViewComponent.Animator; }

    static Transform Player { get { return GM.Player.PlayerView.transform; } }

    /// A new game, then one of map_1100's enemy groups spawned the way a story script does.
    EnemyGroupView SpawnGroup(string groupId)
    {
        NewGame();
        GM.GameEvent.Controller.SpawnEnemy(groupId);
        EngineLoop.Frames(2);
        return GM.Objects.GetView<EnemyGroupView>(groupId);
    }

    /// Hands the tasks to the enemy's tree and starts it.
    static void Give(EnemyView e, params Task[] tasks)
    {
        foreach (var t in tasks) e.BehaviorTree.AddTask(t);
        e.BehaviorTree.EnableBehavior();
    }

    /// The index of the attack the enemy's animator plays (0 for Attack .. 6 for Attack7), or -1.
    static int Attacking(EnemyView e)
    {
        var names = new[] { AnimatorParameter.ATTACK, AnimatorParameter.ATTACK2, AnimatorParameter.ATTACK3, AnimatorParameter.ATTACK4,
            AnimatorParameter.ATTACK5, AnimatorParameter.ATTACK6, AnimatorParameter.ATTACK7 };
        return System.Array.FindIndex(names, n => Anim(e).GetBool(n));
    }

    /// A boss part its prefab would hold, given its fields before it wakes.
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

    static void NoErrors() { Assert.DoesNotContain(Host.TakeLog(), l => l.StartsWith("Exception") || l.StartsWith("Error")); }

    [Fact]
    public void EnemySensesChasesAttacksAlertsItsGroupAndDies()
    {
        var group = SpawnGroup("EGR_0701");
        Assert.Equal(3, group.EnemyCount);
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        Assert.Equal(2f, Value(goblin, EnemyParameter.ATTACK_RANGE));
        Assert.Equal(40, Value(goblin, EnemyParameter.REST_RATE));
        Assert.Equal(group.transform.position, Value(goblin, EnemyParameter.GROUP_CENTER));
        Assert.Same(goblin.transform, Value(goblin, EnemyParameter.EYE));

        // The player steps into the goblin's view: it samples the position, runs toward it and aims 0.9 of its
        // attack range short.
        Player.position = goblin.transform.position + goblin.transform.forward * 6f;
        Give(goblin,
            new UpdatePlayerPosition { sensitive = F("Sensitive"), lastPlayerPosition = V("Target") },
            new IsFacing { fieldOfView = F("FieldOfView"), eye = Var<SharedTransform>("Eye"), target = V("Target") },
            new ChaseAction { attackTimer = F("AttackTimer"), target = V("Target"), attackRange = F("AttackRange") },
            new InAttackRange { range = F("AttackRange"), target = V("Target") },
            new AttackAction { attackRate = F("AttackRate"), attackTimer = F("AttackTimer"), target = V("Target"), attackCount = I("AttackCount") });
        EngineLoop.Frame();
        Assert.Equal(Player.position, Value(goblin, "Target"));
        var agent = goblin.TransformViewComponent.Agent;
        Assert.Equal(1.8f, Vector3.Distance(agent.destination, Player.position), 3);
        Assert.Equal(AnimSpeedParameter.RUN, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        Assert.True(goblin.InCombat.Value);
        Assert.Equal(-1, Attacking(goblin));
        // It senses the player only every Sensitive (0.5) seconds.
        Player.position += goblin.transform.forward * 0.5f;
        EngineLoop.Frames(25);
        Assert.NotEqual(Player.position, Value(goblin, "Target"));
        EngineLoop.Frames(6);
        Assert.Equal(Player.position, Value(goblin, "Target"));

        // It arrives (the engine moves it): in range, it attacks and waits out its attack rate.
        goblin.transform.position = agent.destination;
        EngineLoop.Frame();
        Assert.InRange(Attacking(goblin), 0, 2);
        Assert.Equal(1.5f, (float)Value(goblin, "AttackTimer"), 3);

        // Hit, it alerts its group: every member gets the target within a second.
        goblin.BeHit(10f);
        Assert.Equal(70, goblin.Model.Hp);
        EngineLoop.Frames(62);
        Assert.All(Enemies("EBT_0701").Append(bat), e => Assert.True((bool)Value(e, EnemyParameter.HAS_TARGET)));

        // The bat's tree ends it: it dies, is counted and leaves the group.
        var batAnim = Anim(bat);
        Give(bat, new DieAction());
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
        SpawnGroup("EGR_0701");
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        foreach (var e in new[] { goblin, bat })
            Give(e, new AttackAction { attackRate = F("AttackRate"), attackTimer = F("AttackTimer"), target = V("Target"), attackCount = I("AttackCount") });
        var used = new Dictionary<EnemyView, HashSet<int>> { { goblin, new HashSet<int>() }, { bat, new HashSet<int>() } };
        Random.InitState(34);
        for (int tick = 0; tick < 180; tick++)
        {
            EngineLoop.Frame(0.25f);
            foreach (var e in used.Keys)
            {
                // Ticks of 0.25 s wait out the rate (goblin 1.5 s, bat 2 s); the next one attacks.
                int rate = e == goblin ? 7 : 9;
                Assert.Equal(tick % rate == 0, Attacking(e) >= 0);
                if (Attacking(e) >= 0) used[e].Add(Attacking(e));
                e.StopAttack();
            }
        }
        Assert.Equal(new[] { 0, 1, 2 }, used[goblin].OrderBy(i => i));
        Assert.Equal(new[] { 0, 1 }, used[bat].OrderBy(i => i));
    }

    [Fact]
    public void PatrolRestsAtAPointByItsRestRate()
    {
        var group = SpawnGroup("EGR_0701");
        var goblin = Enemies("EBT_0701")[0];
        var bat = Enemies("EBT_0702")[0];
        goblin.BehaviorTree.SetVariableValue(EnemyParameter.REST_RATE, 100);
        foreach (var e in new[] { goblin, bat })
            Give(e, new SpeedAction { speed = F("WalkSpeed"), restTime = F("RemainRestTime") },
                new PatrolAction { remainRestTime = F("RemainRestTime"), restRate = I("RestRate"), hasTarget = B("HasTarget"), idleAction = true });
        EngineLoop.Frame();
        var first = new Dictionary<EnemyView, Vector3>();
        foreach (var e in new[] { goblin, bat })
        {
            first[e] = e.TransformViewComponent.Agent.destination;
            Assert.InRange(Vector3.Distance(first[e], group.transform.position), 0f, 6f);
            Assert.Equal(AnimSpeedParameter.WALK, Anim(e).GetFloat(AnimatorParameter.SPEED));
            e.transform.position = first[e];
        }
        EngineLoop.Frame();

        // The goblin (rest rate 100) rests its RestDuration idle on the spot; the bat (0) walks on at once.
        Assert.Equal(2f, (float)Value(goblin, "RemainRestTime"), 1);
        Assert.True(Anim(goblin).GetBool(AnimatorParameter.IDLE));
        Assert.Equal(0f, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        Assert.Equal(-1f, Value(bat, "RemainRestTime"));
        Assert.NotEqual(first[bat], bat.TransformViewComponent.Agent.destination);
        Assert.Equal(AnimSpeedParameter.WALK, Anim(bat).GetFloat(AnimatorParameter.SPEED));

        // After the rest the goblin clears the tree's rest time, leaves the idle pose and walks to a new point.
        EngineLoop.Frames(160);
        Assert.Equal(-1f, Value(goblin, "RemainRestTime"));
        Assert.False(Anim(goblin).GetBool(AnimatorParameter.IDLE));
        Assert.NotEqual(first[goblin], goblin.TransformViewComponent.Agent.destination);
        Assert.Equal(AnimSpeedParameter.WALK, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        NoErrors();
    }

    [Fact]
    public void RangeFacingAndSideTests()
    {
        var group = SpawnGroup("EGR_0701");
        var goblin = Enemies("EBT_0701")[0];
        var facing = new IsFacing { fieldOfView = F("FieldOfView"), eye = Var<SharedTransform>("Eye"), target = V("Target") };
        var inRange = new InAttackRange { range = F("AttackRange"), target = V("Target") };
        var halfRange = new InAttackRange { range = F("AttackRange"), target = V("Target"), percent = 0.5f };
        var notInRange = new NotInRange { range = F("AttackRange"), target = V("Target") };
        var inZone = new IsInRange { self = false, group = true, center = V("GroupCenter"), range = F("GroupRadius"), target = V("Target") };
        var onRight = new InRangeDirection { target = V("Target"), CheckOnTheRight = true };
        var tooFar = new IsTooFarFromGroup();
        var safe = new IsPlayerInSafeZone();
        Give(goblin, facing, inRange, halfRange, notInRange, inZone, onRight, tooFar, safe);
        var t = goblin.transform;
        t.rotation = Quaternion.identity;
        System.Func<Conditional, Vector3, TaskStatus> at = (c, p) => { goblin.BehaviorTree.SetVariableValue("Target", t.position + p); return c.OnUpdate(); };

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
        goblin.BehaviorTree.SetVariableValue("Target", group.transform.position + Vector3.left * 5.9f);
        Assert.Equal(TaskStatus.Success, inZone.OnUpdate());
        goblin.BehaviorTree.SetVariableValue("Target", group.transform.position + Vector3.left * 6.1f);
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
        SpawnGroup("EGR_0701");
        var all = Enemies("EBT_0701").Concat(Enemies("EBT_0702")).ToArray();
        System.Func<EnemyView, bool> alerted = e => (bool)Value(e, EnemyParameter.HAS_TARGET);

        // The bat cannot alert (CanAlert 0): a hit tells no one.
        Enemies("EBT_0702")[0].BeHit(5f);
        EngineLoop.Frames(70);
        Assert.DoesNotContain(all, e => alerted(e));

        // The goblin's AlertAction (a hit does the same) reaches each member after its own delay.
        Give(all[0], new AlertAction());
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
        SpawnGroup("EGR_0701");
        var goblins = Enemies("EBT_0701");
        var bat = Enemies("EBT_0702")[0];
        Player.position = goblins[0].transform.position + Vector3.forward;

        // Thinking: the bat (WaitPercent 0) always attacks, a goblin made to wait always waits; then they roar.
        goblins[1].BehaviorTree.SetVariableValue(EnemyParameter.WAIT_PERCENT, 100f);
        foreach (var e in new[] { bat, goblins[1] })
            Give(e, new ThinkAction { waitPercent = F("WaitPercent"), isWait = B("IsWait"), isAttack = B("IsAttack") },
                new AnimAction { trigger = "Roar", intParam = "AttackType", intValue = 2 });
        EngineLoop.Frame();
        Assert.True(Anim(bat).GetBool("Roar"));
        Assert.Equal(2, Anim(bat).GetInteger("AttackType"));
        Assert.True((bool)Value(bat, "IsAttack"));
        Assert.False((bool)Value(bat, "IsWait"));
        Assert.True((bool)Value(goblins[1], "IsWait"));

        // Backing off: a point one attack range away, on the side away from the player, run to; reaching it
        // ends the retreat.
        var goblin = goblins[0];
        goblin.BehaviorTree.SetVariableValue("IsBack", true);
        Give(goblin, new UpdatePlayerPosition { sensitive = F("Sensitive"), lastPlayerPosition = V("Target") },
            new BackAction { isBack = B("IsBack"), backPosition = V("BackPosition") },
            new AnotherMoveAroundAction { target = V("Target"), stareTime = F("StareTime"), stareTimeMax = F("StareTimeMax"),
                firstSeeTarget = B("FirstSeeTarget"), isBack = B("IsBack"), justToMove = true });
        goblin.BehaviorTree.SetVariableValue("FirstSeeTarget", true);
        var start = goblin.transform.position;
        EngineLoop.Frame();
        var back = (Vector3)Value(goblin, "BackPosition");
        Assert.Equal(2f, Vector3.Distance(back, start), 3);
        Assert.InRange(Vector3.Angle(back - start, start - Player.position), 0f, 90f);
        Assert.Equal(2f, (float)Value(goblin, "StareTime"), 1);

        // Circling: a point at attack range around the player, run to; its time used up, it clears the tree's
        // stare time and the retreat.
        var around = goblin.TransformViewComponent.Agent.destination;
        Assert.Equal(2f, Vector3.Distance(new Vector3(around.x, Player.position.y, around.z), Player.position), 2);
        Assert.Equal(AnimSpeedParameter.RUN, Anim(goblin).GetFloat(AnimatorParameter.SPEED));
        EngineLoop.Frames(60);
        Assert.Equal(0f, Value(goblin, "StareTime"));
        Assert.False((bool)Value(goblin, "IsBack"));
        NoErrors();
    }

    [Fact]
    public void EnemyLeavesCombatFarFromItsGroupOrWhenThePlayerIsSafe()
    {
        var group = SpawnGroup("EGR_0701");
        var goblins = Enemies("EBT_0701");
        Give(goblins[0], new IsTooFarFromGroup(), new QuitAction());
        Give(goblins[1], new IsPlayerInSafeZone(), new QuitAction());
        foreach (var e in goblins) e.Chase();
        EngineLoop.Frame();
        Assert.All(goblins, e => Assert.True(e.InCombat.Value));

        goblins[0].transform.position = group.transform.position + Vector3.left * 30f;
        GM.Player.StaySafeZone("SFZ_0601");
        EngineLoop.Frame();
        Assert.All(goblins, e => Assert.False((bool)Value(e, EnemyParameter.IN_COMBAT)));

        // The story hides the group: the bat's tree ends, it leaves combat and is put back in its zone.
        var bat = Enemies("EBT_0702")[0];
        Give(bat, new IsAlive());
        bat.Chase();
        bat.transform.position = group.transform.position + Vector3.left * 20f;
        GM.GameEvent.Controller.HideEnemyGroup("EGR_0701", true, true);
        EngineLoop.Frames(2);
        Assert.Equal(TaskStatus.Inactive, bat.BehaviorTree.ExecutionStatus);
        Assert.False((bool)Value(bat, EnemyParameter.IN_COMBAT));
        Assert.InRange(Vector3.Distance(bat.transform.position, group.transform.position), 0f, 6f);
        bat.Chase();
        Assert.True((bool)Value(bat, EnemyParameter.IN_COMBAT));
        NoErrors();
    }

    [Fact]
    public void BossAttacksByItsHPAndItsDeathPlaysTheFinish()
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

        Player.position = boss.transform.position + Vector3.forward * 3f;
        Give(boss,
            new UpdatePlayerPosition { sensitive = F("Sensitive"), lastPlayerPosition = V("Target") },
            new AttackBaseOnHP { AttackList = new[] { 3, 4 }, HPPercentToCheckBelow = 50, AttackIndex = I("AttackIndex") },
            new BossAttackAction { attackRate = F("AttackRate"), attackTimer = F("AttackTimer"), backPercent = F("BackPercent"),
                isBack = B("IsBack"), target = V("Target"), AttackIndex = I("AttackIndex") });
        EngineLoop.Frame();
        Assert.Equal(-1, Attacking(boss));
        boss.BeHit(600f);
        EngineLoop.Frame();
        Assert.Contains((int)Value(boss, "AttackIndex"), new[] { 3, 4 });
        Assert.Equal((int)Value(boss, "AttackIndex"), Attacking(boss));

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
    public void WhipBossClonesItselfByLostHPAndItsClonesDropNothing()
    {
        SpawnGroup("EGR_0790");
        var boss = Enemies("EBT_0790")[0];
        // The whip boss's prefab part that summons its clones (an effect after 1.5 s, the clone 0.6 s later).
        Part<RevelViewComponent>(boss, r =>
        {
            r.bActive = true;
            r.notCloneHitFX = Child(boss, "notCloneHit");
            r.cloneFXList = Enumerable.Range(0, 4).Select(i => new CloneFXInfo { template = Child(boss, "fx" + i) }).ToArray();
        });
        Player.position = boss.transform.position + Vector3.forward * 4f;
        // Each loss of more than a quarter of its HP replaces its clone by a new one.
        Give(boss, new UpdatePlayerPosition { sensitive = F("Sensitive"), lastPlayerPosition = V("Target") },
            new CheckHPLostPercent { HpPercentlostToCheck = 25 }, new CloneDeleteAction(), new CloneAction { target = V("Target") });
        var alive = new CheckCloneCondition { checkCloneAlive = true };
        boss.BehaviorTree.AddTask(alive);
        EngineLoop.Frames(3);
        Assert.Empty(boss.cloneList);
        Assert.Equal(TaskStatus.Failure, alive.OnUpdate());

        var at = boss.transform.position;
        int items = Object.FindObjectsOfType<CollectibleItem>().Length;
        boss.BeHit(300f);
        EngineLoop.Frames(3);
        var first = boss.cloneList.Single().GetComponent<EnemyView>();
        Assert.Equal(at + new Vector3(-3f, 0f, 3.5f), first.transform.position);
        Assert.True((bool)Value(first, "IsClone"));
        Assert.False(first.gameObject.activeSelf);
        EngineLoop.Frames(130);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(TaskStatus.Success, alive.OnUpdate());

        // The next loss kills the first clone and summons the second on the other side.
        boss.BeHit(300f);
        EngineLoop.Frames(3);
        Assert.True(first.IS_DEAD);
        var second = boss.cloneList[1].GetComponent<EnemyView>();
        Assert.Equal(at + new Vector3(3f, 0f, 3.5f), second.transform.position);
        EngineLoop.Frames(130);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(1, boss.Group.EnemyCount);

        // A clone killed drops nothing (nor did the first); the boss drops its gold (two packs).
        second.BeHit(5000f);
        EngineLoop.Frames(70);
        Assert.Equal(TaskStatus.Failure, alive.OnUpdate());
        Assert.Equal(items, Object.FindObjectsOfType<CollectibleItem>().Length);
        boss.BeHit(5000f);
        Assert.Equal(items + 2, Object.FindObjectsOfType<CollectibleItem>().Length);
        NoErrors();
    }

    [Fact]
    public void HPThresholdsChooseTheBossAttackAndItsLostHPSteps()
    {
        SpawnGroup("EGR_0790");
        var boss = Enemies("EBT_0790")[0];
        var lost = new CheckHPLostPercent { HpPercentlostToCheck = 20 };
        var lostCarried = new CheckHPLostPercent { HpPercentlostToCheck = 20, fixLostPercent = true };
        var half = new AttackBaseOnHP { AttackList = new[] { 2, 5 }, HPPercentToCheckBelow = 50, AttackIndex = I("AttackIndex") };
        var noList = new AttackBaseOnHP { AttackList = new int[0], HPPercentToCheckBelow = 80, AttackIndex = I("AttackIndex") };
        var keep = new HPControlAction { keepConstantHP = true, HPPercentToKeep = 75 };
        Give(boss, lost, lostCarried, half, noList, keep);

        // Losing exactly 20 % is not more than 20 %; 30 % is. The carried check keeps the 10 % over its step.
        boss.BeHit(200f);
        Assert.Equal(TaskStatus.Failure, lost.OnUpdate());
        Assert.Equal(TaskStatus.Failure, lostCarried.OnUpdate());
        boss.BeHit(100f);
        Assert.Equal(TaskStatus.Success, lost.OnUpdate());
        Assert.Equal(TaskStatus.Success, lostCarried.OnUpdate());
        boss.BeHit(150f);
        Assert.Equal(TaskStatus.Failure, lost.OnUpdate());
        Assert.Equal(TaskStatus.Success, lostCarried.OnUpdate());

        // At 55 % the half-HP attacks are not chosen; at 50 % one of the list is; an empty list chooses none.
        Assert.Equal(TaskStatus.Failure, half.OnUpdate());
        boss.BeHit(50f);
        Assert.Equal(TaskStatus.Success, half.OnUpdate());
        int chosen = (int)Value(boss, "AttackIndex");
        Assert.Contains(chosen, new[] { 2, 5 });
        Assert.Equal(TaskStatus.Success, noList.OnUpdate());
        Assert.Equal(chosen, Value(boss, "AttackIndex"));

        keep.OnStart();
        Assert.Equal(750, boss.Model.Hp);
    }

    [Fact]
    public void BossTeleportsAroundThePlayerRushesAndChangesToItsRobot()
    {
        var group = SpawnGroup("EGR_0790");
        var boss = Enemies("EBT_0790")[0];
        var center = group.transform.position;
        bool teleported = false;
        Part<TeleportViewComponent>(boss, t => { t.Range = 2f; t.teleportDoneDel = () => teleported = true; });
        Part<NPCRobot>(boss, r => { Child(boss, "Parts"); r.model1 = new GameObject[0]; r.model2 = new[] { new GameObject("armor") }; });
        Give(boss, new IsRobotCanChange(), new RobotChangeAction());
        EngineLoop.Frame();

        // Teleport (animation events): to 1.2-1.5 of its range from the player, who stands in the zone.
        Player.position = center + new Vector3(2f, 0f, 1f);
        boss.SendMessage("OnTeleport");
        boss.SendMessage("TeleportMove");
        Assert.True(teleported);
        Assert.True(Anim(boss).GetBool("Teleport"));
        Assert.InRange(Vector3.Distance(boss.transform.position, Player.position), 2.39f, 3.01f);

        // With the player far outside the zone, both sides are clamped into the zone and either may be taken.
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
        boss.BeHit(950f);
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
        SpawnGroup("EGR_0701");
        var goblins = Enemies("EBT_0701");
        var bat = Enemies("EBT_0702")[0];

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
    public void MomDragonTurnsIntoItsQueuedDragonWhoseDeathIsLeftToTheStory()
    {
        var group = SpawnGroup("EGR_0790");
        var mom = Enemies("EBT_0790")[0];
        // The mom dragon's prefab parts: her teleport and her cane's five element effects.
        Part<TeleportViewComponent>(mom);
        var weapon = Child(mom, "cane").AddComponent<SkinnedMeshRenderer>();
        weapon.materials = new[] { new Material((Shader)null) };
        Part<MomDragonViewComponent>(mom, d =>
        {
            d.transformingID = "EBT_0791";
            d.weaponMesh = weapon;
            d.cloneFXList = new CloneFXInfo[0];
            d.elementDataList = Enumerable.Range(0, 5).Select(i => new MomDragonViewComponent.ElementSkillInfo
                { element = (MomDragonViewComponent.Element)i, weapElement = Child(mom, "element" + i) }).ToArray();
            foreach (var e in d.elementDataList) e.weapElement.AddComponent<PSMeshRendererUpdater>();
        });
        EngineLoop.Frame();

        mom.SendMessage("OnTransformingToDragon");
        EngineLoop.Frames(3);
        Assert.False(mom.gameObject.activeSelf);
        Assert.Equal(1, GM.Service<FieldService>().GetUserEnemy("EBT_0790").KillCount);
        var dragon = Enemies("EBT_0791").Single();
        Assert.True(dragon.eventCharacter && dragon.queueForNextEvent);
        Assert.Equal(group.transform.position, dragon.transform.position);
        Assert.Equal(180f, dragon.transform.eulerAngles.y, 1);

        // Its death keeps it in the scene for the story and tells the story a frame later.
        string died = null;
        UIEventDispatcher.AddEventListener<string>(GameEventName.ON_ENEMY_DIE, id => died = id);
        dragon.BeHit(5000f);
        Assert.True(dragon.IS_DEAD);
        EngineLoop.Frames(3);
        Assert.Equal("EBT_0791", died);
        Assert.False(dragon == null);
        Assert.Equal(1, GM.Service<FieldService>().GetUserEnemy("EBT_0791").KillCount);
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
