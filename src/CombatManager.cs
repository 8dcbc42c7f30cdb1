/*
 * Resolves combat between the player, enemies and gimmicks: it spawns attack hitbox objects, turns
 * a hit into damage, knockback, sound, hit effects and a hit time-scale, and computes player
 * damage from stats, tattoo and item buffs and weapon level data. Hit is the hub and branches on
 * the tags of the attacker and the target. Player hits on enemies use GetCalculatedDamage for the
 * damage and GetHitableValue for the knock force, which reads per-size tables that Update fills
 * once FieldService is available. ObjectHitInSegment is shared state that stops repeat hits within
 * one attack segment, and it is cleared whenever PlayerAtkSegment changes. Knockback runs as a
 * coroutine on this component.
 */
#define LOGGER
using UnityEngine;
using System.Collections;
using ObreBex;
using DG.Tweening;
using System.Collections.Generic;
using System;

[Startup(StartupType.PREFAB, typeof(GM), "")]
public class CombatManager : MonoBehaviour, IManager<CombatManager>
{
    #region Constant
    /// <summary>
    /// Backing field for PlayerAtkSegment; its value matters only as a change marker, since any
    /// change empties the hit list.
    /// </summary>
    float playerAtkSegment;
    /// <summary>
    /// Serves both as the smoothing factor for the FPS average in Update and as the length in
    /// seconds of a knockback push.
    /// </summary>
    const float FORCE_TIME = 0.1f;
    const float WALL_FORCE_TIME = 2f;
    #endregion

    #region Const id attack box & attack circle
    /// <summary>
    /// Hitbox prefabs, loaded on first use by InstanceAttack and then reused for every later attack
    /// of the same collider type.
    /// </summary>
    private AttackViewComponent atkBox;
    private AttackViewComponent atkCircle;
    #endregion

    public float PlayerAtkSegment { get { return playerAtkSegment;}  set {
            // Setting the same segment again keeps the list, so a target already struck in the
            // current swing is not hit again; a new segment value starts a fresh swing.
            if (playerAtkSegment != value) {
                ObjectHitInSegment.Clear();
                playerAtkSegment = value;
            }
        } }
    public bool IsReady { get; set; }
    public CombatManager Init()
    {
        if (IsReady)
        {
            return this;
        }

        IsReady = true;

        return this;
    }

    public bool bShowHP = false, bShowFPS = false, bOneHitOneKill = false, bInvincibleCheat = false, bCheatUnlocked;

    /// <summary>
    /// Targets struck during the current attack segment; it is checked before player hits on
    /// enemies and gimmicks, and the gimmick branch adds to it.
    /// </summary>
    private List<BaseObjectView> ObjectHitInSegment = new List<BaseObjectView>();

    private bool isCustomDataPrepared;

    /// <summary>
    /// Knock-force tables per enemy size, with 5 weapon rows by 4 attack columns (three combo hits
    /// and a power attack); each is null until Update builds it.
    /// </summary>
    private float[,] f_SmallEnemyCombatDatas, 
        f_MediumEnemyCombatDatas, 
        f_LargeEnemyCombatDatas, 
        f_BossEnemyCombatDatas;

    public float _camShakeAmount = 1.0f;
    public float _camShakeDuration = 0.25f;
    /// <summary>
    /// Smoothed frame time that moves a tenth of the way toward each new frame's delta; from 1 with
    /// a 0.016 s frame it becomes 1 + (0.016 - 1) * 0.1 = 0.9016.
    /// </summary>
    public float deltaTime = 1f;


    void Update() {
        if (bShowFPS) {
            deltaTime += (Time.deltaTime - deltaTime) * FORCE_TIME;
        }

        // The tables are built once, on the first frame in which FieldService exists;
        // GetHitableValue reads them, so player hits on enemies need this step to have run first.
        if (!isCustomDataPrepared && GM.Service<FieldService>() != null) {
            isCustomDataPrepared = true;
            f_SmallEnemyCombatDatas = PreparedCustomCombatData(EnemySize.S_SMALL.ToString());
            f_MediumEnemyCombatDatas = PreparedCustomCombatData(EnemySize.S_MEDIUM.ToString());
            f_LargeEnemyCombatDatas = PreparedCustomCombatData(EnemySize.S_LARGE.ToString());
            f_BossEnemyCombatDatas = PreparedCustomCombatData(EnemySize.S_BOSS.ToString());
        }
    }

