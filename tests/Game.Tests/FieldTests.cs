using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

/// Field and combat: each job starts from the engine's callback (input read in PlayerView's
/// Update/FixedUpdate, animation events, the Animator's state machine behaviours, trigger callbacks, Update timers)
/// on the objects the game spawned on map_1100 from its master data.
public class FieldTests : GameTest
{
    static PlayerView Player { get { return GM.Player.PlayerView; } }
    static PlayerModel Stats { get { return GM.Player.PlayerModel; } }

    /// The Animator entering a state whose ActionStateMachine names this action.
    static void EnterState(BaseObjectView view, CharacterAction action)
    {
        var state = ScriptableObject.CreateInstance<ActionStateMachine>();
        state.characterType = view is PlayerView ? CharacterType.PLAYER : CharacterType.ENEMY;
        state.characterAction = action;
        state.OnStateEnter(view.AnimationViewComponent.Animator, default(AnimatorStateInfo), 0);
    }

    /// A new game on map_1100, the opening event skipped (its skip ends the event and hands control back), the
    /// tutorials of the first ailment and the first item seen before (they would pause the game).
    void Field()
    {
        try { NewGame(); } finally { NoErrors(); }
        if (GM.GameEvent.Controller.IsRunning) GM.GameEvent.Controller.SkipEvent();
        GM.Service<ShopService>().TutorialComplete("TUT_BAD_STATUS");
        GM.Service<ShopService>().TutorialComplete("TUT_ITEM");
        EngineLoop.Frames(5);
        NoErrors();
    }

    /// Seeds the engine's random numbers so that the next Random.Range(min, max) gives a wanted roll.
    static void NextRoll(System.Func<int, bool> wanted, int min = 0, int max = 100)
    {
        for (int seed = 1; ; seed++)
        {
            Random.InitState(seed);
            if (wanted(Random.Range(min, max))) { Random.InitState(seed); return; }
        }
    }

    static EnemyView Enemy(string id, int index = 0) { return GM.Objects.GetListView<EnemyView>(id)[index]; }

    /// The player's animation event AtkEvent(atkId) opening an attack zone, then the zone's trigger touching a target.
    static AttackViewComponent Swing(string atkId)
    {
        Player.ViewComponent<AnimEventViewComponent>().AtkEvent(atkId);
        return Player.GetComponentsInChildren<AttackViewComponent>().Last();
    }

    static void Touch(Component trigger, Component other, string message = "OnTriggerEnter")
    {
        trigger.SendMessage(message, other.GetComponent<Collider>());
    }

    /// Katana swings (the Animator's state, then its attack event and zone) until the enemy dies.
    static void Kill(EnemyView enemy)
    {
        for (int i = 0; i < 30 && !enemy.IS_DEAD; i++)
        {
            EnterState(Player, CharacterAction.KATANA_1);
            Touch(Swing("ATK_0601"), enemy);
        }
        Assert.True(enemy.IS_DEAD);
    }

    static CollectibleItem[] Drops() { return Object.FindObjectsOfType<CollectibleItem>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

    /// The player walks onto each drop on the ground; it spirals in and is taken.
    static void Collect()
    {
        foreach (var drop in Drops())
        {
            Player.TransformViewComponent.Agent.Warp(drop.transform.position);
            EngineLoop.Frames(90);
        }
    }

    /// A pack dropped on the ground, as EnemyView/GimmickView drop them through the pool.
    static void DropPack(string id, Vector3 at)
    {
        var item = GM.ObjectPoolingManager.SpawnObject(Resources.Load("Item/item_CollectibleItem") as GameObject, at, Quaternion.identity).GetComponent<CollectibleItem>();
        item.itemID = id;
        item.amount = 1;
        item.StartPlay(false);
    }

    /// A physics callback in the frame a key goes down (its action's WasPressed holds then).
    static void Pressing(KeyCode key, System.Action callback)
    {
        Input.PressKey(key);
        Player.StartCoroutine(NextFrame(callback));
        EngineLoop.Frames(2);
    }

    static System.Collections.IEnumerator NextFrame(System.Action callback)
    {
        yield return null;
        callback();
    }

    [Fact]
    public void MoveRollAndStamina()
    {
        Field();
        // Held over a second, the player runs (6 m/s: 1 m in 10 frames, where a walk makes 0.42 at most); let go, it
        // comes to rest.
        // From rest it only gains speed: the walk runs on into the run (per 0.1 s, five physics steps).
        Input.SetKey(KeyCode.W, true);
        float step = 0f;
        for (int i = 0; i < 13; i++)
        {
            float start = Player.transform.position.z;
            EngineLoop.Frames(6);
            float moved = Player.transform.position.z - start;
            Assert.True(moved >= step - 0.001f);
            step = moved;
        }
        EngineLoop.Frames(2);
        float z = Player.transform.position.z;
        EngineLoop.Frames(10);
        Assert.True(Player.transform.position.z > z + 0.9f);
        Input.SetKey(KeyCode.W, false);
        EngineLoop.Frames(60);
        z = Player.transform.position.z;
        EngineLoop.Frames(30);
        Assert.Equal(z, Player.transform.position.z);

        // Space queues a roll (enough stamina): the Animator is told to dash; entering ROLL costs 10 stamina.
        float full = Stats.Stamina;
        Press(KeyCode.Space);
        Assert.True(Player.AnimationViewComponent.GetBool(AnimatorParameter.DASH1));
        EnterState(Player, CharacterAction.ROLL);
        Assert.Equal(full - 10, Stats.Stamina, 3);
        // Regeneration waits the level's delay (1 s), then refills.
        EngineLoop.Frames(30);
        Assert.Equal(full - 10, Stats.Stamina, 3);
        EngineLoop.Frames(90);
        Assert.True(Stats.Stamina > full - 10);
        NoErrors();
    }

    [Fact]
    public void PlayerAttackHitsAnEnemy()
    {
        Field();
        var slime = Enemy("EBT_0601");
        int hp = slime.Model.Hp;
        // The Animator enters the first katana swing (costs its stamina, remembers the weapon), whose animation
        // event opens the katana's attack box; the box touches the slime.
        float stamina = Stats.Stamina;
        EnterState(Player, CharacterAction.KATANA_1);
        Assert.Equal(stamina - GM.Player.GetStaminaCostPerWeapon(WeaponType.Katana, 0), Stats.Stamina, 3);
        var zone = Swing("ATK_0601");
        float damage = GM.Combat.GetCalculatedDamage(1, 1);
        Assert.True(damage > 0);
        NextRoll(r => r > 50);
        Touch(zone, slime);
        Assert.Equal(hp - (int)damage, slime.Model.Hp);
        // One hit per target and zone: the trigger staying or leaving does not hit again.
        Touch(zone, slime, "OnTriggerStay");
        Touch(zone, slime, "OnTriggerExit");
        Assert.Equal(hp - (int)damage, slime.Model.Hp);
        // Hit-stop: the katana's curve slows time, which then comes back; the S_SMALL table pushes the slime (its tree
        // stopped, so that it does not walk) back, away from the player, and it comes to rest.
        slime.BehaviorTree.enabled = false;
        float distance = Vector3.Distance(slime.transform.position, Player.transform.position);
        EngineLoop.Frames(2);
        Assert.True(GM.TimeManager.TIMESCALE < 1f);
        Assert.True(slime.IsBacking);
        EngineLoop.Frames(30);
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);
        Assert.False(slime.IsBacking);
        var rest = slime.transform.position;
        Assert.True(Vector3.Distance(rest, Player.transform.position) > distance + 0.05f);
        EngineLoop.Frames(10);
        Assert.Equal(rest, slime.transform.position);
        Assert.True(zone == null);
        NoErrors();
    }

