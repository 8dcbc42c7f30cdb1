/*
 * Runs the player character on an ObjectView bound to a PlayerModel. Update reads input into the
 * one-slot nextAction queue, sets Animator flags, applies non-roll movement and handles shield
 * holding. FixedUpdate turns the current CharacterAction and stick input into velocity, facing and
 * roll movement. Public callbacks such as Action, WeaponShow, PlayWeaponSE and
 * TriggerPowerByChance write back shared state (currentAction, comboCount, powerAtkTarget) and
 * spend stamina through GM.Player. Weapon models are picked per weapon level by UpdateWeaponObj,
 * and climbing runs Mount, then the DoClimb coroutine, then Unmount, with the controller locked
 * and the NavMesh agent disabled until the detach tween finishes.
 */
using UnityEngine;
using UnityEngine.Profiling;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.AI;
using DG.Tweening;
using TMPro;

public class PlayerView : ObjectView<PlayerModel>, IKnockBackable, IKnocker
{
    /// <summary>
    /// Optional curve source; GetAnimCurve returns null when it is not assigned.
    /// </summary>
    public AnimationSpeedData speedObject;

    //******* MOVE PARAMETERS *******//
    private Vector3 playerLook = new Vector3(0.0f, 0.0f, 1.0f);
    /// <summary>
    /// Slerp factor per second used when turning toward playerLook or a power-attack target; at 15
    /// and a 0.016 s frame, each frame covers about 24% of the remaining angle.
    /// </summary>
    public float freeRotationSpeed = 15.0f;

    // Velocity and velocityPlus to set the speed for each state
    private float velocity = 0f;
    private float velocityPlus = 0f;

    //******* ACTION PARAMETERS *******//
    public float POWER_GAIN_TIME_CONDITION = 0.3f;
    /// <summary>
    /// Seconds BATTLE_READY stays on after an attack or a hit; Update counts battleTimer down with
    /// unscaled Time.deltaTime and clears the flag when it runs out.
    /// </summary>
    public float BATTLE_STAY_DURATION = 5f;
    /// <summary>
    /// Seconds of idle time on the ground, counted in FixedUpdate, before ARM_UP is switched on.
    /// </summary>
    public float INACTIVE_DURATION = 3f;

    /// <summary>
    /// Position from 0 to 1 along the ground speed curves. FixedUpdate raises it at scaled fixed
    /// time while the stick is held, lowers it twice as fast on release, and Action(GROUND) resets
    /// it to 0.
    /// </summary>
    private float actionGroundTimer = 0f;

    /// <summary>
    /// Evaluated at actionGroundTimer in FixedUpdate; the result is a floor for SPEED while moving
    /// (speed-up curve) and a ceiling while stopping (speed-down curve).
    /// </summary>
    public AnimationCurve curve_groundSpeedUp = AnimationCurve.Linear(0f, 0.1f, 0f, 1f);
    public AnimationCurve curve_groundSpeedDown = AnimationCurve.Linear(0f, 0.95f, 1f, 0.1f);

    //******* ROLL PARAMETERS *********/

    public float ROLL_TIME = 0.5f;
    /// <summary>
    /// Update requires at least this much stamina to queue a roll, and Action(ROLL) then spends it,
    /// so the check and the cost stay the same value.
    /// </summary>
    public float ROLL_STAMINA_COST = 10f;

    /// <summary>
    /// Fixed time since the roll began. Code ends a roll early by pushing it to ROLL_TIME + 1,
    /// which zeroes the fade factor in FixedUpdate and stops the event handler from firing ROLL_END
    /// again.
    /// </summary>
    private float actionRollTimer = 0f;

    public AnimationCurve curve_animSpeedUp = AnimationCurve.Linear(0f, 0.1f, 0f, 1f);
    public AnimationCurve curve_animSpeedDown = AnimationCurve.Linear(0f, 0.95f, 1f, 0.1f);
    public AnimationCurve curve_animRollSpeed = AnimationCurve.Linear(0f, -1f, 1f, 1f);

    /// <summary>
    /// Copied into Endurance at the start of every knockback by BeginKnockBack.
    /// </summary>
    public float _endurance = 10f;

    /// <summary>
    /// Remaining seconds of battle stance; refreshed to BATTLE_STAY_DURATION by TakeDamage and
    /// SetWeaponAnimationParam.
    /// </summary>
    private float battleTimer = 0f;
    /// <summary>
    /// Idle seconds counted toward INACTIVE_DURATION; reset whenever the player moves, acts, takes
    /// damage or is stopped.
    /// </summary>
    private float inActivedTimer = 0f;

    private EffName curGainEffect;
    /// <summary>
    /// Optional; CharacterEffect does nothing when it is unassigned.
    /// </summary>
    public CharacterMatViewComponent m_characterEffectView;

    /// <summary>
    /// Switched on by StartPowerGain and off by EndPowerAttack.
    /// </summary>
    public GameObject powerGainEff;
    // structures for design AI
    private Vector3 PlayerLinearPosition = Vector3.zero;
    /// <summary>
    /// Changed only by Action(). It selects the speed branch in FixedUpdate, gates facing updates,
    /// and marks the invulnerable states in TakeDamage.
    /// </summary>
    private CharacterAction currentAction = CharacterAction.GROUND;
    /// <summary>
    /// Set by Mount and read by DoClimb and Unmount, so it must stay assigned for the whole climb.
    /// </summary>
    private GimmickMountPoint mountPoint;

    // speed-up action
    private float boostSpeed = 1.0f;
    /// <summary>
    /// Last nav area name accepted by OnUpdateArea; it starts as walkable, so no status removal
    /// happens before the first hazard area.
    /// </summary>
    private string currentArea = GlobalDefine.WALKABLE_AREA;

    /// <summary>
    /// Units per second for DoClimb; the climb lasts distance / climbSpeed seconds.
    /// </summary>
    public float climbSpeed = 2f;

    /// <Action Queue, Only allow 1 Action at the time to be performed>
    public CharacterAction nextAction = CharacterAction.NONE;
    /// </Action Queue>

    /// Wapon objects
    /// 

    private GameObject katanaObj;
    /// <summary>
    /// Indexed by weapon level minus one in UpdateWeaponObj, so the array needs one entry per
    /// level.
    /// </summary>
    public GameObject[] katanaModels;
    public Transform katanaPower3Anchor1;
    public Transform katanaPower3Anchor2;
    public Transform katanaPower3Anchor3;
    public Transform katanaPower3Anchor4;
    public Transform katanaPower3Anchor5;

    private GameObject taikenObj;
    public GameObject[] taikenModels;
    /// <summary>
    /// Spawn point for the effect in WeaponShow case 232.
    /// </summary>
    public Transform wp_00025Anchor;

    private GameObject normalKuaniObj;
    private GameObject powerKunaiObj;
    /// <summary>
    /// Per-level kunai templates. Throw cases clone them with Instantiate, so the array entries
    /// themselves are never thrown.
    /// </summary>
    public GameObject[] kunaiModels;
    public GameObject[] powerKunaiModels;
    /// <summary>
    /// Hand anchors where the single thrown kunai appear in WeaponShow cases 31, 321, 322 and 34.
    /// </summary>
    public Transform wp_0003_L;
    public Transform wp_0003_R;
    public Transform wp_0003PowerAnchor;

    private GameObject lefAxeObj;
    private GameObject rightAxeObj;
    public GameObject[] leftAxeModels;
    public GameObject[] rightAxeModels;
    /// <summary>
    /// Spawn point for the ground effect in WeaponShow case 44.
    /// </summary>
    public Transform TwinAxePower3Anchor;

    private GameObject leftShieldObj;
    private GameObject rightShieldObj;
    public GameObject[] leftShieldModels;
    public GameObject[] rightShieldModels;
    /// <summary>
    /// Spawn points for the shield-sword combo effects in WeaponShow cases 51, 521, 522 and 53.
    /// </summary>
    public Transform shieldSwordCombo1Anchor;
    public Transform shieldSwordCombo21Anchor;
    public Transform shieldSwordCombo22Anchor;
    public Transform shieldSwordCombo3Anchor;

    /// <summary>
    /// Particle object switched on when the shield becomes covered; its ParticleSystemView is
    /// stopped on release.
    /// </summary>
    public GameObject shield;
    /// <summary>
    /// Stamina per second. Update uses it as a per-frame minimum for holding the shield, and
    /// FixedUpdate drains it per fixed step while currentAction is SHIELD_ON.
    /// </summary>
    public float SHIELD_COVERED_STAMINA_COST = 10f;
    /// <summary>
    /// Hold progress from 0 to 1; it reaches 1 after one second of scaled hold time, and that
    /// covers the shield.
    /// </summary>
    private float shieldHoldTimer = 0f;
    /// <summary>
    /// Grace period after the shield is dropped: release sets it to 1.5 s and it counts down with
    /// scaled time. While it is above zero, area damage is ignored, GetDamageReduce returns 0.7 and
    /// the shield cannot be raised again.
    /// </summary>
    private float shieldDeactiveTimer = 0f;
    /// <summary>
    /// True from a full one-second hold until release; it blocks area damage and enables the damage
    /// reduction.
    /// </summary>
    private bool shieldsCovered = false;

    /// <summary>
    /// Exposes the current left and right shield objects; both are null until
    /// UpdateWeaponObj(ShieldSword) has run.
    /// </summary>
    public GameObject wp_0005a { get { return leftShieldObj; } }
    public GameObject wp_0005b { get { return rightShieldObj; } }

    public Cloth clothComponent;

    /// <summary>
    /// Combo step sent to the Animator as COMBO_COUNT and passed to the stamina cost check in
    /// Update. NextCombo resets it when it reaches 3, so between calls it stays in 0..2.
    /// </summary>
    private int comboCount = 0;
    /// Wapon objects

    public string CurrentArea
    {
        get
        {
            return currentArea;
        }
    }

    public bool inBadStatusArea = false;
    /// <summary>
    /// Enemy picked by TriggerPowerByChance. Update turns toward it during gain actions, and
    /// EndPowerAttack clears it.
    /// </summary>
    private EnemyView powerAtkTarget;

    /// <summary>
    /// Cooldown of one scaled second between light HIT reactions in TakeDamage; Update decrements
    /// it.
    /// </summary>
    private float inDamageStateTimer = 0f;
    /// <summary>
    /// Rigidbody cached by Update the first time the player is not being knocked back.
    /// </summary>
    private Rigidbody rigrig;

    /// <summary>
    /// Set to CLIMB by Mount and back to NORMAL when Unmount's tween completes; ChangeActionState
    /// lets other code set it directly.
    /// </summary>
    private PlayerActionState actionState = PlayerActionState.NORMAL;

    public void ChangeActionState(PlayerActionState state)
    {
        actionState = state;
    }

