/*
 * Deals repeated hits to whatever stays in its trigger. Enter, stay and exit events all run
 * Collision, which hits a target at once on first contact and again each time that target's own
 * countdown runs out. SetAtkParam supplies the weapon and attack types passed to GM.Combat.Hit.
 * When badStatusType is not NONE, each hit also carries a freshly built status.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContinouslyAttackViewComponent : BaseViewComponent
{
    private MasterAttackData masterAttackData;
    private WeaponType weaponType;
    private AttackType atkType;

    public PlayerStatus badStatusType;
    public float badsDuration;
    public float badsDamage;
    public int badsPropability;

    /// <summary>
    /// Holds one countdown per target, in seconds. Entries are removed only by OnDisable, so a
    /// target that leaves and comes back resumes its old countdown.
    /// </summary>
    private Dictionary<BaseObjectView, float> hitTimerByObject = new Dictionary<BaseObjectView, float>();

    void OnEnable()
    {

    }

    void OnDisable()
    {
        // Clearing here means the first contact after the component is re-enabled hits
        // immediately.
        hitTimerByObject.Clear();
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

    public void Collision(Collider other)
    {
        // This runs on every trigger event before the target checks, including colliders that are
        // never hit.
        if(ObjectView != null && ObjectView.GetComponent<ChargeAttackStopWhenHitComponent>() != null)
        {
            ObjectView.GetComponent<ChargeAttackStopWhenHitComponent>().StopWhenChargeHit();
        }

        // Colliders on the owner's own GameObject are excluded from the hit.
        if (ObjectView != null && other.gameObject != ObjectView.gameObject)
        {
            BaseObjectView targetObject = other.GetComponent<BaseObjectView>();

            if (targetObject != null)
            {
                MasterBadStatusData b = null;
                // With NONE, b stays null and the hit carries no status.
                if (badStatusType != PlayerStatus.NONE)
                {
                    b = new MasterBadStatusData();
                    b.Type = badStatusType;
                    b.LifeTime = badsDuration;
                    b.EffectTime = 1;
                    b.Value = badsDamage;
                    b.Propability = badsPropability;
                    b.Icon = GM.Combat.GetIconNameByStatus(b.Type);
                }

                if (hitTimerByObject.ContainsKey(targetObject))
                {
                    // timer update and check
                    hitTimerByObject[targetObject] -= Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                    // Trigger callbacks run on physics steps, hence fixedDeltaTime. At 0.02 s and
                    // TIMESCALE 1, fifty callbacks bring 1 down to 0, which is about one hit per
                    // second of overlap.
                    if (hitTimerByObject[targetObject] <= 0)
                    {
                        // reset timer and hit
                        hitTimerByObject[targetObject] = 1;
                        GM.Combat.Hit(ObjectView, targetObject, weaponType, atkType, b, other);
                    }
                }
                else
                {
                    // add timer and hit
                    hitTimerByObject.Add(targetObject, 1);
                    GM.Combat.Hit(ObjectView, targetObject, weaponType, atkType, b, other);
                }
            }
        }
    }

#region STATUS SET
    public void SetAtkParam(WeaponType wp, AttackType atk)
    {
        weaponType = wp;
        atkType = atk;
    }

#endregion
}