    public void InstanceAttack(MasterAttackData masterAtk, BaseObjectView objectView)
    {
        UnityEngine.Object attackPrefab = null;
        // Box and circle hitboxes each have their own cached prefab; the instance is parented to
        // the attacker so it moves with it, and Slash then starts the swing with the attack data.
        if (masterAtk.Collider == ColliderType.BOX)
        {
            if (atkBox == null)
            {
                string path_attack_box = ResourceConvention.Instance.GetFilePath("atk_box", ResourceConvention.ResourceType.None);
                atkBox = ResManager.LoadResource<AttackViewComponent>(path_attack_box);
            }
            attackPrefab = atkBox;
        }
        else if (masterAtk.Collider == ColliderType.CIRCLE)
        {
            if (atkCircle == null)
            {
                string path_attack_circle = ResourceConvention.Instance.GetFilePath("atk_circle", ResourceConvention.ResourceType.None);
                atkCircle = ResManager.LoadResource<AttackViewComponent>(path_attack_circle);
            }
            attackPrefab = atkCircle;
        }

        var obj = Instantiate(attackPrefab) as AttackViewComponent;
        obj.transform.SetParent(objectView.transform);
        obj.Slash(masterAtk, objectView);
    }

    public void Hit(BaseObjectView attacker, BaseObjectView target, MasterAttackData data, Collider targetCollider = null)
    {
        // Attacks without a bad status pass null, so the player branch skips status application;
        // otherwise a status record is built from the attack's own fields, with its icon name
        // looked up.
        if(data.badStatusType == PlayerStatus.NONE)
        {
            Hit(attacker, target, (WeaponType)data.WeaponType, (AttackType)data.AttackType, null, targetCollider, data.AttackForce);
        }
        else
        {
            MasterBadStatusData bad = new MasterBadStatusData();
            bad.Type = data.badStatusType;
            bad.LifeTime = data.BadStatusDuration;
            bad.EffectTime = 1; // For fixed, cause master data don't have this variable.
            bad.Value = data.BadStatusDamage;
            bad.Propability = data.Propability;
            bad.Icon = GetIconNameByStatus(bad.Type);

            Hit(attacker, target, (WeaponType)data.WeaponType, (AttackType)data.AttackType, bad, targetCollider, data.AttackForce);
        }
    }