    [Fact]
    public void PowerAttackByChanceStaggers()
    {
        Field();
        var wolf = Enemy("EBT_0602");
        wolf.Model.Hp = 1000;
        wolf.TransformViewComponent.Agent.Warp(Player.transform.position + Player.transform.forward * 2);
        // The swing's animation event tries for a power attack: the chance grows by the katana's rate (10) per try.
        EnterState(Player, CharacterAction.KATANA_1);
        var events = Player.gameObject;
        NextRoll(r => r == 20);
        events.SendMessage("TriggerPowerByChance", 1);
        Assert.False(Player.AnimationViewComponent.GetBool(AnimatorParameter.POWER_UP));
        NextRoll(r => r == 20);
        events.SendMessage("TriggerPowerByChance", 1);
        Assert.True(Player.AnimationViewComponent.GetBool(AnimatorParameter.POWER_UP));
        // The gain: no damage taken, its effect shown; the power strike staggers the wolf (force 5), then it ends.
        EnterState(Player, CharacterAction.KATANA_GAIN);
        Assert.False(Player.TakeDamage(50));
        events.SendMessage("StartPowerGain");
        Assert.True(Player.powerGainEff.activeSelf);
        EnterState(Player, CharacterAction.KATANA_POWER_1_DASH);
        var zone = Swing("ATK_0603");
        NextRoll(r => r == 99);
        Touch(zone, wolf);
        Assert.Equal(1000 - (int)(GM.Combat.GetCalculatedDamage(1, 4) * 1.2f), wolf.Model.Hp);
        Assert.True(wolf.AnimationViewComponent.GetBool(AnimatorParameter.HIT));
        events.SendMessage("EndPowerAttack");
        Assert.False(Player.powerGainEff.activeSelf);
        NoErrors();
    }

    /// The defence OnDamage takes off a hit: Def with the tattoo DEF buffs (general and the katana's) and the item buff.
    static float Defence()
    {
        float def = Stats.Def * (1 + (GM.Player.GetTattooBuff(TattooType.DEF) + GM.Player.GetTattooBuff(TattooType.KATANA_DEF)) / 100f);
        return def * (1 + GM.Player.GetItemBuff(TattooType.DEF) / 100f);
    }

