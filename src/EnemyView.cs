/*
 * Drives one enemy's presence in the scene: its animation flags, movement, damage, death, loot and
 * behavior tree settings. Binding names the object after its master ID and registers it with the
 * time manager; Setup then places it at a patrol point of its group, gathers its material effect
 * components and pushes master data into the behavior tree's shared variables. The tree and
 * animation events then call Attack, MoveTo, JumpTo and the like. BeHit lowers Model.Hp and calls
 * Die at zero. Die disables the agent and collider, records the kill, spawns or credits loot,
 * tells the group, and then either destroys the object after a delay or runs the event path. Setup
 * must follow Binding and a non-null Group, because it reads Model.Master and the group's
 * position.
 */
#define LOGGER

using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using ObreBex;
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(RigidBodyViewComponent))]
[RequireComponent(typeof(AnimationViewComponent))]
[RequireComponent(typeof(TransformViewComponent))]
[RequireComponent(typeof(AnimEventViewComponent))]
[RequireComponent(typeof(BehaviorTree))]
[RequireComponent(typeof(EnemyEditor))]
public class EnemyView : ObjectView<EnemyModel>, ICharacterProperties, IKnocker, IKnockBackable
{
	public delegate void voidDelegate ();
	/// <summary>
	/// Listeners assigned to hitDel receive the damaged enemy after every BeHit that finds Hp above
	/// zero.
	/// </summary>
	public delegate void HitDelegate (EnemyView ev);
	/// <summary>
	/// Stays empty until SetupBehaviour copies Model.Master.SizeId into it.
	/// </summary>
	public string sizeID = string.Empty;
	/// <summary>
	/// Setup fills this from every CharacterMatViewComponent under the object; CharacterEffect
	/// broadcasts effect names to each entry.
	/// </summary>
	public List<CharacterMatViewComponent> m_characterEffectViewList = new List<CharacterMatViewComponent> ();
	private AttachPrefab apEnemyHp = null;

	public float Velocity { get;set;}
	public Vector3 LookDirection { get; set; }
	public EnemyGroupView Group { get; set;}
	/// <summary>
	/// Setup gives eventCharacter and queueForNextEvent the same value, but ResumeFromEvent clears
	/// only eventCharacter. A resumed event enemy therefore still takes the event branch in Die.
	/// </summary>
	public bool eventCharacter;
	public bool queueForNextEvent;
	/// <summary>
	/// Holds the tree's own shared variable, assigned in SetupBehaviour. It is null before that,
	/// which is why Attack returns early when it is unset.
	/// </summary>
	public SharedBool InCombat { get; set;}
	private GameObject shadowObj;
	private Collider collider;

	public WeaponType effectedWeapon;
	public WeaponType lessEffectedWeapon;
	public WeaponTrailController trailController;
	public string[] listSEs;

	/// <summary>
	/// These flags record which numbered attack bools were raised, so StopAttack resets only those;
	/// ATTACK itself is read back from the animator instead.
	/// </summary>
	private bool isAtk2;
	private bool isAtk3;
	private bool isAtk4;
	private bool isAtk5;
	private bool isAtk6;
	private bool isAtk7;
	/// <summary>
	/// When this enemy dies, or its event coroutine starts, each clone object that still exists and
	/// has an EnemyView is killed with dropItem false.
	/// </summary>
	public List<GameObject> cloneList = new List<GameObject> ();
	public AnimationSpeedData speedObject;

	public bool IS_DEAD {
		get {
			return isDead;
		}
	}

	/// <summary>
	/// Set once, inside Die; both Die and BeHit return early once it is true, so death runs only
	/// once.
	/// </summary>
	private bool isDead = false;

	public voidDelegate deadDel;
	public voidDelegate combatDel;

	private Vector3 currentTargetPosition;
	public Vector3 CurrentTargetPosition {
		get { 
			return currentTargetPosition;
		}
	}

	private BehaviorTree behaviorTree;
	public BehaviorTree BehaviorTree {
		get {
			return behaviorTree;
		}
	}
	private bool _hasStartAttack = false;
	public bool hasStartAttack {
		get {
			return _hasStartAttack;
		}
		// combatDel fires only on a false-to-true change, so repeated Attack or BeHit calls raise
		// it a single time.
		set {
			if (!_hasStartAttack && value && combatDel != null)
				combatDel ();
			_hasStartAttack = value;
		}
	}

