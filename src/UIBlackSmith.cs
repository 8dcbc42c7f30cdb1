/*
 * Runs the weapon upgrade dialog. It lists every master weapon with the player's progress, shows
 * the selected weapon's current and next-level stats and the materials the next level needs, and
 * performs an upgrade after a yes/no popup. Init rebuilds the weapons list from WeaponService, and
 * OnWeaponSelect fills the bound properties and material slots for one entry. HandeEvolution,
 * OnYes and EvoEffect then carry out an upgrade and call Init again. The shared UIShop handler
 * supplies the background, title, footer and the gold balance that is both checked and spent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ObreBex;
using ObreBex.MVVM;

public class UIBlackSmith : UIManDialog {

    /// <summary>
    /// Slots for required materials, filled in the order of the next level's RequireId list by
    /// OnWeaponSelect.
    /// </summary>
    public List<MaterialItemModule> materials;
    /// <summary>
    /// Upgrade animation panel; while it is active, HandeEvolution ignores new requests.
    /// </summary>
    public GameObject boxEvo;

    public ListInputController listWeaponCtr;

    /// <summary>
    /// Rows shown by listWeaponCtr; Init clears and refills the list.
    /// </summary>
    public ObservableList<UIWeaponDataModel> weapons = new ObservableList<UIWeaponDataModel>();

    /// <summary>
    /// Both references are fetched when the dialog object is constructed, not when it is shown.
    /// </summary>
    WeaponService weaponService = GM.Service<WeaponService>();
    UIShop uiShop = ObreBex.UIMan.Instance.GetHandler<UIShop>();

    int _aTK_CURRENT;
    int _dEF_CURRENT;
    int _aTK_AFTER;
    int _dEF_AFTER;
    string _iconWPCurrent = "null";
    string _iconWPAfter = "null";
    string _bgWeapon = "null";

    /// <summary>
    /// IsMaxLevel and CanUpgrade are set anew on each OnWeaponSelect.
    /// </summary>
    bool _isMaxLevel;
    bool _canUpgrade;

    Color _colorWeaponUpgrade = Color.white;
    Color _colorWeaponCurrent = Color.white;
    int _goldRequire;


    string _iconWPEvo = "null";
    string _bgWeaponEvo = "null";

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Subscribed on each show and removed by OnBack or HandeEvolution, so it runs once per
        // back press.
        GM.UI.OnBack += OnBack;
        Init();
        // With no weapons, no entry is selected and the detail properties keep their earlier
        // values.
        if (weapons.Count > 0)
        {
            OnWeaponSelect(weapons[0]);
        }

        // The shared shop frame is set up after the list, so the first weapon's details are
        // already in place when the background appears.
        uiShop.IsShowBackground = true;
        uiShop.IsShowGold = true;
        uiShop.SetTitle("BLACKSMITH");

        ShowFooter();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();

    }

    public override void OnHide()
    {
        base.OnHide();
    }
    /// <summary>
    /// Once the dialog is fully hidden, control returns to the shop's main menu.
    /// </summary>
    public override void OnHideComplete()
    {
        base.OnHideComplete();
        uiShop.BackMainMenu();
    }

    /// <summary>
    /// Labels the footer: CIRCLE enhances, XXX goes back and the up/down arrows select.
    /// </summary>
    private void ShowFooter()
    {
        uiShop.footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_ENHANCE);
        uiShop.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        uiShop.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
    }

    /// <summary>
    /// Hides the dialog and removes itself from GM.UI.OnBack, undoing the subscription made in
    /// OnShow.
    /// </summary>
    void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    /// <summary>
    /// Builds one row per master weapon, in master order, covering three cases: owned below level
    /// 4, owned at level 4 or more, and not owned. Owned rows take name, icon and stats from the
    /// current level's master record. Ends with listWeaponCtr.Refresh(false) so the list redraws
    /// from the new rows.
    /// </summary>
    void Init()
    {
        weapons.Clear();
        List<MasterWeapon> allWeapons = weaponService.GetAllWeapon();


        for (int i = 0; i < allWeapons.Count; i++)
        {
            MasterWeapon master = allWeapons[i];
            UserWeapon user = weaponService.GetUserWeapon(allWeapons[i].Id);
            if (user != null)
            {

                MasterWeaponLevel masterLevel = weaponService.GetWeaponLevelByWeaponID(user.Id, user.Level);
                // Below level 4 there is a next level, and EXPCurrent and EXPSlider are capped at
                // its requirement. Example: EXP 150 against a requirement of 120 gives EXPCurrent
                // 120 and slider 1.0, while EXPInfo shows 150/120 from the uncapped value. Star1
                // to Star3 light for levels 1, 2 and 3 and up; Star4 is not set in this case.
                if (user.Level < 4)
                {
                    MasterWeaponLevel masterLevelNext = weaponService.GetWeaponLevelByWeaponID(user.Id, user.Level + 1);
                    weapons.Add(new UIWeaponDataModel()
                    {
                        Id = master.Id,
                        Name = GM.Service<MessageService>().GetCommonMessageValueById(masterLevel.Name),
                        Icon = masterLevel.Icon,
                        EXPCurrent = user.EXP_Current > masterLevelNext.EXP_Require ? masterLevelNext.EXP_Require : user.EXP_Current,
                        EXPRequire = masterLevelNext.EXP_Require,
                        ATK = masterLevel.ATK,
                        DEF = masterLevel.DEF,
                        Level = user.Level,
                        CanEvo = CanEvo(master.Id, user.Level, user.EXP_Current >= masterLevelNext.EXP_Require),
                        EXPSlider = (float)(user.EXP_Current > masterLevelNext.EXP_Require ? masterLevelNext.EXP_Require : user.EXP_Current) / masterLevelNext.EXP_Require,
                        EXPInfo = user.EXP_Current + "/" + masterLevelNext.EXP_Require,
                        LevelIcon = master.Id,
                        Star1 = masterLevel.Level >= 1,
                        Star2 = masterLevel.Level >= 2,
                        Star3 = masterLevel.Level >= 3,
                        UnLocked = true
                    });
                }
                else {
                    // Level 4 or more counts as the maximum: all four stars are lit, the slider is
                    // full, EXPInfo reads "MAX" and CanEvo is false.
                    weapons.Add(new UIWeaponDataModel()
                    {
                        Id = master.Id,
                        Name = GM.Service<MessageService>().GetCommonMessageValueById(masterLevel.Name),
                        Icon = masterLevel.Icon,
                        EXPCurrent = 0,
                        EXPRequire = 0,
                        ATK = masterLevel.ATK,
                        DEF = masterLevel.DEF,
                        Level = user.Level,
                        CanEvo = false,
                        EXPSlider = 1f,
                        EXPInfo =  "MAX",
                        LevelIcon =master.Id,
                        Star1 = true,
                        Star2 = true,
                        Star3 = true,
                        Star4 = true,
                        MaxLevel = true,
                        UnLocked = true
                    });
                }

            }
            else {
                // Unowned weapons show level 1's icon tinted black, with stats zeroed, level 1,
                // Name "UNKNOW" and UnLocked left unset.
                MasterWeaponLevel masterLevel = weaponService.GetWeaponLevelByWeaponID(allWeapons[i].Id, 1);
                weapons.Add(new UIWeaponDataModel()
                {
                    Id = master.Id,
                    Name = "UNKNOW",
                    Icon =masterLevel.Icon,
                    EXPCurrent = 0,
                    EXPRequire =0,
                    ATK = 0,
                    DEF = 0,
                    Level = 1,
                    CanEvo = false,
                    EXPSlider = 0f,
                    EXPInfo = "??? / ???",
                    LevelIcon = master.Id,
                    Star1 = false,
                    Star2 = false,
                    Star3 = false,
                    Star4 = false,
                    ColorWeapon = Color.black

                });
            }
           
        }

        // Redraws the list from the rebuilt rows without changing the current selection.
        listWeaponCtr.Refresh(false);
    }

    /// <summary>
    /// The properties below raise OnPropertyChanged on every set, so each assignment made in
    /// OnWeaponSelect updates the view.
    /// </summary>
    [UIManProperty]
    public int ATK_CURRENT
    {
        get
        {
            return _aTK_CURRENT;
        }

        set
        {
            _aTK_CURRENT = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int DEF_CURRENT
    {
        get
        {
            return _dEF_CURRENT;
        }

        set
        {
            _dEF_CURRENT = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int ATK_AFTER
    {
        get
        {
            return _aTK_AFTER;
        }

        set
        {
            _aTK_AFTER = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int DEF_AFTER
    {
        get
        {
            return _dEF_AFTER;
        }

        set
        {
            _dEF_AFTER = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string IconWeaponCurrent
    {
        get
        {
            return _iconWPCurrent;
        }

        set
        {
            _iconWPCurrent = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string IconWeaponAfter
    {
        get
        {
            return _iconWPAfter;
        }

        set
        {
            _iconWPAfter = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string BGWeapon
    {
        get
        {
            return _bgWeapon;
        }

        set
        {
            _bgWeapon = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool IsMaxLevel
    {
        get
        {
            return _isMaxLevel;
        }

        set
        {
            _isMaxLevel = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool CanUpgrade
    {
        get
        {
            return _canUpgrade;
        }

        set
        {
            _canUpgrade = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public Color ColorWeaponUpgrade
    {
        get
        {
            return _colorWeaponUpgrade;
        }

        set
        {
            _colorWeaponUpgrade = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public Color ColorWeaponCurrent
    {
        get
        {
            return _colorWeaponCurrent;
        }

        set
        {
            _colorWeaponCurrent = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int GoldRequire
    {
        get
        {
            return _goldRequire;
        }

        set
        {
            _goldRequire = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string IconWeaponEvo
    {
        get
        {
            return _iconWPEvo;
        }

        set
        {
            _iconWPEvo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string BGWeaponEvo
    {
        get
        {
            return _bgWeaponEvo;
        }

        set
        {
            _bgWeaponEvo = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Builds a frame name by appending the level; for example, 3 gives "frameLevel3".
    /// </summary>
    string GetFrameLevel(int level)
    {
        return "frameLevel" + level;
    }

    /// <summary>
    /// Returns true only when exactly four of the next level's required materials are held in the
    /// needed amount, fullExp is true and UIShop.UserMoney covers the next level's GoldRequire. A
    /// missing inventory record counts as 0 held. Example: needs of 5, 3, 2 and 1 against holdings
    /// of 5, 3, 1 and 1 give a count of 3, so the result is false.
    /// </summary>
    bool CanEvo(string id, int level,bool fullExp)
    {
        int count = 0;
        MasterWeaponLevel master = weaponService.GetWeaponLevelByWeaponID(id, level + 1);
        foreach (var item in master.RequireId)
        {
            MasterWeaponRequire requireMaster = weaponService.GetWeaponLevelByWeaponID(item);
            UserMaterial inventory = GM.Service<MaterialService>().GetUserMaterial(requireMaster.MaterialId);
            int amount = 0;
            if (inventory != null)
            {
                amount = inventory.Amount;
            }

            if (amount >= requireMaster.Amount)
            {
                count++;
            }
        }
        MasterWeaponLevel masterWpNext = weaponService.GetWeaponLevelByWeaponID(id, level + 1);
        if (count == 4 && fullExp && uiShop.UserMoney >= masterWpNext.GoldRequire)
        {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// First resets every material slot to a fresh MaterialItem and clears IsMaxLevel, so slots the
    /// new weapon does not use show blank. Unlocked weapons show their current stats and, below
    /// level 4, the next level's stats, gold cost and materials. Locked weapons zero the stats and
    /// black out the icons.
    /// </summary>
    public void OnWeaponSelect(UIWeaponDataModel data)
    {
        string id = data.Id;
        int level = data.Level;

        foreach (var item in materials)
        {
            item.DataInstance = new MaterialItem();
        }
        IsMaxLevel = false;
        if (data.UnLocked)
        {
            MasterWeaponLevel masterWp = weaponService.GetWeaponLevelByWeaponID(id, level);
            ATK_CURRENT = masterWp.ATK;
            DEF_CURRENT = masterWp.DEF;
            BGWeapon = id;
            IconWeaponCurrent = masterWp.Icon;
            // An unlocked weapon's current icon is shown untinted; a locked one is tinted black
            // below.
            ColorWeaponCurrent = Color.white;

            int mtCount = 0;

            // Each RequireId fills the next slot in materials. mtCount advances even when no
            // master material is found, so that slot stays blank and the later requirements keep
            // their positions.
            if (level < 4)
            {
                MasterWeaponLevel masterWpNext = weaponService.GetWeaponLevelByWeaponID(id, level + 1);
                ATK_AFTER = masterWpNext.ATK;
                DEF_AFTER = masterWpNext.DEF;
                IconWeaponAfter = masterWpNext.Icon;
                GoldRequire = masterWpNext.GoldRequire;

                foreach (var item in masterWpNext.RequireId)
                {

                    MasterWeaponRequire masterWpRequire = weaponService.GetWeaponLevelByWeaponID(item);
                    UserMaterial inventory = GM.Service<MaterialService>().GetUserMaterial(masterWpRequire.MaterialId);
                    // A held material shows held/required, white when there is enough and gray
                    // when short. Example: 2 held and 5 required gives "2/5", IsFull false, gray.
                    if (inventory != null) {
                        MasterMaterial masterMat = GM.Service<MaterialService>().GetMaterial(inventory.Id);
                        if (masterMat != null)
                        {
                            MaterialItem mt = new MaterialItem()
                            {
                                Name = masterMat.Name,
                                Icon = masterMat.Icon,
                                MatOwner = inventory.Amount,
                                MatRequire = masterWpRequire.Amount,
                                MaterialInfo = inventory.Amount + "/" + masterWpRequire.Amount,
                                IsFull = inventory.Amount >= masterWpRequire.Amount,
                                MatColor = (inventory.Amount >= masterWpRequire.Amount ? Color.white : Color.gray) 

                            };
                            materials[mtCount].DataInstance = mt;
                        }
                    }
                    else {
                        
                        // With no inventory record, the material is looked up by the requirement's
                        // MaterialId and shown as 0 held, in gray.
                        MasterMaterial masterMat = GM.Service<MaterialService>().GetMaterial(masterWpRequire.MaterialId);
                        if (masterMat != null)
                        {
                            MaterialItem mt = new MaterialItem()
                            {
                                Name = masterMat.Name,
                                Icon = masterMat.Icon,
                                MatOwner = 0,
                                MatRequire = masterWpRequire.Amount,
                                MaterialInfo = "0/" + masterWpRequire.Amount,
                                IsFull =false ,
                                MatColor = Color.gray

                            };
                            materials[mtCount].DataInstance = mt;
                        }
                    }
                    mtCount++;
                }

            }
            else {
                // At level 4 or more, the after-stats, gold cost and slots are not filled; the
                // slots stay blank from the reset above.
                IsMaxLevel = true;
            }
        }
        else {

            // Locked weapons zero every stat and the gold cost, so nothing from an earlier
            // selection shows.
            ATK_CURRENT = 0;
            DEF_CURRENT = 0;
            ATK_AFTER = 0;
            DEF_AFTER = 0;
            GoldRequire = 0;
            BGWeapon = id;
            IconWeaponCurrent = data.Icon;
            ColorWeaponCurrent = Color.black;
            ColorWeaponUpgrade = Color.black;
            // The preview for a locked weapon is level 2's icon, since such weapons are listed as
            // level 1.
            MasterWeaponLevel masterWpNext = weaponService.GetWeaponLevelByWeaponID(id, 2);
            IconWeaponAfter = masterWpNext.Icon;
      
         
        }


        // CanUpgrade and the upgrade colour come from the row's CanEvo, worked out when Init built
        // the row, so they reflect holdings and gold as they were then.
        CanUpgrade = data.CanEvo;
        ColorWeaponUpgrade = (data.CanEvo == true ?  Color.white: Color.black);
    }

    /// <summary>
    /// Ignored while the animation box is active. Otherwise it opens a yes/no popup carrying id and
    /// level, drops the list selection and removes the back handler, so OnBack does not run while
    /// the popup is open.
    /// </summary>
    public void HandeEvolution(string id, int level)
    {
        if (boxEvo.activeInHierarchy) {
            return;
        }

        UIManExt.ShowLocalizePopup(UIMan.Instance,string.Empty, LocalizeKey.TXT_EVOLUTIONWEAPON,LocalizeKey.TXT_YES, LocalizeKey.TXT_NO, (param) => OnYes(param), (param) => OnNo(param), new object[] { id,level });
        listWeaponCtr.Deselect(false);
        GM.UI.OnBack -= OnBack;

    }

    /// <summary>
    /// Restores the back handler and the list selection removed by HandeEvolution.
    /// </summary>
    void OnNo(object[] param) {

        GM.UI.OnBack += OnBack;
        listWeaponCtr.Select();
    }

    /// <summary>
    /// Reads id and level back from the popup parameters and copies the current icon and background
    /// for the animation. It then applies the upgrade: level + 1, EXP reset to 0, the level + 1
    /// materials deducted, the weapon saved and GoldRequire taken from UIShop.UserMoney.
    /// </summary>
    void OnYes(object[] param)
    {
        string id = param[0].ToString();
        int level = int.Parse(param[1].ToString());

        BGWeaponEvo = BGWeapon;
        IconWeaponEvo = IconWeaponCurrent;

        // Activating boxEvo also blocks further HandeEvolution calls until EvoEffect hides it.
        boxEvo.SetActive(true);

        UserWeapon user = weaponService.GetUserWeapon(id);
        user.Level = user.Level + 1;
        user.EXP_Current = 0;

        // The achievement check and the player's weapon object update run right after the level
        // changes in memory, before the weapon is saved.
        GM.SteamFeatureManager.checkWeaponAchievement(id);
        GM.Player.PlayerView.UpdateWeaponObj(id);

        // Requirements come from level + 1 of the popup's level, the same target OnWeaponSelect
        // showed; materials with no inventory record are skipped.
        MasterWeaponLevel masterWpNext = weaponService.GetWeaponLevelByWeaponID(id, level + 1);
        foreach (var item in masterWpNext.RequireId)
        {
            MasterWeaponRequire master = weaponService.GetWeaponLevelByWeaponID(item);
            UserMaterial mt = GM.Service<MaterialService>().GetUserMaterial(master.MaterialId);
            if (mt != null)
            {
                mt.Amount = mt.Amount - master.Amount;
                GM.Service<MaterialService>().SaveUserMaterial(mt);
            }
        }

        weaponService.SaveUserWeapon(user);

        // GoldRequire is the value OnWeaponSelect set for the selected weapon's next level.
        uiShop.UserMoney = uiShop.UserMoney - GoldRequire;
        GM.Sound.PlayEffect(SoundType.SFX_WPSTRENGTHEN,null);
        StartCoroutine(EvoEffect(id, level));
    }

    /// <summary>
    /// Uses real-time waits, so Time.timeScale does not affect it. After 1.5 s the icon switches to
    /// the new level's. After 2.25 s more the list is rebuilt and reselected, and one frame later
    /// the box hides and the back handler returns.
    /// </summary>
    IEnumerator EvoEffect(string id, int level) {
        yield return new WaitForSecondsRealtime(1.5f);
        IconWeaponEvo = IconWeaponAfter;

        yield return new WaitForSecondsRealtime(2.25f);
        // Rebuilding the list refreshes every row's level, EXP and CanEvo after the upgrade.
        Init();
        listWeaponCtr.Select();
        yield return null;
        boxEvo.SetActive(false);
        GM.UI.OnBack += OnBack;
    }

}

/// <summary>
/// Observable view data for one material slot. The constructor sets MatColor to Color.clear,
/// overriding the white field default, so a freshly reset slot's colour is fully transparent.
/// </summary>
public class MaterialItem : ObservableModel
{

    string _id = string.Empty;
    string _name = string.Empty;
    string _icon = string.Empty;
    string _matInfo = string.Empty;
    int _matOwner;
    int _matRequire;
    bool _isFull;
    Color _matColor = Color.white;

    public MaterialItem() {
        MatColor = Color.clear;
    }

    [UIManProperty]
    public string Id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Icon
    {
        get
        {
            return _icon;
        }

        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string MaterialInfo
    {
        get
        {
            return _matInfo;
        }

        set
        {
            _matInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int MatOwner
    {
        get
        {
            return _matOwner;
        }

        set
        {
            _matOwner = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int MatRequire
    {
        get
        {
            return _matRequire;
        }

        set
        {
            _matRequire = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool IsFull
    {
        get
        {
            return _isFull;
        }

        set
        {
            _isFull = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public Color MatColor
    {
        get
        {
            return _matColor;
        }

        set
        {
            _matColor = value;
            OnPropertyChanged();
        }
    }
}
/// <summary>
/// A separate observable material model with held and required counts and a completion flag;
/// MaterialItemModule binds MaterialItem, not this type.
/// </summary>
public class MaterialItemModel : ObservableModel
{
    string _name = string.Empty;
    string _icon = string.Empty;
    int _numHas ;
    int _numRequire;
    bool _isComplete;
    [UIManProperty]
    public string Name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Icon
    {
        get
        {
            return _icon;
        }

        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int NumHas
    {
        get
        {
            return _numHas;
        }

        set
        {
            _numHas = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int NumRequire
    {
        get
        {
            return _numRequire;
        }

        set
        {
            _numRequire = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool IsComplete
    {
        get
        {
            return _isComplete;
        }

        set
        {
            _isComplete = value;
            OnPropertyChanged();
        }
    }
}

/// <summary>
/// Slot view bound to a MaterialItem. The DataInstance override only defers to the base;
/// OnWeaponSelect refreshes a slot by assigning a new instance.
/// </summary>
public class MaterialItemModule : UIManModule<MaterialItem>
{
    public override MaterialItem DataInstance
    {
        get
        {
            return base.DataInstance;
        }

        set
        {
            base.DataInstance = value;
        }
    }
}