    /// <summary>
    /// Dispatches on tags: player targets take enemy or gimmick damage, player attacks on enemies
    /// and gimmicks run their own branches, and a final check knocks the player back. Other tag
    /// pairs reach only that final check.
    /// </summary>
    public void Hit(BaseObjectView attacker, BaseObjectView target, WeaponType wp = WeaponType.None, AttackType atk = AttackType.None, 
        MasterBadStatusData badsData = null, Collider targetCollider = null, float attackForce = 0)
    {
        if (target.CompareTag(Tags.PLAYER))
        {
            if(attacker is EnemyView)
            {
                var fireEnemy = attacker.GetComponent<FireMonsterViewComponent>();
                // The fire multiplier applies only while the enemy is in fire mode and is floored
                // at 1; damage 10 with multiplier 1.5 and a Strong attack gives 10 * 1.5 * 1.2 =
                // 18.
                var fireMultiplier = 1f;
                if (fireEnemy && fireEnemy.IsInFireMode)
                {
                    fireMultiplier = fireEnemy.DamageMultiplier > 1 ? fireEnemy.DamageMultiplier : 1;
                }

                EnemyView enemy = attacker as EnemyView;
                // A Strong attack or an attack force of 15 or more counts as a power attack for
                // the player's damage reaction.
                bool powerAttack = atk == AttackType.Strong || attackForce >= 15;
                var hasBeenAttacked = GM.Player.PlayerView.TakeDamage(GetEnemyDamageByAttack(enemy.Model.Master.Damage * fireMultiplier, atk), powerAttack);

                // The bad status is applied only when TakeDamage reports that the hit landed.
                if (hasBeenAttacked && badsData != null  && badsData.Type != PlayerStatus.NONE) {
                    enemy.AttackBadStatus(badsData);
                }
            } 
            else if(attacker is GimmickView)
            {
                GimmickView gimmick = attacker as GimmickView;
                GM.Player.PlayerView.TakeDamage(gimmick.Model.Master.Damage);
            }
        }
        else if (target.CompareTag(Tags.ENEMY) && attacker.CompareTag(Tags.PLAYER))
        {
            // Prevent weapon hit repeatly in attack segment
            if (!ObjectHitInSegment.Contains(target))
            {
                #region CALCULATE DAMAGE
                float before = 0;
                // calculate damage
                float atkNumber = GetCalculatedDamage((int)wp, (int)atk);
                var criticalRate = GetWeaponCriticalRate(wp);
                // A crit happens when the integer roll from 0 to 99 is at or below the rate, so a
                // rate of 20 crits on 21 of 100 rolls.
                var isCritical = UnityEngine.Random.Range(0, 100) <= criticalRate;
                var isVeryGood = false;
                var isVeryBad = false;
                // Weapon affinity scales damage by 1.2 for the enemy's most effective weapon or by
                // 0.8 for its least; with a crit, 228 damage from the best weapon becomes 228 *
                // 1.2 * 1.5 = 410.4.
                if (wp != WeaponType.None)
                {
                    isVeryGood = ((EnemyView)target).IsMostEffectedWeapon(wp);
                    isVeryBad = ((EnemyView)target).IsLessEffectedWeapon(wp);

                    if(isVeryGood)
                    {
                        atkNumber *= 1.2f;
                    }
                    else if(isVeryBad)
                    {
                        atkNumber *= 0.8f;
                    }
                }

                if(isCritical)
                {
                    atkNumber *= 1.5f; // x1.5 power
                }
                
                // An enemy in a Swimming-tagged animation state takes no damage and no knockback,
                // but the sound, effect and time-scale below still play.
                if (!((EnemyView)target).AnimationViewComponent.CurrentStateinfo.IsTag("Swimming"))
                {
                    var sizeId = ((EnemyView)target).sizeID;
                    // The table value is the knock force; it is passed to BeHit and used as the
                    // knockback strength.
                    before = GetHitableValue(sizeId, wp, atk);
                    // calculate force

                    if (bOneHitOneKill)
                    {
                        // Cheat that sets the damage equal to max HP.
                        atkNumber = ((EnemyView)target).Model.MaxHp;
                    }

                    ((EnemyView)target).BeHit(atkNumber, before); //assign damage to character
                    
                    // If have force, then knock
                    if (before > 0 && target is IKnockBackable && attacker is IKnocker)
                    {
                        StartCoroutine(KnockBack(attacker, target, before));
                    }
                }

                // Only one sound plays, chosen in this order: crit, then strong, then weak.
                if(isCritical)
                {
                    GM.Sound.PlayEffect(SoundType.SFX_PLAYER_CRITICAL_ATTACK);
                }
                else if(isVeryGood)
                {
                    GM.Sound.PlayEffect(SoundType.SFX_PLAYER_STRONG_ATTACK);
                }
                else if(isVeryBad)
                {
                    GM.Sound.PlayEffect(SoundType.SFX_PLAYER_WEAK_ATTACK);
                }
                else
                {
                    GM.Sound.PlayEffect(SoundType.SFX_PLAYER_ATTACK);
                }

                if (targetCollider != null)
                {
                    // The effect sits at the point on the target's bounds nearest the main camera,
                    // raised by half the bounds height, and is turned to face along the
                    // attacker-to-target direction.
                    var targetPos = targetCollider.ClosestPointOnBounds(Camera.main.transform.position);
                    targetPos.y += targetCollider.bounds.size.y / 2.0f;

                    if (isCritical)
                    {
                        GM.Effect.CloneEffect(EffName.eff_criticalHit, targetPos, targetCollider.transform.forward).transform.forward = (target.transform.position - attacker.transform.position).normalized;
                        GM.TimeManager.Play(TimeScaleType.HIT);
                    }
                    else
                    {
                        GM.Effect.CloneEffect(EffName.eff_Hit, targetPos, targetCollider.transform.forward).transform.forward = (target.transform.position - attacker.transform.position).normalized;
                        GM.TimeManager.Play(TimeScaleType.HIT);
                    }
                }
                #endregion
            }
        }
        else if(attacker.CompareTag(Tags.PLAYER) && target.CompareTag(Tags.GIMMICK))
        {
            // Prevent weapon hit repeatly in attack segment
            if (!ObjectHitInSegment.Contains(target))
            {
                // The gimmick is hit only by weapons it reacts to, yet the effect, the hit record
                // and the time-scale still run for any weapon.
                if (((GimmickView)target).IsEffectedWeapon(wp))
                {
                    ((GimmickView)target).BeHit();
                }
                // Daggers get no hit effect on gimmicks.
                if (targetCollider != null && wp != WeaponType.Dagger)
                {
                    var targetPos = targetCollider.ClosestPointOnBounds(Camera.main.transform.position);
                    targetPos.y += targetCollider.bounds.size.y / 2.0f;
                    GM.Effect.CloneEffect(EffName.eff_Hit, targetPos, targetCollider.transform.forward).transform.forward = (target.transform.position - attacker.transform.position).normalized;
                }

                // Recording the gimmick keeps later collisions in the same segment from hitting it
                // again.
                ObjectHitInSegment.Add(target);

                GM.TimeManager.Play(TimeScaleType.HIT);
            }
        }


        // Knocks the player back whenever the attacker can knock and the player is not already
        // being pushed; the target is cast to IKnockBackable here.
        if (attacker is IKnocker && target.CompareTag(Tags.PLAYER) && !((IKnockBackable)target).IsBacking)
        {
            StartCoroutine(KnockBack(attacker,target, attackForce));
        }
    }