    [Fact]
    public void EnemiesAndHazardsHurtThePlayer()
    {
        Field();
        // The wolf's bite (a strong attack, x1.2) through its animation event and attack zone: defence taken off,
        // poison added, the player knocked down and pushed back.
        var wolf = Enemy("EBT_0602");
        wolf.ViewComponent<AnimEventViewComponent>().AtkEvent("ATK_0604");
        var bite = wolf.GetComponentsInChildren<AttackViewComponent>().Last();
        float hp = Stats.Hp;
        Touch(bite, Player);
        Assert.Equal((int)(hp - (35 * 1.2f - Defence())), Stats.Hp);
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.POISON));
        Assert.True(Player.AnimationViewComponent.GetBool(AnimatorParameter.POWER_HIT));
        EngineLoop.Frames(2);
        Assert.True(Player.IsBacking);
        EngineLoop.Frames(10);

        // Thorns hurt on touch while the player walks on the ground.
        hp = Stats.Hp;
        var thorns = GM.Objects.GetView<GimmickView>("GMK_0603");
        Touch(thorns, Player);
        Assert.Equal((int)(hp - (15 - Defence())), Stats.Hp);

        // A damage area's particles: defence taken off, then a cooldown of delayPerHit.
        var area = new GameObject("fire").AddComponent<DamageArea>();
        area.areaDamage = 30;
        hp = Stats.Hp;
        area.SendMessage("OnParticleCollision", Player.gameObject);
        area.SendMessage("OnParticleCollision", Player.gameObject);
        Assert.Equal((int)(hp - (30 - Defence())), Stats.Hp);
        NoErrors();
    }

    [Fact]
    public void ExplosionsContinuousAttacksAndParticles()
    {
        Field();
        var wolf = Enemy("EBT_0602");
        // A bomb the wolf throws (as a boss prefab's projectile holds it): its thrower does not set it off, the
        // player does; the blast hurts the player within its radius.
        var bomb = Bomb(wolf);
        bomb.Throw(wolf);
        Touch(bomb, wolf);
        Assert.True(bomb.active);
        float hp = Stats.Hp;
        Touch(bomb, Player);
        Assert.False(bomb.active);
        Assert.Equal((int)(hp - (35 - Defence())), Stats.Hp);
        // A bomb struck by the player's sword bursts at once.
        hp = Stats.Hp;
        EnterState(Player, CharacterAction.KATANA_1);
        Touch(Swing("ATK_0601"), Bomb(wolf));
        Assert.Equal((int)(hp - (35 - Defence())), Stats.Hp);

        // A continuous attack hits on touch, then once a second while it stays.
        var claws = new GameObject("claws").AddComponent<ContinouslyAttackViewComponent>();
        claws.ObjectView = wolf;
        hp = Stats.Hp = Stats.HpMax;
        Touch(claws, Player);
        for (int i = 0; i < 45; i++) Touch(claws, Player, "OnTriggerStay");
        Assert.Equal((int)(hp - (35 - Defence())), Stats.Hp);
        hp = Stats.Hp;
        for (int i = 0; i < 10; i++) Touch(claws, Player, "OnTriggerStay");
        Assert.Equal((int)(hp - (35 - Defence())), Stats.Hp);

        // The wolf's poison particles hit the player once, poisoning.
        var spit = new GameObject("spit").AddComponent<ParticleCollision>();
        spit.objectView = wolf;
        spit.subBadStatusType = PlayerStatus.POISON;
        spit.subBadStatusTimeline = 5;
        spit.subBadStatusRate = 100;
        hp = Stats.Hp;
        spit.SendMessage("OnParticleCollision", Player.gameObject);
        spit.SendMessage("OnParticleCollision", Player.gameObject);
        Assert.Equal((int)(hp - (35 - Defence())), Stats.Hp);
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.POISON));
        NoErrors();
    }

    /// An enemy's explosive projectile at the player's feet: a trigger that bursts when hit, with its blast effect.
    static ExplosionProjectViewComponent Bomb(EnemyView owner)
    {
        var go = new GameObject("bomb");
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<DestroyableWhenHit>();
        var bomb = go.AddComponent<ExplosionProjectViewComponent>();
        bomb.ObjectView = owner;
        bomb.eff_Explosion = new GameObject("blast");
        bomb.detachOnExplodeList = new GameObject[0];
        go.transform.position = Player.transform.position;
        return bomb;
    }

    [Fact]
    public void StatusEffectsTickExpireAndAreBlocked()
    {
        Field();
        // A poison swamp on the navmesh: standing in it gives AREA_POISON, which hurts each second and stays.
        UnityEngine.AI.NavMesh.MarkArea(new Bounds(new Vector3(30, 0, 30), new Vector3(6, 10, 6)), GlobalDefine.POISON_AREA);
        Player.TransformViewComponent.Agent.Warp(new Vector3(30, 0, 30));
        EngineLoop.Frames(10);
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.AREA_POISON));
        float hp = Stats.Hp;
        EngineLoop.Frames(125);
        Assert.Equal(hp - 2 * 2, Stats.Hp);
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.AREA_POISON));
        // Leaving it swaps AREA_POISON for the lingering BAD_POISON, which expires after its life time.
        Player.TransformViewComponent.Agent.Warp(new Vector3(10, 0, 20));
        EngineLoop.Frames(10);
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.AREA_POISON));
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.POISON));
        EngineLoop.Frames(6 * 60);
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.POISON));

        // Sleep stops the player's input until it ends; an item's immunity then blocks it.
        GM.Player.AddBadStatus("BAD_0602");
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP));
        Assert.True(Stats.PlayerFreeze);
        Press(KeyCode.Space);
        Assert.False(Player.AnimationViewComponent.GetBool(AnimatorParameter.DASH1));
        GM.Player.UseItem(GlobalDefine.ITEM_SLEEP);
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP));
        GM.Player.AddBadStatus("BAD_0602");
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP));

        // The wolf's claw paralyses through its attack zone, the sleep immunity notwithstanding; the antiparalytic
        // wards it off.
        var wolf = Enemy("EBT_0602");
        for (int i = 0; i < 2; i++)
        {
            EngineLoop.Frames(300);
            wolf.ViewComponent<AnimEventViewComponent>().AtkEvent("ATK_0605");
            Touch(wolf.GetComponentsInChildren<AttackViewComponent>().Last(), Player);
            Assert.Equal(i == 0, GM.Player.IsGettingBadStatus(PlayerStatus.PARALYSIS));
            GM.Player.UseItem(GlobalDefine.ITEM_PARALYSIS);
        }
        NoErrors();
    }

    [Fact]
    public void TattooResistAndSavedBuffsAndImmunities()
    {
        SteamManager.SetInitializedForTests(true);
        Field();
        // A worn ink resisting burns by 50: a roll of 50 or under throws the burn off, above it burns.
        var tattoo = GM.Service<TattooService>();
        tattoo.BuyInk("INK_0603");
        tattoo.ChangeInkStatus("INK_0603", true);
        NextRoll(r => r == 50, 1, 100);
        GM.Player.AddBadStatus("BAD_0604");
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.BURN));
        NextRoll(r => r == 51, 1, 100);
        GM.Player.AddBadStatus("BAD_0604");
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.BURN));
        GM.Player.RemoveAllBadStatus(false);

        // Saved 10 s into an ATK buff (30 s) and a sleep immunity (60 s), then loaded: both come back with the time
        // they had left.
        GM.Player.UseItem("ITEM_0604");
        GM.Player.UseItem(GlobalDefine.ITEM_SLEEP);
        EngineLoop.Frames(10 * 60);
        GM.Player.SaveStatus();
        GM.Storage.SaveGame(1);
        GM.Player.RemoveAllStatus();
        GM.Storage.LoadGame(1);
        for (int i = 0; i < 300 && SystemSingleton<GM>.Instance.Loading; i++) EngineLoop.Frame();
        Assert.Equal(50, GM.Player.GetItemBuff(TattooType.ATK));
        EngineLoop.Frames(21 * 60);
        Assert.Equal(0, GM.Player.GetItemBuff(TattooType.ATK));
        GM.Player.AddBadStatus("BAD_0602");
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP));
        NoErrors();
    }

    [Fact]
    public void EnemyDeathDropsCountsAndRespawns()
    {
        Field();
        var group = GM.Objects.GetView<EnemyGroupView>("EGR_0601");
        string cleared = null;
        UIEventDispatcher.AddEventListener<string>(GameEventName.ON_GROUP_CLEAR, id => cleared = id);
        var exp = GM.Service<WeaponService>().GetUserWeapon("WEA_0001").EXP_Current;

        // The wolf: unlocks its exit, counts the kill, gives the katana its EXP and drops 30 gold in packs of 10,
        // 40 EXP in packs of 20 and its treasure box's gem.
        var wolf = Enemy("EBT_0602");
        Kill(wolf);
        Assert.True(GM.Objects.GetView<MapJumpView>("MJP_0602").Model.UserData.isActive);
        Assert.Equal(1, GM.Service<FieldService>().GetUserEnemy("EBT_0602").KillCount);
        Assert.Equal(exp + 10, GM.Service<WeaponService>().GetUserWeapon("WEA_0001").EXP_Current);
        var drops = Drops().Select(d => d.itemID).OrderBy(i => i).ToArray();
        Assert.Equal(new[] { "ITEM_0601", "ITEM_0601", "ITEM_0601", "ITEM_0602", "ITEM_0602", "ITEM_0606" }, drops);
        Assert.Equal(2, group.EnemyCount);
        EngineLoop.Frames(90);
        Assert.True(wolf == null);

        // The last of the group clears it: the event fires and the group comes back after its respawn time (30 s).
        Kill(Enemy("EBT_0601", 0));
        Kill(Enemy("EBT_0601", 1));
        Assert.Equal("EGR_0601", cleared);
        Assert.Equal(0, group.EnemyCount);
        Player.TransformViewComponent.Agent.Warp(new Vector3(10, 0, 0));
        EngineLoop.Frames(31 * 60);
        Assert.Equal(3, group.EnemyCount);
        Assert.True(GM.Objects.GetView<EnemyGroupView>("EGR_0601").Model.UserData.isActive);

        // A one-time group (the story brings it) stays cleared: saved inactive.
        GM.GameEvent.Controller.SpawnEnemy("EGR_0602");
        Kill(Enemy("EBT_0603"));
        Assert.False(JsonUtility.FromJson<UserEnemyGroupData>(GM.Service<FieldService>().GetUserObject("SP_0610").Data).isActive);
        NoErrors();
    }

    [Fact]
    public void PickUpGoldExpItemsMaterialsAndDragonItems()
    {
        Field();
        var items = GM.Service<ItemService>();
        items.ReceiveItem("ITEM_0606", 2);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        int gold = info.Gold, exp = info.Exp;
        // The wolf's drops: gold and EXP packs go to the user info, the gem overflows the bag (max 2) into storage.
        Kill(Enemy("EBT_0602"));
        EngineLoop.Frames(60);
        Collect();
        Assert.Empty(Drops());
        info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal(gold + 30, info.Gold);
        Assert.Equal(exp + 40, info.Exp);
        Assert.Equal(2, items.GetUserItem("ITEM_0606").Amount);
        Assert.Equal(1, items.GetUserStorageItem("ITEM_0606").Amount);

        // A material goes to the materials, an ink to the tattoo inks.
        int mats = GM.Service<MaterialService>().GetUserMaterial("MAT_0001")?.Amount ?? 0;
        DropPack("MAT_0001", Player.transform.position + Vector3.forward);
        DropPack("INK_0601", Player.transform.position + Vector3.back);
        EngineLoop.Frames(60);
        Collect();
        Assert.Equal(mats + 1, GM.Service<MaterialService>().GetUserMaterial("MAT_0001").Amount);
        Assert.NotNull(GM.Service<TattooService>().GetUserInk("INK_0601"));

        // The last of the five dragon items shows their cut scene.
        foreach (var id in GlobalDefine.DRAGON_ITEMS.Take(4)) items.ReceiveItem(id, 1);
        DropPack(GlobalDefine.DRAGON_ITEMS[4], Player.transform.position + Vector3.forward);
        EngineLoop.Frames(60);
        Collect();
        Assert.True(items.IsOwnedAllDragonItem());
        Assert.True(UIMan.Instance.IsShowingDialog<UIDragonCutscene>());
        NoErrors();
    }

    [Fact]
    public void LevelUpOverSeveralLevels()
    {
        Field();
        GM.Player.OnDamage(40, true);
        GM.Player.CostStamina(20);
        // 360 EXP from level 1 passes level 2 (100) and level 3 (100 + 250): two level-ups at once.
        GM.Service<UserInfoService>().ReceiveGoldExp(0, 360);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal("LV_003", info.Level);
        Assert.Equal(360, info.Exp);
        Assert.Equal("LV_003", Stats.Level);
        Assert.Equal(14, Stats.Atk);
        Assert.Equal(7, Stats.Def);
        Assert.Equal(140, Stats.HpMaxDefault);
        Assert.Equal(Stats.HpMax, Stats.Hp);
        Assert.Equal(Stats.StaminaMax, Stats.Stamina);
        Assert.True(Stats.HpMax >= 140 && Stats.StaminaMax >= 60);
        // The chain ends at level 5.
        GM.Service<UserInfoService>().ReceiveGoldExp(0, 5000);
        Assert.Equal("LV_005", GM.Service<UserInfoService>().GetUserInfo().Level);
        NoErrors();
    }

    [Fact]
    public void GimmicksBreakLootAndRespawn()
    {
        Field();
        // The pot: one durability point per swing of an effective weapon, none from the dagger; the third breaks it,
        // dropping two potions and 20 gold in two packs; it comes back 30 s later once out of view.
        var pot = GM.Objects.GetView<GimmickView>("GMK_0601");
        for (int i = 0; i < 3; i++)
        {
            EnterState(Player, CharacterAction.KATANA_1);
            var zone = Swing("ATK_0601");
            Touch(zone, pot);
            Touch(zone, pot, "OnTriggerStay");
            Assert.Equal(3 - (i + 1), pot.Model.Durability);
        }
        Assert.True(pot.Model.IsLooted);
        Assert.Equal(new[] { "ITEM_0601", "ITEM_0601", "ITEM_0603", "ITEM_0603" }, Drops().Select(d => d.itemID).OrderBy(i => i).ToArray());
        Assert.True(JsonUtility.FromJson<UserGimmickData>(GM.Service<FieldService>().GetUserObject("SP_0602").Data).isLooted);
        Player.TransformViewComponent.Agent.Warp(new Vector3(40, 0, 40));
        EngineLoop.Frames(31 * 60);
        Assert.False(pot.Model.IsLooted);
        Assert.Equal(3, pot.Model.Durability);

        // The chest opens with Interaction while the player stands at it.
        var chest = GM.Objects.GetView<GimmickView>("GMK_0602");
        Player.TransformViewComponent.Agent.Warp(chest.transform.position);
        int dropped = Drops().Length;
        Pressing(KeyCode.E, () => Touch(chest, Player, "OnTriggerStay"));
        Assert.True(chest.Model.IsLooted);
        Assert.Equal(dropped + 4, Drops().Length);
        NoErrors();
    }

    [Fact]
    public void MapExitLoadsTheSecondMap()
    {
        Field();
        // A locked exit does nothing.
        var locked = GM.Objects.GetView<MapJumpView>("MJP_0602");
        Player.TransformViewComponent.Agent.Warp(locked.transform.position);
        Touch(locked, Player);
        Pressing(KeyCode.E, () => Touch(locked, Player, "OnTriggerStay"));
        Assert.False(locked.ui.activeSelf);
        Assert.False(GM.Controller.Locked);

        // The open exit shows its prompt, and Interaction jumps to map_1200's start point.
        var exit = GM.Objects.GetView<MapJumpView>("MJP_0601");
        Player.TransformViewComponent.Agent.Warp(exit.transform.position);
        Touch(exit, Player);
        Assert.True(exit.ui.activeSelf);
        Pressing(KeyCode.E, () => Touch(exit, Player, "OnTriggerStay"));
        Assert.True(GM.Controller.Locked);
        for (int i = 0; i < 600 && (GM.Controller.Locked || SystemSingleton<GM>.Instance.Loading); i++) EngineLoop.Frame();
        NoErrors();
        var info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal("map_1200", info.LastMapId);
        Assert.Equal(new Vector3(30, 0, 40), Player.transform.position);
        Assert.False(GM.TimeManager.Paused);
        Assert.True(GM.Service<HistoryService>().WasVisited("REGIONNAME_1200_Lake"));
        Assert.Empty(GM.Objects.GetListView<EnemyView>("EBT_0601"));
        NoErrors();
    }

    [Fact]
    public void SafeZoneRegionAndSoundPoints()
    {
        Field();
        var safe = GM.Objects.GetView<SafeZoneView>("SFZ_0601");
        Touch(safe, Player);
        Assert.True(GM.Player.IsInSafeZone);
        Touch(safe, Player, "OnTriggerExit");
        Assert.False(GM.Player.IsInSafeZone);

        // Entering a region records the visit and the last region, and shows its name.
        var region = GM.Objects.GetView<RegionPointView>("REG_0601");
        Touch(region, Player);
        Assert.True(GM.Service<HistoryService>().WasVisited("REG_0601"));
        Assert.Equal("REGIONNAME_1100_Forest", GM.Service<UserInfoService>().GetUserInfo().LastRegion);
        Assert.Equal("Whispering Forest", UIMan.Instance.GetHandler<UIBattle>().RegionName);

        // A music point changes the music, unless an event locked it.
        var music = GM.Objects.GetView<SoundPointView>("SOP_0601");
        string before = GM.Sound.CurrentMusicId;
        GM.GameEvent.LockBGM = true;
        Touch(music, Player);
        EngineLoop.Frame();
        Assert.Equal(before, GM.Sound.CurrentMusicId);
        GM.GameEvent.LockBGM = false;
        Touch(music, Player, "OnTriggerStay");
        EngineLoop.Frame();
        Assert.Equal("BGM_FIELD_FOREST", GM.Sound.CurrentMusicId);
        Touch(GM.Objects.GetView<SoundPointView>("SOP_0602"), Player);
        NoErrors();
    }

    /// Frames until the time manager's current effect has ended.
    static int FramesOfEffect()
    {
        int n = 0;
        while (!GM.TimeManager.IsTimeScaleFinish() && n < 1000) { EngineLoop.Frame(); n++; }
        return n;
    }

    [Fact]
    public void PauseHitStopAndSlowMotion()
    {
        Field();
        var enemy = Enemy("EBT_0601").GetComponent<Animator>();
        var player = Player.AnimationViewComponent.Animator;
        // Pause holds every registered animator and the game's time scale at 0; Resume gives the speed back.
        GM.TimeManager.Pause();
        EngineLoop.Frame();
        Assert.Equal(0f, GM.TimeManager.TIMESCALE);
        Assert.Equal(0f, enemy.speed);
        Assert.Equal(0f, player.speed);
        GM.TimeManager.Resume();
        EngineLoop.Frame();
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);
        Assert.Equal(1f, enemy.speed);

        // Hit-stop follows the curve of the weapon last used: the great sword's lasts longer than the katana's;
        // with no weapon used yet there is none.
        GM.TimeManager.Play(TimeScaleType.HIT);
        Assert.True(GM.TimeManager.IsTimeScaleFinish());
        EnterState(Player, CharacterAction.KATANA_1);
        GM.TimeManager.Play(TimeScaleType.HIT);
        EngineLoop.Frame();
        Assert.True(GM.TimeManager.TIMESCALE < 0.5f && enemy.speed < 0.5f && player.speed < 0.5f);
        int katana = FramesOfEffect();
        EnterState(Player, CharacterAction.GREAT_SWORD_1);
        GM.TimeManager.Play(TimeScaleType.HIT);
        Assert.True(FramesOfEffect() > katana);
        Assert.Equal(1f, GM.TimeManager.TIMESCALE);

        // The power gain (animation event) slows the others only, and a hit cannot replace it.
        Player.StartPowerGain();
        EngineLoop.Frame();
        GM.TimeManager.Play(TimeScaleType.HIT);
        EngineLoop.Frame();
        Assert.True(enemy.speed < 0.5f);
        Assert.Equal(1f, player.speed);
        Assert.True(FramesOfEffect() > 0);
        Assert.Equal(1f, enemy.speed);

        // A boss's death slows all for its 2 s curve.
        GM.TimeManager.Play(TimeScaleType.BOSS_DIED);
        Assert.True(FramesOfEffect() >= 120);
        NoErrors();
    }

    /// One swing of the attack `atk` in the Animator state `state`, its crit roll fixed; returns the HP it took off.
    static int Strike(EnemyView enemy, CharacterAction state, string atk, int roll = 99)
    {
        EnterState(Player, state);
        var zone = Swing(atk);
        int hp = enemy.Model.Hp;
        NextRoll(r => r == roll);
        Touch(zone, enemy);
        return hp - enemy.Model.Hp;
    }

    [Fact]
    public void DamageWeaknessCritBuffsAndKnockback()
    {
        Field();
        var slime = Enemy("EBT_0601");
        var wolf = Enemy("EBT_0602");
        slime.Model.Hp = wolf.Model.Hp = 1000;
        float katana = GM.Combat.GetCalculatedDamage(1, 1);
        // Neutral, critical (x1.5 when the roll is within the katana level's rate), weak (great sword x1.2),
        // strong (dagger x0.8); a third combo hit's amplifier is larger.
        Assert.Equal((int)katana, Strike(slime, CharacterAction.KATANA_1, "ATK_0601"));
        Assert.Equal((int)(katana * 1.5f), Strike(slime, CharacterAction.KATANA_1, "ATK_0601", 0));
        Assert.Equal((int)(GM.Combat.GetCalculatedDamage(2, 3) * 1.2f), Strike(slime, CharacterAction.GREAT_SWORD_3, "ATK_0602"));
        Assert.Equal((int)(GM.Combat.GetCalculatedDamage(3, 1) * 0.8f), Strike(slime, CharacterAction.DAGGER_1, "ATK_0606"));
        Assert.True(GM.Combat.GetCalculatedDamage(1, 3) > katana);
        // An attack of no weapon (no level, so no crit rate) still hits.
        Assert.Equal((int)GM.Combat.GetCalculatedDamage(0, 1), Strike(wolf, CharacterAction.GROUND, "ATK_0605"));
        // An ATK item (+50 %) raises the damage while it lasts.
        GM.Player.UseItem("ITEM_0604");
        Assert.Equal(katana * 1.5f, GM.Combat.GetCalculatedDamage(1, 1), 3);

        // Knockback: the small slime's table gives the katana's first combo force 1 (over its endurance 0), the
        // medium wolf's gives 0.
        EngineLoop.Frames(30);
        Strike(slime, CharacterAction.KATANA_1, "ATK_0601");
        Strike(wolf, CharacterAction.KATANA_1, "ATK_0601");
        EngineLoop.Frames(2);
        Assert.True(slime.IsBacking);
        Assert.False(wolf.IsBacking);

        // An ENDTIME zone gathers what it touches and hits it once when its time is over.
        EngineLoop.Frames(30);
        EnterState(Player, CharacterAction.KATANA_1);
        var zone = Swing("ATK_0601");
        zone.slashType = SlashType.ENDTIME;
        int hp = wolf.Model.Hp;
        Touch(zone, wolf);
        Touch(zone, wolf, "OnTriggerStay");
        Assert.Equal(hp, wolf.Model.Hp);
        NextRoll(r => r == 99);
        EngineLoop.Frames(30);
        Assert.Equal(hp - (int)(GM.Combat.GetCalculatedDamage(1, 1) * 1.2f), wolf.Model.Hp);
        NoErrors();
    }

    [Fact]
    public void DefenceMinimumShieldAndRollImmunity()
    {
        Field();
        var thorns = GM.Objects.GetView<GimmickView>("GMK_0603");
        var area = new GameObject("embers").AddComponent<DamageArea>();
        area.areaDamage = 4;
        area.delayPerHit = 0;
        // A hit weaker than the defence still takes 1 HP.
        float hp = Stats.Hp;
        area.SendMessage("OnParticleCollision", Player.gameObject);
        Assert.Equal(hp - 1, Stats.Hp);
        // The DEF item (+100 %) doubles the defence.
        GM.Player.UseItem("ITEM_0605");
        hp = Stats.Hp;
        Touch(thorns, Player);
        Assert.Equal((int)(hp - (15 - Defence())), Stats.Hp);
        Assert.Equal(Stats.Def * 2, Defence(), 3);

        // Rolling: no damage.
        EnterState(Player, CharacterAction.ROLL);
        hp = Stats.Hp;
        Touch(thorns, Player);
        Player.TakeDamage(50);
        Assert.Equal(hp, Stats.Hp);
        EnterState(Player, CharacterAction.GROUND);

        // The shield sword's shield (held for a second) blocks areas and takes 70 % off hits, after the defence with
        // the shield's own.
        GM.Player.LeftWeapon = WeaponType.ShieldSword;
        Input.SetKey(KeyCode.L, true);
        EngineLoop.Frames(70);
        Assert.True(Player.shield.activeSelf);
        hp = Stats.Hp;
        area.SendMessage("OnParticleCollision", Player.gameObject);
        Assert.Equal(hp, Stats.Hp);
        float def = (Stats.Def * (1 + (GM.Player.GetTattooBuff(TattooType.DEF) + GM.Player.GetTattooBuff(TattooType.SHIELDSWORD_DEF)) / 100f)
            + GM.Player.GetWeaponBaseDefense()) * (1 + GM.Player.GetItemBuff(TattooType.DEF) / 100f);
        Player.TakeDamage(100);
        Assert.Equal((int)(hp - (100 - def) * 0.3f), Stats.Hp);
        Input.SetKey(KeyCode.L, false);
        NoErrors();
    }

    bool Rolls()
    {
        Player.AnimationViewComponent.SetBool(AnimatorParameter.DASH1, false);
        Press(KeyCode.Space);
        EngineLoop.Frame();
        return Player.AnimationViewComponent.GetBool(AnimatorParameter.DASH1);
    }

    [Fact]
    public void RollNeedsStaminaAndFreedom()
    {
        Field();
        Stats.Stamina = 9.9f;
        Assert.False(Rolls());
        Stats.Stamina = Stats.StaminaMax;
        GM.TimeManager.Pause();
        Assert.False(Rolls());
        GM.TimeManager.Resume();
        GM.Player.currentTeleSate = PlayerManager.TeleState.Traveling;
        Assert.False(Rolls());
        GM.Player.currentTeleSate = PlayerManager.TeleState.Available;
        GM.Player.AddBadStatus("BAD_0601");
        Assert.False(Rolls());
        EngineLoop.Frames(150);
        Assert.False(GM.Player.IsGettingBadStatus(PlayerStatus.STUN));
        Assert.True(Rolls());
        NoErrors();
    }

    [Fact]
    public void AilmentPrecedenceDamageOverTimeAndSavedAilments()
    {
        Field();
        var player = GM.Player;
        player.AddBadStatus("BAD_0603");
        player.AddBadStatus("BAD_0602");
        Assert.False(player.IsGettingBadStatus(PlayerStatus.SLEEP));
        // A stun clears paralysis and sleep and keeps them out while it lasts.
        player.AddBadStatus("BAD_0601");
        Assert.True(player.IsGettingBadStatus(PlayerStatus.STUN));
        Assert.False(player.IsGettingBadStatus(PlayerStatus.PARALYSIS));
        player.AddBadStatus("BAD_0603");
        Assert.False(player.IsGettingBadStatus(PlayerStatus.PARALYSIS));
        player.RemoveAllBadStatus(false);

        // Poison never kills: it stops at 1 HP. Adding it again does not renew it.
        Stats.Hp = 6;
        player.AddBadStatus("BAD_POISON");
        EngineLoop.Frames(130);
        Assert.Equal(1f, Stats.Hp);
        player.AddBadStatus("BAD_POISON");
        EngineLoop.Frames(250);
        Assert.False(player.IsGettingBadStatus(PlayerStatus.POISON));

        // A saved ailment (kept under its name, as SaveStatus writes it) comes back when the game loads the player.
        player.AddBadStatus("BAD_0604");
        player.SaveStatus();
        Assert.NotNull(GM.Service<UserInfoService>().GetAllStatus().FirstOrDefault(st => st.Id == "BURN"));
        player.RemoveAllBadStatus(false);
        GM.Service<UserInfoService>().SaveStatus("BURN", 3f, 5f, 3f);
        SystemSingleton<GM>.Instance.Run();
        for (int i = 0; i < 300 && SystemSingleton<GM>.Instance.Loading; i++) EngineLoop.Frame();
        Assert.True(GM.Player.IsGettingBadStatus(PlayerStatus.BURN));
        NoErrors();
    }

    [Fact]
    public void GoldExpBonusDropTablesAndWeaponExp()
    {
        Field();
        var info = GM.Service<UserInfoService>();
        int gold = info.GetUserInfo().Gold, exp = info.GetUserInfo().Exp;
        // Inks worn: +10 % gold, +50 % EXP; a bonus is at least 1.
        var tattoo = GM.Service<TattooService>();
        tattoo.BuyInk("INK_0601");
        tattoo.BuyInk("INK_0602");
        tattoo.ChangeInkStatus("INK_0601", true);
        tattoo.ChangeInkStatus("INK_0602", true);
        info.ReceiveGoldExp(30, 1);
        Assert.Equal(gold + 33, info.GetUserInfo().Gold);
        Assert.Equal(exp + 2, info.GetUserInfo().Exp);

        // Drop tables: a 100 % row always drops, a 0 % row never; the wolf's box always gives its gem.
        var items = GM.Service<ItemService>();
        Assert.Equal("ITEM_0601", items.DropItemFrom("EDP_0601").ItemId);
        Assert.Null(items.DropItemFrom("EDP_0607"));
        var wolf = items.Drop("EBT_0602");
        Assert.Equal(30, wolf.Gold);
        Assert.Equal(40, wolf.EXP);
        Assert.Equal("ITEM_0606", wolf.Groups.Single().ItemId);

        // Weapon EXP per kill stops at the next level's requirement; none at the last level or before any weapon.
        var weapons = GM.Service<WeaponService>();
        var katana = weapons.GetUserWeapon("WEA_0001");
        int need = weapons.GetWeaponLevelByWeaponID("WEA_0001", katana.Level + 1).EXP_Require;
        katana.EXP_Current = need - 5;
        weapons.SaveUserWeapon(katana);
        weapons.UpWeaponExp("WEA_0001");
        Assert.Equal(need, weapons.GetUserWeapon("WEA_0001").EXP_Current);
        katana.Level = 4;
        katana.EXP_Current = 0;
        weapons.SaveUserWeapon(katana);
        weapons.UpWeaponExp("WEA_0001");
        Assert.Equal(0, weapons.GetUserWeapon("WEA_0001").EXP_Current);
        Assert.Equal(WeaponType.None, GM.Player.LastWeaponAction);
        GM.Player.UpWeaponExp();
        NoErrors();
    }

    /// The talk box the game opened, closed as its Confirm does.
    static void CloseTalk()
    {
        for (int i = 0; i < 120 && UIManExt.IsWaitingForCloseDialogue; i++) { Input.PressKey(KeyCode.Return); EngineLoop.Frames(2); }
        Assert.False(UIManExt.IsWaitingForCloseDialogue);
    }

    [Fact]
    public void GimmickDurabilityClimbingAndTheDragonTempleExit()
    {
        Field();
        // Daggers never wear a gimmick down; two zones of one swing count once.
        var pot = GM.Objects.GetView<GimmickView>("GMK_0601");
        EnterState(Player, CharacterAction.DAGGER_1);
        Touch(Swing("ATK_0606"), pot);
        Assert.Equal(3, pot.Model.Durability);
        EnterState(Player, CharacterAction.KATANA_1);
        Touch(Swing("ATK_0601"), pot);
        Touch(Swing("ATK_0601"), pot);
        Assert.Equal(2, pot.Model.Durability);

        // The wall north-east of the start needs the twin axes: refused with a message without them; once their
        // treasure chest has given them and they are held, climbed.
        Player.TransformViewComponent.Agent.Warp(new Vector3(14, 0, 27));
        EngineLoop.Frames(70);
        var wall = GM.Objects.GetView<GimmickView>("GMK_0604").GetComponent<GimmickMountPoint>();
        Pressing(KeyCode.E, () => Touch(wall, Player, "OnTriggerStay"));
        Assert.Equal(PlayerActionState.NORMAL, Player.ActionState);
        Assert.True(UIManExt.IsWaitingForCloseDialogue);
        CloseTalk();
        var chest = GM.Objects.GetView<GimmickView>("GMK_4503");
        Player.TransformViewComponent.Agent.Warp(chest.transform.position);
        EngineLoop.Frames(70);
        Pressing(KeyCode.E, () => Touch(chest, Player, "OnTriggerStay"));
        CloseTalk();
        Assert.NotNull(GM.Service<WeaponService>().GetUserWeapon("WEA_0004"));
        Player.TransformViewComponent.Agent.Warp(new Vector3(14, 0, 27));
        EngineLoop.Frames(70);
        GM.Player.RightWeapon = WeaponType.TwinAxe;
        Pressing(KeyCode.E, () => Touch(wall, Player, "OnTriggerStay"));
        Assert.Equal(PlayerActionState.CLIMB, Player.ActionState);
        Assert.True(GM.Controller.Locked);
        EngineLoop.Frames(4 * 60);
        Assert.Equal(PlayerActionState.NORMAL, Player.ActionState);
        Assert.False(GM.Controller.Locked);
        Assert.Equal(wall.detachTarget.position, Player.transform.position);

        // The dragon temple's exit stays shut without the five dragon items, then opens with them.
        var temple = GM.Objects.GetView<MapJumpView>("MJP_0107");
        Player.TransformViewComponent.Agent.Warp(temple.transform.position);
        EngineLoop.Frames(70);
        Pressing(KeyCode.E, () => Touch(temple, Player, "OnTriggerStay"));
        Assert.False(GM.Controller.Locked);
        CloseTalk();
        foreach (var id in GlobalDefine.DRAGON_ITEMS) GM.Service<ItemService>().ReceiveItem(id, 1);
        EngineLoop.Frames(70);
        Pressing(KeyCode.E, () => Touch(temple, Player, "OnTriggerStay"));
        Assert.True(GM.Controller.Locked);
        for (int i = 0; i < 600 && (GM.Controller.Locked || SystemSingleton<GM>.Instance.Loading); i++) EngineLoop.Frame();
        Assert.Equal("map_1200", GM.Service<UserInfoService>().GetUserInfo().LastMapId);
        NoErrors();
    }
}