	protected override void Binding (EnemyModel model) {
		base.Binding(model);
		gameObject.name = Model.MasterID;
		// The second argument is passed as false; its meaning lies inside TimeManager.
		GM.TimeManager.Registry (this, false);
	}

	public void Setup (EnemyGroupView egv, bool isEventCharacter = false) {
		Group = egv;
		eventCharacter = isEventCharacter;
		queueForNextEvent = eventCharacter;
		AnimationViewComponent.SetBool (AnimatorParameter.IS_EVENT, isEventCharacter);
		// Random.Range with int arguments excludes the upper bound, so the yaw is a whole number
		// from 0 to 359 degrees.
		this.transform.rotation = Quaternion.Euler (0, UnityEngine.Random.Range (0, 360), 0);
		Vector3 spawnPoint = Group.GetPatrolPosition ();
		// Warp moves the navigation agent itself, so the agent and the transform agree on the
		// spawn point before any path is requested.
		TransformViewComponent.Agent.Warp (spawnPoint);
		if (!isEventCharacter)
			GM.Effect.CloneEffect (EffName.eff_enemyRespawn, spawnPoint, Vector3.forward);
		// The shadow child is optional; without it, Die simply skips hiding the shadow.
		Transform Ts = transform.FindChild ("shadow");
		if (Ts != null)
			shadowObj = Ts.gameObject;
		collider = GetComponent<Collider> ();
		// collect all mat components in children
		CharacterMatViewComponent[] CmvComponents = transform.GetComponentsInChildren<CharacterMatViewComponent> ();
		foreach (CharacterMatViewComponent CmvComp in CmvComponents)
			m_characterEffectViewList.Add (CmvComp);
		// This runs last because SetupBehaviour reads Group for GroupCenter and reads
		// eventCharacter to decide whether to start the tree.
		SetupBehaviour ();
	}

	public CharacterAction CurrentAction {
		get { 
			return currentAction;
		}
	}

	/// <summary>
	/// Undoes SetAsEventEnemy: it re-enables the tree component and restarts the behavior. A
	/// failing SetBool is logged and does not stop the rest of the steps.
	/// </summary>
	public void ResumeFromEvent () {
		try {
			AnimationViewComponent.SetBool (AnimatorParameter.IS_EVENT, false);
		} catch {
			Logger.Log (Model.Master.Id + " has not contains IsEvent parameter");
		}
		eventCharacter = false;
		BehaviorTree.enabled = true;
		BehaviorTree.EnableBehavior ();
	}

	/// <summary>
	/// Both knockback coroutines yield a single frame and change nothing.
	/// </summary>
	public System.Collections.IEnumerator BeginKnockBack (BaseObjectView knocker) {
		yield return null;
	}

	public System.Collections.IEnumerator EndKnockBack () {
		yield return null;
	}

	public bool IsBacking { get;set; }

	public float Endurance { get;set; }

	Rigidbody rigrig;
	
	/// <summary>
	/// Unless IsBacking is set, the rigidbody's velocity is zeroed every frame, so physics contacts
	/// cannot slide the enemy. The Rigidbody is fetched lazily and then cached.
	/// </summary>
	void Update () {
		if (!IsBacking) {
			if (rigrig == null) {
				rigrig = GetComponent<Rigidbody> ();
			}
			rigrig.velocity = Vector3.zero;
		}
	}
	public void Knock (BaseObjectView target) {
	}
	public float Force { get;set; }

	/// <summary>
	/// Compares squared distances to avoid a square root. With SqrEnemyRange 400, the threshold is
	/// 200, so the enemy counts as too far beyond about 14.1 units from the group center. With no
	/// group it always counts as too far.
	/// </summary>
	public bool IsTooFarFromGroup () {
		if (Group == null)
			return true;
		return GM.Player.SqrEnemyRange / 2f < (Group.transform.position - transform.position).sqrMagnitude;
	}

	private CharacterAction currentAction;

	/// <summary>
	/// Records the action and clears the HIT and attack bools. A HIT action also halts movement,
	/// and MoveTo and JumpTo then refuse to move while the action is HIT or DIE.
	/// </summary>
	public void Action (CharacterAction action) {
		currentAction = action;
		AnimationViewComponent.SetBool (AnimatorParameter.HIT, false);
		StopAttack ();
		if (action == CharacterAction.HIT)
			StopMove (0);
	}

	public HitDelegate hitDel;