    /// <summary>
    /// Area damage hits the player only, and TakeDamageFromArea is told whether the force is above
    /// 0; the push follows only when that call returns true.
    /// </summary>
    public void CustomAreaHit(BaseObjectView target, float damage = 0, float force = 0, bool playHit = false)
    {        
        if(target != null && target.CompareTag(Tags.PLAYER) && GM.Player.PlayerView.TakeDamageFromArea(damage, force > 0, playHit))
        {
            SimpleKnockBack(target, force);
        }
    }

    private void SimpleKnockBack(BaseObjectView target, float KnockForce)
    {
        ((PlayerView)target).backupKnock(KnockForce);
    }
    
    /// <summary>
    /// Unless a knockback is already in progress, the knocker's Knock and the target's
    /// BeginKnockBack run first, and a push follows only if the force exceeds the target's
    /// Endurance. IsBacking stays true for the whole push, so overlapping knockbacks bail out at
    /// the top.
    /// </summary>
    private IEnumerator KnockBack(BaseObjectView knocker, BaseObjectView target, float knockForce)
    {

        var knockerObj = knocker as IKnocker;
        var knockBackObj = target as IKnockBackable;
        if (knockBackObj.IsBacking)
            yield break;
        knockerObj.Knock(target);
        yield return StartCoroutine(knockBackObj.BeginKnockBack(knocker));
        if (knockForce <= knockBackObj.Endurance)
        {
            Logger.LogFormat("<color=red>NOT knock</color> Force: {0} ___ Endurance: {1}", knockForce, knockBackObj.Endurance);
            yield break;
        }

        Logger.LogFormat("<color=red>KnockBack</color> Knocker: {0}_{1} ___ target: {2}_{3} ", knocker.name, knockForce, target.name, knockBackObj.Endurance);

        knockBackObj.IsBacking = true;
        target.TransformViewComponent.StopMove();
        var backDirection = (target.transform.position - knocker.transform.position).normalized;
        // Enemy knockers triple the force before Endurance is subtracted: force 20 against
        // Endurance 5 gives 20 * 3 - 5 = 55 as an instant velocity change, held for 0.1 s.
        if (knocker is EnemyView)
            knockForce *= 3f;
        target.RigidbodyViewComponent.Force(backDirection, knockForce - knockBackObj.Endurance, ForceMode.VelocityChange);
        yield return new WaitForSeconds(FORCE_TIME);
        // A dying enemy hit again may be destroyed during the push.
        if (target != null)
            target.RigidbodyViewComponent.StopForce();
        knockBackObj.IsBacking = false;
    }

