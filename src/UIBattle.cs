using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObreBex;
using ObreBex.MVVM;
using BehaviorDesigner.Runtime;

public class UIBattle : UIManScreen
{
	public Animator weaponAndItemPanel;
	public Animator rootPanel;
	public Animator lvUp;
	public Animator regionName;
	public bool showingItem;
	public GameObject dropItem;
	/// <summary>
	/// True for 0.6 seconds after a pallet switch (set by SwitchItem), which ignores further switch
	/// presses until the animation has had time to play.
	/// </summary>
	bool switchingItemPanel;
	public GameObject itemPopupPrefab;
	public Transform itemPopupRoot;

	public Animator hpAnim;
	public Animator stAnim;

	/// <summary>
	/// Mirrors !PlayerFreeze from the subscription in Binding. It starts false, so UseItem does
	/// nothing until that subscription has run at least once.
	/// </summary>
	bool canUseItem;

	/// <summary>
	/// Displayed status lists. listBuff holds both tattoo buffs and immune entries, and listDeBuff
	/// holds bad statuses.
	/// </summary>
	public ObservableList<StatusEffectModel> listBuff = new ObservableList<StatusEffectModel>();
	public ObservableList<StatusEffectModel> listDeBuff = new ObservableList<StatusEffectModel>();

	/// <summary>
	/// Staging queues filled by the player event handlers. HandleBuff/HandleDebuff empty them into
	/// the displayed lists at the start of every Update, removals first.
	/// </summary>
	public ObservableList<StatusEffectModel> listBuffAdd = new ObservableList<StatusEffectModel>();
	public ObservableList<StatusEffectModel> listBuffRemove = new ObservableList<StatusEffectModel>();

	public ObservableList<StatusEffectModel> listDeBuffAdd = new ObservableList<StatusEffectModel>();
	public ObservableList<StatusEffectModel> listDeBuffRemove = new ObservableList<StatusEffectModel>();

	/// <summary>
	/// Item-received popups still on screen. Each one takes itself out through RemoveItem.
	/// </summary>
	List<GameObject> receiveItems = new List<GameObject> ();
	float _hitPoint = 1f;

	float _stamina = 1f;

	/// <summary>
	/// Bar width scales: 1 means no HP or stamina buff. AddBuff and RemoveBuff recompute them.
	/// </summary>
	float _hpMax = 1;
	float _stMax = 1;

	string _hPInfo = string.Empty;

	string _staminaInfo = string.Empty;

	string _levelInfo = string.Empty;

	float _eXP;

	string _expInfo = string.Empty;

	string _commandText = string.Empty;

	string _itemSlot1 = string.Empty;

	string _itemSlot2 = string.Empty;

	string _itemSlot3 = string.Empty;

	string _itemSlot4 = string.Empty;

	string _itemSlot5 = string.Empty;

	string _itemSlot6 = string.Empty;

	string _weaponLeftImg = string.Empty;

	string _weaponRightImg = string.Empty;

	string _bgWeaponLeft = string.Empty;

	string _bgWeaponRight = string.Empty;

	/// <summary>
	/// The literal "null" is only the value before the first RefreshItemList, which resets these to
	/// empty.
	/// </summary>
	string _itemNum1 = "null";

	string _itemNum2 = "null";

	string _itemNum3 = "null";

	string _regionName = string.Empty;

	Color _regionNameColor;

    bool _enableLeftWeapon;
    bool _enableRightWeapon;

	string _jumpTargetRegion = string.Empty;
	string _regionNameJAP = string.Empty;

	Color _itemColor = Color.white;
	float t = 0;
	/// <summary>
	/// Holds the region id a waiting coroutine will show, and is emptied once a name is actually
	/// displayed.
	/// </summary>
	string storedRegionNameInfo;
	/// <summary>
	/// Handle of the pending region-name wait, kept so a newer request can stop it and take its
	/// place.
	/// </summary>
	Coroutine storedWaitRegionName;

	public override void OnShow (params object[] args)
	{
		base.OnShow (args);
		RefreshItemList ();

        EnableLeftWeapon = GM.Player.LeftWeapon != WeaponType.None;
        EnableRightWeapon = GM.Player.RightWeapon != WeaponType.None;
        ShowWeaponLeftRight();

		// Unsubscribing before subscribing means repeated OnShow calls leave RefreshItemList
		// attached once instead of stacking duplicate handlers.
		if (GM.Service<ItemService> ().OnReceiveItem != null)	
			GM.Service<ItemService> ().OnReceiveItem -= RefreshItemList;
		GM.Service<ItemService> ().OnReceiveItem += RefreshItemList;
		
		Logger.Log("show battle");

	}

	public override void OnShowComplete ()
	{
		base.OnShowComplete ();
	}