    /// <summary>
    /// Set by PlayMotionEffect and cleared by StopMotionEffect; Action(GROUND) uses it to stop a
    /// running motion effect.
    /// </summary>
    private bool motionFXPlaying = false;

    public PlayerActionState ActionState
    {
        get
        {
            return actionState;
        }
    }

    /// <summary>
    /// Restores Endurance from _endurance at the start of each knockback, then yields a single
    /// frame.
    /// </summary>
    public IEnumerator BeginKnockBack(BaseObjectView knocker)
    {
        Endurance = _endurance;
        yield return null;
    }

    public IEnumerator EndKnockBack()
    {
        yield return null;
    }

    /// <summary>
    /// While true, Update makes the Rigidbody kinematic; while false, Update zeroes its velocity
    /// every frame and keeps it non-kinematic.
    /// </summary>
    public bool IsBacking { get; set; }

    public float Endurance { get; set; }

    public void Knock(BaseObjectView target)
    {
    }

    public float Force { get; set; }

    /// <summary>
    /// Current position plus the raw stick vector, computed each FixedUpdate; for example, full
    /// right stick gives position + (1, 0, 0).
    /// </summary>
    public Vector3 GUEST_POSITION
    {
        get
        {
            return PlayerLinearPosition;
        }
    }

    public CharacterAction CurrentAction
    {
        get
        {
            return currentAction;
        }
    }


    /// <summary>
    /// Calls the base binding first, then subscribes to GM.Player's nav-layer, nav-update and
    /// safe-zone events, registers with GM.TimeManager and clears the hit cooldown.
    /// </summary>
    protected override void Binding(PlayerModel model)
    {
        base.Binding(model);

        GM.Player.OnChangeNavLayer += OnEnterArea;

        GM.Player.OnNavUpdate += OnUpdateArea;

        GM.Player.OnEnterSafeZone += OnEnterSafeZone;
        
        GM.Player.OnExitSafeZone += OnExitSafeZone;

        GM.TimeManager.Registry(this, true, false);

        inDamageStateTimer = 0f;
    }

    /// <summary>
    /// Lets OnUpdateArea act on one call in three: calls 1 and 2 count 2 down to 0 and return, call
    /// 3 resets it to 2 and processes the area.
    /// </summary>
    private int skipUpdateArea = 2;
    /// <summary>
    /// On entering a hazard area it adds the matching bad status, but only if that status is not
    /// already active. On returning to the walkable area from a hazard it removes the status, so
    /// standing in a hazard does not re-add it each time.
    /// </summary>
    private void OnUpdateArea(string _currentArea)
    {
        if (skipUpdateArea > 0)
        {
            skipUpdateArea--;
            return;
        }
        else
        {
            skipUpdateArea = 2;
        }
        // Any non-walkable name is recorded, but only the poison, ice, lava and heat names add a
        // status.
        if (_currentArea != GlobalDefine.WALKABLE_AREA)
        {
            currentArea = _currentArea;

            if (_currentArea == GlobalDefine.POISON_AREA && !GM.Player.IsGettingBadStatus(PlayerStatus.AREA_POISON))
            {
                // The status comes from NavMeshLayer.layerToBadStatus, so each hazard name must be
                // a key there; -1f is passed as the second argument.
                GM.Player.AddBadStatus(NavMeshLayer.layerToBadStatus[_currentArea], -1f);
            }
            else
            if (_currentArea == GlobalDefine.ICE_AREA && !GM.Player.IsGettingBadStatus(PlayerStatus.ICE))
            {
                GM.Player.AddBadStatus(NavMeshLayer.layerToBadStatus[_currentArea], -1f);
            }
            else
            if (_currentArea == GlobalDefine.LAVA_AREA && !GM.Player.IsGettingBadStatus(PlayerStatus.LAVA))
            {
                GM.Player.AddBadStatus(NavMeshLayer.layerToBadStatus[_currentArea], -1f);
            }
            else
            if (_currentArea == GlobalDefine.HEAT_AREA && !GM.Player.IsGettingBadStatus(PlayerStatus.HEAT))
            {
                GM.Player.AddBadStatus(NavMeshLayer.layerToBadStatus[_currentArea], -1f);
            }
        }
        else if(currentArea != _currentArea)
        {
            if (currentArea == GlobalDefine.POISON_AREA || currentArea == GlobalDefine.LAVA_AREA || currentArea == GlobalDefine.HEAT_AREA || currentArea == GlobalDefine.ICE_AREA)
            {
                // Maps the previous area to its status id, asks BadStatusService for that status's
                // Type, and removes it.
                GM.Player.RemoveBadStatus(GM.Service<BadStatusService>().GetBadStatusData(NavMeshLayer.layerToBadStatus[currentArea]).Type, true);
            }
        }

        // Recorded after the checks above so the walkable branch can still compare against the
        // previous area.
        currentArea = _currentArea;
    }

    private void OnEnterArea(string oldArea, string newArea)
    {
    }
    
    private void OnEnterSafeZone(string safeZoneId)
    {
        Logger.Log("Enter safe zone: " + safeZoneId);
    }

    private void OnExitSafeZone(string safeZoneId)
    {
        Logger.Log("Exit safe zone: " + safeZoneId);
    }

    /// <summary>
    /// Returns true only when no camp UI or pending dialogue is showing, the player owns the weapon
    /// id that UpdateWeaponObj(string) maps to TwinAxe, and either hand holds TwinAxe. Each failing
    /// weapon check pauses time and opens a dialogue whose close callback resumes time.
    /// </summary>
    public bool ClimbValidate() //Check if the player can grab anything to climb
    {
        if (UICamp.IsShow)
        {
            return false;
        }

        // While a dialogue is waiting to be closed, another climb attempt is refused, so these
        // dialogues do not stack.
        if (UIManExt.IsWaitingForCloseDialogue)
        {
            return false;
        }
        else
        if (GM.Service<WeaponService>().GetUserWeapon("WEA_0004") == null)
        {
            // The waiting flag is set before the dialogue opens; the same flag makes Mount and
            // this method return early while it stays set.
            UIManExt.IsWaitingForCloseDialogue = true;
            GM.TimeManager.Pause();
            GM.GameEvent.Controller.TalkCommon("...", LocalizeKey.TXT_CLIMB_VALIDATE_1, ()=> 
            {
                GM.TimeManager.Resume();
            });
            return false; // player does not have axe
        }

        else if (GM.Player.LeftWeapon == WeaponType.TwinAxe || GM.Player.RightWeapon == WeaponType.TwinAxe)
        {
            return true;
        }
        else
        {
            // Reached when the weapon is owned but neither hand holds TwinAxe.
            GM.TimeManager.Pause();
            UIManExt.IsWaitingForCloseDialogue = true;
            GM.GameEvent.Controller.TalkCommon("...", LocalizeKey.TXT_CLIMB_VALIDATE_2, () =>
            {
                GM.TimeManager.Resume();
            });
            return false; // hold weapon is not an axe
        }
    }

    /// <summary>
    /// Starts a climb: it validates, stores the mount point, locks the controller so both update
    /// loops return early, puts the player at the mount point, shows the axes, sets the climb
    /// Animator values and starts DoClimb.
    /// </summary>
    public void Mount(GimmickMountPoint gmp)
    {
        if (UIManExt.IsWaitingForCloseDialogue)
            return;

        if (!ClimbValidate())
        {
            return;
        }

        // Stored before DoClimb starts, because the coroutine and Unmount read the field rather
        // than the argument.
        mountPoint = gmp;
        GM.Controller.Locked = true;
        ChangeActionState(PlayerActionState.CLIMB);
        StopMove();
        // The agent is disabled before the Warp and stays disabled until Unmount's tween
        // completes, so it does not move the transform during the climb. The Warp target keeps the
        // mount point's x and z and sets y to 0.
        TransformViewComponent.Agent.enabled = false;
        TransformViewComponent.Agent.Warp(new Vector3(gmp.mountPoint.position.x, 0, gmp.mountPoint.position.z));
        // Facing is reset, then WeaponShow(4) loads and shows the twin axes; Unmount later hides
        // them with HideWeaponByID(4), which needs these objects assigned.
        transform.rotation = Quaternion.identity;
        WeaponShow(4);
        AnimationViewComponent.SetInt(AnimatorParameter.MOUNT, mountPoint.mountDirection);
        AnimationViewComponent.SetBool(AnimatorParameter.CLIMB, true);
        // Facing along the z axis by mountDirection, so a direction of -1 gives (0, 0, -1).
        playerLook = new Vector3(0.0f, 0, mountPoint.mountDirection).normalized;
        velocity = PlayerParameter.CLIMB_SPEED;
        AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, 0.25f);
        AnimationViewComponent.SetInt(AnimatorParameter.LOOK, mountPoint.mountDirection);
        StartCoroutine(DoClimb(gmp));

