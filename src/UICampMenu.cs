/*
 * Camp menu dialog that fills its data-bound properties on show: play time, both weapon slots,
 * attack and defense totals, equipped item icons and counts, and whether saving is allowed. It
 * also subscribes OnBack to the shared back event. OnClickWeapon enters a weapon-selection state
 * in which MoveForward and MoveBackward rotate the five-entry lstWeapon carousel, and Update
 * equips the centered unlocked weapon into the left or right hand on Attack1 or Attack2. SetWeapon
 * swaps hands when the chosen type already sits in the other hand, then refreshes max stats, equip
 * markers and displayed stats. stateCurrent, canChangeWeapon and weaponSelected are shared by the
 * input, carousel and equip paths, and OnBack resets all three. Most click handlers hide the menu,
 * open another dialog and unsubscribe OnBack so the closed menu no longer reacts to the back
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ObreBex;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class UICampMenu : UIManDialog
{
    /// <summary>
    /// Static flag cleared in OnHideComplete; being static, it is shared by every instance rather
    /// than held per dialog.
    /// </summary>
    public static bool IsShow = false;
    /// <summary>
    /// Menu button navigation; OnClickWeapon turns it off while the carousel owns input, and OnBack
    /// turns it back on.
    /// </summary>
    public FixedListInputController buttonControllers;
    /// <summary>
    /// Filled slot by slot in WeaponType declaration order, skipping None, so it needs at least as
    /// many entries as there are non-None WeaponType values.
    /// </summary>
    public List<UIWeaponDataModule> weaponsPossesion;

    /// <summary>
    /// Item panel groups are shown by alpha only; RefreshItemList sets them from itemPanel.
    /// </summary>
    public CanvasGroup cgItemPanel1;
    public CanvasGroup cgItemPanel2;
    /// <summary>
    /// Weapon data currently centered in the carousel, or null when that weapon is locked; Update
    /// equips nothing while this is null.
    /// </summary>
    private UIWeaponDataModel weaponSelected;
    /// <summary>
    /// 1 shows the amounts of equip slots 0-2 in ItemNum1-3, any other value shows slots 3-5
    /// instead.
    /// </summary>
    public int itemPanel = 1;
    public Text lb_EXP;
    public Text lb_HP;
    public Text lb_SP;
    public Animator rootAnim;
    public Animator anim;

    /// <summary>
    /// Five carousel entries whose list order is their on-screen order; index 2 is always the
    /// center, because the Move methods rotate the list itself.
    /// </summary>
    public List<WeaponHighlightControl> lstWeapon = new List<WeaponHighlightControl>();

    /// <summary>
    /// Duration in seconds of each carousel slide tween.
    /// </summary>
    public float timeChange = 0.5f;
    public float scaleHighlighted = 1.4f;


    #region UIMAN
    string _playTime = "00:00:00";
    [UIManProperty]
    public string PlayTime
    {
        get { return _playTime; }
        set { _playTime = value; OnPropertyChanged(); }
    }

    #region Weapon Var
    /// <summary>
    /// Background key both weapon slots get in OnShow before equipped weapons overwrite it.
    /// </summary>
    string bgWeaponDefault = "WEA_NULL";

    bool _enableSave = false;
    [UIManProperty]
    public bool EnableSave
    {
        get { return _enableSave; }
        set { _enableSave = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Icon keys start as the literal text "null", and OnShow resets them to it, so a slot with no
    /// owned weapon keeps that key.
    /// </summary>
    string _iconWeaponLeft = "null";
    [UIManProperty]
    public string IconWeaponLeft
    {
        get { return _iconWeaponLeft; }
        set { _iconWeaponLeft = value; OnPropertyChanged(); }
    }

    string _iconWeaponRight = "null";
    [UIManProperty]
    public string IconWeaponRight
    {
        get { return _iconWeaponRight; }
        set { _iconWeaponRight = value; OnPropertyChanged(); }
    }

    string _bgWeaponLeft = "null";
    [UIManProperty]
    public string BGWeaponLeft
    {
        get { return _bgWeaponLeft; }
        set { _bgWeaponLeft = value; OnPropertyChanged(); }
    }

    string _bgWeaponRight = "null";
    [UIManProperty]
    public string BGWeaponRight
    {
        get { return _bgWeaponRight; }
        set { _bgWeaponRight = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// True while the weapon-selection state is active; set in OnClickWeapon and cleared in OnBack.
    /// </summary>
    bool _weaponSelect = false;
    [UIManProperty]
    public bool WeaponSelect
    {
        get { return _weaponSelect; }
        set { _weaponSelect = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Total attack when swinging the left weapon, including tattoo and item buffs; see
    /// ShowStatInfo.
    /// </summary>
    int _atkLeft;
    [UIManProperty]
    public int AtkLeft
    {
        get { return _atkLeft; }
        set { _atkLeft = value; OnPropertyChanged(); }
    }

    int _atkRight;
    [UIManProperty]
    public int AtkRight
    {
        get { return _atkRight; }
        set { _atkRight = value; OnPropertyChanged(); }
    }

    int _def;
    [UIManProperty]
    public int DEF
    {
        get { return _def; }
        set { _def = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// The weapon's own level ATK only, left at 0 when the slot is empty or not owned.
    /// </summary>
    int _atkWPLeft;
    [UIManProperty]
    public int AtkWeaponLeft
    {
        get { return _atkWPLeft; }
        set { _atkWPLeft = value; OnPropertyChanged(); }
    }

    int _atkWPRight;
    [UIManProperty]
    public int AtkWeaponRight
    {
        get { return _atkWPRight; }
        set { _atkWPRight = value; OnPropertyChanged(); }
    }

    int _defWPLeft;
    [UIManProperty]
    public int DEFWeaponLeft
    {
        get { return _defWPLeft; }
        set { _defWPLeft = value; OnPropertyChanged(); }
    }

    int _defWPRight;
    [UIManProperty]
    public int DEFWeaponRight
    {
        get { return _defWPRight; }
        set { _defWPRight = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// True when the left hand has no owned weapon; SetWeapon moves this flag to the other hand
    /// when it swaps weapons.
    /// </summary>
    bool _weaponLeftNull;
    [UIManProperty]
    public bool WeaponLeftNull
    {
        get { return _weaponLeftNull; }
        set { _weaponLeftNull = value; OnPropertyChanged(); }
    }

    bool _weaponRightNull;
    [UIManProperty]
    public bool WeaponRightNull
    {
        get { return _weaponRightNull; }
        set { _weaponRightNull = value; OnPropertyChanged(); }
    }
    #endregion

    #region Item Var
    /// <summary>
    /// ItemSlot1 to ItemSlot6 hold the icons of equip slots 0 to 5, or empty text when nothing is
    /// equipped there.
    /// </summary>
    string _itemSlot1 = string.Empty;
    [UIManProperty]
    public string ItemSlot1
    {
        get { return _itemSlot1; }
        set { _itemSlot1 = value; OnPropertyChanged(); }
    }

    string _itemSlot2 = string.Empty;
    [UIManProperty]
    public string ItemSlot2
    {
        get { return _itemSlot2; }
        set { _itemSlot2 = value; OnPropertyChanged(); }
    }

    string _itemSlot3 = string.Empty;
    [UIManProperty]
    public string ItemSlot3
    {
        get { return _itemSlot3; }
        set { _itemSlot3 = value; OnPropertyChanged(); }
    }

    string _itemSlot4 = string.Empty;
    [UIManProperty]
    public string ItemSlot4
    {
        get { return _itemSlot4; }
        set { _itemSlot4 = value; OnPropertyChanged(); }
    }

    string _itemSlot5 = string.Empty;
    [UIManProperty]
    public string ItemSlot5
    {
        get { return _itemSlot5; }
        set { _itemSlot5 = value; OnPropertyChanged(); }
    }

    string _itemSlot6 = string.Empty;
    [UIManProperty]
    public string ItemSlot6
    {
        get { return _itemSlot6; }
        set { _itemSlot6 = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Amounts for the three visible slots of the current panel; RefreshItemList overwrites them
    /// with "0" before filling.
    /// </summary>
    string _itemNum1 = "null";
    [UIManProperty]
    public string ItemNum1
    {
        get { return _itemNum1; }
        set { _itemNum1 = value; OnPropertyChanged(); }
    }

    string _itemNum2 = "null";
    [UIManProperty]
    public string ItemNum2
    {
        get { return _itemNum2; }
        set { _itemNum2 = value; OnPropertyChanged(); }
    }

    string _itemNum3 = "null";
    [UIManProperty]
    public string ItemNum3
    {
        get { return _itemNum3; }
        set { _itemNum3 = value; OnPropertyChanged(); }
    }
    #endregion
    #endregion

    #region Change Weapon 
    /// <summary>
    /// NONE while browsing the menu, SETWEAPON while choosing a weapon; Update and both Move
    /// methods act only in SETWEAPON.
    /// </summary>
    private CampTopState stateCurrent;
    /// <summary>
    /// Horizontal gap between neighbouring carousel entries; the slide targets are built as
    /// multiples of it.
    /// </summary>
    private float spaceWeapon;
    /// <summary>
    /// Blocks a new carousel rotation until a slide tween finishes, so rapid input cannot start
    /// overlapping moves.
    /// </summary>
    private bool canChangeWeapon = false;
    #endregion
    /// <summary>
    /// The order matters: the gap is measured before any rotation, carousel data is built before
    /// equip markers, and icons are reset before ShowWeaponLeftRight so unowned hands keep the
    /// defaults.
    /// </summary>
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        stateCurrent = CampTopState.NONE;

        //UI Handling 
        GM.UI.OnBack += OnBack;
        // Measured from the first two entries, so lstWeapon needs at least two items; for example,
        // x of -200 and -100 gives 100.
        spaceWeapon = Mathf.Abs(lstWeapon[0].MyRectTran.anchoredPosition.x - lstWeapon[1].MyRectTran.anchoredPosition.x);
        ShowWeaponsPossesion();

        BGWeaponLeft = bgWeaponDefault;
        BGWeaponRight = bgWeaponDefault;

        IconWeaponLeft = "null";
        IconWeaponRight = "null";
        ShowWeaponLeftRight();
        ShowStatInfo();
        RefreshItemList();
        UpdateStatInfo();
        // Saving is allowed only when no scene enemy reports combat and no fight event is running.
        EnableSave = !IsInCombat() && !GM.GameEvent.Fighting;

        GM.UI.Camp.ShowStats = true;
        GM.UI.Camp.ShowTattoo = true;

        PlayTime = GM.Service<UserInfoService>().GetFormatedPlayHours();
        UIMan.Instance.GetHandler<UICamp>().SetDefaultFooterCamp();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        IsShow = false;
    }

    /// <summary>
    /// AllowBack is false only while the weapon-selection state is active, because OnClickWeapon
    /// clears it; the first branch exits that state without leaving the menu.
    /// </summary>
    void OnBack()
    {
        // handle two cases when player press B button.
        // first case is when player select to change the weapon. Then allow player out the sate.
        // second case player come back, when player press B on the non-equip weapon state.
        if (!GM.UI.AllowBack)
        {
            GM.UI.AllowBack = true;

            buttonControllers.CanControl = true;
            weaponSelected = null;
            stateCurrent = CampTopState.NONE;
            canChangeWeapon = false;
            lstWeapon[2].HideObject(false);
            WeaponSelect = false;
            GM.UI.Camp.SetDefaultFooterCamp();
            anim.SetBool("Focus", false);
            GM.Sound.PlayEffect(SoundType.SFX_CANCEL);
        }
        else
        {
            GM.Sound.PlayEffect(SoundType.SFX_CAMP_CLOSE);
            // Unsubscribing here keeps a later back press from reaching this closed menu again.
            GM.UI.OnBack -= OnBack;
        }
    }

    /// <summary>
    /// Input is polled each frame; if both attack buttons are pressed in the same frame, the left
    /// hand wins because it is checked first.
    /// </summary>
    private void Update()
    {
        if (stateCurrent == CampTopState.SETWEAPON && weaponSelected != null)
        {
            if(GM.Controller.PlayerActions.Attack1.WasPressed)
            {
                SetWeapon(true);
            }          
            else if (GM.Controller.PlayerActions.Attack2.WasPressed)
            {
                SetWeapon(false);
            }
        }
    }

    /// <summary>
    /// If the chosen type is already in the other hand, the two hands trade places first. For
    /// example, with left A and right B, choosing B for the left moves A with its icon and
    /// background to the right, then puts B on the left. SetMaxStats runs before ShowStatInfo,
    /// which reads the player model's Atk and Def.
    /// </summary>
    private void SetWeapon(bool setWeaponLeft)
    {
        if(setWeaponLeft)
        {
            // The hand stores the weapon's type, not its id, so the master record is looked up to
            // turn the selected id into a WeaponType.
            var weaponType = GM.Service<WeaponService>().GetMasterWeapon(weaponSelected.Id).WeaponType;
            if (weaponType == GM.Player.RightWeapon)
            {
                GM.Player.RightWeapon = GM.Player.LeftWeapon;
                IconWeaponRight = IconWeaponLeft;
                BGWeaponRight = BGWeaponLeft;

                // Handle case the left weapon null that moved to the right.
                if(WeaponLeftNull)
                {
                    WeaponLeftNull = false;
                    WeaponRightNull = true;
                }
            }
            GM.Player.LeftWeapon = weaponType;
            IconWeaponLeft = weaponSelected.Icon;
            BGWeaponLeft = weaponSelected.Id;
            WeaponLeftNull = false;
        }
        else
        {
            var weaponType = GM.Service<WeaponService>().GetMasterWeapon(weaponSelected.Id).WeaponType;
            if (weaponType == GM.Player.LeftWeapon)
            {
                GM.Player.LeftWeapon = GM.Player.RightWeapon;
                IconWeaponLeft = IconWeaponRight;
                BGWeaponLeft = BGWeaponRight;

                // Handle case the right weapon null that moved to the left.
                if (WeaponRightNull)
                {
                    WeaponLeftNull = true;
                    WeaponRightNull = false;
                }
            }
            GM.Player.RightWeapon = weaponType;
            IconWeaponRight = weaponSelected.Icon;
            BGWeaponRight = weaponSelected.Id;
            WeaponRightNull = false;
        }
        Logger.Log("sound equip wp");
        GM.Sound.PlayEffect(SoundType.SFX_WPEQUIPT);

        GM.Player.SetMaxStats();
        UpdateAllEquipStatus();
        ShowStatInfo();

        GM.UI.Camp.ShowInfoUser();
    }

    /// <summary>
    /// Attack is base Atk raised by the ATK tattoo percent, then each hand adds its weapon's level
    /// ATK plus a weapon-specific tattoo percent of the unboosted base Atk, then the item ATK
    /// percent scales the total. For example, base 100 with a 10% tattoo gives 110; a right weapon
    /// with ATK 30 and a 5% weapon tattoo gives 110+30+5=145; a 20% item buff gives
    /// (int)(145*1.2)=174.
    /// </summary>
    private void ShowStatInfo()
    {
        AtkWeaponLeft = 0;
        AtkWeaponRight = 0;
        DEFWeaponLeft = 0;
        DEFWeaponRight = 0;

        // Player.
        var player = GM.Player.PlayerView.Model;
        var atk = (int)player.Atk;
        atk = (int)(atk * 1.0F * (1.0F + GM.Player.GetTattooBuff(TattooType.ATK) * 1.0F / 100));
        AtkLeft = atk;
        AtkRight = atk;

        // Defence gets only percentage bonuses; a weapon's own DEF is shown in DEFWeaponLeft or
        // DEFWeaponRight but is not added to DEF.
        DEF = (int)player.Def;
        DEF = (int)(DEF * 1.0F * (1.0F + GM.Player.GetTattooBuff(TattooType.DEF) * 1.0F / 100));

        if (GM.Player.RightWeapon != WeaponType.None)
        {
            var wpIDRight = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.RightWeapon);
            var wpRight = GM.Service<WeaponService>().GetUserWeapon(wpIDRight);
            if (wpRight != null)
            {
                int levelIndex = wpRight.Level;
                var masterWPLevelRight = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(wpIDRight, levelIndex);

                AtkWeaponRight = masterWPLevelRight.ATK;
                DEFWeaponRight = masterWPLevelRight.DEF;

                // The weapon-specific tattoo key is the type name in upper case plus "_ATK";
                // Enum.Parse throws if TattooType has no such member.
                var enumTattoo = (TattooType)Enum.Parse(typeof(TattooType), GM.Player.RightWeapon.ToString().ToUpper() + "_ATK");
                AtkRight += masterWPLevelRight.ATK + (int)(player.Atk * 1.0F * (GM.Player.GetTattooBuff(enumTattoo) * 1.0F / 100));

                var enumTattoo2 = (TattooType)Enum.Parse(typeof(TattooType), GM.Player.RightWeapon.ToString().ToUpper() + "_DEF");
                // Both hands add their DEF tattoo bonus to the same DEF, each bonus taken from the
                // unboosted base Def.
                DEF += (int)(player.Def * 1.0F  * (GM.Player.GetTattooBuff(enumTattoo2) * 1.0F / 100));
            }
        }


        if (GM.Player.LeftWeapon != WeaponType.None)
        {

            var wpIDLeft = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.LeftWeapon);
            var wpLeft = GM.Service<WeaponService>().GetUserWeapon(wpIDLeft);
            if (wpLeft != null)
            {
                int levelIndex = wpLeft.Level;
                var masterWPLevelLeft = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(wpIDLeft, levelIndex);

                AtkWeaponLeft = masterWPLevelLeft.ATK;
                DEFWeaponLeft = masterWPLevelLeft.DEF;

                var enumTattoo = (TattooType)Enum.Parse(typeof(TattooType), GM.Player.LeftWeapon.ToString().ToUpper() + "_ATK");
                AtkLeft += masterWPLevelLeft.ATK + (int)(player.Atk * 1.0F * (GM.Player.GetTattooBuff(enumTattoo) * 1.0F / 100));

                var enumTattoo2 = (TattooType)Enum.Parse(typeof(TattooType), GM.Player.LeftWeapon.ToString().ToUpper() + "_DEF");
                DEF += (int)(player.Def * 1.0F * (GM.Player.GetTattooBuff(enumTattoo2) * 1.0F / 100));
            }
        }

        // Item
        AtkLeft = (int)(AtkLeft * 1.0F * (1.0F + GM.Player.GetItemBuff(TattooType.ATK) * 1.0F / 100));
        AtkRight = (int)(AtkRight * 1.0F * (1.0F + GM.Player.GetItemBuff(TattooType.ATK) * 1.0F / 100));
        DEF = (int)(DEF * 1.0F * (1.0F + GM.Player.GetItemBuff(TattooType.DEF) * 1.0F / 100));
    }

    /// <summary>
    /// Every slot is cleared first, so slots past the last weapon type stay blank. Owned weapons
    /// get their id, current level art and UnLocked; unowned ones show level-1 art in black and get
    /// no id or UnLocked. Each enum value is matched against the whole owned list, and the first
    /// matching entry is used.
    /// </summary>
    private void ShowWeaponsPossesion()
    {
        foreach (var eq in weaponsPossesion)
        {
            eq.DataInstance = new UIWeaponDataModel
            {
                Id = string.Empty,
                Icon = string.Empty,
                Name = string.Empty,
                LevelIcon = string.Empty,
                NumMat = string.Empty,
            };
        }

        var ownedWeaponLst = GM.Service<WeaponService>().GetAllUserWeapon();
        int index = 0;

        foreach (WeaponType wpType in Enum.GetValues(typeof(WeaponType)))
        {
            if (wpType != WeaponType.None)
            {
                var id = string.Format(GlobalDefine.WEAPON_ID, (int)wpType);
                bool userWP = false;
                foreach (var ownedWP in ownedWeaponLst)
                {
                    if (ownedWP.Id.Equals(id))
                    {
                        int levelIndex = ownedWP.Level;
                        var masterWPLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(ownedWP.Id, levelIndex);

                        var weaponModel = new UIWeaponDataModel
                        {
                            Id = ownedWP.Id,
                            Icon = masterWPLevel.Icon,
                            UnLocked = true,
                            LevelIcon = masterWPLevel.WP_Id,
                        };
                        weaponsPossesion[index].DataInstance = weaponModel;
                        index++;
                        userWP = true;
                        break;
                    }
                }

                if (userWP == false)
                {
                    // An unowned weapon has no level of its own, so its preview uses level 1.
                    int levelIndex = 1;
                    var masterWPLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(id, levelIndex);

                    var weaponModel = new UIWeaponDataModel
                    {
                        Icon = masterWPLevel.Icon,
                        LevelIcon = masterWPLevel.WP_Id,
                        ColorWeapon = Color.black,
                    };
                    weaponsPossesion[index].DataInstance = weaponModel;
                    index++;
                }

            }
        }

        // Equip markers depend on the data just assigned, so they are refreshed last.
        UpdateAllEquipStatus();
    }

    /// <summary>
    /// Hand types are turned into ids with GlobalDefine.WEAPON_ID; a type the user does not own,
    /// including None, only sets the null flag and leaves the icon and background values as they
    /// were.
    /// </summary>
    private void ShowWeaponLeftRight()
    {
        var leftWPID = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.LeftWeapon);
        var rightWPID = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.RightWeapon);


        var leftWP = GM.Service<WeaponService>().GetUserWeapon(leftWPID);
        var rightWP = GM.Service<WeaponService>().GetUserWeapon(rightWPID);

        if (leftWP != null)
        {
            var wpLevelData = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(leftWP.Id, leftWP.Level);

            IconWeaponLeft = wpLevelData.Icon;
            BGWeaponLeft = wpLevelData.WP_Id;
            
        }
        else
        {
            WeaponLeftNull = true;
        }

        if (rightWP != null)
        {
            var wpLevelData = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(rightWP.Id, rightWP.Level);

            IconWeaponRight = wpLevelData.Icon;
            BGWeaponRight = wpLevelData.WP_Id;
        }
        else
        {
            WeaponRightNull = true;
        }
    }

    /// <summary>
    /// The equip marker is shown only on the center entry (index 2), and only when that weapon is
    /// unlocked and its id equals the user's main or sub weapon id.
    /// </summary>
    private void UpdateAllEquipStatus()
    {
        // Update Equip Status
        var userInfo = GM.Service<UserInfoService>().GetUserInfo();
        for (int i = 0; i < lstWeapon.Count; i++)
        {
            // i == 2 (equip only working in the highlight weapon(center).
            lstWeapon[i].UpdateEquipStatus(lstWeapon[i].Data.DataInstance.UnLocked 
                && (lstWeapon[i].Data.DataInstance.Id == userInfo.MainWeaponId || lstWeapon[i].Data.DataInstance.Id == userInfo.SubWeaponId)
                && i == 2);
        }
    }

    private void OnChangeComplete()
    {
        canChangeWeapon = true;
    }

    #region Weapon Button Click Handle
    /// <summary>
    /// Rotates one step: the first entry moves to the end and the others shift down. Entry i slides
    /// to x = (i - 2) * spaceWeapon, so with a gap of 100 the targets are -200, -100, 0, 100 and
    /// 200. The wrapped entry at index 4 is placed instantly instead of sliding across the whole
    /// row.
    /// </summary>
    public void MoveForward()
    {
        if (!canChangeWeapon || stateCurrent != CampTopState.SETWEAPON) return;

        canChangeWeapon = false;
        var temp = lstWeapon[0]; 

        lstWeapon[0] = lstWeapon[1];
        lstWeapon[1] = lstWeapon[2];
        lstWeapon[2] = lstWeapon[3];
        lstWeapon[3] = lstWeapon[4];
        lstWeapon[4] = temp;

        var userInfo = GM.Service<UserInfoService>().GetUserInfo();
        for (int i = 0; i < lstWeapon.Count; i++)
        {
            if (i < lstWeapon.Count - 1)
            {
                Vector3 dest =  new Vector3(i * spaceWeapon - 2 * spaceWeapon, 0F, 0F);
                // The four tweens share one duration, so the first to finish reopens rotation.
                LeanTween.move(lstWeapon[i].MyRectTran, dest, timeChange).setOnComplete(() =>
                {
                    canChangeWeapon = true;
                });
            }
            else
            {
                lstWeapon[i].MyRectTran.anchoredPosition = new Vector2(i * spaceWeapon - 2 * spaceWeapon, 0F);
            }

            if (i == 2)
            {
                lstWeapon[i].HighlightObject(scaleHighlighted);
                // A locked center leaves weaponSelected null, so the attack buttons equip nothing
                // until an unlocked weapon is centered.
                weaponSelected = lstWeapon[i].Data.DataInstance.UnLocked ? lstWeapon[i].Data.DataInstance : null;
            }
            else
            {
                // Every entry except the center gets HideObject(true) after each move.
                lstWeapon[i].HideObject(true);
            }
        }
        GM.Sound.PlayEffect(SoundType.SFX_WPCURSOR);

        UpdateAllEquipStatus();
    }

    /// <summary>
    /// Mirror of MoveForward: the last entry wraps to index 0 and is placed instantly at -2 *
    /// spaceWeapon, while the other entries slide.
    /// </summary>
    public void MoveBackward()
    {
        if (!canChangeWeapon || stateCurrent != CampTopState.SETWEAPON) return;
        canChangeWeapon = false;
        var temp = lstWeapon[4];

        lstWeapon[4] = lstWeapon[3];
        lstWeapon[3] = lstWeapon[2];
        lstWeapon[2] = lstWeapon[1];
        lstWeapon[1] = lstWeapon[0];
        lstWeapon[0] = temp;

        var userInfo = GM.Service<UserInfoService>().GetUserInfo();
        for (int i = 0; i < lstWeapon.Count; i++)
        {
            if (i > 0)
            {
                Vector3 dest = new Vector3(i * spaceWeapon - 2 * spaceWeapon, 0F, 0F);
                LeanTween.move(lstWeapon[i].MyRectTran, dest, timeChange).setOnComplete(() =>
                {
                    canChangeWeapon = true;
                });
            }
            else
            {
                lstWeapon[i].MyRectTran.anchoredPosition = new Vector2(i * spaceWeapon - 2 * spaceWeapon, 0F);
            }

            if (i == 2)
            {
                lstWeapon[i].HighlightObject(scaleHighlighted);
                weaponSelected = lstWeapon[i].Data.DataInstance.UnLocked ? lstWeapon[i].Data.DataInstance : null;
            }
            else
            {
                lstWeapon[i].HideObject(true);
            }
        }
        GM.Sound.PlayEffect(SoundType.SFX_WPCURSOR);
        UpdateAllEquipStatus();
    }
    #endregion

    /// <summary>
    /// Experience is shown relative to the current level. The threshold of the level from GetLevel
    /// is subtracted from both the user's Exp and the next level's threshold. For example,
    /// thresholds of 300 and 500 with Exp 350 show "50/200".
    /// </summary>
    public void UpdateStatInfo()
    {
        var info = GM.Service<UserInfoService>().GetUserInfo();
        var playerView = GM.Player.PlayerView.Model;
        int currentLevel = GM.Service<UserInfoService>().GetLevel(info.Level).Level + 1;
        int nextExp = GM.Service<UserInfoService>().GetTotalLevelExp(currentLevel);
        int currentExp = GM.Service<UserInfoService>().GetTotalLevelExp(currentLevel - 1);
        lb_EXP.text = "EXPERIENCE: " + (info.Exp - currentExp) + "/" + (nextExp - currentExp);
        lb_HP.text = "HEALTH POINT: " + playerView.Hp + "/" + playerView.HpMax;
        lb_SP.text = "STAMINA: " + (int)playerView.Stamina + "/" + (int)playerView.StaminaMax;
    }

    /// <summary>
    /// Scans the EnemyView objects returned by FindObjectsOfType, checking each one's InCombat
    /// value, and stops at the first enemy that reports combat.
    /// </summary>
    bool IsInCombat()
    {
        EnemyView[] enemies = FindObjectsOfType<EnemyView>();
        foreach (EnemyView item in enemies)
        {
            if (item != null)
            {
                if (item.InCombat != null)
                {
                    if (item.InCombat.Value == true)
                    {
                        Logger.Log("DEV_LOG_COMBAT_SAVE: Camp Menu : " + item.name);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// All slots are blanked and counts set to "0" first, so unequipped slots stay empty. An item
    /// listed in several equip slots fills each of them. When two items claim the same slot, the
    /// later one in the owned list wins. Items without a master record are skipped.
    /// </summary>
    void RefreshItemList()
    {
        ItemSlot1 = string.Empty;
        ItemSlot2 = string.Empty;
        ItemSlot3 = string.Empty;
        ItemSlot4 = string.Empty;
        ItemSlot5 = string.Empty;
        ItemSlot6 = string.Empty;

        ItemNum1 = "0";
        ItemNum2 = "0";
        ItemNum3 = "0";

        if (itemPanel == 1)
        {
            cgItemPanel1.alpha = 1;
            cgItemPanel2.alpha = 0;
        }
        else
        {
            cgItemPanel1.alpha = 0;
            cgItemPanel2.alpha = 1;
        }

        var ownedItemLst = GM.Service<ItemService>().GetAllUserItem();

        foreach (var ownedItem in ownedItemLst)
        {
            var info = GM.Service<ItemService>().GetMasterItem(ownedItem.Id);
            if (info != null)
            {
                var itemModel = new ItemDataModel
                {
                    Id = ownedItem.Id,
                    Icon = info.Icon,
                    Name = info.Name,
                    Amount = ownedItem.Amount,
                    Description = info.Description,
                    Slot = ownedItem.EquipSlot,
                    Equipt = ownedItem.EquipSlot.Count > 0
                };

                if (itemModel.Equipt == true)
                {
                    foreach (var slot in ownedItem.EquipSlot)
                    {
                        switch (slot)
                        {
                            case 0:
                                ItemSlot1 = itemModel.Icon;
                                // Each amount goes to ItemNum1 to ItemNum3 only when that slot's
                                // panel is the visible one.
                                if (itemPanel == 1) ItemNum1 = itemModel.Amount.ToString();
                                break;
                            case 1:
                                ItemSlot2 = itemModel.Icon;
                                if (itemPanel == 1) ItemNum2 = itemModel.Amount.ToString();
                                break;
                            case 2:
                                ItemSlot3 = itemModel.Icon;
                                if (itemPanel == 1) ItemNum3 = itemModel.Amount.ToString();
                                break;
                            case 3:
                                ItemSlot4 = itemModel.Icon;
                                if (itemPanel == 2) ItemNum1 = itemModel.Amount.ToString();
                                break;
                            case 4:
                                ItemSlot5 = itemModel.Icon;
                                if (itemPanel == 2) ItemNum2 = itemModel.Amount.ToString();
                                break;
                            case 5:
                                ItemSlot6 = itemModel.Icon;
                                if (itemPanel == 2) ItemNum3 = itemModel.Amount.ToString();
                                break;
                        }
                    }
                }
            }
        }
    }

    public void OnWeaponSelect(UIWeaponDataModel wp)
    {
        weaponSelected = wp;
    }

    #region Public Methods & textEvent (OnClick)
    public void OnClickItem()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();

        UIMan.Instance.ShowDialog<UIInventory>();

        GM.UI.OnBack -= OnBack;
    }

    private  enum CampTopState
    {
        NONE,
        SETWEAPON,
    }
    /// <summary>
    /// Ignored while the dialog is busy. Clearing AllowBack routes the next back press to OnBack's
    /// exit-selection branch. The center weapon becomes the selection only if it is unlocked.
    /// </summary>
    public void OnClickWeapon()
    {
        if (State == UIState.BUSY) return;

        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        buttonControllers.CanControl = false;
        GM.UI.AllowBack = false;
        stateCurrent = CampTopState.SETWEAPON;
        canChangeWeapon = true;

        anim.SetBool("Focus", true);
        if (lstWeapon[2].Data.DataInstance.UnLocked) weaponSelected = lstWeapon[2].Data.DataInstance;

        var info = GM.Service<UserInfoService>().GetUserInfo();
        lstWeapon[2].HighlightObject(scaleHighlighted);
     

        WeaponSelect = true;
        GM.UI.Camp.footer.HideAllFooter();
        GM.UI.Camp.ShowFooterButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_SELECTWEAPON);
        GM.UI.Camp.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
    }

    public void OnClickSetting()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        UIMan.Instance.ShowDialog<UISystemSetting>();
        GM.UI.OnBack -= OnBack;
    }

    public void OnClickGem()
    {
        HideMe();
        UIMan.Instance.ShowDialog<UIGemList>();
        GM.UI.OnBack -= OnBack;
    }

    public void OnClickWorldMap()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        // Deselect runs after HideMe and before the world map opens; OnClickHistory deselects
        // after opening its dialog.
        buttonControllers.Deselect(false);
        UIMan.Instance.ShowDialog<UIWorldMap>(false);

        GM.UI.OnBack -= OnBack;
    }

    public void OnClickHistory()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        UIMan.Instance.ShowDialog<UIHistory>();
        buttonControllers.Deselect(false);

        GM.UI.OnBack -= OnBack;
    }

    public void OnClickTattoo()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        UIMan.Instance.ShowDialog<UITattooCamp>();
        GM.UI.OnBack -= OnBack;
    }

    public void OnClickSave()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        GM.UI.OnBack -= OnBack;
        HideMe();
        UIMan.Instance.ShowDialog<UISaveGame>(true,true);

    }

    public void OnClickStorage()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        UIMan.Instance.ShowDialog<UIStorage>();
        GM.UI.OnBack -= OnBack;
    }

    public void ReSelect()
    {
        buttonControllers.Select();
    }

    /// <summary>
    /// OnBack is unsubscribed while the popup is open. Choosing no restores menu selection and
    /// subscribes OnBack again, while choosing yes starts the quit coroutine.
    /// </summary>
    public void OnClickQuit()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        buttonControllers.Deselect(false);
        GM.UI.OnBack -= OnBack;

        var title = string.Empty;
        var question = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_QUITGAME);
        var yes = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_YES);
        var no = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_NO);

        UIMan.Instance.ShowPopup(title, question, yes, no,
                (param) =>
                {
                    StartCoroutine(HandleQuit());
                },
                (param) =>
                {
                    buttonControllers.Select();
                    GM.UI.OnBack += OnBack;

                });
    }

    /// <summary>
    /// WaitForSecondsRealtime waits in unscaled time, so the 0.3 s delay still passes when
    /// Time.timeScale is 0. Player status and the screen queue are cleared before the "Start" scene
    /// loads.
    /// </summary>
    IEnumerator HandleQuit()
    {

        yield return new WaitForSecondsRealtime(0.3F);
        HideMe();
        GM.Player.RemoveAllStatus();
        UIMan.Instance.ClearScreenQueue();
        SceneManager.LoadScene("Start");
    }

   
    #endregion
}
