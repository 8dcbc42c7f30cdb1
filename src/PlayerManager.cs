/*
 * Keeps the player character's runtime state and applies the rules that change it: level stats,
 * tattoo and item buffs, timed ailments, timed immunities, stamina regeneration, damage, death and
 * weapon choice. Stats live on PlayerModel and visuals on PlayerView, both set through public
 * properties. LoadPlayer starts the view request, and once the view exists a SetData overload
 * fills stats from the level row, tattoo buffs and saved statuses. Methods that add or remove item
 * buffs end with SetMaxStats, and those that add or remove ailments recompute PlayerFreeze. Update
 * advances the buff, ailment and immunity timers each frame, and FixedUpdate tracks the NavMesh
 * area under the player. SaveStatus and LoadStatus carry the timed entries through UserInfoService
 * using id strings that LoadStatus routes by their content.
 */
#define LOGGER

using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class PlayerManager : MonoBehaviour, IManager<PlayerManager>
{
    /// <summary>
    /// Set through the PlayerView property. IsLoading reports true while it is null, and several
    /// methods here use it without a check, so it must be assigned before they run.
    /// </summary>
    private PlayerView playerView;
    /// <summary>
    /// Holds the live stats. UpdateStamina and CostStamina skip their work while it is null, but
    /// the SetData overloads, UseItem and SetMaxStats do not check it.
    /// </summary>
    private PlayerModel playerModel;
    /// <summary>
    /// Guards UseItemTele, which acts only in Available and then switches to Traveling; nothing in
    /// this class sets it back.
    /// </summary>
    public enum TeleState
    {
        Available,
        Traveling
    }

    [HideInInspector]
    public TeleState currentTeleSate = TeleState.Available;

    [HideInInspector]
    public string ItemTeleId;

    /// <summary>
    /// Active ailments keyed by type, so each type is held at most once. AddBadStatus ignores a
    /// second add of the same type rather than refreshing its timer.
    /// </summary>
    private Dictionary<PlayerStatus, BadStatus> dicBadStatus = new Dictionary<PlayerStatus, BadStatus>();
    /// <summary>
    /// Effect objects spawned for each ailment, kept so RemoveBadStatus can destroy them; a type
    /// gets at most one entry.
    /// </summary>
    private Dictionary<PlayerStatus, GameObject> dicBadStatusEff = new Dictionary<PlayerStatus, GameObject>();
    /// <summary>
    /// Percent bonuses read from TattooService by SetBuffFromTattoo. GetTattooBuff returns 0 for
    /// any type not read yet.
    /// </summary>
    private Dictionary<TattooType, int> buffFromTattoo = new Dictionary<TattooType, int>();
    /// <summary>
    /// Timed buffs from items, at most one per TattooType. UpdateBuffTime counts them down and
    /// RemoveBuff drops them.
    /// </summary>
    private Dictionary<TattooType, BuffData> dicBuffFromItem = new Dictionary<TattooType, BuffData>();
    /// <summary>
    /// Timed ailment immunities from items. While a type is here, AddBadStatus refuses that
    /// ailment.
    /// </summary>
    private Dictionary<PlayerStatus, ImmuneData> dicImmune = new Dictionary<PlayerStatus, ImmuneData>();

    /// <summary>
    /// Seconds left before stamina may regenerate. CostStamina sets it to the model's
    /// StaminaRegenDelay and UpdateStamina counts it down.
    /// </summary>
    private float staminaRegenTimer = 0.0f;

    /// <summary>
    /// Lowest HP that over-time damage can leave, so ticking ailments never kill on their own.
    /// </summary>
    private int limitHP = 1;
    /// <summary>
    /// Stamina gained per scaled second once the delay has run out; with a scaled delta of 0.02
    /// that is 0.1 per frame.
    /// </summary>
    private float staminaRegenValue = 5.0f;

    /// <summary>
    /// Weapon in each hand. LoadPlayer fills these fields directly, so the UserInfoService update
    /// in the LeftWeapon and RightWeapon setters does not run there.
    /// </summary>
    private WeaponType rightWeapon = WeaponType.None;
    private WeaponType leftWeapon = WeaponType.Katana;
    /// <summary>
    /// Last action of any kind. The LastAction setter keeps lastWeaponAction at the last value that
    /// was not None.
    /// </summary>
    private WeaponType lastAction;
    private WeaponType lastWeaponAction;

    /// <summary>
    /// Fixed values exposed read-only through SqrRange and SqrEnemyRange.
    /// </summary>
    private float sqrRange = 300.0f;
    private float sqrEnemyRange = 1200.0f;

    /// <summary>
    /// Reused out parameter for NavMesh.SamplePosition in FixedUpdate.
    /// </summary>
    private UnityEngine.AI.NavMeshHit navMeshHit;
    /// <summary>
    /// Area name found by the last FixedUpdate sample. It keeps its old value when sampling finds
    /// no point or no listed layer matches.
    /// </summary>
    private string currentNavLayer = "Walkable"; 
    public string GET_NAV_LAYER
    {
        get
        {
            return currentNavLayer;
        }
    }

    /// <summary>
    /// Raised with the current area name on each FixedUpdate that finds a NavMesh point, even when
    /// the area has not changed.
    /// </summary>
    private Action<string> _onNavUpdate;
    public Action<string> OnNavUpdate { get { return _onNavUpdate; } set { _onNavUpdate = value; } }

    /// <summary>
    /// Raised with the old area name and then the new one, before currentNavLayer is overwritten.
    /// </summary>
    private Action<string,string> _onChangeNavLayer;
    public Action<string, string> OnChangeNavLayer { get { return _onChangeNavLayer; } set { _onChangeNavLayer = value; } }

    /// <summary>
    /// Setting None records the absence of an action without losing the last weapon used, so
    /// UpWeaponExp can still credit it: Katana followed by None leaves LastWeaponAction at Katana.
    /// </summary>
    public WeaponType LastAction
    {
        set
        {
            if (value != WeaponType.None)
            {
                lastWeaponAction = value;
            }

            lastAction = value;
        }

        get
        {
            return lastAction;
        }
    }

    public WeaponType LastWeaponAction
    {
        set
        {
            lastWeaponAction = value;
        }

        get
        {
            return lastWeaponAction;
        }
    }

    /// <summary>
    /// Setting a hand also reports the weapon id to UserInfoService, with true for the left hand.
    /// None sends the empty string that GetWeaponID returns.
    /// </summary>
    public WeaponType LeftWeapon
    {
        set
        {
            leftWeapon = value;
            GM.Service<UserInfoService>().UpdateWeaponInfo(true, GetWeaponID(value));
        }

        get
        {
            return leftWeapon;
        }
    }

    public WeaponType RightWeapon
    {
        set
        {
            rightWeapon = value;
            GM.Service<UserInfoService>().UpdateWeaponInfo(false, GetWeaponID(value));
        }

        get
        {
            return rightWeapon;
        }
    }

    public float SqrRange
    {
        get
        {
            return sqrRange;
        }
    }

    public float SqrEnemyRange
    {
        get
        {
            return sqrEnemyRange;
        }
    }

    public PlayerView PlayerView
    {
        get { return playerView; }
        set { playerView = value; }
    }

    public PlayerModel PlayerModel
    {
        get { return playerModel; }
        set { playerModel = value; }
    }

    /// <summary>
    /// True while the view request from LoadPlayer is unfinished or no PlayerView has been
    /// assigned. Before LoadPlayer the request is null, so only the view decides.
    /// </summary>
    public bool IsLoading
    {
        get
        {
            if ((asyncRequests != null && !asyncRequests.isDone) || playerView == null)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Set by LoadPlayer and read only by IsLoading.
    /// </summary>
    private ResourceRequest asyncRequests = null;

    /// <summary>
    /// Runs once. Later calls return at once because IsReady stays true, so the OnLevelUp handler
    /// is added a single time here. It returns this so that calls can be chained.
    /// </summary>
    public PlayerManager Init()
    {
        if (IsReady)
            return this;

        AllowAttack = true;

        GM.Service<UserInfoService>().OnLevelUp += OnLevelUp;
        IsReady = true;

        return this;
    }

    void Update()
    {
        // Scales frame time by the game time scale, so a scale of 0 freezes stamina regeneration
        // and a scale of 2 doubles it.
        var deltaTime = GM.TimeManager.TIMESCALE * Time.deltaTime;

        UpdateStamina(deltaTime);
        // Ailment, immunity and buff timers run only while time moves, no game event is running
        // and no teleport is active. Those timers pause without losing their remaining time, while
        // stamina stays outside this guard.
        if (GM.TimeManager.TIMESCALE > 0 && !GM.GameEvent.Controller.IsRunning && !GM.Teleport.IsTeleporting)
        {
            UpdateBadStatusTime(deltaTime);
            UpdateImmuneTime(deltaTime);
            UpdateBuffTime(deltaTime);

            // Listeners get the same scaled delta, and only in frames where the timers ran.
            if (OnUpdate != null)
                OnUpdate(deltaTime);
        }
    }
    void FixedUpdate()
    {
        if (!SystemSingleton<GM>.Instance.Loading && this.PlayerView != null)
        {            
            // Looks for a NavMesh point within 1 unit of the player, over every area (mask -1).
            if (UnityEngine.AI.NavMesh.SamplePosition(this.PlayerView.transform.position, out navMeshHit, 1, -1))
            {
                // Each listed layer whose area bit is in the hit mask becomes current in turn. If
                // several match, the last one in NavMeshLayer.layers wins, and the change event
                // can fire more than once in a single step. Shifting 1 by the area index gives its
                // bit: index 3 gives mask 8.
                foreach(var layer in NavMeshLayer.layers)
                {                    
                    var mask = 1 << UnityEngine.AI.NavMesh.GetAreaFromName(layer.Key);
                    if ((navMeshHit.mask & mask) != 0)
                    {                        
                        if(layer.Key != currentNavLayer)
                        {
                            if (_onChangeNavLayer != null)
                                _onChangeNavLayer(currentNavLayer, layer.Key);
                        }
                        currentNavLayer = layer.Key;
                    }
                }
                if (_onNavUpdate != null)
                    _onNavUpdate(currentNavLayer);
            }
        }
    }
    /// <summary>
    /// While the delay set by the last CostStamina runs, no stamina is regained. After it ends,
    /// stamina grows by staminaRegenValue per scaled second until it reaches StaminaMax.
    /// </summary>
    private void UpdateStamina(float deltaTime)
    {
        if (playerModel != null)
        {
            if (staminaRegenTimer > 0)
            {
                staminaRegenTimer -= deltaTime;
            }
            else
            {
                playerModel.Stamina += playerModel.Stamina >= playerModel.StaminaMax ? 0 : (staminaRegenValue * deltaTime);
            }
        }
    }

    /// <summary>
    /// Only sets the hands and starts the view request. IsLoading stays true until that request
    /// completes and a PlayerView is assigned, and the stats are filled later by a SetData
    /// overload.
    /// </summary>
    public void LoadPlayer(UserInfo userInfo)
    {
        leftWeapon = GetWeaponType(userInfo.MainWeaponId);
        rightWeapon = GetWeaponType(userInfo.SubWeaponId);

        asyncRequests = GM.Objects.InstanceView(userInfo.PlayerId);
    }

    /// <summary>
    /// Maps a stored weapon id to its WeaponType. Any unknown id, null included, falls to the
    /// default case and gives None; GetWeaponID is the reverse mapping.
    /// </summary>
    public WeaponType GetWeaponType(string weaponID)
    {
        WeaponType wt = WeaponType.None;
        switch (weaponID)
        {
            case "WEA_0001":
                wt = WeaponType.Katana;
                break;

            case "WEA_0002":
                wt = WeaponType.GreatSword;
                break;

            case "WEA_0003":
                wt = WeaponType.Dagger;
                break;

            case "WEA_0004":
                wt = WeaponType.TwinAxe;
                break;

            case "WEA_0005":
                wt = WeaponType.ShieldSword;
                break;

            default:
                wt = WeaponType.None;
                break;

        }
        return wt;
    }

    /// <summary>
    /// Reverse of GetWeaponType. None or any unlisted value gives string.Empty.
    /// </summary>
    public string GetWeaponID(WeaponType wt)
    {
        string weaponID = string.Empty;
        switch (wt)
        {
            case WeaponType.Katana:
                weaponID = "WEA_0001";
                break;

            case WeaponType.GreatSword:
                weaponID = "WEA_0002";
                break;

            case WeaponType.Dagger:
                weaponID = "WEA_0003";
                break;

            case WeaponType.TwinAxe:
                weaponID = "WEA_0004";
                break;

            case WeaponType.ShieldSword:
                weaponID = "WEA_0005";
                break;
        }

        return weaponID;
    }

    /// <summary>
    /// Rebuilds stats from the saved level with HP and stamina refilled to their maximums and
    /// rebinds the animator. It then drops every ailment without turning area poison into poison,
    /// while buffs and immunities are kept.
    /// </summary>
    public void ResetStats()
    {
        UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();

        var level = GM.Service<BaseObjectService>().PlayerLVCrud.Find(userInfo.Level);
        SetData(level, true);
        this.PlayerView.AnimationViewComponent.Animator.Rebind();
        RemoveAllBadStatus(false);
    }

    public void SetData(UserInfo userInfo)
    {
        // Read first: writing the model writes this same user info, and SetMaxStats below clamps
        // both to the maximums without the buffs.
        float savedHp = userInfo.HP;
        float savedStamina = userInfo.Stamina;
        playerModel.Exp = userInfo.Exp;
        playerModel.Hp = userInfo.HP;
        playerModel.Stamina = userInfo.Stamina;
        // Warp places the NavMeshAgent at the saved position directly instead of walking it there.
        playerView.TransformViewComponent.Agent.Warp(new Vector3(userInfo.LastPositionX, userInfo.LastPositionY, userInfo.LastPositionZ));
        playerView.LookAt(Quaternion.Euler(0f, userInfo.LastRotation, 0f) * transform.forward);
        playerView.ClearClothDatas();

        var level = GM.Service<BaseObjectService>().PlayerLVCrud.Find(userInfo.Level);
        SetData(level, false);
        SetAllBuffFromTattoo();
        LoadStatus();
        playerModel.Hp = Math.Min(savedHp, playerModel.HpMax);
        playerModel.Stamina = Math.Min(savedStamina, playerModel.StaminaMax);
        isDie = false;
        this.PlayerView.AnimationViewComponent.SetSpeed(1);
    }

    /// <summary>
    /// Does the same load as the one-argument overload, except that stamina is forced to StaminaMax
    /// after the level is applied. HP keeps whatever the level call and the later clamps leave:
    /// with resetCurrent false, a saved HP above the maximum computed at that point is cut down to
    /// it.
    /// </summary>
    public void SetData(UserInfo userInfo, bool resetCurrent)
    {
        playerModel.Exp = userInfo.Exp;
        playerModel.Hp = userInfo.HP;
        playerModel.Stamina = userInfo.Stamina;
        playerView.TransformViewComponent.Agent.Warp(new Vector3(userInfo.LastPositionX, userInfo.LastPositionY, userInfo.LastPositionZ));
        playerView.LookAt(Quaternion.Euler(0f, userInfo.LastRotation, 0f) * transform.forward);
        playerView.ClearClothDatas();

        var level = GM.Service<BaseObjectService>().PlayerLVCrud.Find(userInfo.Level);
        SetData(level, resetCurrent);
		// Runs after the level is applied, so StaminaMax already reflects the level. The tattoo
		// refresh below can raise the maximum while the current value stays where it was.
		playerModel.Stamina = playerModel.StaminaMax; // Reset Stamina
        SetAllBuffFromTattoo();
        LoadStatus();
        isDie = false;
        this.PlayerView.AnimationViewComponent.SetSpeed(1);
    }

    /// <summary>
    /// Copies one level row into the model and recomputes the maximums. The
    /// unsubscribe-then-subscribe pair leaves a single OnLevelUp handler whenever at most one was
    /// attached before. HpMax and StaminaMax are first raised to at least the level values, but
    /// SetMaxStats then recomputes both from the new defaults plus buffs, and that result is the
    /// one that stands.
    /// </summary>
    public void SetData(MasterPlayerLV level, bool resetCurrent)
    {
        if (GM.Service<UserInfoService>().OnLevelUp != null)
            GM.Service<UserInfoService>().OnLevelUp -= OnLevelUp;

        GM.Service<UserInfoService>().OnLevelUp += OnLevelUp;

        playerModel.Level = level.Id;
        playerModel.Atk = level.Atk;
        playerModel.Def = level.Def;
        playerModel.HpMaxDefault = level.HpMax;
        playerModel.HpMax = playerModel.HpMax > level.HpMax ? playerModel.HpMax : level.HpMax;
        playerModel.ExpNeed = level.ExpNeed;
        playerModel.StaminaMaxDefault = level.StaminaMax;
        playerModel.StaminaMax = playerModel.StaminaMax > level.StaminaMax ? playerModel.StaminaMax : level.StaminaMax;
        playerModel.StaminaRegen = level.StaminaRegen;
        playerModel.StaminaRegenDelay = level.StaminaDelayRegen;
        // Clamps current HP and stamina to the new maximums, so a lower level row shrinks them;
        // resetCurrent then refills both.
        SetMaxStats();

        if (resetCurrent)
            playerModel.Hp = playerModel.HpMax;
        if (resetCurrent)
            playerModel.Stamina = playerModel.StaminaMax;

        playerModel.AtkDefault = level.Atk;
        playerModel.DefDefault = level.Def;
    }

    /// <summary>
    /// Subscribed by Init and re-subscribed by SetData(level). It applies the new level with HP and
    /// stamina refilled, then plays the level-up UI, effect and sound.
    /// </summary>
    void OnLevelUp(UserInfo newInfo)
    {
        Logger.LogWarning("----------------OnLevelUp");
        MasterPlayerLV level = GM.Service<UserInfoService>().GetLevel(newInfo.Level);
        SetData(level, true);
        UIMan.Instance.GetHandler<UIBattle>().ShowLevelUp();
        GM.Effect.Play(EffName.eff_LvUp, true, false);
        GM.Sound.PlayEffect(SoundType.SFX_LEVELUP);
    }

    /// <summary>
    /// Refills HP and stamina only; ailments, buffs and immunities stay as they are.
    /// </summary>
    public void Recovery()
    {
        playerModel.Hp = playerModel.HpMax;
        playerModel.Stamina = playerModel.StaminaMax;
    }

    /// <summary>
    /// Takes stamina, stops at 0 and restarts the regen delay whatever the amount: a cost of 10
    /// with 6 left leaves 0 and a full StaminaRegenDelay wait. ICE and HEAT ticks call this with 1.
    /// </summary>
    public void CostStamina(float amount)
    {
        if (playerModel != null)
        {
            playerModel.Stamina -= amount;
            if (playerModel.Stamina < 0)
            {
                playerModel.Stamina = 0;
            }
            staminaRegenTimer = playerModel.StaminaRegenDelay;
        }
    }

    /// <summary>
    /// Credits the last weapon used, not the weapons currently held in either hand.
    /// </summary>
    public void UpWeaponExp()
    {
        string weaponID = GetWeaponID(lastWeaponAction);
        GM.Service<WeaponService>().UpWeaponExp(weaponID);
    }

    #region AllAction
    /// <summary>
    /// Does nothing for an empty slot or a dead player. It heals by percentages of the maximums,
    /// capped at them: Hp 40, HpMax 200 and item.HP 25 give 40 + 25*200/100 = 90. Immunity, timed
    /// buffs and the ailment cure come after the heal, and the buff step runs SetMaxStats, which
    /// can lift the maximums after the heal has already been capped.
    /// </summary>
    public void UseItem(int slot)
    {
        MasterItem item = GM.Service<ItemService>().GetMasterItemBySlot(slot);
        if (item == null || isDie)
            return;

        float hp = playerModel.Hp + item.HP * playerModel.HpMax / 100f;
        hp = Mathf.Min(hp, playerModel.HpMax);
        playerModel.Hp = hp;

        float stamina = playerModel.Stamina + item.Stamina * playerModel.StaminaMax / 100f;
        stamina = Mathf.Min(stamina, playerModel.StaminaMax);
        playerModel.Stamina = stamina;

        SetImmune(item);
        SetBuffFromItem(item);
        RemoveBadStatusFromItem(item);
        PlayUseItemEffect(item.EffectPrefab);
        PlayerSoundItemEffect(item);
    }

    /// <summary>
    /// Acts only from Available. It switches to Traveling before refreshing the battle item list
    /// and calling Arrive, so a second call during travel does nothing.
    /// </summary>
    public void UseItemTele()
    {
        if (currentTeleSate == TeleState.Available)
        {
            this.currentTeleSate = TeleState.Traveling;
            if (UIMan.Instance.GetHandler<UIBattle>())
            {
                UIMan.Instance.GetHandler<UIBattle>().RefreshItemList();
            }
            GM.Teleport.Arrive();
        }
    }

    /// <summary>
    /// Same steps as the slot overload, but the item is looked up by its id.
    /// </summary>
    public void UseItem(string id)
    {
        MasterItem item = GM.Service<ItemService>().GetMasterItem(id);
        if (item == null || isDie)
            return;
        float hp = playerModel.Hp + item.HP * playerModel.HpMax / 100f;
        hp = Mathf.Min(hp, playerModel.HpMax);
        playerModel.Hp = hp;

        float stamina = playerModel.Stamina + item.Stamina * playerModel.StaminaMax / 100f;
        stamina = Mathf.Min(stamina, playerModel.StaminaMax);
        playerModel.Stamina = stamina;
        
        SetImmune(item);
        SetBuffFromItem(item);
        RemoveBadStatusFromItem(item);
        PlayUseItemEffect(item.EffectPrefab);
        PlayerSoundItemEffect(item);
    }

    /// <summary>
    /// Ignored while teleporting or dead. Over-time damage stops at limitHP and never reaches the
    /// death check, so only direct hits can kill.
    /// </summary>
    public void OnDamage(float damage, bool isDamageOverTime = false, bool ignoreDef = false)
    {
        if (GM.Teleport.IsTeleporting) return;
        if (isDie == false)
        {
            if (isDamageOverTime)
            {
                if (this.PlayerModel.Hp - damage < limitHP)
                {
                    this.PlayerModel.Hp = limitHP;
                }
                else
                {
                    this.PlayerModel.Hp -= damage;
                }
            }
            else
            {
                if (ignoreDef)
                {
                    this.PlayerModel.Hp -= damage;
                }
                else
                {
                    // Defense is Def raised by the general and per-hand DEF tattoo percents, plus
                    // shield defense, then scaled by the item DEF buff and subtracted from the
                    // hit; what is left shrinks by the view's reduce ratio. Def 50 with 10% + 10%
                    // gives 60, a shield of 20 makes 80, and a 25% item buff gives 100. A 150 hit
                    // then leaves 50, and a reduce of 0.2 leaves 40.
                    float buff = GetTattooBuff(TattooType.DEF);
                    float buffLeftWeapon = 0f, buffRightWeapon = 0f;
                    if (LeftWeapon != WeaponType.None)
                    {
                        string leftWeaponToString = LeftWeapon.ToString().ToUpper();
                        // The upper-cased weapon name plus a suffix forms a TattooType name, so
                        // TwinAxe gives TWINAXE_DEF; Enum.Parse throws if no such member exists.
                        TattooType leftDEFTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), leftWeaponToString + "_DEF");
                        buffLeftWeapon = GetTattooBuff(leftDEFTattooType);
                    }
                    if (RightWeapon != WeaponType.None)
                    {
                        string rightWeaponToString = RightWeapon.ToString().ToUpper();
                        TattooType rightDEFTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), rightWeaponToString + "_DEF");
                        buffRightWeapon = GetTattooBuff(rightDEFTattooType);

                    }
                    float playerDef = (PlayerModel.Def * (1 + (buff + buffLeftWeapon + buffRightWeapon) / 100f));
                    float weaponDefense = GetWeaponBaseDefense();
                    float totalDef = playerDef + weaponDefense;
                    float totalDefItemBuff = totalDef * (1 + GetItemBuff(TattooType.DEF) / 100f);
                    float realDamage = damage - totalDefItemBuff;
                    realDamage -= realDamage * playerView.GetDamageReduce();
                    Logger.Log("Real DAMAGE: " + realDamage);
                    // HP is cut to a whole number, and a result of 0 or less still costs 1 HP.
                    this.PlayerModel.Hp = (int)(this.PlayerModel.Hp - (realDamage > 0 ? realDamage : 1));
                }
                // Under the invincibility cheat HP is held at 1. Otherwise it is pinned to 0 and
                // death starts.
                if (this.PlayerModel.Hp <= 0)
                {
                    if (GM.Combat.bInvincibleCheat)
                    {
                        this.PlayerModel.Hp = 1;
                        return;
                    }
                    this.PlayerModel.Hp = 0;
                    PlayerDead();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Effects named none are skipped. Otherwise the prefab is loaded from its resource path and
    /// spawned as a child of the view at its origin with unit scale; the object is not tracked
    /// here.
    /// </summary>
    void PlayUseItemEffect(EffName effname)
    {
        if (effname == EffName.none) return;
        string path = ResourceConvention.Instance.GetFilePath(effname.ToString());
        var eff = Instantiate(ResManager.LoadResource<GameObject>(path));
        eff.transform.SetParent(playerView.transform);
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Plays one sound, chosen by first match: HP heal, then stamina heal, then a cure, then a
    /// maximum bonus, and otherwise the buff sound.
    /// </summary>
    void PlayerSoundItemEffect(MasterItem item)
    {
        if(item.HP > 0)
        {
            GM.Sound.PlayEffect(SoundType.SFX_HP_HEAL);
        }
        else if (item.Stamina > 0)
        {
            GM.Sound.PlayEffect(SoundType.SFX_STA_HEAL);
        }
        else if (item.BadStatus != PlayerStatus.NONE)
        {
            GM.Sound.PlayEffect(SoundType.SFX_STAT_HEAL);
        }
        else if (item.MaxHPBonus > 0 || item.MaxStaminaBonus > 0)
        {
            GM.Sound.PlayEffect(SoundType.SFX_HP_UP);
        }
        else
        {
            GM.Sound.PlayEffect(SoundType.SFX_GOKEN_SE_BUFF_1);
        }
    }

    /// <summary>
    /// Unknown ids are ignored. The id is passed on so that the poison RemoveBadStatus adds when
    /// area poison ends plays no sound.
    /// </summary>
    public void AddBadStatus(string id, float timeLifeRemain = -1f)
    {
        MasterBadStatusData badStatus = GM.Service<BadStatusService>().GetBadStatusData(id);
        if (badStatus != null)
        {
            AddBadStatus(badStatus, timeLifeRemain, id);
        }
    }

    /// <summary>
    /// Applies an ailment unless something blocks it. A negative timeLifeRemain means a fresh
    /// ailment with its full LifeTime, and a value of zero or more restores a saved ailment with
    /// that much time left.
    /// </summary>
    public void AddBadStatus(MasterBadStatusData bads, float timeLifeRemain = -1f, string id = "")
    {
        if (isDie == true)
            return;

        // TutorialBadStatus is called before any of the checks, so it also runs for ailments that
        // end up blocked.
        GM.Tutorial.TutorialBadStatus();

        // An ailment of the same type that is already active makes this add a no-op, and its timer
        // is not refreshed. An active immunity blocks the add in the same way.
        if (dicBadStatus.ContainsKey(bads.Type)) return;
        if (dicImmune.ContainsKey(bads.Type)) return;

        // STUN outranks PARALYSIS and SLEEP, and PARALYSIS outranks SLEEP, so a weaker hold cannot
        // be added over a stronger one.
        if (dicBadStatus.ContainsKey(PlayerStatus.STUN))
        {
            if (bads.Type == PlayerStatus.SLEEP || bads.Type == PlayerStatus.PARALYSIS)
                return;
        }

        if (dicBadStatus.ContainsKey(PlayerStatus.PARALYSIS))
        {
            if (bads.Type == PlayerStatus.SLEEP)
                return;
        }

        // A new STUN clears PARALYSIS and SLEEP before the resist roll, so they are gone even if
        // the stun itself is then resisted.
        if(bads.Type == PlayerStatus.STUN)
        {
            RemoveBadStatus(PlayerStatus.PARALYSIS);
            RemoveBadStatus(PlayerStatus.SLEEP);
        }

        // Random.Range with int bounds excludes the upper bound, so the roll is 1 to 99. A tattoo
        // resist of 30 blocks rolls 1 to 30, which is 30 chances in 99, and a resist of 99 or more
        // blocks every roll.
        int randomValue = UnityEngine.Random.Range(1, 100);
        int buffImmune = GM.Service<TattooService>().GetBuff(bads.Type);

        Logger.Log("Random Value: " + randomValue + " - Player Immune: " + buffImmune);
        if (randomValue <= buffImmune)
            return;

        // BAD_POISON is the id RemoveBadStatus passes when area poison ends, so that follow-on
        // poison is added without a sound.
        if(id != "BAD_POISON")
        {
            PlayerSoundEffectBadStatus(bads.Type);
        }

        // UI listeners receive the full life time followed by the time left.
        if (timeLifeRemain < 0f)
        {
            dicBadStatus.Add(bads.Type, new BadStatus(bads));
            if (OnAddBadStatus != null)
                OnAddBadStatus(bads.Type, bads.Icon, bads.LifeTime, bads.LifeTime);
        }
        else
        {
            dicBadStatus.Add(bads.Type, new BadStatus(bads, timeLifeRemain));
            if (OnAddBadStatus != null)
                OnAddBadStatus(bads.Type, bads.Icon, bads.LifeTime, timeLifeRemain);
        }

        // Spawns a visual for each listed type, parented to the view so it follows the player;
        // types without a case get none. PARALYSIS, SLEEP and CURSE also switch the view into
        // their state.
        switch (bads.Type)
        {
            case PlayerStatus.PARALYSIS:
                playerView.Paralysis();
                GameObject effect = GM.Effect.CloneEffect(EffName.eff_paralysis, playerView.transform.position, playerView.transform.forward, true);
                effect.transform.SetParent(playerView.transform);
                if(!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect);
                break;

            case PlayerStatus.SLEEP:
                playerView.Sleep();
                GameObject effect1 = GM.Effect.CloneEffect(EffName.eff_sleep, playerView.transform.position, playerView.transform.forward, true);
                effect1.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect1);
                break;

            case PlayerStatus.CURSE:
                playerView.Curse();
                GameObject effect2 = GM.Effect.CloneEffect(EffName.eff_cursed, playerView.transform.position, playerView.transform.forward, true);
                effect2.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect2);
                break;

            case PlayerStatus.STUN:
                GameObject stunGo = playerView.Stun();
                stunGo.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, stunGo);
                break;

            case PlayerStatus.POISON:
            case PlayerStatus.DEAD_POISON:
                GameObject effect3 = GM.Effect.CloneEffect(EffName.eff_poison, playerView.transform.position + Vector3.up * 1.5f, playerView.transform.forward, true);
                effect3.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect3);
                break;
            case PlayerStatus.BURN:
                GameObject effect4 = GM.Effect.CloneEffect(EffName.eff_burn, playerView.transform.position, playerView.transform.forward, true);
                effect4.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect4);
                break;
            case PlayerStatus.FROST_BITE:
                GameObject effect5 = GM.Effect.CloneEffect(EffName.eff_frostBite, playerView.transform.position, playerView.transform.forward, true);
                effect5.transform.SetParent(playerView.transform);
                if (!dicBadStatusEff.ContainsKey(bads.Type))
                    dicBadStatusEff.Add(bads.Type, effect5);
                break;
        }

        // The player is frozen while any of STUN, SLEEP, PARALYSIS or CURSE is active.
        // RemoveBadStatus recomputes the same test.
        playerModel.PlayerFreeze = dicBadStatus.ContainsKey(PlayerStatus.STUN) 
            || dicBadStatus.ContainsKey(PlayerStatus.SLEEP) 
            || dicBadStatus.ContainsKey(PlayerStatus.PARALYSIS)
            || dicBadStatus.ContainsKey(PlayerStatus.CURSE);
    }

    /// <summary>
    /// Ailments without a case, such as STUN, ICE, HEAT and LAVA, play nothing here.
    /// </summary>
    void PlayerSoundEffectBadStatus(PlayerStatus type)
    {
        switch (type)
        {
            case PlayerStatus.BURN:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_BURN);
                break;

            case PlayerStatus.CURSE:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_CURSE);
                break;

            case PlayerStatus.FROST_BITE:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_FROZEN);
                break;

            case PlayerStatus.PARALYSIS:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_PARALYZE);
                break;

            case PlayerStatus.POISON:
            case PlayerStatus.DEAD_POISON:
            case PlayerStatus.AREA_POISON:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_POISON);
                break;

            case PlayerStatus.SLEEP:
                GM.Sound.PlayEffect(SoundType.SFX_BAD_SLEEP);
                break;
        }
    }

    /// <summary>
    /// Counts down both timers of each ailment. When the effect timer reaches 0 it refills to
    /// EffectTime and the ailment ticks: the poison kinds, FROST_BITE and LAVA deal their Value as
    /// over-time damage, and ICE and HEAT cost 1 stamina. With an EffectTime of 1 and a Value of 5,
    /// poison takes 5 HP per second.
    /// </summary>
    void UpdateBadStatusTime(float deltaTime)
    {
        if (GM.Teleport.IsTeleporting) return;
        List<PlayerStatus> dicRemove = new List<PlayerStatus>();
        foreach (var data in dicBadStatus)
        {
            data.Value.TimeEffectRemain -= deltaTime;
            data.Value.TimeLifeRemain -= deltaTime;

            if (data.Value.TimeEffectRemain <= 0)
            {
                data.Value.TimeEffectRemain = data.Value.Data.EffectTime;
                if (data.Key == PlayerStatus.FROST_BITE || data.Key == PlayerStatus.POISON || data.Key == PlayerStatus.DEAD_POISON || data.Key == PlayerStatus.AREA_POISON || data.Key == PlayerStatus.LAVA)
                {
                    // Over-time OnDamage never calls PlayerDead, so the dictionary is not changed
                    // while this loop walks it.
                    OnDamage((int)data.Value.Data.Value, true);
                }

                if (data.Key == PlayerStatus.ICE || data.Key == PlayerStatus.HEAT)
                {
                    CostStamina(1);
                }
            }    

            // AREA_POISON, LAVA, HEAT and ICE never expire by time and stay until another call
            // removes them. Expired ailments are collected here and removed after the loop.
            if (data.Value.TimeLifeRemain <= 0)
            {
                if (data.Key != PlayerStatus.AREA_POISON && data.Key != PlayerStatus.LAVA && data.Key != PlayerStatus.HEAT && data.Key != PlayerStatus.ICE)
                {
                    dicRemove.Add(data.Key);
                }
            }

            // Feeds the remaining time to the animator so the hold animations last as long as the
            // timer.
            switch (data.Key)
            {
                case PlayerStatus.STUN:
                    playerView.AnimationViewComponent.SetFloat(AnimatorParameter.STUN_DURATION, data.Value.TimeLifeRemain);
                    break;
                case PlayerStatus.PARALYSIS:
                    playerView.AnimationViewComponent.SetFloat(AnimatorParameter.PARALYSIS_DURATION, data.Value.TimeLifeRemain);
                    playerView.AnimationViewComponent.SetParalysisDuration(data.Value.TimeLifeRemain);
                    break;
                case PlayerStatus.SLEEP:
                    playerView.AnimationViewComponent.SetFloat(AnimatorParameter.SLEEP_DURATION, data.Value.TimeLifeRemain);
                    break;
            }
        }
        foreach (var data in dicRemove)
        {
            RemoveBadStatus(data);
        }
    }

    /// <summary>
    /// BURN and FROST_BITE also hurt on each action, as over-time damage that cannot take HP below
    /// limitHP. FROST_BITE therefore hurts both on its timer and here.
    /// </summary>
    public void EffectBadstatusWhenAction()
    {
        foreach (var data in dicBadStatus)
        {
            if (data.Key == PlayerStatus.BURN || data.Key == PlayerStatus.FROST_BITE)
            {
                OnDamage((int)data.Value.Data.Value, true);
            }
        }
    }

    /// <summary>
    /// Cures only the ailment named by the item. An AREA_POISON cured this way still leaves plain
    /// poison behind.
    /// </summary>
    void RemoveBadStatusFromItem(MasterItem item)
    {
        if (dicBadStatus.ContainsKey(item.BadStatus))
            RemoveBadStatus(item.BadStatus);
    }

    /// <summary>
    /// Deletes the saved entry, resets the matching animator timer, notifies listeners and destroys
    /// the effect. When createPoison is true, removing AREA_POISON adds BAD_POISON, and this check
    /// runs whether or not the type was active.
    /// </summary>
    public void RemoveBadStatus(PlayerStatus type, bool createPoison = true)
    {
        if (dicBadStatus.ContainsKey(type))
        {
            GM.Service<UserInfoService>().RemoveStatus(dicBadStatus[type].Data.Type.ToString());
            if(dicBadStatus[type].Data.Type == PlayerStatus.SLEEP)
            {
                playerView.AnimationViewComponent.SetFloat(AnimatorParameter.SLEEP_DURATION, 0);
            }else if(dicBadStatus[type].Data.Type == PlayerStatus.STUN){
                playerView.AnimationViewComponent.SetFloat(AnimatorParameter.STUN_DURATION, 0);
            }else if(dicBadStatus[type].Data.Type == PlayerStatus.PARALYSIS){
                // Removing PARALYSIS also sends the view to its GROUND action before zeroing the
                // timer.
                playerView.Action(CharacterAction.GROUND);
                playerView.AnimationViewComponent.SetFloat(AnimatorParameter.PARALYSIS_DURATION, 0);
                playerView.AnimationViewComponent.SetParalysisDuration(0);
            }
            if (OnRemoveBadStatus != null)
                OnRemoveBadStatus(dicBadStatus[type].Data.Type);
            dicBadStatus.Remove(type);
            if (dicBadStatusEff.ContainsKey(type))
            {
                if(dicBadStatusEff[type] != null)
                    Destroy(dicBadStatusEff[type]);
                dicBadStatusEff.Remove(type);
            }
        }
        playerModel.PlayerFreeze = dicBadStatus.ContainsKey(PlayerStatus.STUN) || dicBadStatus.ContainsKey(PlayerStatus.SLEEP) || dicBadStatus.ContainsKey(PlayerStatus.PARALYSIS) || dicBadStatus.ContainsKey(PlayerStatus.CURSE);

        if (type == PlayerStatus.AREA_POISON && createPoison)
        {
            AddBadStatus("BAD_POISON");
        }
    }

    public bool IsGettingAnyBadStatus()
    {
        return dicBadStatus != null && dicBadStatus.Count > 0;
    }

    public bool IsGettingBadStatus(PlayerStatus type)
    {
        return dicBadStatus.ContainsKey(type);
    }

    /// <summary>
    /// Copies the keys first because RemoveBadStatus edits the dictionary during the sweep.
    /// ResetStats, RemoveAllStatus and PlayerDead pass false so that area poison leaves no poison
    /// behind.
    /// </summary>
    public void RemoveAllBadStatus(bool createPoison = true)
    {
        List<PlayerStatus> dicRemove = new List<PlayerStatus>(dicBadStatus.Keys);
        foreach (PlayerStatus data in dicRemove)
        {
            RemoveBadStatus(data, createPoison);
        }
    }

    /// <summary>
    /// Expired buffs are gathered and removed after the loop. RemoveBuff also deletes their saved
    /// entry and recomputes the maximums.
    /// </summary>
    void UpdateBuffTime(float deltaTime)
    {
        List<TattooType> dicRemove = new List<TattooType>();
        foreach (var data in dicBuffFromItem)
        {
            data.Value.TimeLifeRemain -= deltaTime;
            if (data.Value.TimeLifeRemain <= 0)
            {
                dicRemove.Add(data.Key);
            }
        }
        foreach (var data in dicRemove)
        {
            RemoveBuff(data);
        }
    }

    /// <summary>
    /// Returns 0 when no item buff of that type is running.
    /// </summary>
    public int GetItemBuff(TattooType type)
    {
        int value = 0;
        if (dicBuffFromItem.ContainsKey(type))
        {
            value = dicBuffFromItem[type].BuffValue;
        }
        return value;
    }

    public int GetTattooBuff(TattooType type)
    {
        int value = 0;

        if (buffFromTattoo.ContainsKey(type))
        {
            value = buffFromTattoo[type];
        }
        return value;
    }

    /// <summary>
    /// Each positive ATK, DEF, MaxHPBonus or MaxStaminaBonus on the item replaces any item buff of
    /// that type with a new one lasting EffectDuration. Types the item leaves at 0 keep their
    /// running buffs. With fromINN true nothing changes except the SetMaxStats recompute.
    /// </summary>
    public void SetBuffFromItem(MasterItem item, bool fromINN = false)
    {
        bool b_ATK = item.ATK > 0;
        bool b_DEF = item.DEF > 0;
        bool b_HP = item.MaxHPBonus > 0;
        bool b_ST= item.MaxStaminaBonus > 0;

        Logger.Log("ATK+ " + item.ATK + "; DEF+ " + item.DEF+ "; MaxHP+ "+ item.MaxHPBonus+ "; MaxStamina+ "+ item.MaxStaminaBonus);
        // Removals are collected first because the dictionary cannot change inside its foreach.
        // Each removal must come before its Add, which would throw on a duplicate key.
        List<TattooType> dicRemove = new List<TattooType>();
        if (!fromINN)
        {
            foreach (var data in dicBuffFromItem)
            {
                if (data.Key == TattooType.ATK)
                {
                    if (b_ATK)
                    {
                        dicRemove.Add(data.Key);
                        continue;
                    }
                }
                if (data.Key == TattooType.DEF)
                {
                    if (b_DEF)
                    {
                        dicRemove.Add(data.Key);
                        continue;
                    }
                }
                if (data.Key == TattooType.HP)
                {
                    if (b_HP)
                    {
                        dicRemove.Add(data.Key);
                        continue;
                    }
                }
                if (data.Key == TattooType.STAMINA)
                {
                    if (b_ST)
                    {
                        dicRemove.Add(data.Key);
                        continue;
                    }
                }
            }
            foreach (var data in dicRemove)
            {
                dicBuffFromItem.Remove(data);
                if (OnRemoveBuff != null)
                {
                    OnRemoveBuff(data);
                }
            }
            if (b_ATK)
            {
                dicBuffFromItem.Add(TattooType.ATK, new BuffData(TattooType.ATK, item.ATK, item.EffectDuration));
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.ATK, "BuffATK", item.EffectDuration, item.EffectDuration);
                }
            }
            if (b_DEF)
            {
                dicBuffFromItem.Add(TattooType.DEF, new BuffData(TattooType.DEF, item.DEF, item.EffectDuration));
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.DEF, "BuffDEF", item.EffectDuration, item.EffectDuration);
                }
            }
            if (b_HP)
            {
                dicBuffFromItem.Add(TattooType.HP, new BuffData(TattooType.HP, item.MaxHPBonus, item.EffectDuration));
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.HP, "BuffHP", item.EffectDuration, item.EffectDuration);
                }
            }
            if (b_ST)
            {
                dicBuffFromItem.Add(TattooType.STAMINA, new BuffData(TattooType.STAMINA, item.MaxStaminaBonus, item.EffectDuration));
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.STAMINA, "BuffST", item.EffectDuration, item.EffectDuration);
                }
            }
        }

        SetMaxStats();
    }

    /// <summary>
    /// Restores a buff with a given remaining time and life, replacing any buff of that type; the
    /// UI receives the life first and then the remaining time. Other TattooType names are stored
    /// too but raise no add event.
    /// </summary>
    void SetBuff(TattooType type, int value, float timeRemain, float timeLife)
    {
        if (dicBuffFromItem.ContainsKey(type))
        {
            dicBuffFromItem.Remove(type);
            if (OnRemoveBuff != null)
            {
                OnRemoveBuff(type);
            }
        }
        dicBuffFromItem.Add(type, new BuffData(type, value, timeRemain, timeLife));
        switch (type)
        {
            case TattooType.ATK:
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.ATK, "BuffATK", timeLife, timeRemain);
                }
                break;
            case TattooType.DEF:
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.DEF, "BuffDEF", timeLife, timeRemain);
                }
                break;
            case TattooType.HP:
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.HP, "BuffHP", timeLife, timeRemain);
                }
                break;
            case TattooType.STAMINA:
                if (OnAddBuff != null)
                {
                    OnAddBuff(TattooType.STAMINA, "BuffST", timeLife, timeRemain);
                }
                break;
        }
        SetMaxStats();
    }

    /// <summary>
    /// For an absent type only the saved-entry removal and the SetMaxStats recompute happen.
    /// fromInn keeps the saved entry.
    /// </summary>
    void RemoveBuff(TattooType type, bool fromInn = false)
    {
        if (dicBuffFromItem.ContainsKey(type))
        {
            dicBuffFromItem.Remove(type);
            if (OnRemoveBuff != null)
            {
                OnRemoveBuff(type);
            }
        }
        if (!fromInn)
        {
            GM.Service<UserInfoService>().RemoveStatus(type.ToString());
        }
        SetMaxStats();
    }

    /// <summary>
    /// Re-reads the current percent from TattooService, so it has to be called after tattoos
    /// change. It does not recompute the maximums itself.
    /// </summary>
    public void SetBuffFromTattoo(TattooType type)
    {
        if (buffFromTattoo.ContainsKey(type))
        {
            buffFromTattoo[type] = GM.Service<TattooService>().GetBuff(type);
        }
        else
        {
            buffFromTattoo.Add(type, GM.Service<TattooService>().GetBuff(type));
        }
    }

    /// <summary>
    /// Refreshes 4 general types and 6 per-weapon types for each of 5 weapons, 34 reads in all,
    /// then recomputes the maximums. The strings must match the upper-cased WeaponType names that
    /// SetMaxStats and OnDamage build.
    /// </summary>
    public void SetAllBuffFromTattoo()
    {
        SetBuffFromTattoo(TattooType.ATK);
        SetBuffFromTattoo(TattooType.DEF);
        SetBuffFromTattoo(TattooType.HP);
        SetBuffFromTattoo(TattooType.STAMINA);
        string[] total = { "KATANA", "GREATSWORD", "DAGGER", "TWINAXE", "SHIELDSWORD" };
        for(int i = 0; i< total.Length; i++)
        {
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_ATK"));
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_HP"));
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_ST"));
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_DEF"));
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_GAUGE"));
            SetBuffFromTattoo((TattooType)System.Enum.Parse(typeof(TattooType), total[i] + "_POWER_ATK"));
        }
        
        SetMaxStats();
    }

    /// <summary>
    /// Max HP is HpMaxDefault raised by the sum of the HP percents from tattoos, item buffs and
    /// both hands' weapon tattoos. HpMaxDefault 200 with 10 + 5 + 5 gives 200 + 20*200/100 = 240,
    /// and stamina follows the same pattern with its own percents. Current values are clamped down
    /// but never raised.
    /// </summary>
    public void SetMaxStats()
    {
        int hpBuff = GetTattooBuff(TattooType.HP) + GetItemBuff(TattooType.HP);
        int hpBuffLeftWeapon = 0;
        int hpBuffRightWeapon = 0;

        int stBuff = GetTattooBuff(TattooType.STAMINA) + GetItemBuff(TattooType.STAMINA);
        int stBuffLeftWeapon = 0;
        int stBuffRightWeapon = 0;
        if (LeftWeapon != WeaponType.None)
        {
            string leftWeaponToString = LeftWeapon.ToString().ToUpper();
            TattooType leftHPTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), leftWeaponToString + "_HP");
            TattooType leftSTTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), leftWeaponToString + "_ST");
            hpBuffLeftWeapon = GetTattooBuff(leftHPTattooType);
            stBuffLeftWeapon = GetTattooBuff(leftSTTattooType);
        }
        if (RightWeapon != WeaponType.None)
        {
            string rightWeaponToString = RightWeapon.ToString().ToUpper();
            TattooType rightHPTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), rightWeaponToString + "_HP");
            TattooType rightSTTattooType = (TattooType)System.Enum.Parse(typeof(TattooType), rightWeaponToString + "_ST");
            hpBuffRightWeapon = GetTattooBuff(rightHPTattooType);
            stBuffRightWeapon = GetTattooBuff(rightSTTattooType);

        }
        hpBuff = hpBuff + hpBuffLeftWeapon + hpBuffRightWeapon;
        playerModel.HpMax = playerModel.HpMaxDefault + hpBuff * playerModel.HpMaxDefault / 100;
        playerModel.Hp = Math.Min(playerModel.Hp, playerModel.HpMax);

        
        stBuff = stBuff + stBuffLeftWeapon + stBuffRightWeapon;
        playerModel.StaminaMax = playerModel.StaminaMaxDefault + stBuff * playerModel.StaminaMaxDefault / 100f;
        playerModel.Stamina = Math.Min(playerModel.Stamina, playerModel.StaminaMax);
    }
    /// <summary>
    /// Only items for HEAT, ICE, PARALYSIS, SLEEP or CURSE grant immunity, and any other item
    /// returns at once. A matching active ailment is cured first.
    /// </summary>
    public void SetImmune(MasterItem item, float timeLifeRemain = -1f)
    {
        List<PlayerStatus> statusConditions = new List<PlayerStatus>() { PlayerStatus.HEAT, PlayerStatus.ICE, PlayerStatus.PARALYSIS, PlayerStatus.SLEEP, PlayerStatus.CURSE };
        if (statusConditions.Contains(item.BadStatus))
        {
            if (dicBadStatus.ContainsKey(item.BadStatus))
            {
                RemoveBadStatus(item.BadStatus);
            }
        }
        else
        {
            return;
        }

        // A negative time means a fresh use: an existing immunity restarts its duration, and
        // otherwise a new one is added. A saved time replaces any existing entry. The icon name
        // joins the prefix and the enum name, for example ImmuneSLEEP.
        if (timeLifeRemain < 0)
        {
            if (dicImmune.ContainsKey(item.BadStatus))
            {
                dicImmune[item.BadStatus].ResetDuration();
                if (OnnResetDurationImmune != null)
                    OnnResetDurationImmune(item.BadStatus);
            }
            else
            {
                dicImmune.Add(item.BadStatus, new ImmuneData(item));
                if (OnAddImmune != null)
                    OnAddImmune(item.BadStatus, prefixImmuneIcon + item.BadStatus, item.EffectDuration, item.EffectDuration);
            }
        }
        else
        {
            if (dicImmune.ContainsKey(item.BadStatus))
            {
                dicImmune.Remove(item.BadStatus);
                if (OnRemoveImmune != null)
                    OnRemoveImmune(item.BadStatus);
            }
            dicImmune.Add(item.BadStatus, new ImmuneData(item, timeLifeRemain));
            if (OnAddImmune != null)
                OnAddImmune(item.BadStatus, prefixImmuneIcon + item.BadStatus, item.EffectDuration, timeLifeRemain);
        }

    }
    /// <summary>
    /// On expiry, deletes the saved entry by the item id and notifies listeners. Keys are removed
    /// after the loop because the dictionary cannot change while it is being walked.
    /// </summary>
    void UpdateImmuneTime(float deltaTime)
    {
        List<PlayerStatus> dicRemove = new List<PlayerStatus>();
        foreach (var data in dicImmune)
        {
            data.Value.TimeLifeRemain -= deltaTime;
            if (data.Value.TimeLifeRemain <= 0)
            {
                GM.Service<UserInfoService>().RemoveStatus(data.Value.Data.Id);
                dicRemove.Add(data.Key);
                if (OnRemoveImmune != null)
                    OnRemoveImmune(data.Value.Data.BadStatus);
            }
        }
        foreach (var data in dicRemove)
        {
            dicImmune.Remove(data);
        }
    }

    /// <summary>
    /// Writes every live buff, immunity and ailment with its time left, total life and value. Buffs
    /// and ailments are keyed by enum name and immunities by item id with a value of 100, and
    /// LoadStatus uses these keys to send each entry back to the right place.
    /// </summary>
    public void SaveStatus()
    {
        foreach (var data in dicBuffFromItem)
        {
            GM.Service<UserInfoService>().SaveStatus(data.Key.ToString(), data.Value.TimeLifeRemain, data.Value.TimeLife, data.Value.BuffValue);
        }
        foreach (var data in dicImmune)
        {
            GM.Service<UserInfoService>().SaveStatus(data.Value.Data.Id, data.Value.TimeLifeRemain, data.Value.Data.EffectDuration, 100);
        }

        foreach (var data in dicBadStatus)
        {
            GM.Service<UserInfoService>().SaveStatus(data.Value.Data.Type.ToString(), data.Value.TimeLifeRemain, data.Value.Data.LifeTime, data.Value.Data.Value);
        }
    }

    /// <summary>
    /// Routes each saved entry by its id: ids containing "ITEM_" become immunities, ids containing
    /// "BAD_" or naming an ailment (POISON..LAVA) become ailments, and anything else must parse as a
    /// TattooType name or Enum.Parse throws.
    /// </summary>
    void LoadStatus()
    {
        Logger.Log("Load Buff Debuff");
        List<UserStatus> lstUserStatus = GM.Service<UserInfoService>().GetAllStatus();
        foreach (UserStatus status in lstUserStatus)
        {
            // The checks run in this order, so an id that contains both prefixes counts as an
            // immunity.
            if (status.Id.Contains(prefixItemId))
            {
                MasterItem item = GM.Service<ItemService>().GetMasterItem(status.Id);
                // Passing the saved time left makes SetImmune replace any entry instead of
                // refreshing it.
                SetImmune(item, status.TimeLifeRemain);
            }
            else if (status.Id.Contains(prefixBadStatusId))
            {
                // Passing the saved time left makes the ailment resume rather than restart.
                AddBadStatus(status.Id, status.TimeLifeRemain);
            }
            else if (Enum.TryParse(status.Id, out PlayerStatus badType) && badType <= PlayerStatus.LAVA)
            {
                // SaveStatus keeps an ailment under its PlayerStatus name, with its life time and value.
                AddBadStatus(new MasterBadStatusData { Type = badType, LifeTime = status.TimeLife, Value = status.BuffValue, EffectTime = 1, Icon = GM.Combat.GetIconNameByStatus(badType) }, status.TimeLifeRemain);
            }
            else
            {
                // BuffValue is cast to int, and the saved time left and total life become the
                // buff's remaining time and life.
                SetBuff((TattooType)System.Enum.Parse(typeof(TattooType), status.Id), (int)status.BuffValue, status.TimeLifeRemain, status.TimeLife);
            }
        }
    }

    /// <summary>
    /// Clears ailments without follow-on poison, then item buffs together with their saved entries,
    /// then immunities. Immunities only notify the UI before the dictionary is cleared, and their
    /// saved entries are left in place.
    /// </summary>
    public void RemoveAllStatus()
    {
        RemoveAllBadStatus(false);

        List<TattooType> dicBuffsToRemove = new List<TattooType>(dicBuffFromItem.Keys);
        foreach (var data in dicBuffsToRemove)
        {
            RemoveBuff(data);
        }

        List<PlayerStatus> dicImmuneToRemove = new List<PlayerStatus>(dicImmune.Keys);
        foreach (var data in dicImmuneToRemove)
        {
            if (OnRemoveImmune != null)
                OnRemoveImmune(data);
        }
        dicImmune.Clear();
        dicBuffFromItem.Clear();

    }

    /// <summary>
    /// UI hooks. Assigning a property with = replaces every earlier listener, while += on the
    /// property adds one.
    /// </summary>
    private Action<PlayerStatus, string, float, float> _onAddBadStatus;
    public Action<PlayerStatus, string, float, float> OnAddBadStatus { get { return _onAddBadStatus; } set { _onAddBadStatus = value; } }

    private Action<PlayerStatus> _onRemoveBadStatus;
    public Action<PlayerStatus> OnRemoveBadStatus { get { return _onRemoveBadStatus; } set { _onRemoveBadStatus = value; } }

    private Action<PlayerStatus> _onResetDurationBadStatus;
    public Action<PlayerStatus> OnnResetDurationBadStatus { get { return _onResetDurationBadStatus; } set { _onResetDurationBadStatus = value; } }

    private Action<PlayerStatus, string, float,float> _onAddImmune;
    public Action<PlayerStatus, string, float,float> OnAddImmune { get { return _onAddImmune; } set { _onAddImmune = value; } }

    private Action<PlayerStatus> _onRemoveImmune;
    public Action<PlayerStatus> OnRemoveImmune { get { return _onRemoveImmune; } set { _onRemoveImmune = value; } }

    private Action<PlayerStatus> _onResetDurationImmune;
    public Action<PlayerStatus> OnnResetDurationImmune { get { return _onResetDurationImmune; } set { _onResetDurationImmune = value; } }

    private Action<TattooType, string,float,float> _onAddBuff;
    public Action<TattooType, string,float,float> OnAddBuff { get { return _onAddBuff; } set { _onAddBuff = value; } }

    private Action<TattooType> _onRemoveBuff;
    public Action<TattooType> OnRemoveBuff { get { return _onRemoveBuff; } set { _onRemoveBuff = value; } }

    private Action<TattooType> _onResetDurationBuff;
    public Action<TattooType> OnnResetDurationBuff { get { return _onResetDurationBuff; } set { _onResetDurationBuff = value; } }

    private Action<float> _onUpdate;
    public Action<float> OnUpdate { get { return _onUpdate; } set { _onUpdate = value; } }

    /// <summary>
    /// Joined with the PlayerStatus name to form the immunity icon name.
    /// </summary>
    private string prefixImmuneIcon = "Immune";

    /// <summary>
    /// LoadStatus treats any saved id containing this text as an item immunity.
    /// </summary>
    private string prefixItemId = "ITEM_";

    /// <summary>
    /// LoadStatus treats any saved id containing this text as an ailment id for BadStatusService.
    /// </summary>
    private string prefixBadStatusId = "BAD_";

    /// <summary>
    /// Player In Safe zone if true
    /// </summary>
    /// <value><c>true</c> if this instance is in safe zone; otherwise, <c>false</c>.</value>
    public bool IsInSafeZone { get; set; }

    /// <summary>
    /// EnterSafeZone and ExitSafeZone call these without a null check, so a listener must be
    /// attached before either runs.
    /// </summary>
    public Action<string> OnEnterSafeZone { get { return _onEnterSafeZone; } set { _onEnterSafeZone = value; } }
    public Action<string> OnExitSafeZone { get { return _onExitSafeZone; } set { _onExitSafeZone = value; } }
    private Action<string> _onEnterSafeZone;
    private Action<string> _onExitSafeZone;

    public void EnterSafeZone(string id)
    {
        IsInSafeZone = true;
        OnEnterSafeZone(id);
    }

    /// <summary>
    /// Only sets the flag again on each stay call and raises no event.
    /// </summary>
    public void StaySafeZone(string id)
    {
        IsInSafeZone = true;

    }
    public void ExitSafeZone(string id)
    {
        IsInSafeZone = false;
        OnExitSafeZone(id);
    }

    /// <summary>
    /// Init sets AllowAttack to true. isDie blocks damage, items and new ailments and is cleared by
    /// the SetData overloads that take a UserInfo. IsReady marks that Init has run.
    /// </summary>
    public bool AllowAttack { get; set; }
    public bool isDie { get; set; }
    public bool IsReady { get; set; }

    /// <summary>
    /// Clears all statuses, plays Die at normal speed, marks the game as over and opens the
    /// game-over dialog after 3 seconds. Invoke finds ShowGameOverPanel by its name, so renaming
    /// that method breaks the delayed call.
    /// </summary>
    void PlayerDead()
    {
        RemoveAllBadStatus(false);
        RemoveAllStatus();
        if (IsGettingBadStatus(PlayerStatus.PARALYSIS))
        {
            playerView.AnimationViewComponent.SetFloat(AnimatorParameter.PARALYSIS_DURATION, 0);
            playerView.AnimationViewComponent.SetParalysisDuration(0);
        }
        this.PlayerView.AnimationViewComponent.SetSpeed(1);
        playerView.AnimationViewComponent.SetTrigger("Die");
        isDie = true;
        SystemSingleton<GM>.Instance.GameOver = true;
        Invoke("ShowGameOverPanel", 3f);
    }

    void ShowGameOverPanel()
    {
        UIMan.Instance.ShowDialog<UIGameOver>();
    }

    /// <summary>
    /// Picks the cost for the weapon in the chosen hand.
    /// </summary>
    public int GetStaminaCostPerWeapon(bool isLeftWeapon, int HitIndex)
    {
        if (isLeftWeapon)
        {
            return GetStaminaCostPerWeapon(leftWeapon, HitIndex);
        }
        else
        {
            return GetStaminaCostPerWeapon(rightWeapon, HitIndex);
        }
    }

    /// <summary>
    /// HitIndex 0, 1 and 2 map to the first, second and third cost. Any other index, or a weapon
    /// with no master row, costs 0. The id is GlobalDefine.WEAPON_ID formatted with the enum's
    /// numeric value.
    /// </summary>
    public int GetStaminaCostPerWeapon(WeaponType type, int HitIndex)
    {
        string weaponId = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        MasterWeapon masWeapons = GM.Service<WeaponService>().GetMasterWeapon(weaponId);
        int stamina = 0;
        if (masWeapons != null)
        {
            switch (HitIndex)
            {
                case 0:
                    stamina = masWeapons.StaminaCostOne;
                    break;
                case 1:
                    stamina = masWeapons.StaminaCostTwo;
                    break;
                case 2:
                    stamina = masWeapons.StaminaCostThree;
                    break;
            }
        }
        return stamina;
    }

    /// <summary>
    /// Get ampilfy of each hit in combo
    /// </summary>
    /// <param name="atkType">Atk type.</param>
    public float GetWeaponAmplify(WeaponType type, AttackType atkType)
    {
        // Returns 1 when the weapon has no master row or the attack type has no case. The three
        // power types share AtkPower.
        string weaponId = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        MasterWeapon masWeapons = GM.Service<WeaponService>().GetMasterWeapon(weaponId);
        float amplify = 1;
        if (masWeapons != null)
        {
            switch (atkType)
            {
                case AttackType.Combo_1:
                    amplify = masWeapons.AtkComboOne;
                    break;

                case AttackType.Combo_2:
                    amplify = masWeapons.AtkComboTwo;
                    break;

                case AttackType.Combo_3:
                    amplify = masWeapons.AtkComboThree;
                    break;

                case AttackType.Power_1:
                case AttackType.Power_2:
                case AttackType.Power_3:
                    amplify = masWeapons.AtkPower;
                    string weaponToString = type.ToString().ToUpper();
                    string strAtkPower = (weaponToString + GetTattooBuff((TattooType)System.Enum.Parse(typeof(TattooType), weaponToString + "_POWER_ATK")) / 100f);
                    break;
            }
        }
        return amplify;
    }
    /// <summary>
    /// Gives shield defense when either hand holds ShieldSword: the user's level for that weapon
    /// selects a level row, whose DEF is returned. It returns 0 when the weapon is not owned, no
    /// level row exists or no shield is held. The id is formatted from 5 rather than from the enum.
    /// </summary>
    public float GetWeaponBaseDefense()
    {
        if(rightWeapon == WeaponType.ShieldSword || leftWeapon == WeaponType.ShieldSword)
        {
            string weaponId = string.Format(GlobalDefine.WEAPON_ID, 5);
            UserWeapon userWeapon = GM.Service<WeaponService>().GetUserWeapon(weaponId);
            if (userWeapon == null)
                return 0f;
            int userWeaponLevel = userWeapon.Level;
            MasterWeaponLevel masWeaponsLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(weaponId, userWeaponLevel);
            if (masWeaponsLevel != null)
            {
                return masWeaponsLevel.DEF;
            }
            return 0f;
        }
        else
        {
            return 0f;
        }
    }

}