        GM.Sound.PlayEffect(SoundType.SFX_OBJ_WALL_ATTACH);
    }

    /// <summary>
    /// Waits one second, then moves the player in a straight line from its position to
    /// mountPoint.target at climbSpeed. A distance of 6 at climbSpeed 2 takes 3 seconds, after
    /// which Unmount runs.
    /// </summary>
    IEnumerator DoClimb(GimmickMountPoint gmp)
    {
        yield return new WaitForSeconds(1f);
        WeaponShow(4);
        // The distance is measured after the wait, from wherever the player is at that moment.
        float distance = (transform.position - mountPoint.target.position).magnitude;
        float timer = 0;
        float maxTimer = distance / climbSpeed;
        Vector3 startPos = gameObject.transform.position;
        while (timer < maxTimer) 
        {
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
            // The clamp keeps the final frame exactly on the target even when timer passes
            // maxTimer.
            gameObject.transform.position = Vector3.Lerp(startPos, mountPoint.target.position, Mathf.Clamp(timer / maxTimer, 0f, 1f));
        }

        Unmount();
    }

    public void PlayClimbingSFX()
    {
        GM.Sound.PlayEffect(SoundType.SFX_OBJ_WALLCLIMBING);
    }

    /// <summary>
    /// Hides the axes and tweens the player object to mountPoint.detachTarget over 0.25 s. Only
    /// when the tween completes are the controller unlocked, the agent re-enabled and the state set
    /// back to NORMAL, so input and nav movement stay off until the player lands.
    /// </summary>
    public void Unmount()
    {
        HideWeaponByID(4);
        StopMove();
        GM.Sound.PlayEffect(SoundType.SFX_OBJ_WALL_JUMP);
        AnimationViewComponent.SetBool(AnimatorParameter.CLIMB, false);
        LeanTween.move(GM.Player.PlayerView.gameObject, mountPoint.detachTarget.position, 0.25f).setOnComplete(()=>
        {
            GM.Controller.Locked = false;
            TransformViewComponent.Agent.enabled = true;

            ChangeActionState(PlayerActionState.NORMAL);
        });
    }

    private bool IsGainAction(CharacterAction action)
    {
        if (action == CharacterAction.DAGGER_GAIN ||
            action == CharacterAction.KATANA_GAIN ||
            action == CharacterAction.GREAT_SWORD_GAIN ||
            action == CharacterAction.TWINAXE_GAIN ||
            action == CharacterAction.SHIELD_SWORD_GAIN)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the action that has started, snaps facing for attack actions, runs the side effects
    /// of each action (stamina, combo, weapon visibility, last weapon) and finally clears the
    /// one-shot Animator request flags.
    /// </summary>
    public void Action(CharacterAction action)
    {
        // The idle timer and ARM_UP are reset only on a real change to an action other than NONE
        // or ARM_UP, so repeated reports of the same action do not reset them.
        if (currentAction != action)
        {
            if (action != CharacterAction.NONE && action != CharacterAction.ARM_UP)
            {
                inActivedTimer = 0f;
                AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            }
        }
        currentAction = action;

        velocityPlus = 0f;

        // A zero playerLook is skipped, so LookRotation is never given a zero vector here.
        if (playerLook != Vector3.zero)
        {
            if (
                currentAction == CharacterAction.KATANA_1 ||
                currentAction == CharacterAction.KATANA_2 ||
                currentAction == CharacterAction.KATANA_3 ||
                currentAction == CharacterAction.KATANA_GAIN ||

                currentAction == CharacterAction.GREAT_SWORD_1 ||
                currentAction == CharacterAction.GREAT_SWORD_2 ||
                currentAction == CharacterAction.GREAT_SWORD_3 ||
                currentAction == CharacterAction.GREAT_SWORD_GAIN ||

                currentAction == CharacterAction.DAGGER_1 ||
                currentAction == CharacterAction.DAGGER_2 ||
                currentAction == CharacterAction.DAGGER_3 ||
                currentAction == CharacterAction.DAGGER_GAIN ||

                currentAction == CharacterAction.TWINAXE_1 || 
                currentAction == CharacterAction.TWINAXE_2 ||
                currentAction == CharacterAction.TWINAXE_3 ||
                currentAction == CharacterAction.TWINAXE_GAIN ||

                currentAction == CharacterAction.SHIELD_SWORD_1 ||
                currentAction == CharacterAction.SHIELD_SWORD_2 ||
                currentAction == CharacterAction.SHIELD_SWORD_3 ||
                currentAction == CharacterAction.SHIELD_SWORD_GAIN)
            {
                // Only the yaw of the look rotation is kept, then forward is set to playerLook, so
                // the attack starts facing the current input direction at once instead of turning
                // gradually.
                float rotY = Quaternion.LookRotation(playerLook, transform.up).eulerAngles.y;
                Vector3 v = new Vector3(0.0f, rotY, 0.0f);

                transform.rotation = Quaternion.Euler(v);
                transform.forward = playerLook;
            }
        }

        switch (currentAction)
        {
            // Returning to ground stops any motion effect, clears knockback, hides the melee
            // weapons, restores animation speed 1, ends the combo, and restarts acceleration from
            // the start of the ground curves.
            case CharacterAction.GROUND:
                {
                    if (motionFXPlaying)
                        StopMotionEffect();
                    knockbackAmout = 0f;
                    ShowWeapon(false, false, false, false, false);
                    AnimationViewComponent.SetSpeed(1f);
                    GM.Player.LastAction = WeaponType.None;
                    ResetCombo();
                    actionGroundTimer = 0f;
                }
                break;

            // Stamina is spent here; Update already checked that the player had ROLL_STAMINA_COST
            // before queueing the roll.
            case CharacterAction.ROLL:
                {
                    ShowWeapon(false, false, false, false, false);
                    AnimationViewComponent.SetSpeed(1f);
                    GM.Player.CostStamina(ROLL_STAMINA_COST);
                    GM.Player.LastAction = WeaponType.None;
                    ResetCombo();
                    actionRollTimer = 0f;
                }
                break;

            // Arm-up and the status actions below only forget the last weapon and reset the combo.
            case CharacterAction.ARM_UP:
                {
                    GM.Player.LastAction = WeaponType.None;
                    ResetCombo();
                }
                break;
            case CharacterAction.SLEEP:
            {
                GM.Player.LastAction = WeaponType.None;
                ResetCombo();
            }
                break;

            case CharacterAction.STUN:
            {
                GM.Player.LastAction = WeaponType.None;
                ResetCombo();
            }
            break;
            case CharacterAction.PARALYSIS:
            {
                GM.Player.LastAction = WeaponType.None;
                ResetCombo();
            }
                break;

            // Each weapon's steps 1, 2 and 3 use combo index 0, 1 and 2 for the stamina cost, add
            // one attack segment to GM.Combat, record the weapon and advance the combo. This block
            // and the great-sword, twin-axe and shield-sword blocks also hide every other weapon.
            case CharacterAction.KATANA_1:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Katana, 0));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Katana);
                    HideOthersWeapon(WeaponType.Katana);
                    NextCombo();
                }
                break;

            case CharacterAction.KATANA_2:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Katana, 1));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Katana);
                    HideOthersWeapon(WeaponType.Katana);
                    NextCombo();
                }
                break;

            case CharacterAction.KATANA_3:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Katana, 2));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Katana);
                    HideOthersWeapon(WeaponType.Katana);
                    NextCombo();
                }
                break;

            case CharacterAction.GREAT_SWORD_1:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.GreatSword, 0));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.GreatSword);
                    HideOthersWeapon(WeaponType.GreatSword);
                    NextCombo();
                }
                break;

            case CharacterAction.GREAT_SWORD_2:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.GreatSword, 1));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.GreatSword);
                    HideOthersWeapon(WeaponType.GreatSword);
                    NextCombo();
                }
                break;

            case CharacterAction.GREAT_SWORD_3:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.GreatSword, 2));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.GreatSword);
                    HideOthersWeapon(WeaponType.GreatSword);
                    NextCombo();
                }
                break;

            // Unlike the other weapons, the dagger steps do not call HideOthersWeapon.
            case CharacterAction.DAGGER_1:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Dagger, 0));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Dagger);
                    NextCombo();
                }
                break;

            case CharacterAction.DAGGER_2:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Dagger, 1));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Dagger);
                    NextCombo();
                }
                break;

            case CharacterAction.DAGGER_3:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.Dagger, 2));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.Dagger);
                    NextCombo();
                }
                break;

            case CharacterAction.TWINAXE_1:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.TwinAxe, 0));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.TwinAxe);
                    HideOthersWeapon(WeaponType.TwinAxe);
                    NextCombo();
                }
                break;

            case CharacterAction.TWINAXE_2:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.TwinAxe, 1));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.TwinAxe);
                    HideOthersWeapon(WeaponType.TwinAxe);
                    NextCombo();
                }
                break;

            case CharacterAction.TWINAXE_3:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.TwinAxe, 2));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.TwinAxe);
                    HideOthersWeapon(WeaponType.TwinAxe);
                    NextCombo();
                }
                break;

            case CharacterAction.SHIELD_SWORD_1:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.ShieldSword, 0));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.ShieldSword);
                    HideOthersWeapon(WeaponType.ShieldSword);
                    NextCombo();
                }
                break;

            case CharacterAction.SHIELD_SWORD_2:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.ShieldSword, 1));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.ShieldSword);
                    HideOthersWeapon(WeaponType.ShieldSword);
                    NextCombo();
                }
                break;

            case CharacterAction.SHIELD_SWORD_3:
                {
                    GM.Player.CostStamina(GM.Player.GetStaminaCostPerWeapon(WeaponType.ShieldSword, 2));
                    GM.Combat.PlayerAtkSegment += 1f;
                    SetLastWeapon(WeaponType.ShieldSword);
                    HideOthersWeapon(WeaponType.ShieldSword);
                    NextCombo();
                }
                break;
        }

        // Every call ends by clearing these request flags, so an attack, hit, dash, sleep or stun
        // set earlier is consumed once the next action is reported. This includes the SLEEP flag
        // set by Sleep().
        AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, false);
        AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, false);
        AnimationViewComponent.SetBool(AnimatorParameter.HIT, false);
        AnimationViewComponent.SetBool(AnimatorParameter.POWER_HIT, false);
        AnimationViewComponent.SetBool(AnimatorParameter.DASH1, false);
        AnimationViewComponent.SetBool(AnimatorParameter.SLEEP, false);
        AnimationViewComponent.SetBool(AnimatorParameter.STUN, false);
    }

    /// <summary>
    /// Dagger passes all false, hiding every melee model, while each other weapon keeps only its
    /// own model or models.
    /// </summary>
    private void HideOthersWeapon(WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.GreatSword:
                ShowWeapon(false, true, false, false, false); //hide all weapon, only hold greatsword
                break;
            case WeaponType.Dagger:
                ShowWeapon(false, false, false, false, false); //hide all weapon
                break;
            case WeaponType.Katana:
                ShowWeapon(true, false, false, false, false); //hide all weapon, only hold katana
                break;
            case WeaponType.TwinAxe:
                ShowWeapon(false, false, true, true, false); //hide all weapon, only hold twin axe
                break;
            case WeaponType.ShieldSword:
                ShowWeapon(false, false, false, false, true); //hide all weapon, only hold shield sword
                break;
        }
    }

    /// <summary>
    /// Only false arguments act: each one loads the weapon objects if needed and deactivates them.
    /// A true argument on its own leaves that model as it is. The axes are the exception: if either
    /// axe flag is false, both axe objects are set to their flags.
    /// </summary>
    void ShowWeapon(bool katana = false, bool greatSword = false, bool leftAxe = false, bool rightAxe = false, bool shieldSword = false)
    {
        if (!katana)
        {
            if (katanaObj == null)
                UpdateWeaponObj(WeaponType.Katana);
            katanaObj.SetActive(katana);
        }

        if (!greatSword)
        {
            if (taikenObj == null)
                UpdateWeaponObj(WeaponType.GreatSword);
            taikenObj.SetActive(greatSword);
        }

        if (!leftAxe || !rightAxe)
        {
            if (lefAxeObj == null || rightAxeObj == null)
                UpdateWeaponObj(WeaponType.TwinAxe);
            lefAxeObj.SetActive(leftAxe);
            rightAxeObj.SetActive(rightAxe);
        }

        if (!shieldSword)
        {
            if (leftShieldObj == null || rightShieldObj == null)
                UpdateWeaponObj(WeaponType.ShieldSword);
            leftShieldObj.SetActive(shieldSword);
            rightShieldObj.SetActive(shieldSword);
        }
    }

    /// <summary>
    /// Returns true only when a knockdown was requested and applied. Returns false without damage
    /// when the player is already knocked down or the shield is covered or within its grace period.
    /// </summary>
    public bool TakeDamageFromArea(float damage, bool willKnockDown = false, bool playHit = false)
    {
        if (willKnockDown && currentAction == CharacterAction.KNOCK_DOWN)
            return false;

        if (shieldsCovered || shieldDeactiveTimer > 0)
        {
            return false;
        }

        GM.Player.OnDamage(damage);
        
        // A knockdown sets POWER_HIT; otherwise HIT is set only when playHit is true, and the
        // method returns false.
        if (willKnockDown)
        {
            AnimationViewComponent.SetBool(AnimatorParameter.POWER_HIT, true);
            return true;
        }
        else
        {
            if (playHit)
                AnimationViewComponent.SetBool(AnimatorParameter.HIT, true);
        }
        return false;
    }

    /// <summary>
    /// Applies damage and returns true unless the player is rolling, dashing or in any gain action,
    /// which return false with no damage. A hit also wakes a sleeping player, and it starts or
    /// refreshes the battle stance.
    /// </summary>
    public bool TakeDamage(float damage, bool fromStrongAtk = false)
    {
        if (currentAction == CharacterAction.ROLL || currentAction == CharacterAction.DASH_OUT || AnimationViewComponent.GetBool(AnimatorParameter.DASH1) ||
            currentAction == CharacterAction.KATANA_GAIN || currentAction == CharacterAction.DAGGER_GAIN ||
            currentAction == CharacterAction.GREAT_SWORD_GAIN || currentAction == CharacterAction.TWINAXE_GAIN || currentAction == CharacterAction.SHIELD_SWORD_GAIN)
        {
            return false;
        }

        // Damage ends sleep early by zeroing the Animator's SLEEP_DURATION and removing the SLEEP
        // status.
        if (GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP))
        {
            AnimationViewComponent.SetFloat(AnimatorParameter.SLEEP_DURATION, 0f);
            GM.Player.RemoveBadStatus(PlayerStatus.SLEEP, true);
        }

        GM.Player.OnDamage(damage);

        // While paralysed, damage still applies but no hit reaction is played.
        if (!GM.Player.IsGettingBadStatus(PlayerStatus.PARALYSIS))
        {
            if (fromStrongAtk)
            {
                AnimationViewComponent.SetBool(AnimatorParameter.POWER_HIT, true);
            }
            else
            {
                // Light hits play HIT at most once per scaled second: hits at 0.0 s and 0.5 s play
                // one reaction, and a third at 1.1 s plays another.
                if (inDamageStateTimer <= 0f)
                {
                    inDamageStateTimer = 1f;
                    AnimationViewComponent.SetBool(AnimatorParameter.HIT, true);
                }
            }
        }

        AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
        inActivedTimer = 0f;
        AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
        battleTimer = BATTLE_STAY_DURATION;

        // Only the sound depends on the shield here; the damage above is applied either way.
        if (shieldsCovered || shieldDeactiveTimer > 0)
        {
            GM.Sound.PlayEffect(SoundType.SFX_PLAYER_DAMAGE_RECIEVE_WITH_SHIELD);
        }
        else
        {
            GM.Sound.PlayEffect(SoundType.SFX_PLAYER_DAMAGE_RECEIVE);
        }

        return true;
    }

    /// <summary>
    /// Steps 0→1 and 1→2 send the new count to the Animator. The third step sends 3 and then
    /// ResetCombo sends 0 within the same call.
    /// </summary>
    private void NextCombo()
    {
        comboCount++;

        AnimationViewComponent.SetInt(AnimatorParameter.COMBO_COUNT, comboCount);

        if (comboCount == 3)
        {
            ResetCombo();
        }
    }

    /// <summary>
    /// Clears the combo count, both attack direction flags, every weapon flag and POWER_UP, so the
    /// next attack starts a fresh chain.
    /// </summary>
    private void ResetCombo()
    {
        comboCount = 0;
        AnimationViewComponent.SetInt(AnimatorParameter.COMBO_COUNT, comboCount);
        AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, false);
        AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, false);
        AnimationViewComponent.SetBool(AnimatorParameter.GREAT_SWORD, false);
        AnimationViewComponent.SetBool(AnimatorParameter.DAGGER, false);
        AnimationViewComponent.SetBool(AnimatorParameter.KATANA, false);
        AnimationViewComponent.SetBool(AnimatorParameter.TWIN_AXE, false);
        AnimationViewComponent.SetBool(AnimatorParameter.SHIELD_SWORD, false);
        AnimationViewComponent.SetBool(AnimatorParameter.POWER_UP, false);
    }

    /// <summary>
    /// LastAction is what Update compares against the hand weapons to choose ATTACKX or ATTACKY.
    /// Clearing that weapon's Animator flag keeps the same attack from being entered twice.
    /// </summary>
    private void SetLastWeapon(WeaponType weaponType)
    {
        GM.Player.LastAction = weaponType;

        switch (weaponType)
        {
            case WeaponType.GreatSword:
                AnimationViewComponent.SetBool(AnimatorParameter.GREAT_SWORD, false);
                break;
            case WeaponType.Dagger:
                AnimationViewComponent.SetBool(AnimatorParameter.DAGGER, false);
                break;
            case WeaponType.Katana:
                AnimationViewComponent.SetBool(AnimatorParameter.KATANA, false);
                break;
            case WeaponType.TwinAxe:
                AnimationViewComponent.SetBool(AnimatorParameter.TWIN_AXE, false);
                break;
            case WeaponType.ShieldSword:
                AnimationViewComponent.SetBool(AnimatorParameter.SHIELD_SWORD, false);
                break;
        }
    }


    // for animation event
    public void PlayWeaponSE(int id)
    {
        print("PlayWeaponSE " + id);
        // Maps animation-event ids to weapon sounds; unlisted ids play nothing. Id 0 is also
        // played by PlayMotionEffect.
        switch (id)
        {
            case 0: GM.Sound.PlayEffect(SoundType.SFX_POWER_ON);
                break;

            case 1: GM.Sound.PlayEffect(SoundType.SFX_WP0101_1);
                break;

            case 13: GM.Sound.PlayEffect(SoundType.SFX_WP0101_3);
                break;

            case 19: GM.Sound.PlayEffect(SoundType.SFX_WP0101_POWER);
                break;


            case 2: GM.Sound.PlayEffect(SoundType.SFX_WP0201_1);
                break;

            case 23: GM.Sound.PlayEffect(SoundType.SFX_WP0201_3);
                break;

            case 29: GM.Sound.PlayEffect(SoundType.SFX_WP0201_POWER);
                break;


            case 3: GM.Sound.PlayEffect(SoundType.SFX_WP0301_1);
                break;

            case 33: GM.Sound.PlayEffect(SoundType.SFX_WP0301_3);
                break;

            case 39: GM.Sound.PlayEffect(SoundType.SFX_WP0301_POWER);
                break;


            case 4: GM.Sound.PlayEffect(SoundType.SFX_WP0401_1);
                break;

            case 43: GM.Sound.PlayEffect(SoundType.SFX_WP0401_3);
                break;

            case 49: GM.Sound.PlayEffect(SoundType.SFX_WP0401_POWER);
                break;


            case 51: GM.Sound.PlayEffect(SoundType.SFX_WP0501_1);
                break;

            case 52: GM.Sound.PlayEffect(SoundType.SFX_WP0501_2);
                break;

            case 53: GM.Sound.PlayEffect(SoundType.SFX_WP0501_3);
                break;

            case 59: GM.Sound.PlayEffect(SoundType.SFX_WP0501_POWER);
                break;

        }

    }
    /// <summary>
    /// Animation-event dispatcher. Single-digit ids load and show a weapon model, and the others
    /// spawn effects or thrown kunai at the player or at a named anchor.
    /// </summary>
    public void WeaponShow(int id)
    {
        print("WeaponShow " + id);
        switch (id)
        {
            case 1: //show katana
                {
                    if (katanaObj == null)
                        UpdateWeaponObj(WeaponType.Katana);
                    katanaObj.SetActive(true);
                }
                break;

            // Effect cases spawn at the player's position along its forward vector, unless they
            // name an anchor.
            case 11://fx show katana combo 1

                GM.Effect.CloneEffect(EffName.eff_Katana1, transform.position, transform.forward, true);

                break;


            case 12://fx show katana combo 2

                GM.Effect.CloneEffect(EffName.eff_Katana2, transform.position, transform.forward, true);

                break;

            case 13://fx show katana combo 3

                GM.Effect.CloneEffect(EffName.eff_Katana3, transform.position, transform.forward, true);

                break;

            case 1111://fx show katana combo power 1

                GM.Effect.CloneEffect(EffName.eff_KatanaPower11, transform.position, transform.forward, true);

                break;

            case 1112://fx show katana combo power 2

                GM.Effect.CloneEffect(EffName.eff_KatanaPower12, transform.position, transform.forward, true);

                break;

            /////

            case 2: //show taiken
                {
                    if (taikenObj == null)
                        UpdateWeaponObj(WeaponType.GreatSword);
                    taikenObj.SetActive(true);
                }
                break;

            case 21://fx show taiken combo 1

                GM.Effect.CloneEffect(EffName.eff_GreatSword1, transform.position, transform.forward, true);

                break;

            case 22://fx show taiken combo 2

                GM.Effect.CloneEffect(EffName.eff_GreatSword2, transform.position, transform.forward, true);

                break;

            case 231://fx show taiken
                GM.Effect.CloneEffect(EffName.eff_GreatSword3, transform.position, transform.forward, true);

                break;

            case 232:
                GM.Effect.CloneEffect(EffName.eff_Taiken3OnGround, wp_00025Anchor.position, transform.forward, true);
                break;

            case 251://fx show taiken power 

                GM.Effect.CloneEffect(EffName.eff_TaikenPower3DustUp, transform.position, transform.forward, true);

                break;

            case 25://effect power3 GROUND
                GM.Effect.CloneEffect(EffName.eff_TaikenPower3OnGround, transform.position, transform.forward, true);
                break;

            /////
            case 3://show Dagger
                // Shows nothing; it only makes sure both kunai templates are loaded. Every throw
                // case calls it first so GetKunaiPrefabByLevel does not return null.
                if (powerKunaiObj == null || normalKuaniObj == null)
                    UpdateWeaponObj(WeaponType.Dagger);
                break;

            case 31://throw dagger R
                {
                    WeaponShow(3);
                    // The clone needs a DaggerViewComponent, because Throw is called on it without
                    // a null check.
                    GameObject go = Instantiate(GetKunaiPrefabByLevel());
                    go.transform.position = wp_0003_R.position;
                    go.transform.forward = transform.forward;

                    DaggerViewComponent dvm = go.GetComponent<DaggerViewComponent>();
                    dvm.Throw(transform, WeaponType.Dagger, AttackType.Combo_1);
                }
                break;

            case 321://throw dagger L
                {
                    WeaponShow(3);
                    GameObject go = Instantiate(GetKunaiPrefabByLevel());
                    go.transform.position = wp_0003_L.position;
                    go.transform.forward = transform.forward;

                    DaggerViewComponent dvm = go.GetComponent<DaggerViewComponent>();
                    dvm.Throw(transform, WeaponType.Dagger, AttackType.Combo_2);
                }
                break;

            case 322://throw dagger R
                {
                    WeaponShow(3);
                    GameObject go = Instantiate(GetKunaiPrefabByLevel());
                    go.transform.position = wp_0003_R.position;
                    go.transform.forward = transform.forward;

                    DaggerViewComponent dvm = go.GetComponent<DaggerViewComponent>();
                    dvm.Throw(transform, WeaponType.Dagger, AttackType.Combo_2);
                }
                break;

            // Throws a ring of eight kunai: 360 / 8 gives 45°, so clone i is turned i × 45° from
            // the player's forward (i = 2 gives 90°). Each is placed one unit out along its own
            // direction, at a fixed height of 1.5.
            case 33://show power mode dagger
                {
                    WeaponShow(3);
                    Vector3 forward = transform.forward;
                    Vector3 pos = transform.position;
                    int n = 8;
                    float angleSize = 360 / n;
                    for (int i = 0; i < 8; i++)
                    {
                        GameObject go = Instantiate(GetKunaiPrefabByLevel());
                        go.transform.forward = forward;
                        go.transform.Rotate(Vector3.up, i * angleSize);

                        Vector3 posV = new Vector3(pos.x, 1.5f, pos.z);
                        go.transform.position = posV + go.transform.forward;

                        DaggerViewComponent dvm = go.GetComponent<DaggerViewComponent>();
                        dvm.Throw(transform, WeaponType.Dagger, AttackType.Combo_3);
                    }
                }
                break;

            // Throws three power kunai with Power_2: one from the right-hand anchor straight
            // ahead, and two from the player's position at height 1.5, turned +20° and -20°. All
            // three are thrown only after they have been spawned.
            case 34://show power mode dagger
                {
                    WeaponShow(3);
                    Vector3 pos = transform.position;
                    Vector3 posV = new Vector3(pos.x, 1.5f, pos.z);

                    Vector3 forward = transform.forward;

                    GameObject go = Instantiate(GetKunaiPrefabByLevel(true));
                    go.transform.forward = forward;
                    go.transform.position = wp_0003_R.position;

                    DaggerViewComponent dvm = go.GetComponent<DaggerViewComponent>();

                    GameObject left = Instantiate(GetKunaiPrefabByLevel(true));
                    left.transform.position = posV;
                    left.transform.forward = forward;
                    left.transform.Rotate(0, 20f, 0);

                    DaggerViewComponent dvmLeft = left.GetComponent<DaggerViewComponent>();

                    GameObject right = Instantiate(GetKunaiPrefabByLevel(true));
                    right.transform.position = posV;
                    right.transform.forward = forward;
                    right.transform.Rotate(0, -20f, 0);


                    DaggerViewComponent dvmRight = right.GetComponent<DaggerViewComponent>();

                    dvm.Throw(transform, WeaponType.Dagger, AttackType.Power_2);
                    dvmLeft.Throw(transform, WeaponType.Dagger, AttackType.Power_2);
                    dvmRight.Throw(transform, WeaponType.Dagger, AttackType.Power_2);
                }
                break;

            ////
            case 4://show twin axe
                // Same lazy load as ShowWeapon, but activates both axes.
                if (lefAxeObj == null || rightAxeObj == null)
                    UpdateWeaponObj(WeaponType.TwinAxe);
                lefAxeObj.SetActive(true);
                rightAxeObj.SetActive(true);
                break;

            case 41://fx for wp4 combo 1

                GM.Effect.CloneEffect(EffName.eff_TwinAxe1, transform.position, transform.forward, true);
                break;

            case 42://fx for wp4 combo 2

                GM.Effect.CloneEffect(EffName.eff_TwinAxe2, transform.position, transform.forward, true);
                break;

            case 43://fx for wp4 combo 3

                GM.Effect.CloneEffect(EffName.eff_TwinAxe3, transform.position, transform.forward, true);
                break;


            case 44://effect power3 GROUND
                GM.Effect.CloneEffect(EffName.eff_TwinAxePower3OnGround, TwinAxePower3Anchor.position, transform.forward, true);
                break;

            /////
            case 5://show shield sword
                if (leftShieldObj == null || rightShieldObj == null)
                    UpdateWeaponObj(WeaponType.ShieldSword);
                leftShieldObj.SetActive(true);
                rightShieldObj.SetActive(true);
                break;

            case 51://fx for wp5 combo 1
                GM.Effect.CloneEffect(EffName.eff_ShieldCombo1, shieldSwordCombo1Anchor.position, transform.forward, true);
                break;

            case 521://fx for wp5 combo 2 part 1
                GM.Effect.CloneEffect(EffName.eff_ShieldCombo21, shieldSwordCombo21Anchor.position, transform.forward, true);
                break;

            case 522://fx for wp5 combo 2 part 2
                GM.Effect.CloneEffect(EffName.eff_ShieldCombo22, shieldSwordCombo22Anchor.position, transform.forward, true);
                break;

            case 53://fx for wp5 combo 3
                // Uses the same ground effect as case 232, spawned at the combo-3 anchor.
                GM.Effect.CloneEffect(EffName.eff_Taiken3OnGround, shieldSwordCombo3Anchor.position, transform.forward, true);
                break;

            case 5111://fx for wp5 power 1
                GM.Effect.CloneEffect(EffName.eff_ShieldSwordPower1, transform.position, transform.forward, true);
                break;
        }


    }

    public void ActiveWeaponTrails(int index)
    {
    }

    public void StopWeaponTrails(int index)
    {
    }

    /// <summary>
    /// The flag is set before the controller lookup, so Action(GROUND) still calls StopMotionEffect
    /// even when no controller is found. The camera's controller is used first, with a scene search
    /// as the fallback.
    /// </summary>
    public void PlayMotionEffect()
    {
        motionFXPlaying = true;

        CameraEffectController camEffController = null;
        if (GM.Cam.CAM_FX_CONTROLLER != null)
        {
            camEffController = GM.Cam.CAM_FX_CONTROLLER;
        }
        else
        {
            camEffController = FindObjectOfType<CameraEffectController>();
        }

        if (camEffController == null)
            return;

        camEffController.playParticleEffect(EnvironmentEffName.eff_MotionRay, true);
        camEffController.ActiveCameraCover(true);

        PlayWeaponSE(0);
    }

    /// <summary>
    /// Uses the same lookup as PlayMotionEffect; the flag is cleared even when no controller
    /// exists.
    /// </summary>
    public void StopMotionEffect()
    {
        motionFXPlaying = false;
        CameraEffectController camEffController = null;
        if (GM.Cam.CAM_FX_CONTROLLER != null)
        {
            camEffController = GM.Cam.CAM_FX_CONTROLLER;
        }
        else
        {
            camEffController = FindObjectOfType<CameraEffectController>();
        }

        if (camEffController == null)
            return;

        camEffController.stopParticleEffect(EnvironmentEffName.eff_MotionRay);
        camEffController.ActiveCameraCover(false);
    }

    /// <summary>
    /// Shows the gain effect and asks GM.TimeManager for SLOW_OTHERS_ONLY; EndPowerAttack hides the
    /// effect again.
    /// </summary>
    public void StartPowerGain()
    {
        Logger.Log("ALEX -> SAM: play gain effect here");

        powerGainEff.SetActive(true);
        GM.TimeManager.Play(TimeScaleType.SLOW_OTHERS_ONLY);
    }

    // for animation event
    public void DashEffect(int index)
    {
    }

    public void DashEffect(int index, Vector3 pos)
    {
    }

    /// <summary>
    /// Per frame: decrements the hit cooldown, keeps the Rigidbody in step with knockback, turns
    /// one input into the queued action, ticks the battle timer, applies non-roll movement, runs
    /// shield holding, and turns the player toward the power target or the move direction.
    /// </summary>
    public override void Update()
    {
        // While any of these gates holds, nothing runs, including timers and the shield logic.
        if (GM.Controller.IsFocusUI || GM.Controller.Locked || GM.Player.IsGettingBadStatus(PlayerStatus.PARALYSIS)
               || GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP) ||
              GM.Player.IsGettingBadStatus(PlayerStatus.STUN) || GM.TimeManager.Paused || SystemSingleton<GM>.Instance.Loading
              || GM.Player.currentTeleSate == PlayerManager.TeleState.Traveling)
        {
            return;
        }

        if (inDamageStateTimer > 0)
            inDamageStateTimer -= Time.deltaTime * GM.TimeManager.TIMESCALE;

        // While not being knocked back, the body's velocity is zeroed every frame so physics never
        // moves the player; during knockback the body becomes kinematic.
        if (!IsBacking)
        {
            if (rigrig == null)
                rigrig = GetComponent<Rigidbody>();

            rigrig.velocity = Vector3.zero;
            if (rigrig.isKinematic == true)
                rigrig.isKinematic = false;
        }
        else if (rigrig.isKinematic == false)
        {
            rigrig.isKinematic = true;
        }

        CharacterInput input = GM.Controller.PlayerActions;

        //get next action
        if (nextAction == CharacterAction.NONE && !GM.Player.IsGettingBadStatus(PlayerStatus.CURSE))
        {
            if (input.Roll.WasPressed)
            {
                // A roll also needs the roll stamina cost, no SHIELD_ON action, and the player not
                // inside an obstacle marked by OnEnterObstacle.
                if (Model != null &&
                    Model.Stamina >= ROLL_STAMINA_COST &&
                    currentAction != CharacterAction.SHIELD_ON && 
                    !isInsideShieldReqObj)
                {
                    GM.Player.EffectBadstatusWhenAction();
                    nextAction = CharacterAction.ROLL;
                    GM.Sound.PlayEffect(SoundType.SFX_PLAYER_DASH_1);
                }
            }

            if (input.Attack1.WasPressed)
            {
                // The true/false argument picks the attack button, and comboCount is the step
                // whose cost is checked.
                if (GM.Player.AllowAttack
                    &&  Model != null &&
                    Model.Stamina >= GM.Player.GetStaminaCostPerWeapon(true, comboCount))
                {
                    nextAction = CharacterAction.ATTACK_1;
                    GM.Player.EffectBadstatusWhenAction();
                }
            }

            if (input.Attack2.WasPressed)
            {
                if (GM.Player.AllowAttack
                    && Model != null &&
                    Model.Stamina >= GM.Player.GetStaminaCostPerWeapon(false, comboCount))
                {
                    nextAction = CharacterAction.ATTACK_2;
                    GM.Player.EffectBadstatusWhenAction();
                }
            }
        }

        // The queued action is handled in the same frame and the slot is cleared whichever case
        // ran.
        if (nextAction != CharacterAction.NONE)
        {
            CharacterAction action = nextAction;

            switch (nextAction)
            {
                // Uses the left hand's weapon. If the last attack used that weapon, ATTACKX
                // continues the chain; if a different weapon was last, ATTACKY switches to the
                // left weapon. For example, last Katana with left Katana gives ATTACKX, and left
                // GreatSword gives ATTACKY.
                case CharacterAction.ATTACK_1:
                    {
                        if (comboCount == 3)
                            break;

                        if (GM.Player.LastAction != WeaponType.None)
                        {
                            AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, false);
                            AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, false);

                            if (GM.Player.LastAction == GM.Player.LeftWeapon)
                            {
                                AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, true);
                                SetWeaponAnimationParam(GM.Player.LeftWeapon);
                            }
                            else if (GM.Player.LeftWeapon != WeaponType.None)
                            {
                                AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, true);
                                SetWeaponAnimationParam(GM.Player.LeftWeapon);
                            }
                        }
                        else
                        {
                            // With no previous weapon, only the left weapon's flag is set; neither
                            // direction flag is raised.
                            SetWeaponAnimationParam(GM.Player.LeftWeapon);
                        }
                    }
                    break;

                // Mirrors ATTACK_1 for the right hand's weapon.
                case CharacterAction.ATTACK_2:
                    {
                        if (comboCount == 3)
                            break;

                        if (GM.Player.LastAction != WeaponType.None)
                        {

                            AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, false);
                            AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, false);

                            if (GM.Player.LastAction == GM.Player.RightWeapon)
                            {
                                AnimationViewComponent.SetBool(AnimatorParameter.ATTACKX, true);
                                SetWeaponAnimationParam(GM.Player.RightWeapon);
                            }
                            else if (GM.Player.RightWeapon != WeaponType.None)
                            {

                                AnimationViewComponent.SetBool(AnimatorParameter.ATTACKY, true);
                                SetWeaponAnimationParam(GM.Player.RightWeapon);
                            }

                        }
                        else
                        {
                            SetWeaponAnimationParam(GM.Player.RightWeapon);
                        }
                    }
                    break;

                case CharacterAction.ROLL:
                {
                    Logger.Log("switch Case: CharacterAction.ROLL");
                    // A roll does not start during a hit reaction. The ROLL action itself, and its
                    // stamina cost, arrive later through Action(ROLL).
                    if (!AnimationViewComponent.GetBool(AnimatorParameter.HIT))
                    {
                        Logger.Log("switch Case: CharacterAction.ROLL");
                        AnimationViewComponent.SetBool(AnimatorParameter.DASH1, true);
                    }
                }
                break;
            }

            nextAction = CharacterAction.NONE;
        }

        if (battleTimer > 0f)
        {
            battleTimer -= Time.deltaTime;
        }
        else
        {
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, false);
        }

        // Rolls and dashes are moved in FixedUpdate. Other states move here along playerLook with
        // the velocity FixedUpdate computed, and then the transform is set to agent.nextPosition,
        // so the final position follows the NavMeshAgent's.
        if (currentAction != CharacterAction.DASH_OUT && currentAction != CharacterAction.ROLL)
        {
            transform.Translate(playerLook * Time.deltaTime * GM.TimeManager.TIMESCALE * velocity * boostSpeed, Space.World);
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            transform.position = agent.nextPosition;
        }

        // Holding the attack button whose hand has ShieldSword raises the shield. At 60 fps with
        // cost 10, each frame needs more than about 0.17 stamina, and covering takes about 60
        // frames of holding.
        bool shieldHeld = false;
        if (GM.Player.AllowAttack)
        {
            if (input.Attack1.IsPressed && GM.Player.LeftWeapon == WeaponType.ShieldSword 
                || input.Attack2.IsPressed && GM.Player.RightWeapon == WeaponType.ShieldSword)
            {
                if (Model.Stamina > (SHIELD_COVERED_STAMINA_COST * Time.deltaTime * GM.TimeManager.TIMESCALE))
                {
                    // Progress builds only while not covered and out of the grace period.
                    if (!shieldsCovered && shieldDeactiveTimer <= 0f && Model.Stamina > (SHIELD_COVERED_STAMINA_COST * Time.deltaTime * GM.TimeManager.TIMESCALE))
                    {
                        shieldHoldTimer += Time.deltaTime * GM.TimeManager.TIMESCALE;
                        if (shieldHoldTimer >= 1f)
                        {
                            shieldsCovered = true;
                            shield.SetActive(true);
                            GM.Sound.PlayEffect(SoundType.SFX_PLAYER_SHIELD_ACTIVE);
                            shield.GetComponent<ParticleSystemView>().RepSimulate(true);
                        }

                        // Clamped so the SHIELD_ON float stays in 0..1.
                        shieldHoldTimer = Mathf.Clamp01(shieldHoldTimer);
                        AnimationViewComponent.SetFloat(AnimatorParameter.SHIELD_ON, shieldHoldTimer);
                    }
                    else
                    {
                        // Once covered, or while the grace period runs, holding counts the grace
                        // timer down instead.
                        shieldDeactiveTimer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
                    }
                    shieldHeld = true;
                }
            }
        }

        // Releasing, or running out of stamina, drops the shield at once and starts the 1.5 s
        // grace period. The particles fade out over 2.1 s.
        if (!shieldHeld)
        {
            if (shieldsCovered || shieldHoldTimer > 0)
            {
                // quick off shield
                shieldHoldTimer = 0f;
                shieldDeactiveTimer = 1.5f;
                shieldsCovered = false;
                shield.GetComponent<ParticleSystemView>().Stop(2.1f);
                AnimationViewComponent.SetFloat(AnimatorParameter.SHIELD_ON, shieldHoldTimer);
            }

            // Keeps counting down every frame the shield is not held, past zero as well.
            shieldDeactiveTimer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }

        // During these gain actions the player turns smoothly toward the chosen target.
        // SHIELD_SWORD_GAIN is not in this list.
        if (currentAction == CharacterAction.KATANA_GAIN ||
            currentAction == CharacterAction.GREAT_SWORD_GAIN ||
            currentAction == CharacterAction.DAGGER_GAIN ||
            currentAction == CharacterAction.TWINAXE_GAIN)
        {
            if (powerAtkTarget != null)
            {
                // playerLook is set to the unnormalized offset to the target.
                playerLook = powerAtkTarget.transform.position - transform.position;

                float rotY = Quaternion.LookRotation(playerLook, transform.up).eulerAngles.y;
                Vector3 v = new Vector3(0.0f, rotY, 0.0f);

                transform.rotation = Quaternion.Slerp(transform.rotation,
                                                        Quaternion.Euler(v),
                                                        freeRotationSpeed * Time.deltaTime);
            }
        }

        // On the ground the body turns smoothly toward playerLook instead of snapping as attacks
        // do.
        if (currentAction == CharacterAction.GROUND)
        {
            if (playerLook != Vector3.zero)
            {
                float rotY = Quaternion.LookRotation(playerLook, transform.up).eulerAngles.y;
                Vector3 v = new Vector3(0.0f, rotY, 0.0f);

                transform.rotation = Quaternion.Slerp(transform.rotation,
                                                        Quaternion.Euler(v),
                                                        freeRotationSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Clears every weapon flag and then sets the one for the given weapon, together with battle
    /// stance, a fresh battle timer and no arm-up. WeaponType.None only clears the flags.
    /// </summary>
    private void SetWeaponAnimationParam(WeaponType weaponType)
    {
        AnimationViewComponent.SetBool(AnimatorParameter.GREAT_SWORD, false);
        AnimationViewComponent.SetBool(AnimatorParameter.DAGGER, false);
        AnimationViewComponent.SetBool(AnimatorParameter.KATANA, false);
        AnimationViewComponent.SetBool(AnimatorParameter.TWIN_AXE, false);
        AnimationViewComponent.SetBool(AnimatorParameter.SHIELD_SWORD, false);

        switch (weaponType)
        {
            case WeaponType.GreatSword:
                AnimationViewComponent.SetBool(AnimatorParameter.GREAT_SWORD, true);
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
            battleTimer = BATTLE_STAY_DURATION;
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            break;
            case WeaponType.Dagger:
                AnimationViewComponent.SetBool(AnimatorParameter.DAGGER, true);
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
            battleTimer = BATTLE_STAY_DURATION;
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            break;
            case WeaponType.Katana:
                AnimationViewComponent.SetBool(AnimatorParameter.KATANA, true);
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
            battleTimer = BATTLE_STAY_DURATION;
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            break;
            case WeaponType.TwinAxe:
                AnimationViewComponent.SetBool(AnimatorParameter.TWIN_AXE, true);
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
            battleTimer = BATTLE_STAY_DURATION;
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            break;
            case WeaponType.ShieldSword:
                AnimationViewComponent.SetBool(AnimatorParameter.SHIELD_SWORD, true);
            AnimationViewComponent.SetBool(AnimatorParameter.BATTLE_READY, true);
            battleTimer = BATTLE_STAY_DURATION;
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
            break;
        }
    }

    /// <summary>
    /// Per physics step: ends rolls and drops the shield during game events, ticks the idle timer,
    /// turns the current action and stick input into velocity and SPEED, moves rolls with a
    /// collision raycast, and updates playerLook from the stick.
    /// </summary>
    private void FixedUpdate()
    {
        // force finish roll and shield while a game event is running
        if (GM.GameEvent.Controller.IsRunning)
        {
            // Fires ROLL_END once and pushes the timer past ROLL_TIME, so this does not fire again
            // on later steps.
            if (actionRollTimer <= ROLL_TIME)
            {
                AnimationViewComponent.SetTrigger(AnimatorParameter.ROLL_END);
                actionRollTimer = ROLL_TIME + 1;
            }

            // Unlike a normal release there is no grace period: the grace timer is set to 0 and
            // the particles stop over 0.25 s.
            if (shieldsCovered || shieldHoldTimer > 0)
            {
                shieldHoldTimer = 0f;
                shieldDeactiveTimer = 0f;
                shieldsCovered = false;
                shield.GetComponent<ParticleSystemView>().Stop(0.25f);
                AnimationViewComponent.SetFloat(AnimatorParameter.SHIELD_ON, shieldHoldTimer);
            }
        }

        // The same gates as Update, except the loading check.
        if (GM.Controller.IsFocusUI || GM.Controller.Locked || GM.Player.IsGettingBadStatus(PlayerStatus.PARALYSIS)
            || GM.Player.IsGettingBadStatus(PlayerStatus.SLEEP) || GM.Player.IsGettingBadStatus(PlayerStatus.STUN) || GM.Player.currentTeleSate == PlayerManager.TeleState.Traveling ||
            GM.TimeManager.Paused)
        {
            return;
        }

        CharacterInput input = GM.Controller.PlayerActions;

        // The stick is mapped onto the ground plane: X to world x and Y to world z.
        var inputVector = new Vector3(input.Move.X, 0, input.Move.Y);

        PlayerLinearPosition = transform.position + inputVector;
        // Moving cancels arm-up. Standing still on the ground, outside battle stance and outside
        // events, counts toward INACTIVE_DURATION; any other idle case resets the count.
        if (AnimationViewComponent.GetBool(AnimatorParameter.ARM_UP) && inputVector.magnitude > 0f)
        {
            inActivedTimer = 0f;
            AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
        }
        else
        if (inputVector.magnitude <= 0f)
        {
            if (!AnimationViewComponent.GetBool(AnimatorParameter.BATTLE_READY) && currentAction == CharacterAction.GROUND 
                && !GM.GameEvent.Controller.IsRunning)
            {
                if (inActivedTimer < INACTIVE_DURATION)
                {
                    inActivedTimer += Time.fixedDeltaTime;
                }
                else
                {
                    AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, true);
                }
            }
            else
            {
                inActivedTimer = 0f;
            }
        }

        // Blending starts from the Animator's current SPEED, so changes carry on from the previous
        // step.
        float animSpeed = AnimationViewComponent.GetFloat(AnimatorParameter.SPEED);
        float speed = 0;

        switch (currentAction)
        {
            case CharacterAction.GROUND:
                {
                    float factorSpeed = 0;
                    float factorAnim = 0;

                    if (inputVector.magnitude > 0)
                    {
                        // Both factors are read before the timer moves, so the first step after
                        // standing still uses the value at time 0.
                        factorSpeed = curve_groundSpeedUp.Evaluate(actionGroundTimer);
                        factorAnim = curve_animSpeedUp.Evaluate(actionGroundTimer);
                        actionGroundTimer += Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                        actionGroundTimer = Mathf.Clamp01(actionGroundTimer);

                        // While moving, SPEED never drops: current 0.6 with factor 0.3 stays 0.6.
                        animSpeed = Mathf.Max(factorSpeed, animSpeed);
                    }
                    else
                    {
                        if (animSpeed > 0)
                        {
                            // Releasing runs the timer back twice as fast as it rose, so slowing
                            // takes half as long as speeding up.
                            factorSpeed = curve_groundSpeedDown.Evaluate(actionGroundTimer);
                            factorAnim = curve_animSpeedDown.Evaluate(actionGroundTimer);
                            actionGroundTimer -= Time.fixedDeltaTime * 2f * GM.TimeManager.TIMESCALE;
                            actionGroundTimer = Mathf.Clamp01(actionGroundTimer);
                        }
                        else
                        {
                            actionGroundTimer = 0f;
                        }

                        // While stopping, SPEED never rises: current 0.4 with factor 0.7 stays
                        // 0.4.
                        animSpeed = Mathf.Min(factorSpeed, animSpeed);
                    }

                    AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, animSpeed);

                    // Blend value 0..0.25 maps to walking and 0.25..1 maps to running. For
                    // example, 0.25 gives a run factor of 0, so the run speed continues from the
                    // walk speed, and 0.625 gives halfway between WALK_SPEED and RUN_SPEED.
                    if (animSpeed <= 0.25f)
                    {
                        float walkSpeedFactor = animSpeed / 0.25f;
                        speed = PlayerParameter.WALK_SPEED * walkSpeedFactor;
                    }
                    else
                    {
                        float runSpeedFactor = (animSpeed - 0.25f) / 0.75f;
                        speed = Mathf.Lerp(PlayerParameter.WALK_SPEED, PlayerParameter.RUN_SPEED, runSpeedFactor);
                    }

                }
                break;
            // Shield walking drains stamina every step and only reaches walk speed. Full stick
            // with a 0.02 s step adds 0.02 to SPEED per step, so reaching 1 takes 50 steps;
            // release takes off 0.04 per step.
            case CharacterAction.SHIELD_ON:
                {
                    GM.Player.CostStamina(SHIELD_COVERED_STAMINA_COST * Time.fixedDeltaTime * GM.TimeManager.TIMESCALE);
                    if (inputVector.magnitude > 0)
                    {
                        animSpeed += inputVector.magnitude * Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;
                        animSpeed = Mathf.Clamp01(animSpeed);
                        speed = PlayerParameter.WALK_SPEED * animSpeed;
                    }
                    else
                    {
                        animSpeed -= Time.fixedDeltaTime * GM.TimeManager.TIMESCALE * 2;
                        animSpeed = Mathf.Clamp01(animSpeed);
                    }

                    AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, animSpeed);
                }
                break;

            // animSpeed is set to ROLL_SPEED and multiplied by it again, so dash and roll speed is
            // ROLL_SPEED squared; a ROLL_SPEED of 3 gives 9.
            case CharacterAction.DASH_OUT:
                {
                    float rollSpeedFactor = PlayerParameter.ROLL_SPEED;
                    animSpeed = rollSpeedFactor;
                    actionRollTimer += Time.fixedDeltaTime;
                    speed = PlayerParameter.ROLL_SPEED * animSpeed;
                }

                break;
            case CharacterAction.ROLL:
                {
                    float rollSpeedFactor = PlayerParameter.ROLL_SPEED;
                    animSpeed = rollSpeedFactor;
                    actionRollTimer += Time.fixedDeltaTime;

                    // With ROLL_TIME 0.5 the ROLL_END trigger is set on every step after 0.25 s.
                    if (actionRollTimer > ROLL_TIME / 2)
                    {
                        AnimationViewComponent.SetTrigger(AnimatorParameter.ROLL_END);
                    }

                    speed = PlayerParameter.ROLL_SPEED * animSpeed;
                }

                break;

            case CharacterAction.ATTACK:
                {
                    animSpeed = 0.0f;
                    speed = 0;
                }
                break;

            case CharacterAction.KNOCK_DOWN:
                {
                    // Knockdown moves backwards at the remaining amount and loses 1.5 × step of it
                    // each step: 10 with a 0.02 s step and time scale 1 becomes 9.7.
                    if (knockbackAmout > 0)
                    {
                        speed = knockbackAmout * GM.TimeManager.TIMESCALE * -1;
                        knockbackAmout -= knockbackAmout * Time.fixedDeltaTime * GM.TimeManager.TIMESCALE * 1.5f;
                    }
                }
                break;
        }

        // Update uses this for non-roll movement, and the roll block below uses it right away.
        velocity = speed;

        // Roll distance fades linearly to zero over ROLL_TIME. A raycast on the PlayerVsBackGround
        // layer over this step's distance decides whether the step happens.
        if (currentAction == CharacterAction.DASH_OUT || currentAction == CharacterAction.ROLL)
        {
            if (GM.TimeManager.TIMESCALE > 0)
            {
                // With ROLL_TIME 0.5, a timer of 0.1 gives 0.8 of full speed and 0.5 or more gives
                // 0, so late rolls move nothing.
                float factorFade = ((ROLL_TIME - actionRollTimer) > 0) ? ((ROLL_TIME - actionRollTimer) / ROLL_TIME) : 0f;
                float delta = Time.fixedDeltaTime * factorFade * GM.TimeManager.TIMESCALE * velocity * boostSpeed;
                RaycastHit hit;

                int playerLayerIndex = LayerMask.NameToLayer("PlayerVsBackGround");
                LayerMask layerMask = 1 << playerLayerIndex;

                Physics.Raycast(transform.position, playerLook, out hit, delta, layerMask);

                // Any hit skips the step. A hit whose root has both GimmickView and
                // ObstacleViewComponent also ends the roll, and other hits only stall it for this
                // step.
                if (hit.transform != null)
                {
                    GimmickView c = hit.transform.root.GetComponent<GimmickView>();
                    ObstacleViewComponent o = hit.transform.root.GetComponent<ObstacleViewComponent>();
                    if (c != null && o != null)
                    {
                        actionRollTimer = ROLL_TIME + 1;
                    }
                }
                else
                {
                    transform.Translate(playerLook * delta, Space.World);
                    NavMeshAgent agent = GetComponent<NavMeshAgent>();
                    transform.position = agent.nextPosition;
                }
            }
        }

        // In these states the stick cannot change facing, so rolls, hits, statuses and knockdowns
        // keep their direction.
        if (currentAction != CharacterAction.DASH_OUT
            && currentAction != CharacterAction.DIE
            && currentAction != CharacterAction.HIT
            && currentAction != CharacterAction.ROLL
            && currentAction != CharacterAction.PARALYSIS
            && currentAction != CharacterAction.SLEEP
            && currentAction != CharacterAction.STUN
            && currentAction != CharacterAction.KNOCK_DOWN
            )
        {

            if (inputVector.magnitude > 0)
            {
                // Normalized so movement speed comes only from velocity, whatever the stick
                // deflection.
                playerLook = inputVector.normalized;
            }
        }
    }

    /// <summary>
    /// Failed power tries in a row, capped at 10; each one raises the chance, and a successful
    /// target lock resets it to 0.
    /// </summary>
    int curPowerTryTime = 0;
    /// <summary>
    /// Weapon ids 1 to 5 select Katana, GreatSword, Dagger, TwinAxe and ShieldSword. On a
    /// successful roll it looks for a living enemy in front of the player; only when a target is
    /// found does it raise POWER_UP and reset the try count.
    /// </summary>
    public void TriggerPowerByChance(int weapon)
    {
        if (curPowerTryTime < 10)
        {
            curPowerTryTime++;
        }

        float percent = 0;
        // The search radius is 5 units, or 10 for the dagger.
        float range = 5f;

        switch (weapon)
        {
            case 1:
                percent = curPowerTryTime * GM.Combat.GetWeaponPowerAttackRate(WeaponType.Katana);
                percent += GM.Player.GetTattooBuff(TattooType.KATANA_GAUGE);
                break;

            case 2:
                percent = curPowerTryTime * GM.Combat.GetWeaponPowerAttackRate(WeaponType.GreatSword);
                percent += GM.Player.GetTattooBuff(TattooType.GREATSWORD_GAUGE);
                break;

            case 3:
                percent = curPowerTryTime * GM.Combat.GetWeaponPowerAttackRate(WeaponType.Dagger);
                percent += GM.Player.GetTattooBuff(TattooType.DAGGER_GAUGE);
                range = 10f;
                break;

            case 4:
                percent = curPowerTryTime * GM.Combat.GetWeaponPowerAttackRate(WeaponType.TwinAxe);
                percent += GM.Player.GetTattooBuff(TattooType.TWINAXE_GAUGE);
                break;

            case 5:
                percent = curPowerTryTime * GM.Combat.GetWeaponPowerAttackRate(WeaponType.ShieldSword);
                percent += GM.Player.GetTattooBuff(TattooType.SHIELDSWORD_GAUGE);
                break;
        }

        // UnityEngine.Random.Range with ints returns 0..99 and the comparison is inclusive: with
        // rate 2, five tries and no tattoo, percent is 10 and rolls 0..10 pass, 11 of 100.
        bool result = (Random.Range(0, 100) <= percent);

        if (result)
        {
            // Colliders without EnemyView, and dead enemies, are filtered out.
            Collider[] colliders = Physics.OverlapSphere(transform.position, range);
            if (colliders != null && colliders.Length > 0)
            {
                List<EnemyView> enemies = new List<EnemyView>();
                foreach (Collider collider in colliders)
                {
                    EnemyView enemy = collider.GetComponent<EnemyView>();
                    if (enemy != null && !enemy.IS_DEAD)
                    {
                        enemies.Add(enemy);
                    }
                }

                if (enemies.Count > 0)
                {
                    foreach (EnemyView enemy in enemies)
                    {
                        if (enemy != null)
                        {
                            Vector3 v = enemy.transform.position - transform.position;

                            // Only enemies within 45° of the player's forward qualify.
                            if (Vector3.Angle(transform.forward, v) < 45)
                            {
                                // A target kept from an earlier call stays unless this enemy is
                                // closer to the forward direction; among new candidates, the one
                                // with the smallest angle wins.
                                if (powerAtkTarget == null)
                                {
                                    powerAtkTarget = enemy;
                                }
                                else
                                {
                                    if (Vector3.Angle(transform.forward, enemy.transform.position - transform.position) <
                                        Vector3.Angle(transform.forward, powerAtkTarget.transform.position - transform.position))
                                    {
                                        powerAtkTarget = enemy;
                                    }
                                }
                            }
                        }
                    }

                    if (powerAtkTarget != null)
                    {
                        AnimationViewComponent.SetBool(AnimatorParameter.POWER_UP, true);
                        curPowerTryTime = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the target so later gain actions stop turning toward it, and hides the gain effect.
    /// </summary>
    public void EndPowerAttack()
    {
        powerAtkTarget = null;
        powerGainEff.SetActive(false);
    }

    /// <summary>
    /// Stores the argument in playerLook, which Update and FixedUpdate use as the facing and
    /// movement direction.
    /// </summary>
    public void LookAt(Vector3 position)
    {
        playerLook = position;
    }

    public void CharacterEffect(string effect)
    {
        if (m_characterEffectView != null)
        {
            m_characterEffectView.PlayEffectWithParam(effect);
        }
    }

    /// <summary>
    /// Only reacts during TWINAXE_POWER_1 or TWINAXE_GAIN. "Whitened" switches both axes'
    /// MaterialSwitcher to true and any other string switches it to false; both axe objects must be
    /// loaded.
    /// </summary>
    public void WeaponMaterialEffect(string effect)
    {
        switch (currentAction)
        {
            case CharacterAction.TWINAXE_POWER_1:
            case CharacterAction.TWINAXE_GAIN:
                bool state = false;
                if (effect == "Whitened")
                {
                    state = true;
                }

                lefAxeObj.GetComponent<MaterialSwitcher>().SwitchMaterial(state);
                rightAxeObj.GetComponent<MaterialSwitcher>().SwitchMaterial(state);
                break;
        }
    }

    /// <summary>
    /// Stops the transform component and zeroes speed, the idle timer, SPEED and ARM_UP, so the
    /// player stands still without an arm-up pose.
    /// </summary>
    public void StopMove()
    {
        TransformViewComponent.StopMove();
        velocity = 0;
        velocityPlus = 0;
        inActivedTimer = 0f;
        AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, 0f);
        AnimationViewComponent.SetBool(AnimatorParameter.ARM_UP, false);
    }

    /// <summary>
    /// Returns the loaded template, not a clone; it is null until UpdateWeaponObj(Dagger) has run,
    /// which is why the throw cases call WeaponShow(3) first.
    /// </summary>
    public GameObject GetKunaiPrefabByLevel(bool powerShot = false)
    {
        return powerShot ? powerKunaiObj : normalKuaniObj;
    }

    /// <summary>
    /// Maps a weapon id string to its WeaponType; an unknown id becomes None, and the overload then
    /// changes no weapon field.
    /// </summary>
    public void UpdateWeaponObj(string weaponName)
    {
        WeaponType weaponType = WeaponType.None;
        switch (weaponName)
        {
            case "WEA_0001": weaponType = WeaponType.Katana; break;
            case "WEA_0002": weaponType = WeaponType.GreatSword; break;
            case "WEA_0003": weaponType = WeaponType.Dagger; break;
            case "WEA_0004": weaponType = WeaponType.TwinAxe; break;
            case "WEA_0005": weaponType = WeaponType.ShieldSword; break;
        }

        UpdateWeaponObj(weaponType);
    }

    /// <summary>
    /// Picks the model for the owned weapon's level: level 3 gives index 2, and an unowned weapon
    /// falls back to index 0. The chosen objects are array entries reused as the live models or
    /// templates.
    /// </summary>
    public void UpdateWeaponObj(WeaponType type)
    {
        // The id is built from GlobalDefine.WEAPON_ID and the enum's numeric value, so the enum
        // values must match the weapon ids.
        string id = string.Format(GlobalDefine.WEAPON_ID, (int)type);
        int index = 0;

        if (GM.Service<WeaponService>().GetUserWeapon(id) != null)
        {
            int level = GM.Service<WeaponService>().GetUserWeapon(id).Level;
            index = level - 1;
        }

        switch (type)
        {
            case WeaponType.Katana:
                katanaObj = katanaModels[index];
                break;

            case WeaponType.Dagger:
                normalKuaniObj = kunaiModels[index];
                powerKunaiObj = powerKunaiModels[index];
                break;

            case WeaponType.GreatSword:
                taikenObj = taikenModels[index];
                break;

            case WeaponType.TwinAxe:
                lefAxeObj = leftAxeModels[index];
                rightAxeObj = rightAxeModels[index];
                break;

            case WeaponType.ShieldSword:
                leftShieldObj = leftShieldModels[index];
                rightShieldObj = rightShieldModels[index];
                break;
        }
    }

    /// <summary>
    /// Hides ids 1, 2, 4 and 5 and does nothing for other ids, including the dagger's 3. The
    /// matching objects must already be loaded.
    /// </summary>
    public void HideWeaponByID(int weaponID)
    {
        switch (weaponID)
        {
            case 1:
                katanaObj.SetActive(false);
                break;
            case 2:
                taikenObj.SetActive(false);
                break;
            case 4:
                lefAxeObj.SetActive(false);
                rightAxeObj.SetActive(false);
                break;
            case 5:
                leftShieldObj.SetActive(false);
                rightShieldObj.SetActive(false);
                break;
        }
    }

    public AnimationCurve GetAnimCurve(string animName)
    {
        if(speedObject != null)
        {
            return speedObject.GetCurveData(animName);
        }
        else
        {
            return null;
        }
    }

    public void ClearClothDatas()
    {
        clothComponent.ClearTransformMotion();
    }

    /// <summary>
    /// Ends any roll in progress and blocks new rolls until OnLeaveObstacle.
    /// </summary>
    public void OnEnterObstacle()
    {
        actionRollTimer = ROLL_TIME + 1;
        isInsideShieldReqObj = true;
    }

    public void OnLeaveObstacle()
    {
        isInsideShieldReqObj = false;
    }
    private bool isInsideShieldReqObj = false;

    /// <summary>
    /// Set by backupKnock, spent by FixedUpdate while in KNOCK_DOWN, and zeroed by Action(GROUND).
    /// </summary>
    private float knockbackAmout = 0f;
    public void backupKnock(float amout)
    {
        knockbackAmout = amout;
    }

    public void Start()
    {
    }
    
    /// <summary>
    /// The roll and dash are cancelled before PARALYSIS is reported, so its status branch in Action
    /// runs last.
    /// </summary>
    public void Paralysis()
    {
        StopAction();
        Action(CharacterAction.PARALYSIS);
    }

    /// <summary>
    /// SLEEP stays set only until the next Action call, which clears it along with the other
    /// request flags.
    /// </summary>
    public void Sleep()
    {
        AnimationViewComponent.SetBool(AnimatorParameter.SLEEP, true);
        StopAction();
    }

    public void Curse()
    {
        StopAction();
    }
    
    /// <summary>
    /// Returns the stun effect spawned 1.5 units above the player, so the caller can manage it.
    /// </summary>
    public GameObject Stun()
    {
        AnimationViewComponent.SetBool(AnimatorParameter.STUN, true);
        StopAction();
        return GM.Effect.CloneEffect(EffName.eff_Stun, transform.position + Vector3.up * 1.5f, transform.forward, true);
    }

    /// <summary>
    /// Zeroes velocity, fires ROLL_END and clears DASH1. FixedUpdate sets velocity again on its
    /// next step.
    /// </summary>
    public void StopAction()
    {
        velocity = 0;
        AnimationViewComponent.SetTrigger(AnimatorParameter.ROLL_END);
        AnimationViewComponent.SetBool(AnimatorParameter.DASH1, false);
    }

    public void JumpUpCloud()
    {
        AnimationViewComponent.SetTrigger(AnimatorParameter.JUMPUPCLOUD);
    }

    public void InIdleCloud()
    {
        AnimationViewComponent.SetTrigger(AnimatorParameter.INIDLECLOUD);
    }

    public void JumpDownCloud()
    {
        AnimationViewComponent.SetTrigger(AnimatorParameter.JUMPDOWNCLOUD);
    }

    /// <summary>
    /// A 0.7 reduction while the shield is covered or during its grace period, otherwise 0.
    /// </summary>
    public float GetDamageReduce()
    {
        if(shieldsCovered || shieldDeactiveTimer > 0f)
        {
            return 0.7f;
        }
        else
        {
            return 0f;
        }
    }



    // for DEBUG

    public void EventSetRotation()
    {
        // Aligns the stored direction with the current facing, so the next movement does not turn
        // the body back.
        playerLook = this.transform.forward;
    }

    void OnGUI()
    {
        if (GM.Combat.bShowFPS)
        {
            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Text height is 2% of the screen height using integer math: 1080 pixels gives 21.
            Rect rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(1f, 1f, 1f, 1f);
            // A frame time of 0.02 s shows as "20.0 ms (50 fps)".
            float msec = GM.Combat.deltaTime * 1000.0f;
            float fps = 1.0f / GM.Combat.deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rect, text, style);
        }

        if (GM.Combat.bInvincibleCheat)
        {
            int w = Screen.width, h = Screen.height;

            // The cheat label starts at the horizontal centre, 10 pixels from the top.
            Rect rect = new Rect(w / 2, 10, w, h * 2 / 100);

            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(1f, 1f, 1f, 1f);
            string text = "Cheat Damage Activated";
            GUI.Label(rect, text, style);
        }
    }
}
