// The camp area's part of the prefabs: what the camp screens' prefabs hold and their code reaches for. The
// weapon carousel of the camp menu, the quick slots of the inventory under its two pallets (Confirm on the focused slot
// equips it), the tabs of each tabbed dialog (a button per tab whose click calls the dialog's tab handler; the tattoo
// trees' tabs call OnTreeClick with the tree's number), the list binders of the list controllers (no rows: a row's
// select and click name the dialog's handler with the row's model; but the inventory's items, the storage's lists, the
// history's lists, the teleport's villages and the common popup's buttons have rows, as in Prefabs.Shop.cs), the buff
// rows of the tattoo panel, the world map's local maps, region labels, player icons, world pieces and footer, the
// tattoo pieces ATB_0001-ATB_0060 the tattoo views load, and the teleport cloud's animator and seat.
using System.Linq;
using ObreBex.MVVM;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void FillCamp()
    {
        // Tattoo pieces: tree n holds ATB_00(n-1)1 to ATB_00(n-1)9 (Tatoo.Type numbers the trees)
        for (int i = 1; i <= 60; i++)
        {
            string id = "ATB_00" + i.ToString("00");
            var piece = Resources.Load<GameObject>(ResourceConvention.Instance.GetFilePath(id)).AddComponent<TattooPiece>();
            piece.Id = id;
            piece.TreeId = (i - 1) / 10 + 1;
            piece.Pos = new Vector2(((i - 1) % 10) * 60, piece.TreeId * 80);
            piece.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        }

        // Camp menu: five weapon cards, the centre one (index 2) highlighted; the same cards show the weapons owned
        var menu = UIPrefab<UICampMenu>();
        menu.lstWeapon = Enumerable.Range(0, 5).Select(i =>
        {
            var card = Part<UIWeaponDataModule>(menu, "weapon" + i).gameObject.AddComponent<WeaponHighlightControl>();
            card.GetComponent<RectTransform>().anchoredPosition = new Vector2((i - 2) * 200, 0);
            card.imgHighlight = Part<Image>(card, "highlight");
            card.equipIcon = new GameObject("equip");
            card.equipIcon.transform.SetParent(card.transform, false);
            return card;
        }).ToList();
        menu.weaponsPossesion = menu.lstWeapon.Select(c => c.GetComponent<UIWeaponDataModule>()).ToList();

        // Inventory: quick slots 0-2 under pallet 1, 3-5 under pallet 2; tabs items, materials, inks
        var inventory = UIPrefab<UIInventory>();
        inventory.itemSlots = Enumerable.Range(0, 6).Select(i =>
        {
            var slot = Mapper((i < 3 ? inventory.pallet1 : inventory.pallet2).root, "slot" + i, true).gameObject.AddComponent<UIItemSlotModule>();
            slot.slot = i;
            slot.controller = inventory;
            slot.GetComponent<Button>().onClick.AddListener(slot.OnClick);
            return slot;
        }).ToList();
        CampTabs(inventory.tabs, inventory.OnSelectItemList, inventory.OnSelectMaterialList, inventory.OnSelectInkList);
        ShopRows<UIItemModule>(inventory.listItem, "items", m => m.OnClick, m => m.OnSelect).controller = inventory;
        inventory.pallet1.autoFocus = inventory.pallet2.autoFocus = false;     // the slots take focus to equip
        CampBinder(inventory.listMaterial, "materials");
        CampBinder(inventory.listInk, "inks");

        var storage = UIPrefab<UIStorage>();
        CampTabs(storage.tabs, storage.OnSelectItemList, storage.OnSelectMaterialList);
        ShopRows<UIItemModule>(storage.listItem, "items", m => m.OnClick, m => m.OnSelect).storageController = storage;
        ShopRows<UIMaterialModule>(storage.listMaterial, "materials", m => m.OnClick).storageController = storage;
        storage.scrollbars = new[] { Part<Scrollbar>(storage, "itemScroll"), Part<Scrollbar>(storage, "materialScroll") };

        var history = UIPrefab<UIHistory>();
        CampTabs(history.tabs, history.OnSelectStoryTab, history.OnSelectItemTab, history.OnSelectWeaponTab, history.OnSelectEnemytab);
        // The history's rows: selecting one (or Confirm on it) shows its entry and marks it read
        ShopRows<UIStoryModule>(history.listInputStory, "storys", m => m.OnClick).controller = history;
        ShopRows<UIItemModule>(history.listInputItem, "items", m => m.OnSelect, m => m.OnSelect).historyController = history;
        ShopRows<UIWeaponModule>(history.listInputWeapon, "weapons", m => m.OnSelect, m => m.OnSelect).controller = history;
        ShopRows<UIEnemyModule>(history.listInputEnemy, "enemies", m => m.OnSelect, m => m.OnSelect).historyController = history;

        var tattoo = UIPrefab<UITattooCamp>();
        ArgumentTabs(tattoo.tabController.root, tattoo, Trees(nameof(tattoo.OnTreeClick)));
        CampBinder(tattoo.listAttributeControler, "attributes");
        tattoo.wpBuffName = Enumerable.Range(0, 10).Select(i => Part<TextMeshProUGUI>(tattoo, "buffName" + i)).ToArray();
        tattoo.wpBuffInfo = Enumerable.Range(0, 10).Select(i => Part<TextMeshProUGUI>(tattoo, "buffInfo" + i)).ToArray();

        // World map: eight local maps (the index the map id gives), labels of the regions of map_1100, six world pieces
        var map = UIPrefab<UIWorldMap>();
        CampTabs(map.mapTypeTab, map.OnSelectLocalMap, map.OnSelectWorldMap);
        map.arrLocalMapGroup = Enumerable.Range(0, 8).Select(i =>
        {
            var group = Part<CanvasGroup>(map, "localMap" + i);
            group.GetComponent<RectTransform>().sizeDelta = new Vector2(2000, 2000);
            Part<Image>(group, "image");
            return group.gameObject;
        }).ToArray();
        map.PlayerIconRect = map.arrLocalMapGroup.Select(g => Part<Image>(g.transform, "player").GetComponent<RectTransform>()).ToArray();
        map.allRegionName = map.arrLocalMapGroup.Select((g, i) => new UIWorldMap.AllRegionMap
        {
            localMapId = "local" + i,
            arrRegionLocalMap = (i == 0 ? new[] { "1100_FirstRegion", "1100_Village" } : new string[0]).Select(id =>
            {
                var label = Part<TextMeshProUGUI>(g.transform, id);
                label.enabled = false;
                return new UIWorldMap.RegionMap { regionId = id, txtRegionName = label };
            }).ToArray()
        }).ToArray();
        map.worldMapPices = new[] { "map_1100", "map_9012", "map_9007", "map_5100", "map_3100", "map_5101" }.Select((id, i) =>
        {
            var piece = Part<Image>(map, id).gameObject;
            piece.transform.position = new Vector3(i * 100, 0, 0);
            return new UIWorldMap.WorldMapPices { mapId = id, mapPieces = piece };
        }).ToArray();
        map.screenViewRect.sizeDelta = new Vector2(800, 600);
        FooterHints(map.footer);

        // The teleport's villages: a row per village, Confirm on the focused one (or its click) picks it
        var teleportList = UIPrefab<UITeleport>();
        ShopRows<UITeleVillageModule>(teleportList.listButton, "villages", m => m.OnClick).controller = teleportList;

        // The common popup's buttons: a row per button, Confirm on the focused one calls back with its index
        var popup = UIPrefab<UICommonPopup>();
        ShopRows<UICustomButton>(popup.transBoxButton.gameObject.AddComponent<ListInputController>(), "buttons", m => m.OnClick).controller = popup;

        // The teleport cloud: its animator plays Arrive and ComeBack; the player rides its first child
        var teleport = Resources.Load<GameObject>("Managers/TeleportManager");
        if (teleport.GetComponent<Animator>() == null) teleport.AddComponent<Animator>();
        if (teleport.transform.childCount == 0) new GameObject("cloud").transform.SetParent(teleport.transform, false);
    }

    /// The tabs of a tab controller, each a button whose click calls the dialog's handler for it.
    static void CampTabs(TabInputController tabs, params UnityAction[] clicks)
    {
        foreach (var click in clicks)
        {
            var tab = Mapper(tabs.root, "tab");
            if (click != null) tab.GetComponent<Button>().onClick.AddListener(click);
        }
    }

    /// The list binder a list controller sits in, bound to the dialog's list of that name.
    static void CampBinder(ListInputController list, string member)
    {
        list.gameObject.AddComponent<ObservableListBinder>().observableList.member = member;
    }
}