	public override void OnHide ()
	{
		base.OnHide ();
	}

	public override void OnHideComplete ()
	{
		base.OnHideComplete ();
	}


	public void TestDropItem()
	{
		dropItem.SetActive (true);
	}

	public void HideDropItem()
	{
		dropItem.SetActive (false);
	}

	/// <summary>
	/// Player status events only stage entries in the queues, and OnUpdate drives the per-tick
	/// countdown of durations.
	/// </summary>
	void Start()
	{
		GM.Player.OnAddBadStatus += AddBadStatus;
		GM.Player.OnRemoveBadStatus += RemoveBadStatus;
		GM.Player.OnnResetDurationBadStatus += ResetDurationBadStatus;

		GM.Player.OnAddImmune += AddImmune;
		GM.Player.OnRemoveImmune += RemoveImmune;
		GM.Player.OnnResetDurationImmune += ResetDurationImmune;

		GM.Player.OnAddBuff += AddBuff;
		GM.Player.OnRemoveBuff += RemoveBuff;
		GM.Player.OnnResetDurationBuff += ResetDurationBuff;

		GM.Player.OnUpdate += UpdateBuffDebuffTime;
	}

	public void Binding()
	{
		var playerModel = GM.Player.PlayerView.Model;

		// Example: Hp 30 with HpMax 120 gives HPInfo "30/120", and HitPoint is their quotient for
		// the bar fill.
		playerModel.Subscribe(() => playerModel.Hp, () => {
			HitPoint = playerModel.Hp / playerModel.HpMax;
			HPInfo = string.Format("{0}/{1}", playerModel.Hp, playerModel.HpMax);
		}, true);

		playerModel.Subscribe(() => playerModel.Stamina, () => {
			Stamina = playerModel.Stamina / playerModel.StaminaMax;
			// The stamina value is cast to int for display, so 45.7 of 100 shows "45/100" while
			// the bar uses the unrounded fraction.
			StaminaInfo = string.Format("{0}/{1}",(int)playerModel.Stamina, playerModel.StaminaMax);
		}, true);

        playerModel.Subscribe(() => playerModel.PlayerFreeze, () =>
        {
            ItemColor = playerModel.PlayerFreeze ? Color.gray : Color.white;
            canUseItem = !playerModel.PlayerFreeze;
        }, true);

        // Level and EXP text are set only here and in InternalShowLvUp, not through a
        // subscription.
        LevelInfo = GM.Service<UserInfoService>().GetCurrentRealLevel().ToString();
        ExpInfo = string.Format("Next EXP: {0}/{1}", GM.Service<UserInfoService>().GetTotalLevelExp(GM.Service<UserInfoService>().GetCurrentRealLevel()),
            GM.Service<UserInfoService>().GetTotalRequireExp());
	}

	public void Notify(string key)
	{
	}