    public float GetCalculatedDamage(MasterAttackData data)
    {
        return GetCalculatedDamage(data.WeaponType, data.AttackType);
    }

    /// <summary>
    /// Player damage is player Atk raised by the ATK tattoo percentages, plus weapon base attack
    /// times its amplify, all raised by the item ATK buff. Example: Atk 100 with tattoo buffs 10 +
    /// 5 + 0 gives 115; base 50 times amplify 1.5 gives 75; an item buff of 20 gives (115 + 75) *
    /// 1.2 = 228.
    /// </summary>
    public float GetCalculatedDamage(int wpId, int atkId)
    {
        var Atk_N = 0f;
        if (GM.Player != null && GM.Player.PlayerModel != null)
        {
            Atk_N = (float)GM.Player.PlayerModel.Atk;
        }

        // Player's tattoo
        var AbilityKyoka = GM.Player.GetTattooBuff(TattooType.ATK);

        // Player's weapon buff tattoo (left)
        var wpLAtkTattoo = 0f;
        if (GM.Player.LeftWeapon != WeaponType.None)
        {
            // The tattoo name is the weapon name in upper case plus "_ATK"; Enum.Parse throws if
            // TattooType has no such member, so each equipped weapon type needs one.
            var ws = GM.Player.LeftWeapon.ToString().ToUpper();
            wpLAtkTattoo = GM.Player.GetTattooBuff((TattooType)Enum.Parse(typeof(TattooType), ws + "_ATK"));
        }

        // Player's weapon buff tattoo (right)
        var wpRAtkTattoo = 0f;
        if (GM.Player.RightWeapon != WeaponType.None)
        {
            var ws = GM.Player.RightWeapon.ToString().ToUpper();
            wpRAtkTattoo = GM.Player.GetTattooBuff((TattooType)Enum.Parse(typeof(TattooType), ws + "_ATK"));
        }

        // Player base
        var Atk = Atk_N * (1f + (AbilityKyoka + wpLAtkTattoo + wpRAtkTattoo) / 100f);

        // Base weapon atk
        var weaponBaseAtk = GetWeaponBaseAtk((WeaponType)wpId);

        // Weapon amplify
        var AtkamplifyBase = weaponBaseAtk 
            * GM.Player.GetWeaponAmplify((WeaponType)wpId, (AttackType)atkId);

        // Damage
        var damage = (Atk + AtkamplifyBase) * (1f + GM.Player.GetItemBuff(TattooType.ATK) / 100f);

        return damage;
    }

    /// <summary>
    /// Reads the power-attack rate from the level row that matches the player's level of this
    /// weapon, or returns 0 when no row exists.
    /// </summary>
    public float GetWeaponPowerAttackRate(WeaponType type)
    {
        string id = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        // A weapon the player does not own has no level row, so its rate is 0.
        int level = GM.Service<WeaponService>().GetUserWeapon(id)?.Level ?? 0;
        MasterWeaponLevel wl = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(id, level);
        if (wl != null)
        {
            return wl.PowerATKRate;
        }
        else
            return 0;
    }

    /// <summary>
    /// Get critical rate based on level of weapon.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private float GetWeaponCriticalRate(WeaponType type)
    {
        // An unowned weapon is looked up at level 0 and returns 0 when that lookup finds no row.
        string id = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        int level = GM.Service<WeaponService>().GetUserWeapon(id)?.Level ?? 0;
        MasterWeaponLevel wl = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(id, level);
        if (wl != null)
        {
            return wl.CriticalRate;
        }
        else
            return 0;
    }

