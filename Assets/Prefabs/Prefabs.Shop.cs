// The NPC services' part of the prefabs: what the shop screen and its dialogs hold and their code
// reaches for. The shop's menu list and footer hints; the lists of the buy, sell, buy-back, blacksmith, ink and
// tattoo dialogs (vertical, in a list binder bound to the dialog's list, with a row prefab: a button with its
// ButtonMapper, Confirm clicking the focused row, and the row's module that the click names, and where the
// prefab's EventTrigger names one, the module's focus handler that selecting the row calls); their category
// tabs (a ButtonMapper per tab, its click calling the dialog's handler); the blacksmith's four material slots
// and its hidden evolution box; the tattoo dialog's buff rows; the stamp card's hidden stamp template.
using System;
using System.Linq;
using ObreBex.MVVM;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void FillShop()
    {
        var shop = UIPrefab<UIShop>("UI/Screens/");
        ShopRows<ItemButtonModule>(shop.lstInputControlMapper, "buttons", m => m.OnClick);
        FooterHints(shop.footer);

        var buy = UIPrefab<UIBuyItem>();
        ShopRows<ShopItemModule>(buy.listItemCtr, "items", m => m.OnBuyItemClick, m => m.OnBuyItemFocus);
        ArgumentTabs(buy.tabController.root, buy, (nameof(buy.OnButtonItem_Click), true), (nameof(buy.OnButtonMaterial_Click), true));

        var sell = UIPrefab<UISell_Shop>();
        ShopRows<ShopItemModule>(sell.listItemCtr, "items", m => m.OnSellItemClick, m => m.OnSellItemFocus);
        ArgumentTabs(sell.tabController.root, sell, (nameof(sell.OnButtonItem_Click), true), (nameof(sell.OnButtonMaterial_Click), true));

        var rePurchase = UIPrefab<UIRePurchase>();
        ShopRows<ShopItemModule>(rePurchase.listItemCtr, "items", m => m.OnRePurchaseItemClick, m => m.OnRePurchaseItemFocus);
        ArgumentTabs(rePurchase.listButtonCtr.root, rePurchase, (nameof(rePurchase.OnButtonItem_Click), null), (nameof(rePurchase.OnButtonMaterial_Click), null));
        rePurchase.listButtonCtr.gameObject.AddComponent<ObservableListBinder>().observableList.member = "items";
        rePurchase.listButtonCtr.nextList = rePurchase.listItemCtr;
        rePurchase.listButtonCtr.horizontal = rePurchase.listButtonCtr.changeListVertical = true;
        rePurchase.listItemCtr.prevList = rePurchase.listButtonCtr;
        rePurchase.listItemCtr.changeListVertical = true;

        var ink = UIPrefab<UIInkShop>();
        ShopRows<InkShopModule>(ink.lic, "lstInk", m => m.OnClick);

        var stamp = UIPrefab<UIStamp>();
        stamp.stampItem.AddComponent<UIStampItem>();
        stamp.stampItem.transform.SetParent(stamp.StampList.transform, false);
        stamp.stampItem.SetActive(false);

        // The blacksmith and tattoo dialogs read GM and the shop screen in their field initializers, which run
        // when the prefab loads: their prefabs load once the game runs.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "Game") return;
            var smith = UIPrefab<UIBlackSmith>();
            ShopRows<UIWeaponDataModule>(smith.listWeaponCtr, "weapons", m => m.OnEvolutionClick);
            smith.boxEvo.SetActive(false);
            if (smith.materials.Count == 0) smith.materials = Enumerable.Range(0, 4).Select(i => Part<MaterialItemModule>(smith, "material" + i)).ToList();

            var tattoo = UIPrefab<UITattooEdit>();
            ArgumentTabs(tattoo.tabController.root, tattoo, Trees(nameof(tattoo.OnTreeClick)));
            ShopRows<TattooAttributeModule>(tattoo.attributeControler, "attributes", m => m.OnClick);
            ShopRows<InkModule>(tattoo.inkControler, "inks", m => m.OnClick).uiTattooEdit = tattoo;
            if (tattoo.wpBuffName.Length > 0) return;
            tattoo.wpBuffName = Enumerable.Range(0, 10).Select(i => Part<TextMeshProUGUI>(tattoo, "buffName" + i)).ToArray();
            tattoo.wpBuffInfo = Enumerable.Range(0, 10).Select(i => Part<TextMeshProUGUI>(tattoo, "buffInfo" + i)).ToArray();
        };
    }

    /// The list binder a list controller sits in, bound to the dialog's list of that name, and its hidden row
    /// prefab: a button with its ButtonMapper (Confirm clicks the focused row) whose click calls the row's module,
    /// and, given `select`, the EventTrigger entry by which selecting the row calls the module's focus handler.
    static T ShopRows<T>(ListInputController list, string member, Func<T, UnityAction> click, Func<T, UnityAction> select = null) where T : Component
    {
        var binder = list.GetComponent<ObservableListBinder>();
        if (binder != null) return binder.contentPrefab.GetComponent<T>();
        list.root = list.transform;
        list.vertical = true;
        binder = list.gameObject.AddComponent<ObservableListBinder>();
        binder.observableList.member = member;
        var row = Mapper(list, member + "Row", true);
        var module = row.gameObject.AddComponent<T>();
        row.GetComponent<Button>().onClick.AddListener(click(module));
        if (select != null) row.gameObject.AddComponent<SelectTrigger>().onSelect.AddListener(select(module));
        row.gameObject.SetActive(false);
        binder.contentPrefab = row.gameObject;
        return module;
    }

    /// The tabs under the controller's root (TabInputController or ListInputController), unless it has them: each
    /// a button whose click calls the dialog's handler with its argument (none for null), the prefab's persistent
    /// call (OnButtonMaterial_Click true, OnTreeClick 2...).
    static void ArgumentTabs(Transform root, MonoBehaviour dialog, params (string handler, object argument)[] clicks)
    {
        if (root.GetComponentsInChildren<ButtonMapper>(true).Length > 0) return;
        for (int i = 0; i < clicks.Length; i++) PersistentCall(Mapper(root, "tab" + i), dialog, clicks[i].handler, clicks[i].argument);
    }

    /// A tattoo dialog's tree tabs: the weapons' trees 1-5 and the ink slots' 6.
    static (string, object)[] Trees(string handler) { return Enumerable.Range(1, 6).Select(tree => (handler, (object)tree)).ToArray(); }

}
