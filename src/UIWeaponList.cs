/*
 * Weapon selection dialog bound to UIMan properties. OnShow selects the last chosen weapon and
 * fills in the current left and right equipment and the level images for weapons 1 to 5. While the
 * dialog is shown, Update lets the Attack1 and Attack2 inputs put the selected weapon in the left
 * or right hand. Every stat line is read the same way: a weapon id is built from
 * GlobalDefine.WEAPON_ID and the weapon's number, the user's level for that id is fetched, and
 * that level's master data is looked up from WeaponService. Each property setter raises
 * OnPropertyChanged so the bound view refreshes.
 */
using UnityEngine;
using ObreBex;
using System.Collections.Generic;

public class UIWeaponList : UIManDialog {

    WeaponType weaponType;
    string weaponName;

    /// <summary>
    /// A field, so it is kept between shows; OnShow reselects whatever weapon was chosen last,
    /// starting from 1.
    /// </summary>
    int curIndex = 1;

    private string _leftWeaponName = string.Empty;
    [UIManProperty]
    public string LeftWeaponName
    {
        get
        {
            return _leftWeaponName;
        }
        set
        {
            _leftWeaponName = value;
            OnPropertyChanged();
        }
    }

    private string _rightWeaponName = string.Empty;
    [UIManProperty]
    public string RightWeaponName {
        get
        {
            return _rightWeaponName;
        }
        set
        {
            _rightWeaponName = value;
            OnPropertyChanged();
        }
    }

    private string _infoWeaponName = string.Empty;
    [UIManProperty]
    public string InfoWeaponName {
        get
        {
            return _infoWeaponName;
        }
        set
        {
            _infoWeaponName = value;
            OnPropertyChanged();
        }
    }

    
    private string _infoWeaponAtkDef = string.Empty;
    [UIManProperty]
    public string InfoWeaponAtkDef
    {
        get
        {
            return _infoWeaponAtkDef;
        }
        set
        {
            _infoWeaponAtkDef = value;
            OnPropertyChanged();
        }
    }

    private string _leftWeaponAtkDefInfo = string.Empty;
    [UIManProperty]
    public string LeftWeaponAtkDefInfo
    {
        get
        {
            return _leftWeaponAtkDefInfo;
        }
        set
        {
            _leftWeaponAtkDefInfo = value;
            OnPropertyChanged();
        }
    }

    private string _rightWeaponAtkDefInfo = string.Empty;
    [UIManProperty]
    public string RightWeaponAtkDefInfo
    {
        get
        {
            return _rightWeaponAtkDefInfo;
        }
        set
        {
            _rightWeaponAtkDefInfo = value;
            OnPropertyChanged();
        }
    }

    private string _leftIcon = string.Empty;
    [UIManProperty]
    public string LeftIcon
    {
        get
        {
            return _leftIcon;
        }
        set
        {
            _leftIcon = value;
            OnPropertyChanged();
        }
    }
    private string _rightIcon = string.Empty;
    [UIManProperty]
    public string RightIcon
    {
        get
        {
            return _rightIcon;
        }
        set
        {
            _rightIcon = value;
            OnPropertyChanged();
        }
    }

    private string _weaponImage1 = string.Empty;
    [UIManProperty]
    public string WeaponImage1
    {
        get
        {
            return _weaponImage1;
        }
        set
        {
            _weaponImage1 = value;
            OnPropertyChanged();
        }
    }

    private string _weaponImage2 = string.Empty;
    [UIManProperty]
    public string WeaponImage2
    {
        get
        {
            return _weaponImage2;
        }
        set
        {
            _weaponImage2 = value;
            OnPropertyChanged();
        }
    }

    private string _weaponImage3 = string.Empty;
    [UIManProperty]
    public string WeaponImage3
    {
        get
        {
            return _weaponImage3;
        }
        set
        {
            _weaponImage3 = value;
            OnPropertyChanged();
        }
    }

    private string _weaponImage4 = string.Empty;
    [UIManProperty]
    public string WeaponImage4
    {
        get
        {
            return _weaponImage4;
        }
        set
        {
            _weaponImage4 = value;
            OnPropertyChanged();
        }
    }

    private string _weaponImage5 = string.Empty;
    [UIManProperty]
    public string WeaponImage5
    {
        get
        {
            return _weaponImage5;
        }
        set
        {
            _weaponImage5 = value;
            OnPropertyChanged();
        }
    }

    public List<GameObject> lstEquipedObject;

    public override void OnShow(params object[] args) {
        base.OnShow(args);
        // The selection is refreshed before the equipment and image panels so that the info panel
        // and weaponType match curIndex before Update runs.
        OnSelectWeapon(curIndex);

        UpdateUserCurentWeaponInfo();
        UpdateImageCurentWeaponLevel();

        ShowFooterMenu();
    }

    public override void OnShowComplete() {
        base.OnShowComplete();
    }