    /// <summary>
    /// Get weapon base attack power based on its level.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private int GetWeaponBaseAtk (WeaponType type)
    {
        string id = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        UserWeapon uw = GM.Service<WeaponService>().GetUserWeapon(id);
        // Unlike the rate lookups, an unowned weapon returns 0 at once without a level-0 lookup,
        // so it adds no base attack.
        if (uw == null) {
            return 0;
        }

        int level = uw.Level;
        MasterWeaponLevel wl = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(id, level);
        if (wl != null)
        {
            return wl.ATK;
        }
        else
            return 0;
    }

    /// <summary>
    /// Maps a status to its icon name; both poison kinds share one icon, and any status not listed
    /// yields null.
    /// </summary>
    public string GetIconNameByStatus(PlayerStatus s)
    {
        string icon = null;
        switch(s)
        {
            case PlayerStatus.POISON:
            case PlayerStatus.DEAD_POISON:
                icon = "Poison";
                break;
            case PlayerStatus.BURN:
                icon = "Burn";
                break;
            case PlayerStatus.FROST_BITE:
                icon = "FrostBite";
                break;
            case PlayerStatus.PARALYSIS:
                icon = "Paralysis";
                break;
            case PlayerStatus.SLEEP:
                icon = "Sleep";
                break;
            case PlayerStatus.CURSE:
                icon = "Curse";
                break;
            case PlayerStatus.STUN:
                icon = "Stun";
                break;            
        }
        return icon;
    }

    /// <summary>
    /// Only Strong attacks are scaled, by 1.2.
    /// </summary>
    private float GetEnemyDamageByAttack(float atk, AttackType type = AttackType.None)
    {
        float rAtk = atk;
        if(type == AttackType.Strong)
        {
            rAtk *= 1.2f;
        }
        return rAtk;
    }

    private float[,] PreparedCustomCombatData(string sizeID) {
        CustomCombatData customData = GM.Service<FieldService>().GetCustomCombatDataBySizeID(sizeID);

        // Row order is Katana, GreatSword, Dagger, TwinAxe, ShieldSword; GetHitableValue picks the
        // row by weapon value minus one, so this order must follow the WeaponType order.
        float[,] f_EnemyCombatDatas = new float[5, 4] {
            { customData.Katana1, customData.Katana2, customData.Katana3, customData.KatanaPower },
            { customData.GreatSword1, customData.GreatSword2, customData.GreatSword3, customData.GreatSwordPower },
            { customData.Dagger1, customData.Dagger2, customData.Dagger3, customData.DaggerPower },
            { customData.TwinAxe1, customData.TwinAxe2, customData.TwinAxe3, customData.TwinAxePower },
            { customData.ShieldSword1, customData.ShieldSword2, customData.ShieldSword3, customData.ShieldSwordPower }
        };
        return f_EnemyCombatDatas;
    }

    private float GetHitableValue(string enemySizeID, WeaponType wpT, AttackType atkT) {
        // Weapon value 1 reads row 0, and a weapon value of 0 or less returns 0 below. Combo
        // attacks read the column of their value minus one, every Power attack reads column 3, and
        // any other attack type returns 0.
        int wpIndex = (int)wpT - 1;
        int atkIndex = -1;

        switch (atkT) {
            case AttackType.Combo_1:
            case AttackType.Combo_2:
            case AttackType.Combo_3:
                atkIndex = (int)atkT - 1;
                break;
            case AttackType.Power_1:
            case AttackType.Power_2:
            case AttackType.Power_3:
                atkIndex = 3;
                break;
        }

        if (atkIndex < 0 || wpIndex < 0) {
            return 0;
        }

        if (enemySizeID.CompareTo(EnemySize.S_SMALL.ToString()) == 0) {
            return f_SmallEnemyCombatDatas[wpIndex, atkIndex];
        }

        if (enemySizeID.CompareTo(EnemySize.S_MEDIUM.ToString()) == 0) {
            return f_MediumEnemyCombatDatas[wpIndex, atkIndex];
        }

        if (enemySizeID.CompareTo(EnemySize.S_LARGE.ToString()) == 0) {
            return f_LargeEnemyCombatDatas[wpIndex, atkIndex];
        }

        // Any size other than small, medium and large, including an unknown ID, uses the boss
        // table.
        return f_BossEnemyCombatDatas[wpIndex, atkIndex];
    }
}
