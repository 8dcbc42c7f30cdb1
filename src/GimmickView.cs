/*
 * Runs a map gimmick bound to a GimmickModel. Binding builds a trigger collider from master data,
 * applies the skin, restores looted or respawn state through OnView, and may park the gimmick
 * until it is visible. Trigger callbacks handle the player: contact damage, one-shot event
 * triggers, the interaction prompt, opening storage, Lua events and looting. BeHit wears down
 * destroyable gimmicks, and Destroy with MarkAsDestroyed saves the looted state, disables
 * collision and obstacles, and shows break visuals. Update counts respawnTime down, and Respawn
 * restores the gimmick once it is out of view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using ObreBex;

[RequireComponent(typeof(Rigidbody), typeof(Animator))]
public class GimmickView : ObjectView<GimmickModel>, IKnocker
{
    public GameObject ui;
	public GimmickMaterial materialType;
    public GameObject normalObject;
    private SkeletonAnimation skeleAnim;
    public GameObject breakEffect;
    private SkeletonAnimation skeleBreakAnim;
	public GameObject destroyedPrefab;
	public GameObject destroyedObject;
	public GameObject effectOnLoot;
	public WeaponType effectedWeapon;
	public string skinName;
    private Spine.Animation[] spineAnims;
	public bool storageGimmick;
	public bool dragonTemple;

    /// <summary>
    /// Delay in seconds before DelayShowDestroy instantiates destroyedPrefab after a break.
    /// </summary>
    public float breakTime = 0;
    /// <summary>
    /// Seconds until respawn, where -1 means no countdown is running. Destroy and OnView set it,
    /// Update lowers it, and Respawn puts it back to -1.
    /// </summary>
    private float respawnTime = -1f;

    // Limit click in OnTriggerStay to make sure click only once
    private float clickLimit = -1f;

	[HideInInspector] public List<IDisposable> AnimDisposables = new List<IDisposable>();

    /// <summary>
    /// Trigger collider made by AddCollider. MarkAsDestroyed disables it and Respawn re-enables it.
    /// </summary>
    private Collider col;

    /// <summary>
    /// Captured in OnView; the shake tween in BeHit snaps back here when it finishes.
    /// </summary>
    private Vector3 originalPosition;
    private Vector3 hitPosition;

    private bool knockBack = false;

    /// <summary>
    /// True from the player's trigger enter until the matching exit.
    /// </summary>
    public bool IsPlayerCollided = false;

    private bool isReady = false;

    /// <summary>
    /// False means no tile holds this gimmick. In that case, whenever the camera does not see it,
    /// the gimmick is deactivated and handed to GM.Objects for a later check.
    /// </summary>
    private bool isAssignToTile = false;

    [HideInInspector] public float Force { get; set; }

    [HideInInspector] public bool EventGimmick { get; set; }

    public void Knock(BaseObjectView target) {
        // Fixed knock force for the IKnocker interface.
        Force = 105f;
    }

	/// <summary>
	/// Binding order matters. The base binds first, then the skin is applied, durability refilled
	/// and the collider built. Only after that can the looted state and OnView disable that
	/// collider, because MarkAsDestroyed skips a null collider.
	/// </summary>
	protected override void Binding(GimmickModel model)
	{
		base.Binding(model);
		// Includes inactive children so hidden break effects also get the skin.
		if(!string.IsNullOrEmpty(skinName)){
            var list = GetComponentsInChildren<SkeletonAnimation>(true);
            foreach (var item in list)
            {
                item.Skeleton.SetSkin(skinName);
            }
		}

        // Durability refills from master data on every bind; BeHit counts it down.
        model.Durability = model.Master.Durability;

        AddCollider();

        if (Model.IsLooted)
        {
			// The looted pose is played only when an Animator controller is assigned, but
			// collision is disabled either way.
			if(AnimationViewComponent != null && (AnimationViewComponent.Animator.runtimeAnimatorController != null)){
				AnimationViewComponent.PlayAnim(AnimatorParameter.IS_LOOTED);
			}
			MarkAsDestroyed();
        }

		// Plays the open animation whenever IsOpened changes to true, for example when Destroy
		// sets it.
		model.Subscribe(()=>model.IsOpened, ()=>{
			if(Model.IsOpened){
				if(AnimationViewComponent != null && (AnimationViewComponent.Animator.runtimeAnimatorController != null)){
					AnimationViewComponent.PlayAnim(AnimatorParameter.IS_OPEN);
				}
			}
		}, true);

        OnView();

        // Setup Gimmick when enter scene
        if(Model.Master.Active && !Model.Master.IsEventObject) { 
            // Only active, non-event gimmicks take part in tile assignment and the visibility
            // parking below.
            isAssignToTile = GM.Map.CheckAndAssignGimmickToTile(this);
        
            if (!isAssignToTile && !IsEnableCamera())
            {
                // Check to active later (in Update)
                GM.Objects.AddGimmickToCheck(this);
                this.gameObject.SetActive(false);
            }
        }
	}

    private void OnEnable() {
        // OnEnable can run before Binding, when Model is still null, so each step checks Model
        // first.
        if (!isAssignToTile && Model != null && Model.Master.Active && !Model.Master.IsEventObject)
        {
            isAssignToTile = GM.Map.CheckAndAssignGimmickToTile(this);
        }

        // Disabled when jump map => enabled when jump map
        if (Model != null && Model.IsLooted)
        {
            if (AnimationViewComponent != null && (AnimationViewComponent.Animator.runtimeAnimatorController != null))
            {
                AnimationViewComponent.PlayAnim(AnimatorParameter.IS_LOOTED);
            }
            MarkAsDestroyed();
        }
    }

    /// <summary>
    /// Caches the Spine components and restores saved state. For a looted LOOTABLE with no map-jump
    /// respawn, the remaining time is RespawnTime minus the seconds since destruction. For example,
    /// with RespawnTime 60 and destruction 20 s ago, respawnTime becomes 40 and the gimmick is
    /// marked destroyed. At 70 s ago it becomes -10: the gimmick stays unmarked, and Update
    /// respawns it as soon as it is not viewable. If no time has passed, respawnTime is set to -1
    /// instead.
    /// </summary>
    private void OnView() 
    {
        if (normalObject != null) {
            skeleAnim = normalObject.GetComponent<SkeletonAnimation>();
        }
        if (breakEffect != null) {
			skeleBreakAnim = breakEffect.GetComponentInChildren<SkeletonAnimation>(true);
        }
        if (skeleAnim != null && skeleAnim.SkeletonDataAsset != null)
        {
            spineAnims = skeleAnim.SkeletonDataAsset.GetAnimationStateData().SkeletonData.Animations.Items;
        }
        originalPosition = transform.position;

        if (Model.UserData.isLooted) {
            if (Model.Master.Type == GimmickType.LOOTABLE || Model.Master.Type == GimmickType.DESTROYABLE) {
                // A RespawnTime of -1 means the gimmick never respawns, so only larger values
                // allow the immediate Respawn.
                if (GM.Objects.CanRespawnByMapJump() && Model.Master.RespawnTime > -1){
                    respawnTime = -1f;
                    Respawn();
                }
                else if (Model.Master.Type == GimmickType.DESTROYABLE) {
                    if (Model.Master.RespawnTime > -1){
                        respawnTime = -1f;
                        Respawn();
                    }
                }
                else {
                    float destroyedTime = GM.Objects.GetDestroyedTime(Model.UserData.Id);
                    if (Time.realtimeSinceStartup - destroyedTime > 0) {
                        respawnTime = Model.Master.RespawnTime - (Time.realtimeSinceStartup - destroyedTime);
                    }
                    else {
                        respawnTime = -1f;
                    }
                    if (respawnTime > 0f) {
                        MarkAsDestroyed();
                    }
                }
            }
            else {
                // Looted gimmicks of any other type simply stay broken.
                MarkAsDestroyed();
            }
        }
        if (!Model.Master.Active) {
            Active(false);
        }
    }

    public void Active(bool active) {
        gameObject.SetActive(active);
    }

	private void AddCollider()
	{
        // The collider is a box when ColliderType equals the CUBE enum name, otherwise a sphere.
        // Both share the master center, with size or radius also from master data.
        if (Model.Master.ColliderType == COLLIDER_TYPE.CUBE.ToString()) {
			var box = gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(Model.Master.CenterX, Model.Master.CenterY, Model.Master.CenterZ);
            box.size = new Vector3(Model.Master.SizeX, Model.Master.SizeY, Model.Master.SizeZ);
			col = box;
		}
		else {
        	var sphere = gameObject.AddComponent<SphereCollider>();
            sphere.center = new Vector3(Model.Master.CenterX, Model.Master.CenterY, Model.Master.CenterZ);
            sphere.radius = Model.Master.Radius;
			col = sphere;
		}
        // Trigger-only, so the player is not blocked by this collider and the OnTrigger callbacks
        // fire.
        col.isTrigger = true;
	}

    private void CheckToDisableSkeletonWhenOutOfCam() {
        if (skeleAnim != null) {
            if (Vector3.Distance(this.transform.position, GM.Player.transform.position) > 50) {
                skeleAnim.enabled = false;
            }
            else {
                skeleAnim.enabled = true;
            }
        }
    }

    public override void Update()
	{
		base.Update();
        // Re-checked every frame, so a gimmick that leaves the camera without a tile is parked and
        // deactivated.
        if (!isAssignToTile && !IsEnableCamera() && Model.Master.Active && !Model.Master.IsEventObject) {
            GM.Objects.AddGimmickToCheck(this);
            this.gameObject.SetActive(false);
        }
        if (Model.Master.RespawnTime != -1f) {
            if (respawnTime > 0.0f) {
                // Scaled by the game's TIMESCALE, so the respawn countdown follows game time
                // rather than real time.
                respawnTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
            else {
                // The countdown usually ends slightly below zero, for example at -0.004, which
                // still differs from -1. Respawn then runs on the first frame the gimmick is not
                // viewable and resets the value to -1, stopping further calls.
                if (respawnTime != -1f) {
                    if(!IsViewable()){
                        Respawn();
                    }
                }
            }
        }
        // Update for limit click
        if (clickLimit > 0f && !UIManExt.IsShowingDialogue)
        {
            // Paused while a dialogue is showing, so the two-second guard also covers time spent
            // reading.
            clickLimit -= Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Looted gimmicks and scene loading ignore contact entirely.
        if (Model.UserData.isLooted || SystemSingleton<GM>.Instance.Loading){
            return;
        }
        if (other.gameObject.CompareTag(Tags.PLAYER)) {
            IsPlayerCollided = true;
            if(storageGimmick){
				SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>().JumpTargetRegion = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_STORAGE);
			}
            if (Model.TriggerType == EventTriggerType.ENTER) {
                // Clearing TriggerType before Trigger makes an ENTER trigger fire only once.
                Model.TriggerType = EventTriggerType.NULL;
                Trigger();
            }
            // Contact damage needs a grounded player and a positive master Damage. PARTICLE
            // gimmicks deal no damage while Shield is held.
            if(GM.Player.PlayerView.CurrentAction == CharacterAction.GROUND
			   && Model.Master.Damage > 0)
            {
				bool isHit = false;
				if (Model.Master.Type == GimmickType.PARTICLE) {
					if (!GM.Controller.PlayerActions.Shield.IsPressed)
						isHit = true;
				}
				else {
					isHit = true;
				}
				if (isHit)
					GM.Combat.Hit(this, GM.Player.PlayerView, WeaponType.None, AttackType.None, null, null, 0);
			}
            if (Model.Master.Type == GimmickType.PARTICLE && !knockBack) {
                hitPosition = GM.Player.PlayerView.transform.position;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER)) {
            IsPlayerCollided = false;
            if (ui != null) {
                ui.SetActive(false);
            }
			if(storageGimmick){
				// Clears the storage label that OnTriggerEnter set.
				SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>().JumpTargetRegion = string.Empty;
			}
        }
    }

    void OnTriggerStay(Collider other)
    {
        // If on other screen, default is battle screen
        if (SystemSingleton<GM>.Instance.Loading || (SingletonBehaviour<UIMan>.Instance.CurrentScreen != null
            && SingletonBehaviour<UIMan>.Instance.CurrentScreen.UIType != typeof(UIBattle)))
        {
            return;
        }
        if (other.gameObject.CompareTag(Tags.PLAYER)) {
        	if (GM.Player.isDie){
        		if (ui != null)
        			ui.SetActive(false);
        		return;
        	}
            if (ui != null)
            {
                // Because && binds tighter than ||, the prompt shows for a STAY trigger with a Lua
                // controller, or for any LOOTABLE. In both cases it is hidden once looted.
                if (Model.TriggerType == EventTriggerType.STAY && LuaController != null
                    || Model.Master.Type == GimmickType.LOOTABLE)
                {
                    if (!Model.UserData.isLooted)
                    {
                        ui.SetActive(true);
                    }
                    else {
                        ui.SetActive(false);
                    }
                }
            }
            if (Model.TriggerType == EventTriggerType.STAY){
                // The player's action is stopped before the one-shot STAY trigger runs.
                Model.TriggerType = EventTriggerType.NULL;
				GM.Player.PlayerView.StopAction();
                Trigger();
            }
			
            // One press can run several handlers in order: storage, the ACTION trigger, the Lua
            // event and looting.
            if(GM.Controller.PlayerActions.Interaction.WasPressed){
                // Check limit click to make sure keep only onetime able to click
				if(storageGimmick && clickLimit < 0 && !UIStorage.IsShow){
					// IsShow is set before ShowScreen so a second press cannot open storage again.
					UIStorage.IsShow = true;
					UIMan.Instance.ShowScreen<UICamp>(CampUIType.STORAGE);
					clickLimit = 2;
				}

                if (Model.TriggerType == EventTriggerType.ACTION)
                {
                    Model.TriggerType = EventTriggerType.NULL;
                    Trigger();
                }

                // Lua events need no running game event, no pending dialogue and an expired
                // clickLimit, and never run for storage gimmicks.
                if (!GM.GameEvent.Controller.IsRunning && clickLimit < 0 && !storageGimmick && !UIManExt.IsWaitingForCloseDialogue) {
                    DoLuaEvent ();
                    clickLimit = 2;
                } 

                // Loots an unlooted LOOTABLE on the press, unless dragonTemple is set. The loot
                // effect shows, the prompt hides, Destroy drops the rewards and the destroy sound
                // plays.
                if (!Model.UserData.isLooted && Model.Master.Type == GimmickType.LOOTABLE && !dragonTemple) {
					//play effect when open treasure chest
                    if (effectOnLoot != null)
                        effectOnLoot.SetActive(true);
                    if (ui != null)
                        ui.SetActive(false);
					Destroy();
					if (!string.IsNullOrEmpty(Model.Master.DestroySFX)){
						GM.Sound.PlayEffect(Model.Master.DestroySFX);
					}
				}
			}
		}
	}

    /// <summary>
    /// Saves the opened and looted flags before the visuals change. DESTROYABLE gimmicks start
    /// their respawn countdown and notify GM.Objects, while LOOTABLE ones drop their item and gold
    /// here.
    /// </summary>
    public void Destroy() {
        Model.IsOpened = true;
        Model.IsLooted = true;
        Model.UserData.Save();
        MarkAsDestroyed();
        if (Model.Master.Type == GimmickType.DESTROYABLE) {
            respawnTime = Model.Master.RespawnTime;
            GM.Objects.DestroyObject(Model.UserData.Id);
        }
        else if (Model.Master.Type == GimmickType.LOOTABLE) {
            MasterDropData item = GM.Service<ItemService>().DropItemFrom(Model.Master.DropId);
            if (item != null) {
                DropItem(item.ItemId, item.Quantity);
            }
            
            DropGold();
        }

        if (EventGimmick)
        {
			// Clearing the flag first means ON_GIMMICK_DESTROYED is sent at most once per
			// EventGimmick assignment.
			EventGimmick = false;
            UIEventDispatcher.TriggerEvent<string>(GameEventName.ON_GIMMICK_DESTROYED, Model.Master.Id);
        }
    }

	private void MarkAsDestroyed()
	{
		if (col != null)
		{
			col.enabled = false;
		}
		if (ObstacleViewComponent != null)
		{
			if (ObstacleViewComponent.Obstacle != null)
			{
				ObstacleViewComponent.Obstacle.enabled = false;
			}
			if (ObstacleViewComponent.OtherObstacle != null)
			{
				ObstacleViewComponent.OtherObstacle.enabled = false;
			}
		}
		if (breakEffect != null) {
			breakEffect.SetActive(true);
			if (skeleBreakAnim != null) {
				skeleBreakAnim.state.ClearTracks();
				skeleBreakAnim.state.SetAnimation(0, SkeletonAnimClip.BREAK, false);
			}
		}


		if (destroyedPrefab != null) {
			// The normal object is hidden only when a destroyed replacement exists.
			normalObject.SetActive(false);
			
		}
		if (destroyedObject == null && destroyedPrefab != null) {
			StartCoroutine(DelayShowDestroy());
		}

	}

    /// <summary>
    /// Checks destroyedObject again after the wait, so overlapping calls from MarkAsDestroyed
    /// create only one instance. The instance uses the prefab's own position and rotation, not this
    /// gimmick's.
    /// </summary>
    IEnumerator DelayShowDestroy() {
        yield return new WaitForSeconds(breakTime);
        if (destroyedObject != null) {
            yield break;
        }
        destroyedObject = Instantiate(destroyedPrefab, destroyedPrefab.transform.position, destroyedPrefab.transform.rotation);
        destroyedObject.SetActive(true);
    }

    private void Respawn() {
        // Reverses MarkAsDestroyed and stops the countdown. Durability refills so BeHit works
        // again.
        GM.Objects.RespawnObject(Model.UserData.Id);
        if (ObstacleViewComponent != null)
        {
            ObstacleViewComponent.enabled = true;
            if (ObstacleViewComponent.Obstacle != null)
            {
                ObstacleViewComponent.Obstacle.enabled = true;
            }
            if (ObstacleViewComponent.OtherObstacle != null)
            {
                ObstacleViewComponent.OtherObstacle.enabled = true;
            }
        }
        respawnTime = -1f;

        if (normalObject != null) {
            normalObject.SetActive(true);
        }
        // This is Unity's Object.Destroy, not this class's parameterless Destroy. After
        // destruction the field compares equal to null, so the next MarkAsDestroyed spawns a fresh
        // object.
        Destroy(destroyedObject);
        Model.IsLooted = false;
		Model.Durability = Model.Master.Durability;
        if (col != null) {
            col.enabled = true;
        }
    }

    public void BeHit() {

        if (Model.Master.Type != GimmickType.DESTROYABLE)
            return;

		if (Model.Durability > 0) {
			if (materialType == GimmickMaterial.NORMAL) {
				GM.Sound.PlayEffect (SoundType.SFX_PLAYER_ATTACK);
			} else if (materialType == GimmickMaterial.CRYSTAL) {
				GM.Sound.PlayEffect (SoundType.SFX_OBJ_CRYSTAL_HIT);
			} else if (materialType == GimmickMaterial.TREE) {
				GM.Sound.PlayEffect (SoundType.SFX_OBJ_TREE_HIT);
			} else if (materialType == GimmickMaterial.ICE_TREE) {
				GM.Sound.PlayEffect (SoundType.SFX_OBJ_ICETREE_HIT);
			} else if (materialType == GimmickMaterial.POT) {
				GM.Sound.PlayEffect (SoundType.SFX_GOKEN_SE_POT_1);
			} else if (materialType == GimmickMaterial.FLOWER) {
				GM.Sound.PlayEffect (SoundType.SFX_OBJ_FLOWER_HIT);
			} else if (materialType == GimmickMaterial.ICE) {
				GM.Sound.PlayEffect (SoundType.SFX_EVT_TOUKEN_ICEBERG);
			} else if (materialType == GimmickMaterial.GRASS) {
			}
			Model.Durability--;


			if (gameObject.GetComponent<MeshRenderer> () != null) {
				LeanTween.color (gameObject, Color.red, 0.15f).setOnComplete (() => {
					LeanTween.color (gameObject, Color.white, 0.1f);
				});
				LeanTween.move (gameObject, new Vector3 (transform.position.x + UnityEngine.Random.Range (-0.25f, 0.25f),
					transform.position.y, transform.position.z + UnityEngine.Random.Range (-0.25f, 0.25f)),
					0.1f).setEase (LeanTweenType.easeShake).setOnComplete (() => {
						transform.position = originalPosition;
					});
			}

			if (skeleAnim != null) {
				// Stopping by name matches the string-based StartCoroutine, so each hit restarts
				// the 1.5-second return to idle.
				StopCoroutine ("BecomeIdle");
				skeleAnim.loop = false;
				for (int i = 0; i < spineAnims.Length; i++) {
					if (spineAnims [i].Name == SkeletonAnimClip.DAMAGE) {
						skeleAnim.state.SetAnimation (0,SkeletonAnimClip.DAMAGE, false);
						break;
					}
				}
				StartCoroutine ("BecomeIdle");
			}
		}
		
        if (Model.Durability <= 0)
        {
            if (!Model.UserData.isLooted && Model.Master.Type == GimmickType.DESTROYABLE) {
				if (!string.IsNullOrEmpty(Model.Master.DropId)) {
                    MasterDropData item = GM.Service<ItemService>().DropItemFrom(Model.Master.DropId);
                    if (item != null) {
	                    DropItem(item.ItemId, item.Quantity);
                    }
				}
                DropGold();
				Destroy ();
            }

			if (!string.IsNullOrEmpty(Model.Master.DestroySFX)){
				GM.Sound.PlayEffect(Model.Master.DestroySFX);
			}

        }
    }

    /// <summary>
    /// Goes back to the looping idle animation after the damage clip.
    /// </summary>
    IEnumerator BecomeIdle() {
        yield return new WaitForSeconds(1.5f);
        skeleAnim.state.SetAnimation(0, SkeletonAnimClip.IDLE, true);
        skeleAnim.loop = true;
    }

    void Drop() {
        MasterDropData item = GM.Service<ItemService>().DropItemFrom(Model.Master.DropId);
        if (item != null) {
            DropItem(item.ItemId, item.Quantity);
        }
        MasterDropData gold = GM.Service<ItemService>().DropItemFrom(Model.Master.GoldDrop);
    }

    void DropGold() {
        // Splits the gold drop into pickups worth the item's Gold value each, using integer
        // division. For example, Quantity 25 with Gold 10 gives total 2, so two pickups of 10 are
        // spawned, with position indexes 0 and 1.
        MasterDropData gold = GM.Service<ItemService>().DropItemFrom(Model.Master.GoldDrop);
        if (gold != null) {
            // We calculate only gold (gold = 1, gold_pouch has properties goldAmount = 10)
            int index = 0;
            MasterItem masterItem = GM.Service<ItemService>().GetMasterItem(gold.ItemId);
            int goldAmount = masterItem.Gold;
            int total = gold.Quantity / goldAmount;
            while (index < total) {
                DropItem(masterItem.Id, goldAmount, index);
                index++;
            }
        }
    }

    void DropItem(string itemID, int amount, int index = -1) {
        // Falls back to the "BOX" prefab when the item is unknown. BOX and gold items spawn one
        // object carrying the whole amount, and other items spawn amount objects worth 1 each. For
        // example, 3 potions give three objects with position indexes 0, 1 and 2, unless an index
        // is given, in which case all three share it.
        string prefabName = "BOX";
        MasterItem masterItem = GM.Service<ItemService>().GetMasterItem(itemID);
        if (masterItem!= null)
            prefabName = masterItem.Prefab;
        int quantity = amount;
        int quant = 1;
        if (prefabName == "BOX") {
            quantity = 1;
            quant = amount;
        }
        if (masterItem != null && masterItem.Gold > 0) {
            quantity = 1;

            quant = amount;
        }

        // The pickup sound plays once per call, not once per spawned object.
        GM.Sound.PlayEffect(SoundType.SFX_PICK_ITEM);

        for (int i = 0; i < quantity; i++) {
            GameObject newItem = (GameObject)Instantiate(Resources.Load(prefabName), transform.position, Quaternion.identity);
            CollectibleItem item = newItem.GetComponent<CollectibleItem>();
            if (item!= null) {
                item.itemID = itemID;
                item.amount = quant;
                if (index == -1) {
                    item.itemPosIndex = i;
                }
                else {
                    item.itemPosIndex = index;
                }
                if (prefabName == "BOX") {
                    item.StartPlay(false);
                }
                else {
                    item.StartPlay(true);
                }
            }
        }

    }

    /// <summary>
    /// Daggers never affect gimmicks, and an effectedWeapon of None accepts every other weapon.
    /// </summary>
    public bool IsEffectedWeapon(WeaponType wp) {
        if (wp == WeaponType.Dagger) {
            return false;
        }
        return (wp == effectedWeapon || effectedWeapon == WeaponType.None);
    }
}
