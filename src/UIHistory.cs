/*
 * Shows a record dialog with four tabs: story, items, weapons and enemies. Each tab has a bound
 * observable list and a detail panel fed by bound properties. OnShow resets the loaded flags, the
 * footer and the detail text, registers the back handler and selects the first tab. Selecting a
 * tab hides every panel, builds that tab's list if it is not loaded yet, then focuses the list and
 * shows its groups. Each list holds revealed entries built from master data and localized
 * messages, padded with "???" placeholders for locked entries. Picking an entry fills the detail
 * properties and marks it read through HistoryService.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using ObreBex.MVVM;
using ObreBex;
using ObreBex.VM;
using Spine;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class UIHistory : ObreBex.UIManDialog
{
    /// <summary>
    /// Enabled in OnShow and disabled in OnHide, so tab switching only works while the dialog is
    /// open.
    /// </summary>
    public TabInputController tabs;
    public ListInputController listInputStory;
    public ListInputController listInputItem;
    public ListInputController listInputWeapon;
    public ListInputController listInputEnemy;
    public CanvasGroup storyGroup;
    public CanvasGroup itemGroup;
    public CanvasGroup weaponGroup;
    public CanvasGroup enemyGroup;
    public CanvasGroup storyInfoGroup;
    public CanvasGroup itemInfoGroup;
    public CanvasGroup weaponInfoGroup;
    public CanvasGroup enemyInfoGroup;
    /// <summary>
    /// Rebuilt by the matching Load method, which clears the list first, so repeated loads never
    /// duplicate rows.
    /// </summary>
    public ObservableList<StoryDataModel> storys = new ObservableList<StoryDataModel>();
    public ObservableList<ItemDataModel> items = new ObservableList<ItemDataModel>();
    public ObservableList<WeaponDataModel> weapons = new ObservableList<WeaponDataModel>();
    public ObservableList<EnemyDataModel> enemies = new ObservableList<EnemyDataModel>();
    /// <summary>
    /// Despite their names, a true value means the list is already built; each tab handler loads
    /// only when its flag is false. LoadItem sets itemFirstTab back to false, so the item list is
    /// rebuilt on every item tab selection.
    /// </summary>
    private bool storyFirstTab;
    private bool itemFirstTab;
    private bool weaponFirstTab;
    private bool enemyFirstTab;
    private bool isShowComplete;

    private string _imageInfoStory = string.Empty;

    /// <summary>
    /// Each bound property stores its value and then raises OnPropertyChanged, so the view updates
    /// on every assignment, even when the value is unchanged.
    /// </summary>
    [ObreBex.UIManProperty]
    public string ImageInfoStory
    {
        set
        {
            _imageInfoStory = value;
            OnPropertyChanged();
        }
        get { return _imageInfoStory; }
    }

    private string _imageInfoItem = string.Empty;

    [ObreBex.UIManProperty]
    public string ImageInfoItem
    {
        set
        {
            _imageInfoItem = value;
            OnPropertyChanged();
        }
        get { return _imageInfoItem; }
    }

    private string _imageInfoWeapon = string.Empty;

    [ObreBex.UIManProperty]
    public string ImageInfoWeapon
    {
        set
        {
            _imageInfoWeapon = value;
            OnPropertyChanged();
        }
        get { return _imageInfoWeapon; }
    }

    private string _imageInfoEnemy = string.Empty;

    [ObreBex.UIManProperty]
    public string ImageInfoEnemy
    {
        set
        {
            _imageInfoEnemy = value;
            OnPropertyChanged();
        }
        get { return _imageInfoEnemy; }
    }

    private string _description = string.Empty;

    [ObreBex.UIManProperty]
    public string Description
    {
        set
        {
            _description = value;
            OnPropertyChanged();
        }
        get { return _description; }
    }

    private string _title = string.Empty;

    [ObreBex.UIManProperty]
    public string Title
    {
        set
        {
            _title = value;
            OnPropertyChanged();
        }
        get { return _title; }
    }

    /// <summary>
    /// Reset to 0 on every item selection and filled only when a master item or material record is
    /// found.
    /// </summary>
    private int _buyPrice;

    [ObreBex.UIManProperty]
    public int BuyPrice
    {
        set
        {
            _buyPrice = value;
            OnPropertyChanged();
        }
        get { return _buyPrice; }
    }

    private int _salePrice;

    [ObreBex.UIManProperty]
    public int SalePrice
    {
        set
        {
            _salePrice = value;
            OnPropertyChanged();
        }
        get { return _salePrice; }
    }


    private string _dropPlace = string.Empty;

    [ObreBex.UIManProperty]
    public string DropPlace
    {
        set
        {
            _dropPlace = value;
            OnPropertyChanged();
        }
        get { return _dropPlace; }
    }

    private string _bgWeapon = string.Empty;

    [ObreBex.UIManProperty]
    public string BGWeapon
    {
        set
        {
            _bgWeapon = value;
            OnPropertyChanged();
        }
        get { return _bgWeapon; }
    }

    private int _atk;
    [ObreBex.UIManProperty]
    public int ATK
    {
        set
        {
            _atk = value;
            OnPropertyChanged();
        }
        get { return _atk; }
    }

    private int _def;
    [ObreBex.UIManProperty]
    public int DEF
    {
        set
        {
            _def = value;
            OnPropertyChanged();
        }
        get { return _def; }
    }

    /// <summary>
    /// Star1 to Star4 light up cumulatively from the weapon level. For example, level 2 sets Star1
    /// and Star2 true and Star3 and Star4 false.
    /// </summary>
    private bool _star1;
    [ObreBex.UIManProperty]
    public bool Star1
    {
        set
        {
            _star1 = value;
            OnPropertyChanged();
        }
        get { return _star1; }
    }


    private bool _star2;
    [ObreBex.UIManProperty]
    public bool Star2
    {
        set
        {
            _star2 = value;
            OnPropertyChanged();
        }
        get { return _star2; }
    }

    private bool _star3;
    [ObreBex.UIManProperty]
    public bool Star3
    {
        set
        {
            _star3 = value;
            OnPropertyChanged();
        }
        get { return _star3; }
    }


    private bool _star4;
    [ObreBex.UIManProperty]
    public bool Star4
    {
        set
        {
            _star4 = value;
            OnPropertyChanged();
        }
        get { return _star4; }
    }

    private int _enemyKilled;
    [ObreBex.UIManProperty]
    public int EnemyKilled
    {
        set
        {
            _enemyKilled = value;
            OnPropertyChanged();
        }
        get { return _enemyKilled; }
    }

    private string _livePlace = string.Empty;
    [ObreBex.UIManProperty]
    public string LivePlace
    {
        set
        {
            _livePlace = value;
            OnPropertyChanged();
        }
        get { return _livePlace; }
    }


    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        tabs.Enable = true;

        GM.UI.Camp.ShowStats = false;
        GM.UI.Camp.ShowPoint = false;
        GM.UI.Camp.ShowTattoo = true;

        // The flags are reset before the first tab is selected, so each tab reloads its list the
        // first time it is opened in this showing.
        storyFirstTab = false;
        itemFirstTab = false;
        weaponFirstTab = false;
        enemyFirstTab = false;
        isShowComplete = false;
        ShowFooterGuide();
        // Paired with the removal inside OnBack; ReSelect adds the handler again after focus comes
        // back from the camp menu.
        GM.UI.OnBack += OnBack;
        tabs.Sort();
        tabs.Select(0);
        // The detail text and images are cleared after tab selection, so no detail from the
        // previous visit is left on screen.
        ImageInfoStory = string.Empty;
        ImageInfoItem = string.Empty;
        ImageInfoWeapon = string.Empty;
        ImageInfoEnemy = string.Empty;
        Title = string.Empty;
        Description = string.Empty;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
        isShowComplete = true;

        // The slower lists are built after the show animation instead of inside OnShow.
        StartCoroutine(LazyLoad());

    }

    public override void OnHide()
    {
        base.OnHide();
        tabs.Enable = false;

    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        HideAllPanel();
    }


    /// <summary>
    /// Gives focus back to the camp menu and unsubscribes itself, so one back press is handled once
    /// per registration.
    /// </summary>
    private void OnBack()
    {
        UIMan.Instance.GetHandler<UICampMenu>().ReSelect();
        GM.UI.OnBack -= OnBack;
    }

    /// <summary>
    /// Waits one real-time second, so Time.timeScale does not delay the load. Stories are not
    /// loaded here; they are built by the story tab handler.
    /// </summary>
    private IEnumerator LazyLoad()
    {
        yield return new WaitForSecondsRealtime(1f);
        LoadItem();
        LoadWeapon();
        LoadEnemy();


    }


    /// <summary>
    /// Replaces every "{PLAYER}" with the user's name. For example, "{PLAYER} wakes" with the name
    /// "Hero" becomes "Hero wakes". Text without the token is returned as it is.
    /// </summary>
    public static string FormatStoryString(string str)
    {
        var s = str;
        var p = GM.Service<UserInfoService>().GetUserInfo().Name;
        if (str.Contains("{PLAYER}"))
        {
            s = s.Replace("{PLAYER}", p);
        }
        return s;
    }

    /// <summary>
    /// Restores this dialog after the camp menu hands control back. It focuses the story list,
    /// registers OnBack again, allows back and sets a footer of CIRCLE (select) and XXX.
    /// </summary>
    public void ReSelect()
    {
        listInputStory.Select();
        GM.UI.OnBack += OnBack;
        GM.UI.AllowBack = true;
        var ff = new List<FooterButtons>();

        ff.Add(FooterButtons.CIRCLE);
        ff.Add(FooterButtons.XXX);
        UIMan.Instance.GetHandler<UICamp>().SetFooter(ff);
        UIMan.Instance.GetHandler<UICamp>().ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_SELECT);
    }

    public void OnSelectButton(StoryDataModel data)
    {
        // Placeholder entries have the Id "???" and leave the panel as it was.
        if (data.Id != "???")
        {
            Title = data.Name;
            ImageInfoStory = data.Icon;
            Description = data.Description;
        }

        // Story placeholders have the Id "???", not an empty Id, so they pass the first test.
        // Their IsRead is true, though, so no read mark is sent for them.
        if (data.Id != string.Empty && !data.IsRead)
        {
            GM.Service<HistoryService>().HistoryWasRead(data.Id);
        }
    }

    public void OnSelectButton(ItemDataModel data)
    {
        // Every detail is set or reset first, so a placeholder with an empty Id still shows "???"
        // with zero prices and no drop place before the early return.
        Title = data.Name;
        ImageInfoItem = data.Icon;
        Description = data.Description;
        BuyPrice = 0;
        SalePrice = 0;
        DropPlace = string.Empty;
        if (data.Id.Equals(string.Empty))
            return;
        // IsMaterial picks the source of the prices: the item master for consumables, the material
        // master for materials. When the master record is missing, both prices stay 0.
        if (!data.IsMaterial)
        {
            var master = GM.Service<ItemService>().GetMasterItem(data.Id);
            if (master != null)
            {
                BuyPrice = master.BuyPrice;
                SalePrice = master.SellPrice;
            }
        }
        else
        {
            var master = GM.Service<MaterialService>().GetMaterial(data.Id);
            if (master != null)
            {
                BuyPrice = master.BuyPrice;
                SalePrice = master.SellPrice;
            }
        }

        if (data.Id != string.Empty && !data.IsRead)
        {
            GM.Service<HistoryService>().HistoryWasRead(data.Id);
        }
    }

    public void OnSelectButton(WeaponDataModel data)
    {
        Title = data.Name;
        ImageInfoWeapon = data.Icon;
        Description = data.Description;

        // The level record is looked up by the entry's Id. Without a record every stat is cleared
        // and BGWeapon becomes the literal "null".
        var level = GM.Service<WeaponService>().GetWeaponLevelById(data.Id);
        if (level != null)
        {
            ATK = level.ATK;
            DEF = level.DEF;
            Star1 = level.Level >= 1;
            Star2 = level.Level >= 2;
            Star3 = level.Level >= 3;
            Star4 = level.Level >= 4;
            // The background key is the weapon's WP_Id with "_BG" appended; for example, "W01"
            // gives "W01_BG".
            BGWeapon = level.WP_Id + "_BG";
        }
        else
        {
            ATK = 0;
            DEF = 0;
            Star1 = false;
            Star2 = false;
            Star3 = false;
            Star4 = false;
            BGWeapon = "null";
        }
        if (data.Id != string.Empty && !data.IsRead)
        {
            GM.Service<HistoryService>().HistoryWasRead(data.Id);
        }
    }

    public void OnSelectButton(EnemyDataModel data)
    {
        Title = data.Name;
        ImageInfoEnemy = data.Image;
        Description = data.Description;
        // LivePlace is cleared before any lookup so locations from the previously selected enemy
        // never remain.
        LivePlace = string.Empty;

        var userEnemy = GM.Service<FieldService>().GetEnemyById(data.Id);

        if (userEnemy != null)
        {
            EnemyKilled = GM.Service<FieldService>().GetUserEnemy(data.Id).KillCount;
            var se = GM.Service<HistoryService>().GetEnemyById(data.Id).EnemyLocation;
            // Each location message is flattened to one line, then followed by a newline. For
            // example, "North\nCave" and "Lake" give "North Cave\nLake\n".
            foreach (var s in se)
                LivePlace += TrimEnterRegex(GM.Service<MessageService>().GetCommonMessageValueById(s)) +
                             "\n";
        }
        else
            EnemyKilled = 0;

        if (data.Id != string.Empty && !data.IsRead)
        {
            GM.Service<HistoryService>().HistoryWasRead(data.Id);
        }
    }

    /// <summary>
    /// No regex is involved. Newlines become spaces, then one pass collapses each pair of spaces.
    /// "a\n b" becomes "a  b" and then "a b", but three spaces in a row only shrink to two.
    /// </summary>
    private string TrimEnterRegex(string str)
    {
        str = str.Replace("\n", " ");
        return str.Replace("  ", " ");
    }

    public void OnSelectButton(NpcDataModel data)
    {
    }

    /// <summary>
    /// Produces one row per master story entry, in master order. Entries whose Progress is at or
    /// below the current event progression are revealed; later ones become "???" rows marked read.
    /// The list length therefore always equals the master count.
    /// </summary>
    private void LoadStory()
    {
        storys.Clear();
        var masterStoryInfos = GM.Service<HistoryService>().GetAllStoryInfo();
        var progress = GM.Service<GameEventService>().GetEventProgression();
        foreach (var info in masterStoryInfos)
        {
            if (info.Progress <= progress)
            {
                var model = new StoryDataModel
                {
                    Id = info.Id,
                    Icon = info.ImageStory,
                    Name = GM.Service<MessageService>().GetCommonMessageValueById(info.Id),
                    Description = FormatStoryString(GM.Service<MessageService>().GetCommonMessageValueById(info.Story)),
                    IsRead = GM.Service<HistoryService>().GetUserHistoryById(info.Id)
                };
                storys.Add(model);
            }
            else
            {
                var model = new StoryDataModel
                {
                    Id = "???",
                    Icon = string.Empty,
                    Name = "???",
                    Description = "???",
                    IsRead = true
                };
                storys.Add(model);
            }
        }
        storyFirstTab = true;
    }

    private void LoadItem()
    {
        items.Clear();
        var userItems = GM.Service<ItemService>().GetAllUserItem();
        // The consumable area holds 4 × 11 = 44 rows. With 10 owned items this leaves 34 empty
        // rows; with more than 44 owned items the value goes negative.
        var emptyItem = (4 * 11) - userItems.Count; // item count in list
        for (var i = 0; i < userItems.Count; i++)
        {
            var userItem = userItems[i];
            var itemInfo = GM.Service<ItemService>().GetMasterItem(userItem.Id);
            var model = new ItemDataModel
            {
                Id = userItem.Id,
                Icon = itemInfo.Icon,
                Name = GM.Service<MessageService>().GetCommonMessageValueById(itemInfo.Name),
                Amount = userItem.Amount,
                Description = GM.Service<MessageService>().GetCommonMessageValueById(itemInfo.Description),
                Slot = userItem.EquipSlot,
                IsRead = GM.Service<HistoryService>().GetUserHistoryById(userItem.Id)
            };
            items.Add(model);
        }

        var materialList = GM.Service<MaterialService>().GetAllUserMaterial();
        var masterMaterialCount = GM.Service<MaterialService>().GetAllMaterial().Count;
        // The material padding is the master count minus the owned count minus 6. For example, 20
        // master materials with 5 owned give 9. Only the sum with emptyItem matters; when the sum
        // is zero or less, no placeholders are added.
        var emptyMaterialItem = masterMaterialCount - materialList.Count - 6; // 2 Items per Row, 3 Row per Screen

        foreach (var material in materialList)
        {
            var masterMaterial = GM.Service<MaterialService>().GetMaterial(material.Id);
            items.Add(new ItemDataModel
            {
                Id = material.Id,
                Icon = masterMaterial.Icon,
                Amount = material.Amount,
                Name = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Name),
                Description = GM.Service<MessageService>().GetCommonMessageValueById(masterMaterial.Description),
                IsRead = GM.Service<HistoryService>().GetUserHistoryById(masterMaterial.Id),
                IsMaterial = true
            });
        }

        // Placeholders have an empty Id, which OnSelectButton(ItemDataModel) uses to skip the
        // price lookup.
        for (var i = 0; i < emptyItem + emptyMaterialItem; i++)
        {
            items.Add(new ItemDataModel
            {
                Id = string.Empty,
                Icon = string.Empty,
                Amount = 0,
                Name = "???",
                Description = "???",
                IsRead = true
            });
        }

        itemFirstTab = false;
    }

    private void LoadWeapon()
    {
        weapons.Clear();
        var masterWeapons = GM.Service<WeaponService>().GetAllWeaponLevel();
        var userWeapon = GM.Service<WeaponService>().GetAllUserWeapon();
        var count = 0;
        // Each master entry is one weapon at one level. It is revealed when the user owns that
        // WP_Id at that level or higher, so a weapon at level 2 reveals both its level 1 and level
        // 2 entries.
        for (var i = 0; i < masterWeapons.Count; i++)
        {
            var uWeapon = GM.Service<WeaponService>().GetUserWeapon(masterWeapons[i].WP_Id);
            if (uWeapon != null && uWeapon.Level >= masterWeapons[i].Level)
            {
                var master = masterWeapons[i];
                var model = new WeaponDataModel
                {
                    Id = master.Id,
                    Icon = master.Icon,
                    Name = GM.Service<MessageService>().GetCommonMessageValueById(master.Name),
                    Description = GM.Service<MessageService>().GetCommonMessageValueById(master.Description),
                    IsRead = GM.Service<HistoryService>().GetUserHistoryById(master.Id)
                };
                weapons.Add(model);
                count++;
            }
        }

        // Every unrevealed master entry becomes a "???" row, so revealed and placeholder rows
        // together equal the master count.
        var emptyCount = masterWeapons.Count - count;
        for (var i = 0; i < emptyCount; i++)
        {
            var model = new WeaponDataModel
            {
                Id = string.Empty,
                Icon = string.Empty,
                Name = "???",
                Description = "???",
                IsRead = true
            };
            weapons.Add(model);
        }

        weaponFirstTab = true;
    }

    private void LoadEnemy()
    {
        enemies.Clear();
        var masterEnemies = GM.Service<HistoryService>().GetAllEnemy();
        var userEnemies = GM.Service<FieldService>().GetAllUserEnemy();
        // Placeholders are the master count minus the user's enemy count. A user enemy without a
        // master record is skipped, so in that case the list ends up shorter than the master
        // count.
        var emptyCount = masterEnemies.Count - userEnemies.Count;

        foreach (var userEnemy in userEnemies)
        {
            var masterEnemy = GM.Service<HistoryService>().GetEnemyById(userEnemy.Id);
            if (masterEnemy != null)
            {
                var model = new EnemyDataModel
                {
                    Id = masterEnemy.Id,
                    Icon = null,
                    Name = GM.Service<MessageService>().GetCommonMessageValueById(masterEnemy.Name),
                    Image = masterEnemy.Image,
                    Description = GM.Service<MessageService>().GetCommonMessageValueById(masterEnemy.Description),
                    Amount = userEnemy.KillCount.ToString(),
                    IsRead = GM.Service<HistoryService>().GetUserHistoryById(masterEnemy.Id)
                };
                enemies.Add(model);
            }
        }

        for (var i = 0; i < emptyCount; i++)
        {
            var model = new EnemyDataModel
            {
                Id = string.Empty,
                Icon = string.Empty,
                Name = "???",
                Image = string.Empty,
                Description = "???",
                Amount = string.Empty,
                IsRead = true
            };
            enemies.Add(model);
        }

        enemyFirstTab = true;
    }

    /// <summary>
    /// All four tab handlers follow the same order: hide everything, load if needed, focus the
    /// list, then show only this tab's list and info groups.
    /// </summary>
    public void OnSelectStoryTab()
    {
        HideAllPanel();

        if (!storyFirstTab)
            LoadStory();

        listInputStory.Select();
        storyGroup.alpha = 1;
        storyInfoGroup.alpha = 1;
    }

    public void OnSelectItemTab()
    {
        HideAllPanel();

        if (!itemFirstTab)
            LoadItem();

        listInputItem.Select();
        itemGroup.alpha = 1;
        itemInfoGroup.alpha = 1;
    }

    public void OnSelectWeaponTab()
    {
        HideAllPanel();

        if (!weaponFirstTab)
            LoadWeapon();

        listInputWeapon.Select();
        weaponGroup.alpha = 1;
        weaponInfoGroup.alpha = 1;
    }

    public void OnSelectEnemytab()
    {
        HideAllPanel();

        if (!enemyFirstTab)
            LoadEnemy();

        listInputEnemy.Select();
        enemyGroup.alpha = 1;
        enemyInfoGroup.alpha = 1;
    }

    public void OnSelectNpctab()
    {
    }

    /// <summary>
    /// Panels are hidden by alpha only; they stay active in the scene. Title and Description are
    /// cleared, but the image properties are not.
    /// </summary>
    private void HideAllPanel()
    {
        Title = string.Empty;
        Description = string.Empty;
        storyGroup.alpha = 0;
        itemGroup.alpha = 0;
        enemyGroup.alpha = 0;
        weaponGroup.alpha = 0;
        storyInfoGroup.alpha = 0;
        itemInfoGroup.alpha = 0;
        enemyInfoGroup.alpha = 0;
        weaponInfoGroup.alpha = 0;
        listInputStory.Deselect();
        listInputItem.Deselect();
        listInputWeapon.Deselect();
        listInputEnemy.Deselect();
    }

    /// <summary>
    /// Replaces the whole footer with back, up/down select and L1/R1 category prompts.
    /// </summary>
    public void ShowFooterGuide()
    {
        GM.UI.Camp.footer.HideAllFooter();
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
    }
}