    public override void OnHide() {
        base.OnHide();
    }

    public override void OnHideComplete() {
        base.OnHideComplete();
    }

    public void OnSelectWeapon(int weapon) {
        // The int is cast to WeaponType directly, so the number passed in (for example from a
        // button) must match the enum value, and the name shown is the enum member's name.
        weaponType = (WeaponType)weapon;
        weaponName = weaponType.ToString();
        curIndex = weapon;
        InfoWeaponName = weaponName;

        // The same number fills the WEAPON_ID format, so the enum value and the weapon id number
        // are kept in step.
        string weaponId = string.Format(GlobalDefine.WEAPON_ID,weapon);
        int level = GM.Service<WeaponService>().GetUserWeapon(weaponId).Level;
        MasterWeaponLevel infoWeaponLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(weaponId, level);
        // The info panel shows attack and defence on two lines, while the hand panels below use
        // one line.
        InfoWeaponAtkDef = "ATK: " + infoWeaponLevel.ATK + "\n" + "DEF: " + infoWeaponLevel.DEF;
    }

    public void ShowFooterMenu() {

    }

    void Update() {
        
        if (State == UIState.SHOW)
        {
            // A weapon already held in either hand cannot be assigned again, so the same weapon
            // never ends up in both hands this way.
            if (GM.Player.LeftWeapon != weaponType && GM.Player.RightWeapon != weaponType) {
                if (GM.Controller.PlayerActions.Attack2.WasPressed)
                {
                    // Attack2 equips the right hand and Attack1 the left; when both are pressed in
                    // one frame, both are processed and the left hand ends up holding the weapon
                    // as well.
                    GM.Player.RightWeapon = weaponType;
                    UpdateUserCurentWeaponInfo();
                }
                if (GM.Controller.PlayerActions.Attack1.WasPressed)
                {
                    GM.Player.LeftWeapon = weaponType;
                    UpdateUserCurentWeaponInfo();
                }
            }
        }
         
    }

    public void UpdateUserCurentWeaponInfo()
    {
        //Ẩn icon đã được trang bị
        foreach (var item in lstEquipedObject)
        {
            // Every marker is hidden first, so only the weapons held now are marked after the
            // refresh.
            item.SetActive(false);
        }

        if (GM.Player.RightWeapon != WeaponType.None)
        {
            string weaponId = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.RightWeapon);
            if (!string.IsNullOrEmpty(weaponId))
            {
                int level = GM.Service<WeaponService>().GetUserWeapon(weaponId).Level;
                MasterWeaponLevel infoWeaponLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(weaponId, level);
                RightWeaponAtkDefInfo = "ATK: " + infoWeaponLevel.ATK + " DEF: " + infoWeaponLevel.DEF;
                RightWeaponName = GM.Player.RightWeapon.ToString();
                RightIcon = infoWeaponLevel.Icon;
            }
            // Markers are indexed by enum value minus one (a value of 1 uses element 0), so
            // lstEquipedObject needs an entry for every equippable WeaponType value.
            lstEquipedObject[(int)GM.Player.RightWeapon - 1].SetActive(true);
        }
        if (GM.Player.LeftWeapon != WeaponType.None) {
            string weaponId = string.Format(GlobalDefine.WEAPON_ID, (int)GM.Player.LeftWeapon);
            if (!string.IsNullOrEmpty(weaponId))
            {
                int level = GM.Service<WeaponService>().GetUserWeapon(weaponId).Level;
                MasterWeaponLevel infoWeaponLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(weaponId, level);
                LeftWeaponAtkDefInfo = "ATK: " + infoWeaponLevel.ATK + " DEF: " + infoWeaponLevel.DEF;
                LeftWeaponName = GM.Player.LeftWeapon.ToString();
                LeftIcon = infoWeaponLevel.Icon;

            }
            // An unequipped hand (None) keeps its earlier name, stats and icon, since only held
            // hands are rewritten here.
            lstEquipedObject[(int)GM.Player.LeftWeapon - 1].SetActive(true);
        }
    }

    private void UpdateImageCurentWeaponLevel()
    {
        // Weapon ids 1 to 5 are read in order, and the image for each one's current level fills
        // WeaponImage1 to WeaponImage5 in that order.
        string[] arrImage = new string[5];

        for (int i = 0; i < 5; i++)
        {
            string weaponId = string.Format(GlobalDefine.WEAPON_ID, (i + 1));
            int level = GM.Service<WeaponService>().GetUserWeapon(weaponId).Level;
            MasterWeaponLevel infoWeaponLevel = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(weaponId, level);
            arrImage[i] = infoWeaponLevel.Image;
        }

        WeaponImage1 = arrImage[0];
        WeaponImage2 = arrImage[1];
        WeaponImage3 = arrImage[2];
        WeaponImage4 = arrImage[3];
        WeaponImage5 = arrImage[4];

    }
}
