/*
 * Drives one attack hit volume. Slash sets its starting size, position and duration from
 * MasterAttackData, scaled by the owner's ratio. FixedUpdate grows the volume from Size1/Center1
 * to Size2/Center2 over that time and destroys the object when the time runs out. Every trigger
 * callback goes through Collision, which hands hits to GM.Combat according to slashType: REALTIME
 * hits each target once, CONTINUE hits PlayerView targets on a one-second cooldown, and ENDTIME
 * collects targets and hits them when the attack ends. Without masterAttackData, hits use the
 * types from SetAtkParam and, if one is configured, a bad status built from the inspector fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackViewComponent : BaseViewComponent {

    #region INSPECTOR
    public SlashType slashType = SlashType.REALTIME;
    public float overridedForce = 0f;

    public PlayerStatus subBadStatusType = PlayerStatus.NONE;
    public float subBadStatusTimeline = 0f;
    public float subBadStatusDamage = 0f;
    public int subBadStatusRate = 0;
    #endregion


    MasterAttackData masterAttackData;
    /// <summary>
    /// Stays false until Slash runs; until then FixedUpdate only counts down attackTimer, and the
    /// volume is not destroyed on timeout.
    /// </summary>
    bool activated = false;
    Vector3 basePos = Vector3.zero;
    Quaternion baseRot = Quaternion.identity;


    // ME LOG: means time that collision radius expands ( Ex: Sword expand in 0.1 sec)
    float timeline = -1;

    // ME LOG: attack (ALREADY) caused damage to Character (list is send to Combat sys)
    List<BaseObjectView> checkes = new List<BaseObjectView>();
    WeaponType weaponType;
    AttackType atkType;
    float attackTimer = 0f;
    /// <summary>
    /// The owner's attack scale ratio, captured at Slash; every size and centre taken from the data
    /// is multiplied by it.
    /// </summary>
    float backupScaleRatio = 1f;

    public void Slash(MasterAttackData masterAttackData, BaseObjectView objectView)
    {
        backupScaleRatio = objectView.AttackComponentScaleRatio;
        this.masterAttackData = masterAttackData;
        ObjectView = objectView;
        timeline = masterAttackData.AttackTime;
        activated = true;
        basePos = ObjectView.transform.position;
        baseRot = ObjectView.transform.rotation;
        transform.localScale = masterAttackData.Size1 *backupScaleRatio;
        transform.localEulerAngles = Vector3.zero;
        if (masterAttackData.Collider == ColliderType.BOX) {
            // For boxes the centre is moved forward by half the depth, so the box starts at
            // Center1 and extends along z. For example, Center1 (0,0,1), Size1.z 2 and ratio 1
            // give a local z of 2.
            transform.localPosition = masterAttackData.Center1 *backupScaleRatio + new Vector3(0, 0, masterAttackData.Size1.z / 2) * backupScaleRatio;
        }
        else {
            transform.localPosition = masterAttackData.Center1 *backupScaleRatio;
        }
        Logger.Log("masterAttackData.Center1: " + (masterAttackData.Center1* backupScaleRatio));
    }

    private void OnEnable()
    {
        // Clearing on enable lets a reused object that is enabled again hit the same targets
        // again.
        checkes.Clear();
    }

    public void OnTriggerExit(Collider other)
    {
        Collision(other);
    }

    public void OnTriggerStay(Collider other)
    {
        Collision(other);
    }

    public void OnTriggerEnter(Collider other)
    {
        Collision(other);
    }

    public void clearCheckes()
    {
        checkes.Clear();
    }

    public void Collision(Collider other)
    {
        // The charge-stop hook runs on every contact, before the checks for self and for valid
        // targets.
        ChargeAttackStopWhenHitComponent stopWhenHitComp = ObjectView.GetComponent<ChargeAttackStopWhenHitComponent>();
        if (stopWhenHitComp != null) {
            stopWhenHitComp.StopWhenChargeHit();
        }

        // Contacts with the attacker's own object are ignored.
        if (ObjectView != null && other.gameObject != ObjectView.gameObject) {
            BaseObjectView baseView = other.GetComponent<BaseObjectView>();
            if (baseView != null && (baseView is PlayerView || baseView is EnemyView || baseView is GimmickView)) {

                // REALTIME hits each target once per activation; the list is what blocks repeated
                // hits from the Stay and Exit callbacks.
                if (slashType == SlashType.REALTIME && (checkes.Contains(baseView) == false)) {
                    checkes.Add(baseView);
                    if (masterAttackData != null) {
                        GM.Combat.Hit(ObjectView, baseView, masterAttackData, other);
                    }
                    else if (subBadStatusType != PlayerStatus.NONE)
                    {
                        // ME LOG: >> for special attacks <<
                        MasterBadStatusData badStatusData = new MasterBadStatusData();
                        badStatusData.Type = subBadStatusType;
                        badStatusData.LifeTime = subBadStatusTimeline;
                        badStatusData.EffectTime = 1f;
                        badStatusData.Value = subBadStatusDamage;
                        badStatusData.Propability = subBadStatusRate;

                        badStatusData.Icon = GM.Combat.GetIconNameByStatus(badStatusData.Type);

                        GM.Combat.Hit(ObjectView, baseView, weaponType, atkType, badStatusData, other, overridedForce);
                    }
                    else {
                        GM.Combat.Hit(ObjectView, baseView, weaponType, atkType, null, other, overridedForce);
                    }
                }

                // Continue attack at 1s once
                else if (slashType == SlashType.CONTINUE && (attackTimer <= 0f) && (baseView is GimmickView == false) && (baseView is PlayerView)) {
                    // Only PlayerView targets qualify. The timer is shared by all targets, so one
                    // hit blocks every target for the next second of scaled time.
                    attackTimer = 1;

                    if (masterAttackData != null) {
                        GM.Combat.Hit(ObjectView, baseView, masterAttackData, other);
                    }
                    else if (subBadStatusType != PlayerStatus.NONE)
                    {
                        // ME LOG: >> for special attack <<
                        MasterBadStatusData badStatusData = new MasterBadStatusData();
                        badStatusData.Type = subBadStatusType;
                        badStatusData.LifeTime = subBadStatusTimeline;
                        badStatusData.EffectTime = 1f;
                        badStatusData.Value = subBadStatusDamage;
                        badStatusData.Propability = subBadStatusRate;

                        badStatusData.Icon = GM.Combat.GetIconNameByStatus(badStatusData.Type);

                        GM.Combat.Hit(ObjectView, baseView, weaponType, atkType, badStatusData, other, overridedForce);
                    }
                    else {
                        GM.Combat.Hit(ObjectView, baseView, weaponType, atkType, null, other, overridedForce);
                    }

                    Logger.Log("Continue Hit:" + baseView.name);
                }
                else if (slashType == SlashType.ENDTIME && !checkes.Contains(baseView)) {
                    // ENDTIME only records the target here; the damage is dealt in FixedUpdate
                    // when the timeline runs out.
                    checkes.Add(baseView);
                }
            }
            else if(other.GetComponent<DestroyableWhenHit>() != null)
            {
                // Other destroyable colliders take no damage; an explosive projectile among them
                // is detonated at once.
                if (other.GetComponent<ExplosionProjectViewComponent>() != null) {
                    other.GetComponent<ExplosionProjectViewComponent>().ExplodeImmediately(null);
                }
            }
        }
    }

    public void FixedUpdate()
    {
        // The CONTINUE cooldown keeps counting down even before Slash activates the volume.
        if (attackTimer > 0) {
            attackTimer -= Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
        }

        if (activated == false) {
            return;
        }

        // ME LOG: animatorSpeed relates to Player Movespeed Calculations
        if (timeline > 0) {
            float animatorSpeed = ObjectView.GetAnimatorSpeedUp();
            // Elapsed time is scaled by the owner's animator speed, with 0 treated as 1. For
            // example, AttackTime 0.2 at speed 2 lasts about 0.1 s of scaled time.
            timeline -= Time.fixedDeltaTime * GM.TimeManager.TIMESCALE * ((animatorSpeed == 0) ? 1f : animatorSpeed);

            if (ObjectView == null) {
                return;
            }

            // ME LOG: normal attack -> get range attack
            float factor = (masterAttackData.AttackTime - timeline) / masterAttackData.AttackTime;
            // Charge attacks keep the size and position that Slash set.
            if (masterAttackData.IsChargeAttack == 0) {
                transform.localScale = Vector3.Lerp(masterAttackData.Size1*backupScaleRatio, masterAttackData.Size2 * backupScaleRatio, factor);
                Vector3 center = Vector3.Lerp(masterAttackData.Center1 * backupScaleRatio, masterAttackData.Center2 * backupScaleRatio, factor);
                if (masterAttackData.Collider == ColliderType.BOX) {
                    transform.localPosition = center + new Vector3(0, 0, transform.localScale.z / 2);
                } else {
                    transform.localPosition = center;
                }
            }
        }

        // ME LOG: ATTACK ENDS!
        if (timeline <= 0) {
            // Every target gathered during the attack is hit now, with no collider passed.
            if (slashType == SlashType.ENDTIME) {
                for (int i = 0; i < checkes.Count; i++) {
                    if (masterAttackData != null) {
                        GM.Combat.Hit(ObjectView, checkes[i], masterAttackData, null);
                    } else {
                        GM.Combat.Hit(ObjectView, checkes[i], weaponType, atkType, null, null);
                    }
                }
            }

            // The attack object is destroyed when time runs out, whatever the slashType.
            Destroy(this.gameObject);
        }
    }

    public void SetAtkParam(WeaponType wp,AttackType atk) {
        weaponType = wp;
        atkType = atk;
    }

    private void OnDisable()
    {
        // Setting the cooldown to -1 lets a CONTINUE attack hit at once after it is enabled again.
        attackTimer = -1f;
    }
}
