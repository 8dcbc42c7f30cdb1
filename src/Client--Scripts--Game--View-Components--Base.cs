/*
 * Unity view layer for game objects: BaseObjectView binds a model to a scene object, places it,
 * attaches a script controller and finds its sibling view components, which ObjectView<T> then
 * wires back to the typed view. Projectiles move each frame or fixed step, mostly scaled by
 * GM.TimeManager.TIMESCALE, until a timer or trigger destroys them or sets off an explosion. Hits
 * from particles or explosions go through GM.Combat.Hit, with an optional bad-status record built
 * from serialized fields. Effect, camera, rigidbody and NavMesh components wrap Unity features,
 * and the NavMesh one reports move completion through a stored callback that runs once.
 */
using System.Linq;

public class ParticleCollision : UnityEngine.MonoBehaviour {
    public BaseObjectView objectView;
    public float overridedForce;
    public PlayerStatus subBadStatusType;
    public float subBadStatusTimeline;
    public float subBadStatusDamage;
    public int subBadStatusRate;
    /// <summary>
    /// Records every BaseObjectView already hit. It is never cleared, so each target takes at most
    /// one Hit for the lifetime of this component, however many particles strike it.
    /// </summary>
    private System.Collections.Generic.List<BaseObjectView> checkes = new System.Collections.Generic.List<BaseObjectView>();
    public ParticleCollision() {
    }
    /// <summary>
    /// Unity calls this for each object the emitter's particles collide with. Any Rigidbody is
    /// pushed whether or not objectView is set, but combat damage is applied only when objectView
    /// is assigned.
    /// </summary>
    private void OnParticleCollision(UnityEngine.GameObject other) {
        UnityEngine.Rigidbody rigidbody = other.GetComponent<UnityEngine.Rigidbody>();
        if ((bool)rigidbody) {
            // Direction from emitter to target, normalized so the push is always a force of 5 in
            // the default ForceMode, whatever the distance.
            UnityEngine.Vector3 vec3 = other.transform.position - base.transform.position;
            vec3 = vec3.normalized;
            rigidbody.AddForce(vec3 * 5F);
        }
        if (this.objectView != null) {
            BaseObjectView components = other.GetComponentInChildren<BaseObjectView>();
            // Skips the owner's own object and targets already in checkes. The target is added
            // before Hit, so a second collision in the same frame cannot hit it again.
            if (components != null && this.objectView.gameObject != components.gameObject && !this.checkes.Contains(components)) {
                this.checkes.Add(components);
                // With a status type set, a bad-status record is built from the serialized fields
                // with EffectTime fixed at 1; otherwise Hit gets a null status. Both paths pass
                // overridedForce.
                if (this.subBadStatusType != PlayerStatus.NONE) {
                    MasterBadStatusData badStatus = new MasterBadStatusData();
                    badStatus.Type = this.subBadStatusType;
                    badStatus.LifeTime = this.subBadStatusTimeline;
                    badStatus.EffectTime = 1F;
                    badStatus.Value = this.subBadStatusDamage;
                    badStatus.Propability = this.subBadStatusRate;
                    badStatus.Icon = GM.Combat.GetIconNameByStatus(badStatus.Type);
                    GM.Combat.Hit(this.objectView, components, WeaponType.None, AttackType.None, badStatus, null, this.overridedForce);
                }
                else {
                    GM.Combat.Hit(this.objectView, components, WeaponType.None, AttackType.None, null, null, this.overridedForce);
                }
            }
        }
    }
}
public class EffectViewComponent : UnityEngine.MonoBehaviour {
    public UnityEngine.Animator animator;
    [UnityEngine.HideInInspector]
    public UnityEngine.MeshRenderer meshRenderer;
    public UnityEngine.GameObject[] childs;
    private UnityEngine.GameObject currentEffect;
    [UnityEngine.HideInInspector]
    public EffName Key;
    public bool loadFromResource;
    public EffectViewComponent() {
    }
    /// <summary>
    /// Registers under Key only in play mode and only when Key is set, so GM.Effect can look this
    /// effect up by name.
    /// </summary>
    private void Awake() {
        if (UnityEngine.Application.isPlaying && Key != EffName.none) {
            GM.Effect.RegistryEffect(Key, this);
        }
    }
    private void Start() {
        // Children without a BaseEffectViewComponent are skipped here, but Play and Stop call into
        // the component directly and need it on every child.
        foreach (var v in childs) {
            var effectComp = v.GetComponent<BaseEffectViewComponent>();
            if (effectComp != null) {
                effectComp.Init();
            }
        }
    }
    /// <summary>
    /// Keeps animator playback in step with the game's time scale every frame, so slowed game time
    /// slows the effect too.
    /// </summary>
    private void Update() {
        if (animator != null) {
            animator.speed = GM.TimeManager.TIMESCALE;
        }
    }
    public void Reset() {
    }
    public void Play() {
        // In loadFromResource mode a prefab is found by Key's name through ResourceConvention and
        // instantiated; otherwise the animator and child objects already in the hierarchy are
        // driven.
        if (loadFromResource) {
            UnityEngine.GameObject prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(ResourceConvention.Instance.GetFilePath(Key.ToString(), ResourceConvention.ResourceType.None));
            currentEffect = UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(prefab, this.transform.position, this.transform.rotation);
            // Parented with worldPositionStays true, so the instance keeps the pose given to
            // Instantiate and follows this object afterwards. Each Play replaces currentEffect, so
            // Stop destroys only the latest instance.
            currentEffect.transform.SetParent(this.transform, true);
        }
        else {
            if (animator != null) {
                animator.SetTrigger("Play");
            }
            foreach (var child in childs) {
                child.SetActive(true);
                var comp = child.GetComponent<BaseEffectViewComponent>();
                comp.Play();
            }
        }
    }
    public void Stop() {
        if (loadFromResource) {
            UnityEngine.Object.Destroy(currentEffect);
        }
        else {
            if (animator != null) {
                animator.SetTrigger("Stop");
            }
            foreach (var child in childs) {
                child.SetActive(true);
                var comp = child.GetComponent<BaseEffectViewComponent>();
                comp.Stop();
            }
        }
    }
}
public class FrontCameraViewComponent : UnityEngine.MonoBehaviour {
    private UnityEngine.Camera camObj;
    public UnityEngine.Camera baseCamera;
    public FrontCameraViewComponent() {
    }
    /// <summary>
    /// Matches a perspective camera to baseCamera's orthographic view: the field of view is chosen
    /// so that, 50 units away, the visible half-height equals baseCamera.orthographicSize.
    /// baseCamera must be assigned.
    /// </summary>
    private void Start() {
        this.camObj = this.GetComponent<UnityEngine.Camera>();
        if (this.camObj != null) {
            this.camObj.fieldOfView = this.GetFieldOfView(this.baseCamera.orthographicSize, 50F);
            camObj.gameObject.AddComponent<CameraResolution>();
        }
    }
    private void Update() {
    }
    /// <summary>
    /// Returns 2·atan(orthoSize / |distance|) in degrees. Example: orthoSize 5 at distance 50 gives
    /// atan(0.1) ≈ 5.71°, so a field of view of about 11.42°.
    /// </summary>
    public float GetFieldOfView(float orthoSize, float distanceFromOrigin) {
        // retrieve the y location of the center of the frustrum
        float halfAngle = orthoSize;
        float halfLeg = UnityEngine.Mathf.Abs(distanceFromOrigin);
        // Calculate a field-of-view angle based on these two legs
        // of a right triangle
        float fov = UnityEngine.Mathf.Atan(halfAngle / halfLeg) * UnityEngine.Mathf.Rad2Deg * 2F;
        return fov;
    }
}
//바람의 검 캐릭터 투척 단검
public class DaggerViewComponent : BaseViewComponent {
    public float speed = 50F;
    /// <summary>
    /// TIMELINE is the flight time and COLLIDER_TIMELINE the time the collider stays on, both in
    /// scaled seconds. Throw copies them into the private countdowns.
    /// </summary>
    public float TIMELINE = 1;
    public float COLLIDER_TIMELINE = 1;
    public bool active;
    private float timeline = 1;
    private float colliderTimeline = 1;
    public bool delayDestroy;
    public bool destroyWhenHit; //대상에게 투사체 맞았을 때 즉시 소멸
    public float reachMaxSpeedTime; //맥스속도로 도달하는 시간
    /// <summary>
    /// Elapsed scaled time since Throw; for example, TIMELINE 1 with timeline 0.7 gives 0.3
    /// seconds.
    /// </summary>
    private float timerSinceLaunch { //발사된 시간(초)
        get {
            return TIMELINE - timeline;
        }
    }
    /// <summary>
    /// With reachMaxSpeedTime 0 the dagger flies at full speed at once. Otherwise speed is scaled
    /// by an easeInQuad curve of elapsed time until reachMaxSpeedTime passes, then full speed
    /// applies.
    /// </summary>
    private float realSpeed {
        get {
            if (reachMaxSpeedTime == 0 || timerSinceLaunch > reachMaxSpeedTime) return speed; //대기상태 없음, 대기완료상태
            else return speed * MyEase.easeTween(MyEaseType.easeInQuad, UnityEngine.Mathf.Clamp(timerSinceLaunch, 0f, reachMaxSpeedTime), 0, 1f, reachMaxSpeedTime); //대기상태
        }
    }
    private UnityEngine.Transform parent;
    // Use this for initialization
    private void Start() {
    }
    private void Update() {
    }
    private void FixedUpdate() {
        if (active) {
            // Both timers count down in scaled time, and the movement step below is scaled by
            // TIMESCALE as well, so the distance per step follows TIMESCALE.
            timeline -= UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
            colliderTimeline -= UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
            if (timeline > 0) {
                // Translate moves along the dagger's own forward axis, so the throw direction
                // comes from its rotation at launch.
                UnityEngine.Vector3 moveVec3 = UnityEngine.Vector3.forward * this.realSpeed * UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                transform.Translate(moveVec3);
            }
            else {
                // Clearing active first stops further movement and makes OnTriggerEnter ignore
                // later hits.
                active = false;
                if (delayDestroy) {
                    StartCoroutine(DelayDestroy());
                }
                else {
                    UnityEngine.GameObject.Destroy(this.gameObject);
                }
            }
            // Runs independently of the flight timer: with COLLIDER_TIMELINE 0.5 and TIMELINE 1,
            // the dagger can hit only during its first half second, then flies on without a
            // collider.
            if (colliderTimeline <= 0) {
                this.GetComponent<UnityEngine.Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// The delay is in real seconds, not scaled time, and leaves the object alive briefly after a
    /// hit or timeout.
    /// </summary>
    private System.Collections.IEnumerator DelayDestroy() {
        yield return new UnityEngine.WaitForSeconds(0.1F);
        UnityEngine.GameObject.Destroy(this.gameObject);
    }
    /// <summary>
    /// Rearms the projectile: resets both countdowns and passes the weapon and attack type to the
    /// AttackViewComponent, which must be on the same object.
    /// </summary>
    public void Throw(UnityEngine.Transform _parent, WeaponType wp = WeaponType.None, AttackType atk = AttackType.None) {
        this.parent = _parent;
        gameObject.SetActive(true);
        active = true;
        timeline = TIMELINE;
        this.colliderTimeline = COLLIDER_TIMELINE;
        this.GetComponent<AttackViewComponent>().SetAtkParam(wp, atk);
    }
    private void OnTriggerEnter(UnityEngine.Collider other) {
        // Ignores hits while inactive, when destroyWhenHit is off, on Gimmick-tagged objects, and
        // on objects whose root transform is the stored parent, so passing the thrower's root
        // keeps the thrower from consuming its own dagger.
        if (active && destroyWhenHit && (other.transform.tag != "Gimmick") && this.parent != other.transform.root) {
            if (delayDestroy) {
                StartCoroutine(DelayDestroy());
            }
            else {
                UnityEngine.GameObject.Destroy(gameObject);
            }
        }
    }
}
/// <summary>
/// 사용 안함
/// </summary>
public class ExplosionProjectViewComponent : BaseViewComponent {
    public float speed = 50F;
    public float TIMELINE = 1F;
    public bool active;
    /// <summary>
    /// Starts at 0.1, but Throw sets it to TIMELINE and ExplodeImmediately skips the countdown
    /// entirely.
    /// </summary>
    private float timeline = 0.1F;
    public float _timeline { get { return timeline; } }
    public UnityEngine.GameObject eff_Explosion; // 폭발 이펙트 오브젝트
    public bool inheritRotation;                //폭발이 발생할 때 자신의 회전값 받아올 지 여부
    public bool bExploseOnGroundHit;            //땅바닥에 닿으면 즉시 폭발
    public float destroyDelay;                  //폭발후 오브젝트 소멸 딜레이
    public bool bExplosionSpawnOnGround;         //폭발오브젝트가 땅바닥에서 스폰되는지 여부 (true하면 signal 판정이 뚫림)
    public float explosionRadius = 3f;
    public float explosionForce;
    public PlayerStatus badStatus;
    public float lifeTime;
    public float damage;
    public float damageMultiplier = 1f;
    public int Propability;
    public bool bDestroyOnExplode = true;



    //이벤트 Notification 용도, 폭발 시 애니메이션 등 Action 실행. 
    //ExplosionProjectViewComponent 에서 수행할 수 없는 작업을 수행해야할 때,( Ex ) SoundController와 연동해야할 때) 사용
    // 해당 컴포넌트의 오브젝트는 script attach 불필요함.
    public delegate void OnExplodeDelegate();
    /// <summary>
    /// Invoked at the start of Explosion, before detachment, destruction scheduling and damage.
    /// </summary>
    public OnExplodeDelegate onExplodeDel;

    public float _gravity;
    private EnemyView _me;
    public string SoundToplayExplosion1 = string.Empty;
    // Use this for initialization
    private void Start() {
    }
    private void OnEnable() {
        // Plays the configured sound each time the object is enabled, when a name is set.
        if (!string.IsNullOrEmpty(this.SoundToplayOnEnbale)) {
            GM.Sound.PlayEffect(this.SoundToplayOnEnbale, null, false);
        }
    }
    private void FixedUpdate() {
        if (active) {
            timeline -= UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
            if (timeline > 0) {
                // Like the dagger, both forward and vertical motion here are scaled by
                // TIMESCALE; _gravity is a constant vertical speed, not an acceleration.
                UnityEngine.Vector3 moveVec3 = UnityEngine.Vector3.forward * speed * UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                moveVec3 += UnityEngine.Vector3.up * _gravity * UnityEngine.Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                transform.Translate(moveVec3);
            }
            else {
                // When the countdown ends the projectile explodes where it is; Explosion clears
                // active, so this fires only once.
                Explosion();
            }

            // Checked even on the frame the timer expired; Explosion's active guard turns the
            // second call into a no-op. A height below 0 counts as the ground.
            if (bExploseOnGroundHit) {
                if (this.transform.position.y < 0) {
                    Explosion();
                }
            }
        }
    }
    public void Throw(EnemyView myEnemy) {
        _me = myEnemy;
        active = true;
        timeline = TIMELINE;
    }
    private void OnTriggerEnter(UnityEngine.Collider other) {
        // Inactive projectiles ignore triggers. Any EnemyView other than the thrower, or any
        // PlayerView, sets off the explosion; other colliders pass through.
        if (!active) {
            return;
        }
        var enemyView = other.GetComponent<EnemyView>();
        if (enemyView != null && enemyView != _me) {
            Explosion();
        }
        else {
            var playerView = other.GetComponent<PlayerView>();
            if (playerView != null) {
                Explosion();
            }
        }
    }
    public void ExplodeImmediately(EnemyView myEnemy) { //충돌 판정 무시하고 즉시 폭발
        // Sets the owner and the active flag only so that Explosion's guard lets it run.
        _me = myEnemy;
        active = true;
        Explosion();
    }

    public void Explosion() {
        // The active guard makes Explosion run at most once per Throw or ExplodeImmediately.
        if (active) {
            active = false;

            //폭발시점 Notify
            if (onExplodeDel != null) {
                onExplodeDel();
            }

            //시전자와 떨어지고 나중에 사라짐
            foreach (var item in detachOnExplodeList) {
                // Detached objects are unparented so they outlive this object. With
                // bDeactivateParticleOnDetach, their particle systems and those of their children
                // stop emitting and looping, so existing particles fade out.
                item.transform.parent = null;
                if (bDeactivateParticleOnDetach) {

                    if (item.GetComponent<UnityEngine.ParticleSystem>() != null) {
                        item.GetComponent<UnityEngine.ParticleSystem>().enableEmission = false;
                        item.GetComponent<UnityEngine.ParticleSystem>().loop = false;
                    }
                    foreach (var child in item.GetComponentsInChildren<UnityEngine.ParticleSystem>()) {
                        child.enableEmission = false;
                        child.loop = false;
                    }
                }
            }

            if (this.bDestroyOnExplode) {
                // Destruction is only scheduled, so the rest of this method still runs on the live
                // object this frame.
                UnityEngine.GameObject.Destroy(gameObject, UnityEngine.Time.deltaTime + destroyDelay);
            }
            if (OnExplodeFuncTarget != null) {
                // Calls the method named by OnExplodeFuncMessage on the components of the target
                // object.
                this.OnExplodeFuncTarget.SendMessage(this.OnExplodeFuncMessage);
            }

            // Sound, visual effect, camera shake and area damage all sit inside this check, so
            // without eff_Explosion the explosion deals no damage.
            if (eff_Explosion != null) {
                if (!string.IsNullOrEmpty(this.SoundToplayExplosion1)) {
                    GM.Sound.PlayEffect(this.SoundToplayExplosion1, null, false);
                }

                // The clone's position is set again explicitly, then optionally snapped to height
                // 0.01 so the effect sits on the ground.
                var eff = GM.Effect.CloneEffect(eff_Explosion, transform.position, transform.forward, true);
                eff.transform.position = transform.position;
                if (bExplosionSpawnOnGround) {
                    eff.transform.position = new UnityEngine.Vector3(eff.transform.position.x, 0.01f, eff.transform.position.z);
                }
                if (!inheritRotation) {
                    // Replaces the facing passed to CloneEffect with a default-constructed
                    // quaternion.
                    eff.transform.rotation = new UnityEngine.Quaternion();
                }

                eff.SetActive(true);

                //카메라 흔들기
                if (shakeStrength > 0 && shakeDuration > 0) {
                    // Shakes only when both strength and duration are positive, and needs a
                    // PerlinShake on the main camera.
                    GM.Cam.mainCam.GetComponent<PerlinShake>().PlayPerlinShake(shakeDuration, shakeSpeed, shakeStrength);
                }

                if (this.bDestroyOnExplode) {
                    UnityEngine.GameObject.Destroy(gameObject, destroyDelay);
                }
                // Every collider within explosionRadius of the blast point is checked, but only
                // those with a PlayerView take a Hit. An object with several colliders in range is
                // hit once per collider.
                var colliders = UnityEngine.Physics.OverlapSphere(transform.position, explosionRadius);
                foreach (var item in colliders) {
                    if (item.GetComponent<PlayerView>() != null) {
                        if (badStatus == PlayerStatus.NONE) {
                            GM.Combat.Hit(this.ObjectView, item.GetComponent<BaseObjectView>(), WeaponType.None, AttackType.None, null, null, this.explosionForce);
                        }
                        else {
                            // This local shadows the badStatus field, so the status type is read
                            // through this.badStatus. EffectTime is fixed at 1, as in
                            // ParticleCollision.
                            MasterBadStatusData badStatus = new MasterBadStatusData();
                            badStatus.Type = this.badStatus;
                            badStatus.LifeTime = this.lifeTime;
                            badStatus.EffectTime = 1F;
                            badStatus.Value = this.damage;
                            badStatus.Propability = this.Propability;
                            badStatus.Icon = GM.Combat.GetIconNameByStatus(badStatus.Type);
                            GM.Combat.Hit(this.ObjectView, item.GetComponent<BaseObjectView>(), WeaponType.None, AttackType.None, badStatus, null, this.explosionForce);
                        }
                    }
                }
            }
        }
    }

    public float shakeSpeed = 6F;

    [UnityEngine.Header("Cam Shake")]
    public float shakeDuration;
    public float shakeStrength;


    [UnityEngine.Header("OnExplode Func")]
    public UnityEngine.GameObject OnExplodeFuncTarget;
    public string OnExplodeFuncMessage;
    public UnityEngine.GameObject[] detachOnExplodeList;                   //폭발시 시전자에게서 떨어지는 오브젝트들

    public bool bDeactivateParticleOnDetach;

    public string SoundToplayOnEnbale = string.Empty;
}

/// <summary>
/// 아이템_화염구 투사체 시점부터 타겟까지의 Lerp 처리 후
/// 폭발 이펙트와 중첩시키는 용도
/// </summary>
public class FireBallViewComponent : BaseViewComponent {
    /// <summary>
    /// Set by the spawner through the write-only properties before the first Update.
    /// </summary>
    UnityEngine.Vector3 startPoint;
    UnityEngine.Vector3 endPoint;
    UnityEngine.GameObject eff_Explosion;
    private bool active;
    private float timeline = 0.1F;

    public UnityEngine.Vector3 StartPoint {
        set { startPoint = value; }
    }
    public UnityEngine.Vector3 EndPoint {
        set { endPoint = value; }
    }
    public UnityEngine.GameObject Eff_Explosion {
        set { eff_Explosion = value; }
    }
    // Use this for initialization
    private void Start() {
    }
    // Update is called once per frame
    private void Update() {
        // Moves from startPoint to endPoint over 0.1 scaled seconds, with t running from 1 down to
        // 0; timeline 0.05 puts the ball at the midpoint. Lerp clamps t, so the last step lands
        // exactly on endPoint.
        if (timeline > 0) {
            timeline -= UnityEngine.Time.deltaTime * GM.TimeManager.TIMESCALE;
            transform.position = UnityEngine.Vector3.Lerp(endPoint, startPoint, timeline / 0.1F);
        }
        else {
            // Movement runs whether or not active is set; only the explosion waits for Throw. If
            // Throw comes after arrival, the explosion happens on the next Update.
            if (active) {
                // 폭발이펙트(지진파) 생성
                UnityEngine.GameObject Eff_Explosion = UnityEngine.GameObject.Instantiate(eff_Explosion);
                Eff_Explosion.transform.position = transform.position;
                Eff_Explosion.SetActive(true);

                UnityEngine.GameObject.Destroy(this.gameObject);
            }
        }
    }
    public void Throw() {
        active = true;
    }
}

/// <summary>
/// 사용 안함
/// </summary>
public class GreatSwordViewComponent : BaseViewComponent {
    public float speed = 50F;
    public bool active;
    private float timeline = 1;
    // Use this for initialization
    private void Start() {
    }
    // Update is called once per frame
    private void Update() {
    }
    private void FixedUpdate() {
        if (active) {
            // Unlike the dagger, this uses unscaled fixed time, so it always flies one second,
            // covering 50 units at the default speed.
            timeline -= UnityEngine.Time.fixedDeltaTime;
            if (timeline > 0) {
                UnityEngine.Vector3 moveVec3 = UnityEngine.Vector3.forward * speed * UnityEngine.Time.fixedDeltaTime;
                transform.Translate(moveVec3);
            }
            else {
                UnityEngine.GameObject.Destroy(this.gameObject);
            }
        }
    }
    public void Throw() {
        gameObject.SetActive(true);
        active = true;
        timeline = 1;
    }
}
public class ObstacleViewComponent : BaseViewComponent {
    public UnityEngine.Collider obstacle;
    public UnityEngine.AI.NavMeshObstacle otherObstacle;
    public UnityEngine.Collider Obstacle {
        get {
            return obstacle;
        }
    }
    public UnityEngine.AI.NavMeshObstacle OtherObstacle {
        get {
            return otherObstacle;
        }
    }
}
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class RigidBodyViewComponent : BaseViewComponent {
    private UnityEngine.Rigidbody rgbody;
    /// <summary>
    /// Looked up on first use and cached. RequireComponent makes Unity add a Rigidbody, so the
    /// lookup has one to find.
    /// </summary>
    public UnityEngine.Rigidbody Rigidbody {
        get {
            if (this.rgbody == null) {
                this.rgbody = this.GetComponent<UnityEngine.Rigidbody>();
            }
            return this.rgbody;
        }
    }
    public void Constrain(bool lockPosition, bool lockRotation) {
        // Builds flags from Unity's enum values: 14 is FreezePositionX|Y|Z (2|4|8) and 32 is
        // FreezeRotationY. The value is assigned rather than combined, so passing false for both
        // clears every constraint.
        Rigidbody.constraints = (UnityEngine.RigidbodyConstraints)((lockPosition ? 14 : 0) | (lockRotation ? 32 : 0));
    }
    public void Force(UnityEngine.Vector3 direction, float amount, UnityEngine.ForceMode mode) {
        this.Rigidbody.AddForce(direction * amount, mode);
    }
    public void StopForce() {
        this.Rigidbody.velocity = UnityEngine.Vector3.zero;
        this.Rigidbody.angularVelocity = UnityEngine.Vector3.zero;
    }
}
[UnityEngine.RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class TransformViewComponent : BaseViewComponent {
    private UnityEngine.AI.NavMeshAgent agent;
    private UnityEngine.AI.NavMeshObstacle obstacle;
    private UnityEngine.AI.NavMeshHit navMeshHit;
    public UnityEngine.AI.NavMeshAgent Agent {
        get {
            if (this.agent == null) {
                this.agent = this.GetComponent<UnityEngine.AI.NavMeshAgent>();
            }
            return this.agent;
        }
    }
    public UnityEngine.AI.NavMeshObstacle Obstacle {
        get {
            if (this.obstacle == null) {
                this.obstacle = this.GetComponent<UnityEngine.AI.NavMeshObstacle>();
            }
            return this.obstacle;
        }
    }
    private string currentNavLayer = "Walkable";
    public string GET_NAV_LAYER {
        get {
            return currentNavLayer;
        }
    }
    private bool isMoving;
    public bool IsMoving {
        get {
            return this.isMoving;
        }
        private set {
            this.isMoving = value;
        }
    }
    private float rotateTarget;
    private float rotateSpeed = 120f;
    private System.Action _onMoveComplete;
    private System.Action<string> _onNavUpdate;
    public System.Action<string> OnNavUpdate {
        get {
            return this._onNavUpdate;
        }
        set {
            this._onNavUpdate = value;
        }
    }
    private System.Action<string, string> _onChangeNavLayer;
    public System.Action<string, string> OnChangeNavLayer {
        get {
            return this._onChangeNavLayer;
        }
        set {
            this._onChangeNavLayer = value;
        }
    }
    public bool checkLayer;
    /// <summary>
    /// Starts a move toward (x, 0, z) and stores the callback that StopMove or Update runs on
    /// completion. Speed is scaled by TIMESCALE only here, so later time-scale changes don't affect
    /// a move in progress.
    /// </summary>
    public void Move(float velocity, float x, float z, System.Action onMoveCompleted = null) {
        this.IsMoving = true;
        this._onMoveComplete = onMoveCompleted;
        // Without an agent the move completes at once and the callback runs immediately.
        if (this.Agent == null) {
            this.IsMoving = false;
            this._onMoveComplete.Execute();
            this._onMoveComplete = null;
            return;
        }
        // With the agent disabled or off the NavMesh nothing moves, yet IsMoving stays true.
        // Update also needs an enabled, on-mesh agent, so completion waits until the agent is
        // usable or StopMove is called.
        if (this.agent.enabled && agent.isOnNavMesh) {
            this.Agent.speed = velocity * GM.TimeManager.TIMESCALE;
            this.Agent.destination = new UnityEngine.Vector3(x, 0, z);
            this.Agent.Resume();
        }
    }
    /// <summary>
    /// Cancels a move and still runs the completion callback, so callers get the same notification
    /// for arrival and cancellation.
    /// </summary>
    public void StopMove() {
        this.IsMoving = false;
        if (this.Agent.enabled && agent.isOnNavMesh) {
            this.Agent.velocity = UnityEngine.Vector3.zero;
            this.Agent.Stop();
        }
        this._onMoveComplete.Execute();
        this._onMoveComplete = null;
    }
    public void Rotate(float amount, float move) {
        this.rotateTarget = amount;
    }
    private void Update() {
        // Arrival is detected when the agent no longer has a path. The callback is cleared after
        // running, so it fires once per Move.
        if (this.IsMoving && !this.Agent.hasPath && this.agent.enabled && agent.isOnNavMesh) {
            this.IsMoving = false;
            this.Agent.Stop();
            this._onMoveComplete.Execute();
            this._onMoveComplete = null;
        }
    }
}
public class BaseView : IView {
    // Protected
    protected BaseObjectModel _model;
    protected string _ObjectID;
    /// <summary>
    /// Maps property names of the bound model's runtime type to their PropertyInfo, rebuilt on each
    /// Binding.
    /// </summary>
    protected System.Collections.Generic.Dictionary<string, System.Reflection.PropertyInfo> listKey = new System.Collections.Generic.Dictionary<string, System.Reflection.PropertyInfo>();
    public BaseObjectModel Model { get { return this._model; } }
    public string ObjectID {
        get {
            return _ObjectID;
        }
        set {
            _ObjectID = value;
        }
    }
    public BaseView() {
    }
    /// <summary>
    /// Needs Binding first; fires the game event keyed by the model's MasterID.
    /// </summary>
    public void Trigger() {
        GM.GameEvent.TriggerEvent(this._model.MasterID);
    }
    public virtual void Binding(BaseObjectModel model) {
        this._model = model;
        this.listKey.Clear();
        System.Reflection.PropertyInfo[] properties = model.GetType().GetProperties();
        for (int i = 0; i < properties.Count(); ++i) {
            // Reflection can return two properties with the same name. The first is kept, since
            // Add would throw on the duplicate.
            if (!this.listKey.ContainsKey(properties[i].Name)) {
                this.listKey.Add(properties[i].Name, properties[i]);
            }
        }
    }
    public void Destroy() {
        this.listKey.Clear();
    }
    public virtual void Update() {
    }
    public virtual void Notify(string key) {
    }
}
public class BaseObjectView : UnityEngine.MonoBehaviour, IView {
    private AnimationViewComponent animViewComp;
    private TransformViewComponent transViewComp;
    private RigidBodyViewComponent rigidbdViewComp;
    private ObstacleViewComponent obstacleViewComp;
    /// <summary>
    /// ViewComponent&lt;T&gt; searches this list in order, and ObjectView&lt;T&gt; points each
    /// entry back at its owning view.
    /// </summary>
    public System.Collections.Generic.List<BaseViewComponent> ViewComponents = new System.Collections.Generic.List<BaseViewComponent>();
    private GameEventController luaController;
    protected PlayerManager _cachedPlayer;
    public GameEventController LuaController { get { return luaController; } }
    // Protected
    protected BaseObjectModel _model;
    // Private
    private string _ObjectID;
    public BaseObjectModel Model { get { return this._model; } }
    public string ObjectID {
        get {
            return _ObjectID;
        }
        set {
            _ObjectID = value;
        }
    }
    public string CurrentEmo { get; set; }
    public float AttackComponentScaleRatio = 1f;
    /// <summary>
    /// Returns the first entry that is a T, so a subclass entry also satisfies a request for its
    /// base type; returns null when none match. The cast through object lets the generic return
    /// compile.
    /// </summary>
    public T ViewComponent<T>() where T : BaseViewComponent {
        for (int i = 0; i < ViewComponents.Count; ++i) {
            if (ViewComponents[i] is T) {
                return (T)(System.Object)ViewComponents[i];
            }
        }
        return (T)(System.Object)null;
    }
    public AnimationViewComponent AnimationViewComponent {
        get {
            // A missing component caches null, so every access repeats the search until one is
            // found.
            if (this.animViewComp == null) {
                this.animViewComp = this.ViewComponent<AnimationViewComponent>();
            }
            return this.animViewComp;
        }
    }
    public TransformViewComponent TransformViewComponent {
        get {
            if (this.transViewComp == null) {
                this.transViewComp = this.ViewComponent<TransformViewComponent>();
            }
            return this.transViewComp;
        }
    }
    public RigidBodyViewComponent RigidbodyViewComponent {
        get {
            if (this.rigidbdViewComp == null) {
                this.rigidbdViewComp = this.ViewComponent<RigidBodyViewComponent>();
            }
            return this.rigidbdViewComp;
        }
    }
    public ObstacleViewComponent ObstacleViewComponent {
        get {
            if (this.obstacleViewComp == null) {
                this.obstacleViewComp = this.ViewComponent<ObstacleViewComponent>();
            }
            return this.obstacleViewComp;
        }
    }
    public void Trigger() {
        Logger.Log(this, string.Empty, "Trigger {0} -- Define {1}", new object[]
        {
            _model.MasterID,
            _model.TriggerType
        });
        GM.GameEvent.TriggerEvent(this._model.MasterID);
    }
    /// <summary>
    /// Places the object from model data on the y = 0 plane with only a Y rotation. NPCs are moved
    /// with NavMeshAgent.Warp so the agent's own position follows, which requires a NavMeshAgent on
    /// NPC objects.
    /// </summary>
    public virtual void Binding(BaseObjectModel Model) {
        this._model = Model;
        base.transform.localRotation = UnityEngine.Quaternion.Euler(0f, this._model.RotY, 0f);
        UnityEngine.Vector3 pos = new UnityEngine.Vector3(this._model.PosX, 0, this._model.PosZ);
        if (Model is NpcModel) {
            this.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(pos);
        }
        else {
            base.transform.position = pos;
        }

        // Each call with a non-empty Script adds another GameEventController; the field keeps only
        // the newest one.
        if (!string.IsNullOrEmpty(Model.Script)) {
            luaController = gameObject.AddComponent<GameEventController>();
            luaController.EventObject = false;
        }
        // Caches the player manager once. The range checks below depend on it and return false
        // until Binding has run.
        if (_cachedPlayer == null) {
            _cachedPlayer = GM.Player;
        }
    }
    public virtual void DoLuaEvent() {
        // Runs the script only when a controller exists and isn't already running, so repeated
        // triggers don't start overlapping events. Gimmicks whose master data has a script pause
        // game time first.
        if (!string.IsNullOrEmpty(Model.Script) && luaController != null && !luaController.IsRunning) {
            if (this is GimmickView) {
                GimmickView gimmick = this as GimmickView;
                if (!string.IsNullOrEmpty(gimmick.Model.Master.Script)) {
                    GM.TimeManager.Pause();
                }
            }
            luaController.DoEvent(this.Model.Script);
        }
    }
    public void Destroy() {
        UnityEngine.GameObject.Destroy(this.gameObject);
    }
    public virtual void Update() {
    }
    public bool IsViewable() {
        if (_cachedPlayer == null || _cachedPlayer.PlayerView == null) {
            return false;
        }
        // Squared distances avoid a square root; for example, SqrRange 100 makes the object
        // viewable within 10 units of the player.
        return _cachedPlayer.SqrRange > (_cachedPlayer.PlayerView.transform.position - transform.position).sqrMagnitude;
    }
    public bool IsEnable() {
        if (_cachedPlayer == null || _cachedPlayer.PlayerView == null) {
            return false;
        }
        // The factor of 1.5 on the squared range stretches the radius by √1.5 ≈ 1.22, so
        // SqrEnemyRange 100 allows about 12.2 units.
        return _cachedPlayer.SqrEnemyRange * 1.5f > (_cachedPlayer.PlayerView.transform.position - transform.position).sqrMagnitude;
    }
    public bool IsEnableCamera() {
        if (_cachedPlayer == null) {
            return false;
        }
        // Same test measured from Camera.main, so only the player manager must exist, not its
        // view.
        return _cachedPlayer.SqrEnemyRange * 1.5f > (UnityEngine.Camera.main.transform.position - transform.position).sqrMagnitude;
    }
    public float GetAnimatorSpeedUp() {
        return AnimationViewComponent.GetFloat("SpeedUp");
    }
}
public class ObjectView<T> : BaseObjectView where T : BaseObjectModel {
    /// <summary>
    /// Hides the base Model with a typed one. The getter's cast throws InvalidCastException if the
    /// bound model isn't a T.
    /// </summary>
    public T Model {
        get {
            return (T)(System.Object)this._model;
        }
        set {
            this._model = value;
        }
    }
    public override void Binding(BaseObjectModel Model) {
        base.Binding(Model);
        // The argument is typed T, so overload resolution picks the protected Binding(T). A model
        // that isn't a T arrives there as null.
        Binding(this._model as T);
    }
    protected virtual void Binding(T model) {
        // Points every view component back at this view; an override that doesn't call this leaves
        // ObjectView unset.
        for (int i = 0; i < ViewComponents.Count; ++i) {
            this.ViewComponents[i].ObjectView = this;
        }
    }
}