	void Update()
	{
		// Queued status changes are flushed before the loading, event and game-over checks, so the
		// lists stay current even while input is ignored.
		HandleDebuff ();
		HandleBuff ();
		if(SystemSingleton<GM>.Instance.Loading || GM.GameEvent.Controller.IsRunning || SystemSingleton<GM>.Instance.GameOver) {
			return;
		}

        if (State == UIState.SHOW)
        {
			// A switch toggles GlobalDefine.ItemPanel between 1 and 2, plays the matching
			// animation, redraws the slots for the new pallet and starts the 0.6 second lock. If a
			// UITeleport handler exists, the switch happens only while that dialog is hidden.
			if (GM.Controller.PlayerActions.SwitchPallet.WasPressed && !switchingItemPanel && !SystemSingleton<GM>.Instance.GameOver)
			{
				if (UIMan.Instance.GetHandler<UITeleport> () != null)
				{
					if (UIMan.Instance.GetHandler<UITeleport> ().State == UIState.HIDE) {
						GM.Sound.PlayEffect (SoundType.SFX_SWITCH_PALLET);
						if (GlobalDefine.ItemPanel == 1) {
							rootPanel.EnableAndPlay ("ChangeItem2");
							GlobalDefine.ItemPanel = 2;
						} else {
							rootPanel.EnableAndPlay ("ChangeItem1");
							GlobalDefine.ItemPanel = 1;
						}
						RefreshItemList ();
						StartCoroutine (SwitchItem ());
					}
				}
				else 
				{
					GM.Sound.PlayEffect (SoundType.SFX_SWITCH_PALLET);
					if (GlobalDefine.ItemPanel == 1) {
						rootPanel.EnableAndPlay ("ChangeItem2");
						GlobalDefine.ItemPanel = 2;
					} else {
						rootPanel.EnableAndPlay ("ChangeItem1");
						GlobalDefine.ItemPanel = 1;
					}
					RefreshItemList ();
					StartCoroutine (SwitchItem ());

				}

			}

            // This check comes before the Controller.Locked return, so the map key still works
            // while the controller is locked.
            if(GM.Controller.PlayerActions.OpenMap.WasPressed)
            {
                if (UIMan.Instance.GetHandler<UIWorldMap>() == null)
                {
					UIMan.Instance.ShowDialog<UIWorldMap>(true);
                }
                else if (UIMan.Instance.GetHandler<UIWorldMap>().State == UIState.HIDE)
                {
                    UIMan.Instance.ShowDialog<UIWorldMap>(true);
                }
            }
            if (GM.Controller.Locked)
                return;
			// The camp opens only when back navigation is allowed and teleporting is available.
			// Without a UITeleport handler it also needs UICamp.IsShow false and this screen to be
			// the current one, and it sets the flag to keep a second press from opening camp
			// again.
			if (GM.Controller.PlayerActions.ShowMenu.WasPressed && !SystemSingleton<GM>.Instance.GameOver && GM.UI.AllowBack && GM.Player.currentTeleSate == PlayerManager.TeleState.Available)
			{
				if(UIMan.Instance.GetHandler<UITeleport>() != null)
				{
					if(UIMan.Instance.GetHandler<UITeleport>().State == UIState.HIDE) 
					{
						UIMan.Instance.ShowScreen<UICamp>();
					}
				}
				else
				{
					if(!UICamp.IsShow && UIMan.Instance.CurrentScreen.UIType == typeof(UIBattle))
					{
						UIMan.Instance.ShowScreen<UICamp>();
						UICamp.IsShow = true;
					}
				}
			}

			// While the teleport dialog or world map is showing, the item keys below are ignored.
			if(UIMan.Instance.GetHandler<UITeleport>() != null && UIMan.Instance.GetHandler<UITeleport>().State == UIState.SHOW) {
				return;
			}


			if(UIMan.Instance.GetHandler<UIWorldMap>() != null && UIMan.Instance.GetHandler<UIWorldMap>().State == UIState.SHOW) {
				return;
			}

            // The keys pass pallet-relative slots 0 to 2. UseItem adds the pallet offset.
            if (GM.Controller.PlayerActions.UseItem1.WasPressed)
                UseItem(0);
            if (GM.Controller.PlayerActions.UseItem2.WasPressed)
                UseItem(1);
            if (GM.Controller.PlayerActions.UseItem3.WasPressed)
                UseItem(2);
        }
	}

	/// <summary>
	/// Runs for 0.6 seconds of scaled time, clearing the lock that Update checks before allowing
	/// another switch.
	/// </summary>
	IEnumerator SwitchItem()
	{
		switchingItemPanel = true;
		yield return new WaitForSeconds (0.6f);
		switchingItemPanel = false;
	}

    #region Item
    private void UseItem(int slot)
    {
	    if (SystemSingleton<GM>.Instance.GameOver) {
		    return;
	    }

	    if (!canUseItem) {
		    return;
	    }
		
		// Pallet 2 maps keys to slots 3 to 5. For example, UseItem2 on pallet 2 becomes slot 1 + 3
		// = 4.
		if(GlobalDefine.ItemPanel == 2) {
			slot += 3;
		}

        var item = GM.Service<ItemService>().GetMasterItemBySlot(slot);
        if (item != null)
        {
            var userItem = GM.Service<ItemService>().GetUserItem(item.Id);
            if (userItem != null && userItem.Amount > 0)
            {
                // Teleport items are not consumed here. Back navigation is blocked and time paused
                // first; in combat or inside a house a popup explains the refusal and its OK
                // callback restores both, otherwise the teleport dialog opens with the item id
                // stored on the player for later.
                if (item.IsTeleport)
                {
					GM.UI.AllowBack = false;
					if(IsInCombat() || UIManExt.IsJumpInHouse) {
						GM.TimeManager.Pause();
						if (IsInCombat()) {
							UIMan.Instance.ShowPopup(string.Empty, GM.Service<MessageService>().GetCommonMessageValueById("TXT_INCOMBAT_TELEPORT"), "OK",
								(object[] param)=>{
									GM.UI.AllowBack = true;
									GM.TimeManager.Resume();	
								});
						} else if (UIManExt.IsJumpInHouse) {
							UIMan.Instance.ShowPopup(string.Empty, GM.Service<MessageService>().GetCommonMessageValueById("TXT_INHOUSE_TELEPORT"), "OK",
								(object[] param)=>{
									GM.UI.AllowBack = true;
									GM.TimeManager.Resume();	
								});
						}
					} else {
						GM.TimeManager.Pause();
						UIMan.Instance.ShowDialog<UITeleport>();
	                    GM.Player.ItemTeleId = item.Id;
					}
				}
				else
                {
                    
                    // The service updates the stored amount and the player applies the effect, in
                    // that order.
                    GM.Service<ItemService>().UseItem(item.Id);
                    GM.Player.UseItem(item.Id);
                }
            }
            // Runs whenever the master item exists, even if the user has none left, so the slot
            // display is redrawn.
            RefreshItemList();
        }
    }