	public void AlertToGroup () {
		// Alerts are sent only while the group object is active in the hierarchy.
		if (Group != null && Group.gameObject.activeInHierarchy)
			Group.RaiseAlert ();
	}

	public void Rest () {
		AnimationViewComponent.SetFloat (AnimatorParameter.SPEED, 0);
	}

	/// <summary>
	/// Calls that arrive before SetupBehaviour has bound InCombat are ignored.
	/// </summary>
	public void Attack () {
		if (InCombat == null) {
			return;
		}
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK, true);
	}

	/// <summary>
	/// Each numbered attack sets its own animator bool and matching flag, so StopAttack can later
	/// clear exactly that bool.
	/// </summary>
	public void Attack2 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK2, true);
		isAtk2 = true;
	}

	public void Attack3 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK3, true);
		isAtk3 = true;
	}

	public void Attack4 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK4, true);
		isAtk4 = true;
	}

	public void Attack5 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK5, true);
		isAtk5 = true;
	}

	public void Attack6 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK6, true);
		isAtk6 = true;
	}

	public void Attack7 () {
		InCombat.Value = true;
		hasStartAttack = true;
		AnimationViewComponent.SetBool (AnimatorParameter.ATTACK7, true);
		isAtk7 = true;
	}

	public void OnKneelDown () {
		AnimationViewComponent.SetTrigger (AnimatorParameter.KNEEL_DOWN);
		StopMove ();
	}

	public void Chase () {
		InCombat.Value = true;
	}

	/// <summary>
	/// dropItem false is used when killing clones, so they leave no loot.
	/// </summary>
	public void Die (bool dropItem = true) {

		// For this one master ID the call returns at once, and the enemy is never marked dead.
		if (string.Equals (Model.Master.Id, "EBT_9011")) {
			return;
		}
		
		if (isDead) {
			return;
		}
		if (deadDel != null)
			deadDel ();
		// A map jump is unlocked only when the ID is neither empty nor the literal "0".
		if (!string.IsNullOrEmpty (Model.Master.UnlockMapjumpID) && Model.Master.UnlockMapjumpID != "0")
			GM.GameEvent.Controller.ActiveMapJump (Model.Master.UnlockMapjumpID, true);

		// Reads the tree's IsClone variable; a clone never drops items, whatever the caller
		// passed.
		var isClone = (SharedBool)behaviorTree.GetVariable ("IsClone");

		if (cloneList.Count > 0) {
			foreach (var clone in cloneList) {
				if (clone != null) {
					var ev = clone.GetComponent<EnemyView> ();
					if (ev != null)
						ev.Die (false);
				}
			}
		}

		if (isClone != null && isClone.Value)
			dropItem = false;

		// Enemies queued for an event skip the death material effect and keep their shadow
		// visible.
		if (!queueForNextEvent)
			CharacterEffect ("EnemyDie");

		// The agent is disabled before the DIE trigger, so the corpse stops following paths.
		gameObject.GetComponent<TransformViewComponent> ().Agent.enabled = false;
		AnimationViewComponent.SetTrigger (AnimatorParameter.DIE);

		isDead = true;
		if (collider != null)
			collider.enabled = false;
		if (shadowObj != null && !queueForNextEvent)
			shadowObj.SetActive (false);
		GM.Player.UpWeaponExp ();
		// The per-enemy kill count is saved on every death; the achievement check runs only when
		// this death brings the count to exactly 1.
		var userEnemy = GM.Service<FieldService> ().GetUserEnemy (Model.Master.Id);
		userEnemy.KillCount++;
		GM.Service<FieldService> ().SaveUserEnemy (userEnemy);
		if (userEnemy.KillCount == 1)
			GM.SteamFeatureManager.checkEnemyKillAchievement (Model.Master.Id);	
		if (dropItem) {
			var data = GM.Service<ItemService> ().Drop (Model.Master.Id);
			
			// When the enemy is not queued for an event, loot is spawned as pickups. Otherwise the
			// branch below credits it directly.
			if (data != null && !queueForNextEvent) {
				// pos is passed by ref and incremented by every DropItem call, so each spawned
				// pack gets its own position index.
				int pos = 0;
				if (!string.IsNullOrEmpty (data.GoldId)) {
					var goldItem = GM.Service<ItemService> ().GetMasterItem (data.GoldId);
					int price = goldItem.Gold;
					if (price > 0) {
						// The pack count uses integer division. For example, Gold 250 with a pack
						// price of 100 gives 2 packs, and the remaining 50 spawns nothing.
						for (int i = 0; i < data.Gold / price; i++) {
							DropItem (goldItem.Id, ref pos, price, queueForNextEvent);
						}
					}
				}
				// The pickup sound plays once for the whole drop, even when nothing is spawned.
				GM.Sound.PlayEffect (SoundType.SFX_PICK_ITEM);
				if (!string.IsNullOrEmpty (data.EXPId)) {
					var expItem = GM.Service<ItemService> ().GetMasterItem (data.EXPId);
					if (expItem != null) {
						int exp = expItem.EXP;
						if (exp > 0) {
							for (int i = 0; i < data.EXP / exp; i++) {
								DropItem (expItem.Id, ref pos, exp, queueForNextEvent);
							}
						}
					}
				}
				// Stamina and HP spawn one pack per unit of their amount; DropItem sets each
				// pack's amount to 1.
				for (int i = 0; i < data.Stamina; i++) {
					DropItem (data.StaminaId, ref pos, data.Stamina, queueForNextEvent);
				}
				for (int i = 0; i < data.HP; i++) {
					DropItem (data.HPId, ref pos, data.HP, queueForNextEvent);
				}
				if (data.Groups != null) {
					for (int i = 0; i < data.Groups.Count; i ++) {
						DropItem (data.Groups [i].ItemId, ref pos, data.Groups [i].Amount, queueForNextEvent);
					}
					
				}
				if (!string.IsNullOrEmpty (data.MaterialId) && data.MaterialAmount > 0)
					DropItem (data.MaterialId, ref pos, data.MaterialAmount, queueForNextEvent);
			} else if (data != null) {
				if (!string.IsNullOrEmpty (data.GoldId))
					GM.Service<UserInfoService> ().ReceiveGoldExp (data.Gold, 0);
				if (!string.IsNullOrEmpty (data.EXPId))
					GM.Service<UserInfoService> ().ReceiveGoldExp (0, data.EXP);
				if (!string.IsNullOrEmpty (data.StaminaId))
					GM.Service<ItemService> ().ReceiveItem (data.StaminaId, data.Stamina);
				if (!string.IsNullOrEmpty (data.HPId))
					GM.Service<ItemService> ().ReceiveItem (data.HPId, data.HP);
				if (data.Groups != null) {
					for (int i = 0; i < data.Groups.Count; i ++) {
						GM.Service<ItemService> ().ReceiveItem (data.Groups [i].ItemId, data.Groups [i].Amount);
					}
					
				}
				if (!string.IsNullOrEmpty (data.MaterialId) && data.MaterialAmount > 0)
					GM.Service<MaterialService> ().ReceiveMaterial (data.MaterialId, data.MaterialAmount);
			}
		}

		// The group is told before any destroy or event step, so TriggerEvent can read its updated
		// EnemyCount.
		Group.EnemyDie (this);

		if (!queueForNextEvent)
			StartCoroutine (DelayDestroy ());
		else {
			// This master ID starts a named game event directly; other queued enemies run
			// TriggerEvent.
			if (Model.Master.Id == "EBT_9012") {
				GM.GameEvent.StartEvent ("3", "SQ_0001");
			} else
				StartCoroutine (TriggerEvent ());
		}
	}

	/// <summary>
	/// eventCharacter is set to true so the OnBehaviorEnd handler does not teleport the body back
	/// to a patrol point. When no enemies remain in the group, a finishing sequence runs: effect,
	/// time scale, camera zoom, a poll every 0.1 s until the time scale ends, camera resume, then a
	/// 5 s pause. ON_ENEMY_DIE is dispatched at the end.
	/// </summary>
	private IEnumerator TriggerEvent () {
		eventCharacter = true;
		BehaviorTree.DisableBehavior ();
		if (cloneList.Count > 0) {
			foreach (var clone in cloneList) {
				if (clone != null) {
					var ev = clone.GetComponent<EnemyView> ();
					if (ev != null)
						ev.Die (false);
				}
			}
		}		
		if (Group.EnemyCount < 1) {
			GM.Sound.PlayEffect (SoundType.SFX_EVT_BOSS_FINISH);
			GM.Cam.CAM_FX_CONTROLLER.playParticleEffect (EnvironmentEffName.eff_MotionRay, true, 1f);
			yield return new WaitForEndOfFrame ();
			GM.TimeManager.Play (TimeScaleType.BOSS_DIED);
			GM.Cam.Zoom (transform, -2f, 0.25f, false);
			while (!GM.TimeManager.IsTimeScaleFinish ()) {
				yield return new WaitForSeconds (0.1f);
			}
			GM.Cam.Resume (0.25f);
			GM.Cam.CAM_FX_CONTROLLER.stopParticleEffect (EnvironmentEffName.eff_MotionRay, 1f);
			yield return new WaitForSeconds (5);
		}

		yield return null;
		UIEventDispatcher.TriggerEvent<string> (GameEventName.ON_ENEMY_DIE, Model.Master.Id);
	}


	/// <summary>
	/// Returns with no effect when there is no model, when the enemy is dead, or when the current
	/// animator state is tagged Swimming. Any hit that passes these checks marks the attack as
	/// started.
	/// </summary>
	public void BeHit (float atkDamage, float hitableValue = 0f) {
		if (Model == null) {
			return;
		}
		if (isDead) {
			return;
		}
		if (AnimationViewComponent.CurrentStateinfo.IsTag ("Swimming"))
			return;

		hasStartAttack = true;

		if (Model.Hp > 0) {
			// The hit reaction plays only when the blow leaves the enemy alive, no active
			// MammutAttackComponent is present, hitableValue is at least 5, and the current state
			// is tagged neither as ignoring damage nor as HIT. For example, with Hp 10 and damage
			// 10 there is no reaction, Hp becomes 0, and Die runs.
			if (Model.Hp > atkDamage) {
				MammutAttackComponent mamac = GetComponent<MammutAttackComponent> ();
				if (mamac == null || !mamac.isActive) {
					if (hitableValue >= 5f) {
						if (!AnimationViewComponent.CurrentStateinfo.IsTag (AnimatorParameter.IGNORE_DAMAGE_STATE)) {
							if (!AnimationViewComponent.CurrentStateinfo.IsTag (AnimatorParameter.HIT)) {
								AnimationViewComponent.SetBool (AnimatorParameter.HIT, true);
								transform.LookAt (GM.Player.PlayerView.transform.position);
								StopMove ();
							}
						}
					}
				}
			}
			// The cast truncates the damage, so 12.9 damage removes 12 Hp.
			Model.Hp -= (int)atkDamage;
			// A non-zero CanAlert in the master data lets every hit rouse the rest of the group.
			if (Model.Master.CanAlert != 0) {
				AlertToGroup ();
			}

			CharacterEffect ("Damage");
			if (hitDel != null)
				hitDel (this);
		}
		Logger.Log (Model.Hp);
		if (Model.Hp <= 0) {
			StopAttack ();
			StopMove ();
			Die ();

		}
	}

	[HideInInspector]
	public GameObject dieEffect;

	/// <summary>
	/// A custom dieEffect spawns at once. Without one, the default effect waits 1 s. The object is
	/// destroyed after the next end of frame.
	/// </summary>
	private IEnumerator DelayDestroy () {
		if (dieEffect != null) {
			GM.Effect.CloneEffect (dieEffect, transform.position, Vector3.zero);
		} else {
			yield return new WaitForSeconds (1f);
			GM.Effect.CloneEffect (EffName.eff_enemyDied, transform.position, Vector3.zero);
		}
		yield return new WaitForEndOfFrame ();
		Destroy (gameObject);
	}

	public void DoDestroy () {
		StartCoroutine (DelayDestroy ());
	}

	/// <summary>
	/// Takes the direction from the enemy to the player, turns it by a random whole angle from -90
	/// to 89 degrees about the up axis, and steps away from it. For example, with AttackRange 2,
	/// multi 1.5 and an angle of 0, the point lies 3 units directly away from the player.
	/// </summary>
	public Vector3 GetBackPosition (float multi = 1f) {
		if (Model == null) {
			return transform.position;
		}
		Vector3 backPosition = transform.position -
		                       Quaternion.AngleAxis (UnityEngine.Random.Range (-90, 90), transform.up) *
		                       (GM.Player.PlayerView.transform.position - transform.position).normalized *
		                       Model.Master.AttackRange * multi;
		return backPosition;
	}

	/// <summary>
	/// The step back is capped at 4 units: AttackRange 1 gives 2.5, while AttackRange 2 gives 5,
	/// which is capped to 4.
	/// </summary>
	public Vector3 GetJumpPosition (Vector3 playerPos) {
		if (Model == null) {
			return transform.position;
		}
		Vector3 diff = playerPos - transform.position;

		Vector3 backPosition = transform.position -
		                       diff.normalized * Mathf.Min (4, Model.Master.AttackRange * 2.5f);
		return backPosition;
	}

	public void StopAttack () {
		if (AnimationViewComponent.GetBool (AnimatorParameter.ATTACK)) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK, false);
		}
		if (isAtk2) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK2, false);
			isAtk2 = false;
		}
		if (isAtk3) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK3, false);
			isAtk3 = false;
		}
		if (isAtk4) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK4, false);
			isAtk4 = false;
		}
		if (isAtk5) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK5, false);
			isAtk5 = false;
		}
		if (isAtk6) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK6, false);
			isAtk6 = false;
		}
		if (isAtk7) {
			AnimationViewComponent.SetBool (AnimatorParameter.ATTACK7, false);
			isAtk7 = false;
		}
	}

	/// <summary>
	/// While the enemy is dying or hit, the callback is invoked at once and no move starts.
	/// </summary>
	public void MoveTo (Vector3 destination, float velocity, System.Action onMoveCompleted = null) {
		if (currentAction == CharacterAction.DIE || currentAction == CharacterAction.HIT) {
			if (onMoveCompleted != null)
				onMoveCompleted.Execute ();
			return;
		}

		currentTargetPosition = destination;
		Velocity = velocity;
		// The speed sets the animation band. For example, with WalkSpeed 2 and RunSpeed 5, a speed
		// of 6 runs, 3 walks and 1 stands.
		if (velocity >= Model.Master.RunSpeed) {
			AnimationViewComponent.SetFloat (AnimatorParameter.SPEED, AnimSpeedParameter.RUN);
		} else if (velocity >= Model.Master.WalkSpeed) {
			AnimationViewComponent.SetFloat (AnimatorParameter.SPEED, AnimSpeedParameter.WALK);
		} else {
			AnimationViewComponent.SetFloat (AnimatorParameter.SPEED, AnimSpeedParameter.STAND);
		}
		// Velocity goes back to zero when TransformViewComponent reports the move finished.
		TransformViewComponent.Move (Velocity, destination.x, destination.z, () => {
			Velocity = 0;
			onMoveCompleted.Execute ();
		});
	}

	/// <summary>
	/// Takes the same path as MoveTo but leaves the animator's SPEED value untouched.
	/// </summary>
	public void JumpTo (Vector3 destination, float velocity, System.Action onMoveCompleted = null) {
		if (currentAction == CharacterAction.DIE || currentAction == CharacterAction.HIT) {
			if (onMoveCompleted != null)
				onMoveCompleted.Execute ();
			return;
		}

		currentTargetPosition = destination;
		Velocity = velocity;
		TransformViewComponent.Move (Velocity, destination.x, destination.z, () => {
			Velocity = 0;
			onMoveCompleted.Execute ();
		});
	}

	public void ForceStopMove () {
		StopMove ();
	}

	/// <summary>
	/// Stops the move.
	/// </summary>
	/// <param name="velocity">Velocity.</param>
	public void StopMove (float velocity = 0) {
		Velocity = velocity;
		// The raw velocity is written to the Animator directly, not one of the AnimSpeedParameter
		// bands used by MoveTo.
		AnimationViewComponent.Animator.SetFloat (AnimatorParameter.SPEED, velocity);
		TransformViewComponent.StopMove ();
	}

	/// <summary>
	/// Disables the tree component itself, rather than calling DisableBehavior; ResumeFromEvent
	/// turns both back on.
	/// </summary>
	public void SetAsEventEnemy () {
		eventCharacter = true;
		behaviorTree.enabled = false;
		try {
			AnimationViewComponent.SetBool (AnimatorParameter.IS_EVENT, true);
		} catch {
			Logger.Log (Model.Master.Id + " has not contains IsEvent parameter");
		}
	}

	/// <summary>
	/// Variables are fetched by name and cast to their shared types. The first block is used
	/// without null checks, so the tree must define them, while the last four are optional and are
	/// assigned only when present.
	/// </summary>
	private void SetupBehaviour () {
		behaviorTree = GetComponent<BehaviorTree> ();
		if (eventCharacter)
			behaviorTree.DisableBehavior ();
		var SightRange = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.SIGHT_RANGE);
		var FOV = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.FOV);
		var AttackRange = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.ATTACK_RANGE);
		var AttackRate = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.ATTACK_RATE);
		var RestRate = (SharedInt)behaviorTree.GetVariable (EnemyParameter.REST_RATE);
		var Sensitive = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.SENSITIVE);
		var WalkSpeed = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.WALK_SPEED);
		var RunSpeed = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.RUN_SPEED);
		var RestTime = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.REST_TIME);
		var Eye = (SharedTransform)behaviorTree.GetVariable (EnemyParameter.EYE);

		var BackPercent = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.BACK_PERCENT);
		var WaitPercent = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.WAIT_PERCENT);
		var CanAlert = (SharedBool)behaviorTree.GetVariable (EnemyParameter.CAN_ALERT);

		var ChaseTime = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.CHASE_TIME);
		var MaxChaseTime = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.MAX_CHASE_TIME);

		var GroupCenter = (SharedVector3)behaviorTree.GetVariable (EnemyParameter.GROUP_CENTER);
		var GroupRadius = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.GROUP_RADIUS);
		var AttackCount = (SharedInt)behaviorTree.GetVariable (EnemyParameter.ATTACK_COUNT);

		// InCombat keeps a reference to the tree's variable, so writes made by Attack and Chase
		// are visible to the tree's tasks.
		InCombat = (SharedBool)behaviorTree.GetVariable (EnemyParameter.IN_COMBAT);

		SightRange.Value = Model.Master.SightRange;
		FOV.Value = Model.Master.FieldOfView;
		AttackRange.Value = Model.Master.AttackRange;
		AttackRate.Value = Model.Master.AttackRate;
		RestRate.Value = Model.Master.RestRate;
		Sensitive.Value = Model.Master.Sensitivity;
		WalkSpeed.Value = Model.Master.WalkSpeed;
		RunSpeed.Value = Model.Master.RunSpeed;
		RestTime.Value = Model.Master.RestDuration;

		BackPercent.Value = Model.Master.BackPercent;
		WaitPercent.Value = Model.Master.WaitPercent;
		// Any non-zero CanAlert value in the master data maps to true.
		CanAlert.Value = Model.Master.CanAlert == 0 ? false : true;

		MaxChaseTime.Value = Model.Master.MaxChaseTime;

		Eye.Value = transform;

		GroupCenter.Value = Group.transform.position;
		GroupRadius.Value = Group.Model.Master.Radius;

		AttackCount.Value = Model.Master.AttackCount;

		// System.Enum.Parse throws when the master string is not a WeaponType name, so both weapon
		// fields must hold valid member names.
		effectedWeapon = (WeaponType)System.Enum.Parse (typeof(WeaponType), Model.Master.weakWeapon);
		lessEffectedWeapon = (WeaponType)System.Enum.Parse (typeof(WeaponType), Model.Master.strongWeapon);

		Endurance = 0;
		sizeID = Model.Master.SizeId;

		var MeleeAttackRange = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.MeleeAttackRange);
		if (MeleeAttackRange != null) {
			MeleeAttackRange.Value = Model.Master.MeleeAttackRange;
		}
		var OutOfStrengMelee = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.OutOfStrengMelee);
		if (OutOfStrengMelee != null) {
			OutOfStrengMelee.Value = Model.Master.OutOfStrengMelee;
		}
		var OutOfStrengRange = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.OutOfStrengRange);
		if (OutOfStrengRange != null) {
			OutOfStrengRange.Value = Model.Master.OutOfStrengRange;
		}
		var StareTime = (SharedFloat)behaviorTree.GetVariable (EnemyParameter.STARE_TIME);
		if (StareTime != null) {
			StareTime.Value = Model.Master.StareTime;
		}

		// When the behavior ends, combat is cleared and agent braking restored. A non-event enemy
		// that still has a group is moved back to a patrol position.
		behaviorTree.OnBehaviorEnd += (behavior) => {
			InCombat.Value = false;

			TransformViewComponent.Agent.autoBraking = true;
			//End Combat or End Die .
			if (!eventCharacter && Group != null) {
				transform.position = Group.GetPatrolPosition ();
			}
		};
		// Event enemies stay idle. Other enemies are started here only if the tree does not
		// already start itself on enable.
		if (!eventCharacter) {
			if (!behaviorTree.StartWhenEnabled) {

				behaviorTree.EnableBehavior ();
			}
		}
	}

	/// <summary>
	/// The prefab name falls back to "BOX" when no master item matches. The spawned object comes
	/// from the pool at the enemy's position. The index advances even when the object has no
	/// CollectibleItem, so positions follow the call count.
	/// </summary>
	private void DropItem (string itemID, ref int itemPosIndex, int amount, bool autoCollect = false) {
		string prefab = "BOX";
		var masterItem = GM.Service<ItemService> ().GetMasterItem (itemID);
		if (masterItem != null)
			prefab = masterItem.Prefab;
		
		var go = GM.ObjectPoolingManager.SpawnObject (Resources.Load (prefab) as GameObject, transform.position, Quaternion.identity);
		var collecibleItem = go.GetComponent<CollectibleItem> ();
		if (collecibleItem != null) {
			collecibleItem.itemID = itemID;
			// always one pack
			collecibleItem.amount = 1; 
			collecibleItem.itemPosIndex = itemPosIndex;
			collecibleItem.autoCollect = autoCollect;
			
			collecibleItem.StartPlay (false);
		}
		itemPosIndex++;
	}

	public void TakeDamage (float damage) {
	}

	// update character effect if it has mat / changed by mat
	public void CharacterEffect (string effect) {
		// Null entries, such as children destroyed since Setup, are skipped.
		foreach (var effectCom in m_characterEffectViewList) {
			if (effectCom != null)
				effectCom.PlayEffectWithParam (effect);
		}
	}

	public void AttackBadStatus (MasterBadStatusData data) {
		// The roll is a whole number from 0 to 99. With a Propability of 30, rolls 0 through 30
		// apply the status, which is 31 of the 100 values.
		var random = UnityEngine.Random.Range (0, 100);
		if (random <= data.Propability)
			GM.Player.AddBadStatus (data, -1, string.Empty);
	}

	public bool IsMostEffectedWeapon (WeaponType wp) {
		return wp == effectedWeapon;
	}

	public bool IsLessEffectedWeapon (WeaponType wp) {
		return wp == lessEffectedWeapon;
	}

	public void ActiveWeaponTrails () {
		if (trailController == null)
			return;
		trailController.Swing ();
	}

	public void StopWeaponTrails () {
		if (trailController == null)
			return;
		trailController.StopSmoothly ();
	}

	private void OnGUI () {
		// Shows Hp times 100 divided by MaxHp as a percentage, in a 50 by 20 label centered on the
		// enemy's screen point and 30 px below it. Viewport y is flipped because GUI coordinates
		// start at the top.
		if (GM.Combat.bShowHP) {
			Vector3 pos = GM.Cam.mainCam.WorldToViewportPoint (transform.position);
			Rect r = new Rect (
				         pos.x * Screen.width - 25,
				         (1 - pos.y) * Screen.height + 30,
				         50, 20);
			GUI.Label (r, "HP: " + (Model.Hp * 100) / Model.MaxHp);
		}
	}
	public void PlaySE (int index) {
		// Indices at or past the end of listSEs play nothing.
		if (listSEs != null && listSEs.Length > index) {
			GM.Sound.PlayEffect (listSEs [index]);
		}
	}

	/// <summary>
	/// Returns null when no AnimationSpeedData is assigned.
	/// </summary>
	public AnimationCurve GetAnimCurve (string animName) {
		if (speedObject != null) {
			return speedObject.GetCurveData (animName);
		}
		return null;
	}


	/// <summary>
	/// A range of 0 snaps the enemy to the group center. Otherwise it picks a point 1.2 to 1.5
	/// times the range away, using angle bounds 45 to 90. If that point lands closer to the player
	/// than half the range, it tries once more with bounds 0 to 70 and keeps that result. For
	/// example, range 10 gives 12 to 15 units, with a retry when the point falls within 5 units of
	/// the player.
	/// </summary>
	public void Teleport (float range) {
		if (range == 0) {
			transform.position = Group.transform.position;
			return;
		}
		Vector3 target = Group.GetAroundMCPosition (transform.position, range * UnityEngine.Random.Range (1.2f, 1.5f), 45, 90, true);
		if (Vector3.Distance (target, GM.Player.PlayerView.transform.position) < range / 2)
			target = Group.GetAroundMCPosition (transform.position, range * UnityEngine.Random.Range (1.2f, 1.5f), 0, 70, true);
		transform.position = target;
	}

	public void Rush (float radius, float avoidRushDistance, float clamp = 0) {
		
		Vector3 target = Group.GetAwayFromPlayerAndAroundZone (transform.position, radius, false, avoidRushDistance, clamp);
		// LeanTween moves the object to the chosen point over 0.5 s, outside the navigation agent.
		LeanTween.move (this.gameObject, target, 0.5f);

	}
}
