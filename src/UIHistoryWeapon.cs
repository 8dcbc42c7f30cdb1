/*
 * Shows a weapon detail dialog whose bindable properties hold the selected weapon level's name,
 * stats, type, level, description and how-to-get text. OnShow subscribes to GM.UI.OnBack and sets
 * a two-button footer. Back hides the dialog and unsubscribes, and once hiding completes the
 * UIHistory list is reselected. OnWeaponClick looks up a weapon level by id, fills in the
 * properties and swaps the previewed model under boxWeaponModel.
 */
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using Object = UnityEngine.Object;

public class UIHistoryWeapon : UIManDialog
{
    public ListInputController lstController;

    public Transform boxWeaponModel;
    private string _weaponName = string.Empty;
    [UIManProperty]
    public string WeaponName
    {
        set
        { _weaponName = value; OnPropertyChanged(); }
        get { return _weaponName; }
    }
    private string _place = string.Empty;
    [UIManProperty]
    public string Place
    {
        set
        { _place = value; OnPropertyChanged(); }
        get { return _place; }
    }
    private string _aTK = string.Empty;
    [UIManProperty]
    public string ATK
    {
        set
        { _aTK = value; OnPropertyChanged(); }
        get { return _aTK; }
    }

    private string _dEF = string.Empty;
    [UIManProperty]
    public string DEF
    {
        set
        { _dEF = value; OnPropertyChanged(); }
        get { return _dEF; }
    }
    private string _description = string.Empty;
    [UIManProperty]
    public string Description
    {
        set
        { _description = value; OnPropertyChanged(); }
        get { return _description; }
    }
    private string _weaponType = string.Empty;
    [UIManProperty]
    public string WeaponType
    {
        set
        {
            _weaponType = value; OnPropertyChanged();
        }
        get { return _weaponType; }
    }
    private int _weaponLevel;
    [UIManProperty]
    public int WeaponLevel
    {
        set { _weaponLevel = value;  OnPropertyChanged(); }
        get { return _weaponLevel; }
    }
    
    /// <summary>
    /// Prefixes for Place: level 1 gets the base weapon's place text, and higher levels name the
    /// previous level to enhance from.
    /// </summary>
    string strHowToGet = "How to get: \n";
    string strHowtoGetEvo = "How to get: \nEnhance in BlackSmith form ";

   

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        Init();
        // Each show adds this handler once and OnBack removes it once, so the two must stay
        // paired.
        GM.UI.OnBack += OnBack;
        List<FooterButtons> footerButtons = new List<FooterButtons>();
        footerButtons.Add(FooterButtons.CIRCLE);
        footerButtons.Add(FooterButtons.XXX);
        UIMan.Instance.GetHandler<UICamp>().SetFooter(footerButtons);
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
        // Hands input back to the history list after this dialog is fully hidden.
        UIMan.Instance.GetHandler<UIHistory>().ReSelect();
    }
   

    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    private void Init()
    {
        List<MasterWeaponLevel> maxWeaponLevel = GM.Service<WeaponService>().GetAllWeaponLevel();

        for (int i = 0; i < maxWeaponLevel.Count; i++)
        {
            UserWeapon userWeapon = GM.Service<WeaponService>().GetUserWeapon(maxWeaponLevel[i].WP_Id);
            if (userWeapon != null)
            {
                if (userWeapon.Level >= maxWeaponLevel[i].Level)
                {
                    MasterWeapon master = GM.Service<WeaponService>().GetMasterWeapon(userWeapon.Id);
                }
            }
        }

        lstController.Refresh();
    }

    public void OnWeaponClick(string id)
    {
        // The id names a weapon level; its WP_Id then gives the base weapon used for type and
        // place.
        MasterWeaponLevel masterWeaponLevel = GM.Service<WeaponService>().GetWeaponLevelById(id);
        MasterWeapon masterWeapon = GM.Service<WeaponService>().GetMasterWeapon(masterWeaponLevel.WP_Id);

        WeaponName = masterWeaponLevel.Name;
        ATK = masterWeaponLevel.ATK.ToString();
        DEF = masterWeaponLevel.DEF.ToString();
        // For level 1, Place is strHowToGet plus the base weapon's PlaceWeapon. For any higher
        // level, such as 3, it fetches level 2 of the same WP_Id and appends that level's name to
        // strHowtoGetEvo.
        if (masterWeaponLevel.Level == 1)
        {
            Place = strHowToGet + masterWeapon.PlaceWeapon;
        }
        else
        {
            MasterWeaponLevel masterWeaponLevelBefore = GM.Service<WeaponService>().GetWeaponLevelByWeaponID(masterWeaponLevel.WP_Id, masterWeaponLevel.Level - 1);
            Place = strHowtoGetEvo + masterWeaponLevelBefore.Name;
        }
        WeaponType = masterWeapon.WeaponType.ToString();
        WeaponLevel = masterWeaponLevel.Level;
        Description = masterWeaponLevel.Description;


        //add weapon model
        if(boxWeaponModel.childCount > 0)
        {
            // Only the first child is destroyed, so the box is expected to hold a single preview
            // model; Destroy takes effect at frame end, so the old model still exists while the
            // new one is parented.
            Object.Destroy(boxWeaponModel.GetChild(0).gameObject);
        }
        // Resolves the level's Prefab name to a resource path, loads it and instantiates a fresh
        // copy.
        string path = ResourceConvention.Instance.GetFilePath(masterWeaponLevel.Prefab, ResourceConvention.ResourceType.None);
        GameObject prefab = Object.Instantiate(ResManager.LoadResource<GameObject>(path));
        // Resetting local position and scale after parenting centres the model in the box at unit
        // scale.
        prefab.transform.SetParent(boxWeaponModel);
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;
    }

    
}