	/// <summary>
	/// Scans every EnemyView in the scene and returns true at the first one whose InCombat value is
	/// true. The teleport path calls it up to twice per use.
	/// </summary>
	bool IsInCombat() {
		EnemyView[] sceneEnemies = (EnemyView[])FindObjectsOfType (typeof(EnemyView));
		foreach (EnemyView elem in sceneEnemies) {
			if (elem != null && elem.InCombat != null && elem.InCombat.Value == true) {
				Logger.Log ("SAM_LOG_COMBAT_SAVE: UI battle " + elem.name);
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Clears all six icons and the three counts, then fills them from every user item with a
    /// positive amount and a master record, once per equipped slot. Icons are set for both pallets,
    /// but counts only for the active one. For example, an item in slot 4 with amount 7 on pallet 2
    /// sets ItemSlot5's icon and ItemNum2 "7". Slot numbers outside 0 to 5 are skipped, and when
    /// two items share a slot the later one in enumeration wins.
    /// </summary>
    public void RefreshItemList()
    {
        ItemSlot1 = string.Empty;
        ItemSlot2 = string.Empty;
        ItemSlot3 = string.Empty;
		ItemSlot4 = string.Empty;
		ItemSlot5 = string.Empty;
		ItemSlot6 = string.Empty;
		ItemNum1 = string.Empty;
		ItemNum2 = string.Empty;
		ItemNum3 = string.Empty;

        var userItems = GM.Service<ItemService>().GetAllUserItem();
        foreach (var userItem in userItems)
        {
            foreach(var slot in userItem.EquipSlot)
            {
                var item = GM.Service<ItemService>().GetMasterItem(userItem.Id);
				if (userItem.Amount > 0 && item != null) 
				{
					var model = MasterItemToModel (userItem.Id, userItem.Amount, slot);

					// MasterItemToModel always sets Equipt to true, so in practice this check
					// comes down to the amount.
					if (model.Equipt && model.Amount > 0) {
						switch (slot) {
						case 0:
							ItemSlot1 = model.Icon;
							if (GlobalDefine.ItemPanel == 1) {
								ItemNum1 = model.Amount.ToString ();
							}
							break;
						case 1:
							ItemSlot2 = model.Icon;
							if (GlobalDefine.ItemPanel == 1) {
								ItemNum2 = model.Amount.ToString ();
							}
							break;
						case 2:
							ItemSlot3 = model.Icon;
							if (GlobalDefine.ItemPanel == 1) {
								ItemNum3 = model.Amount.ToString ();
							}
							break;
						case 3:
							ItemSlot4 = model.Icon;
							if (GlobalDefine.ItemPanel == 2) {
								ItemNum1 = model.Amount.ToString ();
							}
							break;
						case 4:
							ItemSlot5 = model.Icon;
							if (GlobalDefine.ItemPanel == 2) {
								ItemNum2 = model.Amount.ToString ();
							}
							break;
						case 5:
							ItemSlot6 = model.Icon;
							if (GlobalDefine.ItemPanel == 2) {
								ItemNum3 = model.Amount.ToString ();
							}
							break;
						}
					}
				}

            }

        }
    }

	/// <summary>
	/// Swaps every equipped slot number between the two pallet halves and saves each item: values
	/// above 2 drop by 3 and the rest gain 3, so 1 becomes 4 and 5 becomes 2.
	/// </summary>
	void UpdateDataChangePallet()
	{
		var userItems = GM.Service<ItemService>().GetAllUserItem();
		foreach (var userItem in userItems)
		{
			for (int i = 0; i < userItem.EquipSlot.Count; i++) 
			{
				userItem.EquipSlot[i] = userItem.EquipSlot[i] > 2 ? userItem.EquipSlot[i] - 3 : userItem.EquipSlot[i] + 3;
			}
			GM.Service<ItemService>().SaveItem(userItem);
		}
	}

    /// <summary>
    /// Builds a display model holding just the one given slot. The master item must exist for the
    /// id, because its fields are read without a null check, which RefreshItemList ensures before
    /// calling.
    /// </summary>
    public ItemDataModel MasterItemToModel(string id, int amount, int slot)
    {
        var masterItem = GM.Service<ItemService>().GetMasterItem(id);
        return new ItemDataModel
        {
            Id = masterItem.Id,
            Icon = masterItem.Icon,
            Name = masterItem.Name,
            Amount = amount,
            Description = masterItem.Description,
            Slot = new List<int>() { slot },
            Equipt = true,
        };
    }
    #endregion

	public void ShowLevelUp()
	{
		StartCoroutine (InternalShowLvUp ());
	}

	/// <summary>
	/// Waits 0.75 seconds of scaled time before playing the level-up animation and refreshing the
	/// level and EXP text.
	/// </summary>
	IEnumerator InternalShowLvUp()
	{
		yield return new WaitForSeconds (0.75f);
		lvUp.Play (GlobalDefine.LV_UP_ANIM_NAME);

		LevelInfo = GM.Service<UserInfoService>().GetCurrentRealLevel().ToString();
        ExpInfo = string.Format("Next EXP: {0}/{1}", GM.Service<UserInfoService>().GetTotalLevelExp(GM.Service<UserInfoService>().GetCurrentRealLevel()),
            GM.Service<UserInfoService>().GetTotalRequireExp());
	}

	public void ReceiveItem(string id, int amount, bool toStorage)
	{
		// Every popup already on screen gets Up() before the new one appears. Entries whose
		// objects were destroyed compare equal to null in Unity and are skipped.
		for (int i = 0; i < receiveItems.Count; i++) {
			if(receiveItems[i] != null)
			{
				receiveItems [i].GetComponent<ItemReceivePopup> ().Up ();
			}
		}

		// Zero or negative amounts still nudge existing popups but create no new one.
		if (amount > 0) {
			GameObject obj = GameObject.Instantiate (itemPopupPrefab, itemPopupRoot, false);
			obj.GetComponent<ItemReceivePopup> ().PopUp (id, amount, toStorage);
			receiveItems.Add (obj);
		}
	}

	public void RemoveItem(GameObject obj)
	{
		receiveItems.Remove (obj);
	}

	public void ShowRegionName(string info)
	{
		// While the banner's layer-0 state is ShowRegionName, any earlier pending request is
		// cancelled, and the new one waits only if its English text differs from the name on
		// screen. For example, if A is showing and B then C are requested, B's wait is stopped and
		// C appears after A.
		if (regionName.GetCurrentAnimatorStateInfo (0).IsName ("ShowRegionName")) {
            if (storedWaitRegionName != null)
            {
                StopCoroutine(storedWaitRegionName);
            }
            if (GM.Service<MessageService>().GetCommonMessageById(info).EN != RegionName)
            {
                storedWaitRegionName = StartCoroutine(waitToShowRegionName(info));
            }	
		} else {
			var regionInfo = GM.Service<MessageService> ().GetCommonMessageById (info);
			RegionNameJAP = regionInfo.JP;
			RegionName = regionInfo.EN;
			regionName.Play ("ShowRegionName");
			storedRegionNameInfo = string.Empty;
		}
	}

	IEnumerator waitToShowRegionName(string info)
	{
		storedRegionNameInfo = info;
		// yield return 0 waits a single frame per check. Once the state has left ShowRegionName,
		// the recursive call takes the display branch.
		while (regionName.GetCurrentAnimatorStateInfo (0).IsName ("ShowRegionName")) {
			yield return 0;
		}
		ShowRegionName (info);
	}

	public void ResetUI()
	{
        listBuff.Clear();
        listDeBuff.Clear();

		listBuffAdd.Clear();
        listBuffRemove.Clear();

		listDeBuffAdd.Clear();
        listDeBuffRemove.Clear();
    }

	/// <summary>
	/// LAVA, ICE, HEAT and AREA_POISON count as unlimited: they get no countdown text, a slider of
	/// 0, and are skipped by UpdateBuffDebuffTime. An add of the same type still waiting in the
	/// queue is replaced, so repeats within one frame do not queue twice. Example: a life of 10
	/// with 7.6 remaining gives a slider of 0.24 and text "8".
	/// </summary>
	private void AddBadStatus(PlayerStatus type, string icon, float timeLife, float timeRemain)
	{
		bool unlimited = type == PlayerStatus.LAVA || type == PlayerStatus.ICE || type == PlayerStatus.HEAT || type == PlayerStatus.AREA_POISON;

		for (int i = 0; i < listDeBuffAdd.Count; i++) {
			if (listDeBuffAdd[i].StatusType == type) {
				listDeBuffAdd.RemoveAt (i);
				break;
			}
		}

		var statusEffectModel = new StatusEffectModel ();
		statusEffectModel.StatusType = type;
		statusEffectModel.Icon = icon;
		statusEffectModel.TimeLife = timeLife;
		statusEffectModel.TimeRemain = timeRemain;
		statusEffectModel.ShowTime = unlimited ? string.Empty : Mathf.RoundToInt (timeRemain).ToString ();
		statusEffectModel.UnLimitBadStatus = unlimited;
		statusEffectModel.SliderValue = unlimited ? 0f : 1.0f - timeRemain / timeLife;

		listDeBuffAdd.Add (statusEffectModel);
	}

	/// <summary>
	/// Searches only entries already flushed into listDeBuff, so a status still waiting in
	/// listDeBuffAdd is not queued here. HandleDebuff then removes every displayed entry of that
	/// StatusType.
	/// </summary>
	private void RemoveBadStatus(PlayerStatus type)
	{
		for (int i = 0; i < listDeBuff.Count; i++) {
			if (listDeBuff[i].StatusType == type && !listDeBuff[i].Immune) {
				listDeBuffRemove.Add (listDeBuff[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Restores the full duration and empties the slider. Unlimited types keep blank text.
	/// </summary>
	private void ResetDurationBadStatus(PlayerStatus type)
	{
		bool unlimited = type == PlayerStatus.LAVA || type == PlayerStatus.ICE || type == PlayerStatus.HEAT || type == PlayerStatus.AREA_POISON;

		for (int i = 0; i < listDeBuff.Count; i++) {
			if (listDeBuff[i].StatusType == type && !listDeBuff[i].Immune) {
				listDeBuff[i].TimeRemain = listDeBuff[i].TimeLife;
				listDeBuff[i].SliderValue = 0;
				listDeBuff[i].ShowTime = unlimited ? string.Empty : Mathf.RoundToInt (listDeBuff[i].TimeRemain).ToString ();
				break;
			}
		}
	}

	/// <summary>
	/// Immune entries are shown in the buff list, marked Immune, with their TattooType left at its
	/// default.
	/// </summary>
	private void AddImmune(PlayerStatus type, string icon, float timeLife, float timeRemain)
	{
		var statusEffectModel = new StatusEffectModel ();
		statusEffectModel.StatusType = type;
		statusEffectModel.Icon = icon;
		statusEffectModel.TimeLife = timeLife;
		statusEffectModel.TimeRemain = timeRemain;
		statusEffectModel.ShowTime = Mathf.RoundToInt (timeRemain).ToString ();
		statusEffectModel.SliderValue = 1.0f - timeRemain / timeLife;
		statusEffectModel.Immune = true;

		listBuffAdd.Add (statusEffectModel);
	}

	private void RemoveImmune(PlayerStatus type)
	{
		for (int i = 0; i < listBuff.Count; i++) {
			if (listBuff[i].StatusType == type && listBuff[i].Immune == true) {
				listBuffRemove.Add (listBuff[i]);
				break;
			}
		}
	}

	private void ResetDurationImmune(PlayerStatus type)
	{
		bool unlimited = type == PlayerStatus.LAVA || type == PlayerStatus.ICE || type == PlayerStatus.HEAT || type == PlayerStatus.AREA_POISON;

		for (int i = 0; i < listBuff.Count; i++) {
			if (listBuff[i].StatusType == type && listBuff[i].Immune == true) {
				listBuff[i].TimeRemain = listBuff[i].TimeLife;
				listBuff[i].SliderValue = 0;
				listBuff[i].ShowTime = unlimited ? string.Empty : Mathf.RoundToInt (listBuff[i].TimeRemain).ToString ();
				break;
			}
		}
	}

	private void AddBuff(TattooType type, string icon, float timeLife, float timeRemain)
	{
		var statusEffectModel = new StatusEffectModel ();
		statusEffectModel.TattooType = type;
		statusEffectModel.Icon = icon;
		statusEffectModel.TimeLife = timeLife;
		statusEffectModel.TimeRemain = timeRemain;
		statusEffectModel.ShowTime = Mathf.RoundToInt (timeRemain).ToString ();
		statusEffectModel.SliderValue = 1.0f - timeRemain / timeLife;

		listBuffAdd.Add (statusEffectModel);

		// Width is 1 plus the buff percentage, so an HP item buff of 25 gives HPMaxWidth 1.25.
		STMaxWidth = 1 + GM.Player.GetItemBuff (TattooType.STAMINA)/100f;
		HPMaxWidth = 1 + GM.Player.GetItemBuff (TattooType.HP)/100f;
	}

	private void RemoveBuff(TattooType type)
	{
		// Widths are recomputed from the player's current buffs before the list entry is even
		// queued for removal.
		STMaxWidth = 1 + GM.Player.GetItemBuff (TattooType.STAMINA)/100f;
		HPMaxWidth = 1 + GM.Player.GetItemBuff (TattooType.HP)/100f;

		for (int i = 0; i < listBuff.Count; i++) {
			// Entries with TattooType.NONE are immune entries, so they are never matched by tattoo
			// here.
			if (listBuff[i].TattooType == type && listBuff[i].TattooType != TattooType.NONE) {
				listBuffRemove.Add (listBuff[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Matches on TattooType alone, and only the first match is reset.
	/// </summary>
	private void ResetDurationBuff(TattooType type)
	{
		for (int i = 0; i < listBuff.Count; i++) {
			if (listBuff[i].TattooType == type) {
				listBuff[i].TimeRemain = listBuff[i].TimeLife;
				listBuff[i].SliderValue = 0;
				listBuff[i].ShowTime = Mathf.RoundToInt (listBuff[i].TimeRemain).ToString ();
				break;
			}
		}
	}

	/// <summary>
	/// Called with the player's frame delta. It only counts down: no entry is removed here when its
	/// time runs out, so removal depends on the remove events. Example: a life of 10 with 5 left
	/// and a delta of 0.5 gives 4.5 remaining, a slider of 0.55, and text "4", since
	/// Mathf.RoundToInt rounds halves to even.
	/// </summary>
	private void UpdateBuffDebuffTime(float deltaTime)
	{
		foreach (StatusEffectModel model in listBuff) 
		{
			if (model.UnLimitBadStatus == false)
			{
				model.TimeRemain -= deltaTime;
				model.SliderValue = 1.0f - model.TimeRemain / model.TimeLife;
				model.ShowTime = Mathf.RoundToInt (model.TimeRemain).ToString ();
			}
		}

		foreach (StatusEffectModel model in listDeBuff) 
		{
			if (model.UnLimitBadStatus == false)
			{
				model.TimeRemain -= deltaTime;
				model.SliderValue = 1.0f - model.TimeRemain / model.TimeLife;
				model.ShowTime = Mathf.RoundToInt (model.TimeRemain).ToString ();
			}
		}
	}

    private void ShowWeaponLeftRight()
    {
        // Weapon ids are built by formatting the enum's integer value. An unowned weapon shows the
        // literal "null" icon and leaves its background id unchanged.
        var leftWeaponInfo = GM.Service<WeaponService>().GetUserWeapon(string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.LeftWeapon));
        var rightWeaponInfo = GM.Service<WeaponService>().GetUserWeapon(string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.RightWeapon));

        if (leftWeaponInfo != null)
        {
            var leftWeaponLevelInfo = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(leftWeaponInfo.Id, leftWeaponInfo.Level);
            WeaponLeftImg = leftWeaponLevelInfo.Icon;
            BGWeaponLeft = leftWeaponLevelInfo.WP_Id;
        }
        else
            WeaponLeftImg = "null";

        if (rightWeaponInfo != null)
        {
            var rightWeaponLevelInfo = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(rightWeaponInfo.Id, rightWeaponInfo.Level);
            WeaponRightImg = rightWeaponLevelInfo.Icon;
            BGWeaponRight = rightWeaponLevelInfo.WP_Id;
        }
        else
            WeaponRightImg = "null";
    }

	/// <summary>
	/// Removes every displayed entry whose StatusType matches any queued removal. The index is not
	/// advanced after a removal, so the element that shifts into place is still checked: [A, B, A]
	/// with A queued becomes [B]. Removals happen before adds, so a status removed and re-added in
	/// the same frame ends with only the new entry.
	/// </summary>
	private void HandleDebuff()
	{
		int i = 0;
		int check = 0;

		while (i < listDeBuff.Count) {
			check = 0;

			for (int j = 0; j < listDeBuffRemove.Count; j++) {
				if (listDeBuff[i].StatusType == listDeBuffRemove[j].StatusType) {
					listDeBuff.RemoveAt (i);
					check = 1;
					break;
				} 
			}

			if (check == 0) {
				i++;
			}
		}

		listDeBuffRemove.Clear ();

		for (int i2 = 0; i2 < listDeBuffAdd.Count; i2++) {
			listDeBuff.Add (listDeBuffAdd [i2]);
		}

		listDeBuffAdd.Clear ();
	}

	private void HandleBuff()
	{
		// Same flush as HandleDebuff, but matched on tattoo type or on immune status type.
		int i = 0;
		int check = 0;

		while (i < listBuff.Count) {
			check = 0;

			for (int j = 0; j < listBuffRemove.Count; j++) 
			{
				// && binds tighter than ||. An entry is removed if its tattoo type matches and is
				// not NONE, or if it is an immune entry whose StatusType matches.
				if (listBuff [i].TattooType == listBuffRemove [j].TattooType && listBuff [i].TattooType != TattooType.NONE ||
					(listBuff [i].StatusType == listBuffRemove [j].StatusType && listBuff [i].Immune == true))
				{
					listBuff.RemoveAt (i);
					check = 1;
					break;
				} 
			}

			if (check == 0) {
				i++;
			}
		}

		listBuffRemove.Clear ();

		for (int i2 = 0; i2 < listBuffAdd.Count; i2++) {
			listBuff.Add (listBuffAdd [i2]);
		}

		listBuffAdd.Clear ();
	}

	private void OnDestroy()
	{
	}

    #region Properties
    /// <summary>
    /// Every setter below raises OnPropertyChanged without comparing values, so assigning the same
    /// value still notifies the bound view.
    /// </summary>
    [UIManProperty]
    public float HitPoint
    {
        get
        {   
            return _hitPoint;
        }
        set
        {
            _hitPoint = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float Stamina
    {
        get
        {
            return _stamina;
        }
        set
        {
            _stamina = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Scale factor for the HP bar's width. It stays at 1 until a buff changes it.
    /// </summary>
    [UIManProperty]
    public float HPMaxWidth
    {
        get
        {
            return _hpMax;
        }
        set
        {
            _hpMax = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float STMaxWidth
    {
        get
        {
            return _stMax;
        }
        set
        {
            _stMax = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string HPInfo
    {
        get
        {
            return _hPInfo;
        }
        set
        {
            _hPInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string StaminaInfo
    {
        get
        {
            return _staminaInfo;
        }
        set
        {
            _staminaInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string LevelInfo
    {
        get
        {
            return _levelInfo;
        }
        set
        {
            _levelInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float EXP
    {
        get
        {
            return _eXP;
        }
        set
        {
            _eXP = value;
            OnPropertyChanged();
        }
    }

	[UIManProperty]
    public string ExpInfo
    {
        get
        {
            return _expInfo;
        }
        set
        {
            _expInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string CommandText
    {
        get
        {
            return _commandText;
        }
        set
        {
            _commandText = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot1
    {
        get
        {
            return _itemSlot1;
        }
        set
        {
            _itemSlot1 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot2
    {
        get
        {
            return _itemSlot2;
        }
        set
        {
            _itemSlot2 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot3
    {
        get
        {
            return _itemSlot3;
        }
        set
        {
            _itemSlot3 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot4
    {
        get
        {
            return _itemSlot4;
        }
        set
        {
            _itemSlot4 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot5
    {
        get
        {
            return _itemSlot5;
        }
        set
        {
            _itemSlot5 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemSlot6
    {
        get
        {
            return _itemSlot6;
        }
        set
        {
            _itemSlot6 = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Holds the literal "null" when the player does not own the weapon.
    /// </summary>
    [UIManProperty]
    public string WeaponLeftImg
    {
        get
        {
            return _weaponLeftImg;
        }
        set
        {
            _weaponLeftImg = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string WeaponRightImg
    {
        get
        {
            return _weaponRightImg;
        }
        set
        {
            _weaponRightImg = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string BGWeaponLeft
    {
        get
        {
            return _bgWeaponLeft;
        }
        set
        {
            _bgWeaponLeft = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string BGWeaponRight
    {
        get
        {
            return _bgWeaponRight;
        }
        set
        {
            _bgWeaponRight = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The three counts always describe the active pallet's buttons, and are empty when a slot has
    /// nothing.
    /// </summary>
    [UIManProperty]
    public string ItemNum1
    {
        get
        {
            return _itemNum1;
        }
        set
        {
            _itemNum1 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemNum2
    {
        get
        {
            return _itemNum2;
        }
        set
        {
            _itemNum2 = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ItemNum3
    {
        get
        {
            return _itemNum3;
        }
        set
        {
            _itemNum3 = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The English region text. ShowRegionName compares against it to skip re-queuing the name
    /// already on screen.
    /// </summary>
    [UIManProperty]
    public string RegionName
    {
        get
        {
            return _regionName;
        }
        set
        {
            _regionName = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public Color RegionNameColor
    {
        get
        {
            return _regionNameColor;
        }
        set
        {
            _regionNameColor = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool EnableLeftWeapon
    {
        get
        {
            return _enableLeftWeapon;
        }
        set
        {
            _enableLeftWeapon = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool EnableRightWeapon
    {
        get
        {
            return _enableRightWeapon;
        }
        set
        {
            _enableRightWeapon = value;
            OnPropertyChanged();
        }
    }

	[UIManProperty]
	public string JumpTargetRegion
	{
		get
		{
			return _jumpTargetRegion;
		}
		set
		{
			_jumpTargetRegion = value;
			OnPropertyChanged();
		}
	}

	[UIManProperty]
	public string RegionNameJAP
	{
		get
		{
			return _regionNameJAP;
		}
		set
		{
			_regionNameJAP = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Gray while the player is frozen, white otherwise, matching canUseItem.
	/// </summary>
	[UIManProperty]
	public Color ItemColor
	{
		get
		{
			return _itemColor;
		}
		set
		{
			_itemColor = value;
			OnPropertyChanged();
		}
	}
    #endregion
}
