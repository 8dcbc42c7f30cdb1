// The field's part of the prefabs: the enemies and their group, the map objects (gimmick, climbing wall, exits,
// zones, sound and region points), the attack zones, and the hit-stop curves the TimeManager prefab holds.
using BehaviorDesigner.Runtime;
using UnityEngine;

public static partial class Prefabs
{
    static partial void FillField()
    {
        var player = Resources.Load<GameObject>("Character/Player/cp_PlayerView/cp_PlayerView");
        player.tag = Tags.PLAYER;
        if (player.GetComponent<Rigidbody>() == null) player.AddComponent<Rigidbody>();
        if (player.GetComponent<CapsuleCollider>() == null) player.AddComponent<CapsuleCollider>();
        // The shield sword's shield: a particle view, hidden until the shield covers the player.
        var shield = player.GetComponent<PlayerView>().shield;
        if (shield.GetComponent<ParticleSystemView>() == null) shield.AddComponent<ParticleSystemView>().effectSystems = new ParticleSystem[0];
        shield.SetActive(false);

        Enemy("ce_EnemyView");

        // The battle screen's pick-up popup.
        var battle = UIPrefab<UIBattle>("UI/Screens/");
        battle.itemPopupPrefab = Resources.Load<GameObject>("UI/Prefabs/ItemReceivePopup");

        View<EnemyGroupView>("Character/Enemy/ce_EnemyGroup/ce_EnemyGroup");
        var gimmick = View<GimmickView>("Gimmick/gm_GimmickView/gm_GimmickView");
        gimmick.tag = Tags.GIMMICK;
        Components(gimmick, typeof(AnimationViewComponent));
        gimmick.ui.SetActive(false);
        // The climbing wall: a gimmick holding the mount point, which takes the player from the wall's foot up to its
        // top, then down beyond it.
        var wall = View<GimmickView>("Gimmick/gm_ClimbWall/gm_ClimbWall");
        wall.tag = Tags.GIMMICK;
        Components(wall, typeof(AnimationViewComponent));
        if (wall.GetComponent<GimmickMountPoint>() == null)
        {
            var mount = wall.gameObject.AddComponent<GimmickMountPoint>();
            mount.ui = Part<Transform>(wall, "ui").gameObject;
            mount.ui.SetActive(false);
            mount.mountDirection = 1;
            mount.mountPoint = Part<Transform>(wall, "foot");
            mount.mountPoint.localPosition = new Vector3(0, 0, -1);
            mount.target = Part<Transform>(wall, "top");
            mount.target.localPosition = new Vector3(0, 3, 0);
            mount.detachTarget = Part<Transform>(wall, "beyond");
            mount.detachTarget.localPosition = new Vector3(0, 0, 1.5f);
        }
        var exit = View<MapJumpView>("Gimmick/gm_MapJump/gm_MapJump");
        if (exit.ui == null) exit.ui = Part<Transform>(exit, "ui").gameObject;
        exit.ui.SetActive(false);
        View<SafeZoneView>("Gimmick/gm_SafeZone/gm_SafeZone").gameObject.AddComponent<SphereCollider>().isTrigger = true;
        View<SoundPointView>("Gimmick/gm_SoundPoint/gm_SoundPoint");
        View<RegionPointView>("Gimmick/gm_RegionPoint/gm_RegionPoint");

        // Attack zones: a trigger box and a trigger sphere carrying the attack component.
        View<AttackViewComponent>("Attack/atk_box/atk_box").gameObject.AddComponent<BoxCollider>().isTrigger = true;
        View<AttackViewComponent>("Attack/atk_circle/atk_circle").gameObject.AddComponent<SphereCollider>().isTrigger = true;

        // Hit-stop per weapon (Katana..ShieldSword): time slows to 0.1 and comes back over the curve; boss death
        // and the power gain's slow motion last longer.
        var time = View<TimeManager>("Managers/TimeManager");
        for (int i = 0; i < time.m_hitDatas.Length; i++)
            time.m_hitDatas[i] = new TimeData(0.1f + 0.02f * i, AnimationCurve.Linear(0f, 0.1f, 1f, 1f)) { weapon = (WeaponType)(i + 1) };
        time.m_bossDiedTimeData = new TimeData(2f, AnimationCurve.Linear(0f, 0.2f, 1f, 1f));
        time.m_slowOthersTimeData = new TimeData(1f, AnimationCurve.Linear(0f, 0.3f, 1f, 1f));
    }

    /// An enemy prefab (Character/Enemy/<name>): its view, view components, tag, body, and the shared variables its
    /// behaviour tree asset declares that EnemyView.SetupBehaviour fills from MasterEnemy.
    static EnemyView Enemy(string name)
    {
        var enemy = View<EnemyView>("Character/Enemy/" + name + "/" + name);
        enemy.tag = Tags.ENEMY;
        if (enemy.GetComponent<Rigidbody>() == null) enemy.gameObject.AddComponent<Rigidbody>();
        Components(enemy, typeof(TransformViewComponent), typeof(AnimationViewComponent), typeof(RigidBodyViewComponent), typeof(AnimEventViewComponent));
        enemy.dieEffect = null;
        var tree = enemy.GetComponent<BehaviorTree>();
        AIShared<SharedFloat>(tree, EnemyParameter.SIGHT_RANGE, EnemyParameter.FOV, EnemyParameter.ATTACK_RANGE, EnemyParameter.ATTACK_RATE,
            EnemyParameter.SENSITIVE, EnemyParameter.WALK_SPEED, EnemyParameter.RUN_SPEED, EnemyParameter.REST_TIME, EnemyParameter.BACK_PERCENT,
            EnemyParameter.WAIT_PERCENT, EnemyParameter.CHASE_TIME, EnemyParameter.MAX_CHASE_TIME, EnemyParameter.GROUP_RADIUS,
            EnemyParameter.MeleeAttackRange, EnemyParameter.STARE_TIME);
        AIShared<SharedInt>(tree, EnemyParameter.REST_RATE, EnemyParameter.ATTACK_COUNT);
        AIShared<SharedBool>(tree, EnemyParameter.CAN_ALERT, EnemyParameter.IN_COMBAT, EnemyParameter.HAS_TARGET, "IsClone");
        AIShared<SharedTransform>(tree, EnemyParameter.EYE);
        AIShared<SharedVector3>(tree, EnemyParameter.GROUP_CENTER);
        return enemy;
    }

}
