/*
 * Tests the NPC services by starting a new game with a set amount of gold, running an NPC's event
 * script to open UIShop, and then driving its menu ids, dialog rows and popups. Gold, items,
 * materials, stock, weapons, tattoos and stamps are read and written through the game services, so
 * every assertion checks stored state. Open caches the UIShop handler in the shop field. Menu,
 * Leave and the shop assertions use that field, so Open must run first in each test. Leaving the
 * shop takes about 80 frames, and that delay is run before reopening.
 */
using System.Collections.Generic;
using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

/// NPC services: an NPC's Lua script opens the shop (ShowShopUI), a menu click runs the shop script's
/// Select, which opens the dialogs; rows are clicked through their modules, popups answered as their buttons do.
public class ShopTests : GameTest
{
    /// <summary>
    /// Set only by Open, and null until then.
    /// </summary>
    UIShop shop;

    /// A new game with this much gold.
    void Start(int gold)
    {
        // Gold is set after NewGame returns, so it is written to the running game's user info and
        // is not overwritten when the game starts.
        NewGame();
        SetGold(gold);
    }

    /// The NPC's talk script opens its shop.
    UIShop Open(string npcScript)
    {
        // DoEvent runs the NPC's talk script, whose ShowShopUI opens the shop. The five frames let
        // it show before the handler is read.
        GM.GameEvent.Controller.DoEvent(npcScript);
        EngineLoop.Frames(5);
        return shop = UIMan.Instance.GetHandler<UIShop>();
    }

    static void SetGold(int gold)
    {
        // The edited user info is kept only through SaveUserInfo. Gold reads it again on each
        // access.
        var info = GM.Service<UserInfoService>().GetUserInfo();
        info.Gold = gold;
        GM.Service<UserInfoService>().SaveUserInfo(info);
    }

    static int Gold { get { return GM.Service<UserInfoService>().GetUserInfo().Gold; } }

    void Menu(int id)
    {
        // Menu ids follow the shop's buttons. At the merchant, 1 is Buy, 2 Sell, 3 Buy back and 4
        // Leave. At the tattooist, 1 is Tattoos and 2 Buy ink. At the inn, 1 opens the rooms, 11
        // and 12 pick a room, 21 and 22 stay in it, and 3 opens the stamp card.
        shop.OnMenuItemClick(id);
        EngineLoop.Frames(5);
    }

    static T[] Rows<T>(ListInputController list) where T : Component
    {
        // Inactive children are skipped, so indexes count only the rows on screen.
        return list.GetComponentsInChildren<T>().Where(r => r.gameObject.activeSelf).ToArray();
    }

    static void Answer(string button)
    {
        Host.Click(button);
        EngineLoop.Frames(3);
    }

    static void Back()
    {
        // Goes back one step, closing the top dialog or, from the menu, starting to leave the
        // shop.
        GM.UI.Back();
        EngineLoop.Frames(5);
    }

    /// Leaves by the menu's last entry (the script's Shop_Cancel); the shop goes after a second.
    void Leave(int id)
    {
        shop.OnMenuItemClick(id);
        // The 80 frames cover the delay before the shop closes.
        EngineLoop.Frames(80);
    }

    [Fact]
    public void TheMerchantsScriptOpensTheShopAndBackLeavesIt()
    {
        Start(120);
        Open("NPC_MERCHANT");

        // While the shop is open, game time is paused and the NPC's event counts as running. Both
        // end once the farewell line has played and the shop has closed, about 80 frames after
        // Back.
        Assert.IsType<UIShop>(UIMan.Instance.CurrentScreen);
        Assert.Equal(new[] { "Buy", "Sell", "Buy back", "Leave" }, shop.buttons.Select(b => b._text));
        Assert.Equal(4, Rows<ItemButtonModule>(shop.lstInputControlMapper).Length);
        Assert.Equal("Welcome! What are you looking for today?", shop.NPCTalk);
        Assert.Equal(120, shop.UserMoney);
        Assert.Equal(GM.Service<TattooService>().GetTattooPointRemain(), shop.TattooPoint);
        Assert.True(GM.TimeManager.Paused);
        Assert.True(GM.GameEvent.Controller.IsRunning);

        Back();
        Assert.Equal("Thank you, come again soon!", shop.NPCTalk);
        EngineLoop.Frames(80);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.False(GM.TimeManager.Paused);
        Assert.False(UIShop.IsShopping);
        Assert.False(GM.GameEvent.Controller.IsRunning);
        NoErrors();
    }

    [Fact]
    public void ShowShopUIOpensOnlyFromTheBattleScreenWithNoDialogOpen()
    {
        NewGame();
        UIMan.Instance.ShowDialog<UIStamp>();
        EngineLoop.Frames(3);
        // With a dialog open (here UIStamp), ShowShopUI does nothing and no shop handler exists.
        GM.GameEvent.Controller.ShowShopUI("SHOP_002", "NPCSHOP_0001");
        Assert.False(UIShop.IsShopping);
        Assert.Null(UIMan.Instance.GetHandler<UIShop>());

        UIMan.Instance.HideDialog<UIStamp>();
        EngineLoop.Frames(3);
        GM.GameEvent.Controller.ShowShopUI("SHOP_002", "NPCSHOP_0001");
        EngineLoop.Frames(3);
        Assert.IsType<UIShop>(UIMan.Instance.CurrentScreen);
        // A second ShowShopUI while a shop is already open is ignored, so its inn id does not
        // reach the open shop.
        GM.GameEvent.Controller.ShowShopUI("SHOP_003", "INN_001");
        Assert.Equal("", UIMan.Instance.GetHandler<UIShop>().InnID);
    }

    [Fact]
    public void BuyingTakesGoldAndStockAndTheResettableStockRefillsOnLeaving()
    {
        Start(1000);
        Open("NPC_MERCHANT");
        Rows<ItemButtonModule>(shop.lstInputControlMapper)[0].OnClick();
        EngineLoop.Frames(5);
        var buy = UIMan.Instance.GetHandler<UIBuyItem>();
        Assert.Equal(new[] { "ITEM_0501", "ITEM_0502", "ITEM_0607", "ITEM_0608", "ITEM_0609" }, buy.items.Select(i => i.Id));

        var row = Rows<ShopItemModule>(buy.listItemCtr)[0];
        row.OnBuyItemFocus();
        // Three Right presses on ITEM_0501 at 30 gold each give a total of 90. Buying them leaves
        // 1000 - 90 = 910 gold, 3 items owned and shop stock NSD_0501 at 99 - 3 = 96.
        Press(KeyCode.RightArrow, 10, 3);
        Assert.Equal(90, buy.SumPrice);
        row.OnBuyItemClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Assert.Equal(910, Gold);
        Assert.Equal(3, GM.Service<ItemService>().GetUserItem("ITEM_0501").Amount);
        Assert.Equal(96, GM.Service<NPCShopService>().GetItemShop("NSD_0501").Amount);
        Answer("OK");

        // Tab: the tab bar clicks its Materials tab.
        Press(KeyCode.Tab, 5);
        Assert.Equal(new[] { "MAT_0501", "MAT_0502" }, buy.items.Select(i => i.Id));
        row = Rows<ShopItemModule>(buy.listItemCtr)[1];
        row.OnBuyItemFocus();
        // Two MAT_0502 at 90 each cost 180, so gold goes from 910 to 730. That buys the whole
        // stock of 2, so the row is sold out.
        Press(KeyCode.RightArrow, 10, 2);
        row.OnBuyItemClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Answer("OK");
        Assert.Equal(730, Gold);
        Assert.Equal(2, GM.Service<MaterialService>().GetUserMaterial("MAT_0502").Amount);
        Assert.True(buy.items[1].SoldOut);

        Back();
        // Back closes the buy dialog, and menu 4 leaves. On leaving, NSD_0501 refills to 99 while
        // NSD_0504 stays at 0.
        Leave(4);
        Assert.Equal(99, GM.Service<NPCShopService>().GetItemShop("NSD_0501").Amount);
        Assert.Equal(0, GM.Service<NPCShopService>().GetItemShop("NSD_0504").Amount);
        NoErrors();
    }

    [Fact]
    public void BuyQuantityStopsAtTheStockAtMaxOwnAndAtTheGold()
    {
        Start(250);
        Open("NPC_MERCHANT");
        GM.Service<ItemService>().BuyItem("ITEM_0502", 4);
        Menu(1);
        var buy = UIMan.Instance.GetHandler<UIBuyItem>();
        var rows = Rows<ShopItemModule>(buy.listItemCtr);

        // ITEM_0501: 30 gold each, 250 gold, MaxOwn 5
        rows[0].OnBuyItemFocus();
        // 250 gold would allow 8 at 30 each, but MaxOwn stops the choice at 5.
        Press(KeyCode.RightArrow, 10, 9);
        Assert.Equal(5, buy.items[0].AmountChoice);

        // ITEM_0502: 4 owned of MaxOwn 5
        rows[1].OnBuyItemFocus();
        // With 4 already owned of a MaxOwn of 5, three presses stop at 1.
        Press(KeyCode.RightArrow, 10, 3);
        Assert.Equal(1, buy.items[1].AmountChoice);

        // MAT_0502: 90 gold each, stock 2; the third costs more than 250 gold and is refused with a popup
        buy.OnButtonMaterial_Click();
        EngineLoop.Frames(3);
        // Gold is set back to 250 before the stock check. Three presses stop at the stock of 2,
        // and no popup opens, because 2 × 90 = 180 is within 250.
        SetGold(250);
        Rows<ShopItemModule>(buy.listItemCtr)[1].OnBuyItemFocus();
        Press(KeyCode.RightArrow, 10, 3);
        Assert.Equal(2, buy.items[1].AmountChoice);
        Assert.False(UIMan.Instance.IsShowingDialog<UIPopupDialog>());
        // With 100 gold, going from 1 to 2 would cost 180. The choice stays at 1 and a popup
        // opens.
        SetGold(100);
        buy.items[1].AmountChoice = 1;
        Press(KeyCode.RightArrow, 10, 1);
        Assert.Equal(1, buy.items[1].AmountChoice);
        Assert.True(UIMan.Instance.IsShowingDialog<UIPopupDialog>());
    }

    [Fact]
    public void SellingPaysTheSellPriceOfItemsAndMaterials()
    {
        Start(100);
        Open("NPC_MERCHANT");
        GM.Service<ItemService>().BuyItem("ITEM_0502", 2);
        GM.Service<MaterialService>().BuyMaterial("MAT_0501", 5);
        Menu(2);
        var sell = UIMan.Instance.GetHandler<UISell_Shop>();
        // Only owned goods are listed, each at its sell price: ITEM_0502 for 40 and, after Tab to
        // the Materials tab, MAT_0501 for 8.
        Assert.Equal(new[] { "ITEM_0502:40" }, sell.items.Select(i => i.Id + ":" + i.Price));

        Press(KeyCode.Tab, 5);
        Assert.Equal(new[] { "MAT_0501:8" }, sell.items.Select(i => i.Id + ":" + i.Price));
        var row = Rows<ShopItemModule>(sell.listItemCtr)[0];
        row.OnSellItemFocus();
        // Nine presses stop at the 5 owned, and three Left presses bring the choice to 2. Selling
        // 2 × 8 gives 100 + 16 = 116 gold and leaves 3 owned.
        Press(KeyCode.RightArrow, 10, 9);
        Assert.Equal(5, sell.items[0].AmountChoice);
        Press(KeyCode.LeftArrow, 10, 3);
        row.OnSellItemClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Assert.Equal(116, Gold);
        Assert.Equal(3, GM.Service<MaterialService>().GetUserMaterial("MAT_0501").Amount);
        Answer("OK");
        NoErrors();
    }

    [Fact]
    public void WhatWasSoldCanBeBoughtBackAtTheSamePrice()
    {
        Start(100);
        Open("NPC_MERCHANT");
        GM.Service<ItemService>().BuyItem("ITEM_0502", 3);
        Menu(2);
        var sell = UIMan.Instance.GetHandler<UISell_Shop>();
        var row = Rows<ShopItemModule>(sell.listItemCtr)[0];
        row.OnSellItemFocus();
        Press(KeyCode.RightArrow, 10, 2);
        row.OnSellItemClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Answer("OK");
        // Selling 2 of 3 at 40 each gives 100 + 80 = 180. The sale is recorded for buy back with
        // amount 2 and type 0.
        Assert.Equal(180, Gold);
        var saved = GM.Service<RepurchaseService>().GetRepurchase("ITEM_0502");
        Assert.Equal(2, saved.Amount);
        Assert.Equal(0, saved.Type);
        Back();

        Menu(3);
        var rePurchase = UIMan.Instance.GetHandler<UIRePurchase>();
        Assert.Equal(new[] { "ITEM_0502:2:40" }, rePurchase.items.Select(i => i.Id + ":" + i.AmountShop + ":" + i.Price));
        var back = Rows<ShopItemModule>(rePurchase.listItemCtr)[0];
        back.OnRePurchaseItemFocus();
        // The buy-back choice stops at the 2 sold. Buying them back at the same 40 each returns
        // gold to 100 and the items to 3, and the buy-back record and list become empty.
        Press(KeyCode.RightArrow, 10, 3);
        Assert.Equal(2, rePurchase.items[0].AmountChoice);
        back.OnRePurchaseItemClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Answer("OK");
        Assert.Equal(100, Gold);
        Assert.Equal(3, GM.Service<ItemService>().GetUserItem("ITEM_0502").Amount);
        Assert.Empty(GM.Service<RepurchaseService>().GetAllRepurchase());
        Assert.Empty(rePurchase.items);

        // The emptied list hands focus to the tab row; from the Materials tab, Down moves it into that tab's list.
        GM.Service<RepurchaseService>().SaveRePurchase("MAT_0501", 1, 1);
        rePurchase.OnButtonMaterial_Click();
        Press(KeyCode.DownArrow, 10, 1);
        Press(KeyCode.RightArrow, 10, 1);
        Press(KeyCode.Return, 10, 1);
        Answer("Yes");
        Answer("OK");
        // The MAT_0501 record is bought back at 8, so 100 - 8 = 92 gold and 1 owned.
        Assert.Equal((92, 1), (Gold, GM.Service<MaterialService>().GetUserMaterial("MAT_0501").Amount));
        NoErrors();
    }

    UIBlackSmith Smith()
    {
        Menu(1);
        // Menu 1 at the smith opens the weapon list.
        return UIMan.Instance.GetHandler<UIBlackSmith>();
    }

    static void Katana(int level, int exp)
    {
        // Writes the katana's level and experience straight into the saved weapon, so a test can
        // place it just above or below a requirement.
        var weapon = GM.Service<WeaponService>().GetUserWeapon("WEA_0001");
        weapon.Level = level;
        weapon.EXP_Current = exp;
        GM.Service<WeaponService>().SaveUserWeapon(weapon);
    }

    /// The level-2 requirements after the first one (MAT_0001 x3): one each of three other materials.
    static void OtherRequirements()
    {
        foreach (var id in new[] { "MAT_0002", "MAT_0003", "MAT_0004" }) GM.Service<MaterialService>().BuyMaterial(id, 1);
    }

    [Fact]
    public void TheBlacksmithRaisesAWeaponForItsMaterialsAndGold()
    {
        Start(1000);
        Open("NPC_SMITH");
        Katana(1, 100);
        GM.Service<MaterialService>().BuyMaterial("MAT_0001", 5);
        OtherRequirements();
        var smith = Smith();
        var row = Rows<UIWeaponDataModule>(smith.listWeaponCtr)[0];
        Assert.Equal("WEA_0001", row.DataInstance.Id);
        Assert.True(row.DataInstance.CanEvo);
        row.OnClick();
        // At level 1 with 100 experience, the raise costs 200 gold and 3 MAT_0001, shown as
        // owned/needed "5/3".
        Assert.Equal(200, smith.GoldRequire);
        Assert.Equal("5/3", smith.materials[0].DataInstance.MaterialInfo);

        row.OnEvolutionClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        var katana = GM.Service<WeaponService>().GetUserWeapon("WEA_0001");
        // The raise leaves level 2 with experience 0, 1000 - 200 = 800 gold and 5 - 3 = 2
        // MAT_0001. It also switches the player's katana to the model at index 1.
        Assert.Equal(2, katana.Level);
        Assert.Equal(0, katana.EXP_Current);
        Assert.Equal(800, Gold);
        Assert.Equal(2, GM.Service<MaterialService>().GetUserMaterial("MAT_0001").Amount);
        Assert.True(GM.Player.PlayerView.katanaModels[1].activeSelf);

        // After 300 frames the raise box is hidden and the list shows 0 of the 300 experience
        // needed at level 2.
        EngineLoop.Frames(300);
        Assert.False(smith.boxEvo.activeSelf);
        Assert.Equal("0/300", smith.weapons[0].EXPInfo);
        NoErrors();
    }

    [Fact]
    public void TheBlacksmithNeedsEveryRequirementAndStopsAtLevelFour()
    {
        // Each block leaves one requirement unmet in turn: 199 gold of 200, then 99 experience of
        // 100, then 2 MAT_0001 of 3. Smith() reopens the list after every change, so CanEvo is
        // worked out from the new state.
        Start(199);
        Open("NPC_SMITH");
        GM.Service<MaterialService>().BuyMaterial("MAT_0001", 3);
        OtherRequirements();
        Katana(1, 100);
        Assert.False(Smith().weapons[0].CanEvo);
        Back();

        SetGold(200);
        Katana(1, 99);
        Assert.False(Smith().weapons[0].CanEvo);
        Back();

        Katana(1, 100);
        GM.Service<MaterialService>().Sale("MAT_0001", 1);
        Assert.False(Smith().weapons[0].CanEvo);
        Back();

        GM.Service<MaterialService>().BuyMaterial("MAT_0001", 1);
        Assert.True(Smith().weapons[0].CanEvo);
        Back();

        // Level 4 is the highest. The weapon shows MAX as its experience, cannot be raised, and a
        // raise click opens no popup.
        Katana(4, 0);
        var max = Rows<UIWeaponDataModule>(Smith().listWeaponCtr)[0];
        Assert.True(max.DataInstance.MaxLevel);
        Assert.False(max.DataInstance.CanEvo);
        Assert.Equal("MAX", max.DataInstance.EXPInfo);
        max.OnEvolutionClick();
        EngineLoop.Frames(2);
        Assert.False(UIMan.Instance.IsShowingDialog<UIPopupDialog>());
    }

    [Fact]
    public void BuyingInkSpendsGoldAndAGoldShortfallIsRefused()
    {
        Start(400);
        Open("NPC_TATTOOIST");
        Assert.Equal(new[] { "Tattoos", "Buy ink", "Leave" }, shop.buttons.Select(b => b._text));
        Menu(2);
        var ink = UIMan.Instance.GetHandler<UIInkShop>();
        // Both inks cost 300. The first purchase leaves 400 - 300 = 100 gold, and the ink is owned
        // and shown as in use.
        Assert.Equal(new[] { "INK_0001:300", "INK_0002:300" }, ink.lstInk.Select(i => i.InkId + ":" + i.Price));

        var rows = Rows<InkShopModule>(ink.lic);
        rows[0].OnClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Assert.Equal(100, Gold);
        Assert.NotNull(GM.Service<TattooService>().GetUserInk("INK_0001"));
        Assert.True(ink.lstInk[0].IsUse);

        rows[1].OnClick();
        EngineLoop.Frames(2);
        // The second ink costs 300 with only 100 gold, so the purchase is refused with a popup,
        // and neither gold nor inks change.
        Assert.Equal("Not enough gold.", UIMan.Instance.GetHandler<UIPopupDialog>().Message);
        Answer("OK");
        Assert.Equal(100, Gold);
        Assert.Null(GM.Service<TattooService>().GetUserInk("INK_0002"));
        NoErrors();
    }

    /// The tattooist's Tattoos entry at this player level, on the first tree (its tab's click).
    UITattooEdit TattooEdit(string level)
    {
        Open("NPC_TATTOOIST");
        // The player level is written after the shop opens but before Menu(1), so the tattoo
        // dialog reads its points from that level. OnTreeClick(1) selects the first tree.
        var info = GM.Service<UserInfoService>().GetUserInfo();
        info.Level = level;
        GM.Service<UserInfoService>().SaveUserInfo(info);
        Menu(1);
        var edit = UIMan.Instance.GetHandler<UITattooEdit>();
        edit.OnTreeClick(1);
        EngineLoop.Frames(3);
        return edit;
    }

    TattooAttributeModule Attribute(UITattooEdit edit, string id)
    {
        // Finds a shown row by attribute id, and throws if that attribute has no row.
        return Rows<TattooAttributeModule>(edit.attributeControler).First(r => r.DataInstance.AttributeId == id);
    }

    [Fact]
    public void TattoosOpenTakeAndReleaseInkAndReset()
    {
        Start(0);
        var tattoo = GM.Service<TattooService>();
        tattoo.BuyInk("INK_0001");
        GM.Service<ItemService>().BuyItem(GlobalDefine.ITEM_TATTOO_RESET_TREE, 1);
        GM.Service<ItemService>().BuyItem(GlobalDefine.ITEM_TATTOO_RESET_ALL, 1);
        var edit = TattooEdit("LV_003");
        int points = tattoo.GetTattooPointRemain();

        Attribute(edit, "ATB_0002").OnClick();
        Attribute(edit, "ATB_0003").OnClick();
        // Opening ATB_0002 and ATB_0003 spends the sum of their PointRequire values. The dialog
        // and the shop then show the same remaining points.
        int spent = tattoo.GetMasterTattooAttribute("ATB_0002").PointRequire + tattoo.GetMasterTattooAttribute("ATB_0003").PointRequire;
        Assert.Equal(points - spent, edit.TattooPoint);
        Assert.Equal(edit.TattooPoint, shop.TattooPoint);
        int atk = GM.Player.GetTattooBuff(TattooType.ATK);

        // Clicking an attribute that is already open brings up the ink list. Slotting INK_0001
        // puts the ink's name in the description and raises the ATK buff by the ink's BuffValue.
        Attribute(edit, "ATB_0003").OnClick();
        EngineLoop.Frames(3);
        Rows<InkModule>(edit.inkControler)[0].OnClick();
        Assert.Equal("INK_0001", tattoo.GetIdInkInSlot("ATB_0003"));
        Assert.Equal("Crimson Ink", edit.attributes.First(a => a.AttributeId == "ATB_0003").Description);
        Assert.Equal(atk + tattoo.GetMasterInk("INK_0001").BuffValue, GM.Player.GetTattooBuff(TattooType.ATK));
        Back();

        // Clicking the slotted attribute asks whether to release the ink. Answering Yes empties
        // the slot, marks the ink as free and restores the earlier ATK buff.
        Attribute(edit, "ATB_0003").OnClick();
        EngineLoop.Frames(2);
        Answer("Yes");
        Assert.Equal("", tattoo.GetIdInkInSlot("ATB_0003"));
        Assert.False(tattoo.GetUserInk("INK_0001").InkStatus);
        Assert.Equal(atk, GM.Player.GetTattooBuff(TattooType.ATK));

        // Y resets the tree with its item. ATB_0002 closes, ATB_0001 stays open, the points go
        // back to the value taken before opening anything, and the reset item is used up.
        Press(KeyCode.Y, 10, 1);
        Answer("Yes");
        Assert.Null(tattoo.GetUserTattooAttribute("ATB_0002"));
        Assert.NotNull(tattoo.GetUserTattooAttribute("ATB_0001"));
        Assert.Equal(points, tattoo.GetTattooPointRemain());
        Assert.Equal(0, GM.Service<ItemService>().GetItemAmount(GlobalDefine.ITEM_TATTOO_RESET_TREE));

        Attribute(edit, "ATB_0002").OnClick();
        // PageUp resets everything with the other item, which is used up in the same way.
        Press(KeyCode.PageUp, 10, 1);
        Answer("Yes");
        Assert.Null(tattoo.GetUserTattooAttribute("ATB_0002"));
        Assert.Equal(0, GM.Service<ItemService>().GetItemAmount(GlobalDefine.ITEM_TATTOO_RESET_ALL));
        NoErrors();
    }

    [Fact]
    public void TattooPointsAndPrerequisitesGateOpeningAndResetAllNeedsItsItem()
    {
        Start(0);
        var tattoo = GM.Service<TattooService>();
        var edit = TattooEdit("LV_001");
        int total = tattoo.GetTattooPointWithLevelCurernt();
        // The points shown are the total for the current level minus the points already used.
        Assert.Equal(total - tattoo.GetTotalPointUsed(), edit.TattooPoint);

        // ATB_0003 cannot open while the attribute before it is closed; the popup names the
        // reason.
        Attribute(edit, "ATB_0003").OnClick();
        EngineLoop.Frames(2);
        Assert.Null(tattoo.GetUserTattooAttribute("ATB_0003"));
        Assert.Equal("The tattoo before it is not open.", UIMan.Instance.GetHandler<UIPopupDialog>().Message);
        Answer("OK");

        var info = GM.Service<UserInfoService>().GetUserInfo();
        // At LV_000 there are not enough points for ATB_0002, so it stays closed.
        info.Level = "LV_000";
        GM.Service<UserInfoService>().SaveUserInfo(info);
        Attribute(edit, "ATB_0002").OnClick();
        EngineLoop.Frames(2);
        Assert.Null(tattoo.GetUserTattooAttribute("ATB_0002"));
        Assert.Equal("Not enough tattoo points.", UIMan.Instance.GetHandler<UIPopupDialog>().Message);
        Answer("OK");

        // PageUp without the reset-all item only opens a popup.
        Press(KeyCode.PageUp, 10, 1);
        Assert.Equal("You have nothing to clear them with.", UIMan.Instance.GetHandler<UIPopupDialog>().Message);
    }

    /// The inn's stay: the room (11 common, 12 best), then Stay (21, 22).
    void Stay(int room)
    {
        Open("NPC_INN");
        Menu(1);
        // Picking a room and then staying in it, using the id pairs 11/21 and 12/22.
        Menu(10 + room);
        Menu(20 + room);
    }

    [Fact]
    public void ACommonRoomCostsItsPriceAndRestoresHpAndStamina()
    {
        Start(300);
        GM.Player.PlayerModel.Hp = 10;
        GM.Player.PlayerModel.Stamina = 5;
        Open("NPC_INN");
        Menu(1);
        Menu(11);
        // The common room costs 50, so 300 becomes 250, and HP and stamina refill to their
        // maximums. Play returns to the battle screen with a popup, and IsShopping stays true
        // until that popup is answered.
        Assert.Equal("The common room is 50 gold a night.", shop.NPCTalk);
        Menu(21);

        Assert.Equal(250, Gold);
        Assert.Equal(GM.Player.PlayerModel.HpMax, GM.Player.PlayerModel.Hp);
        Assert.Equal(GM.Player.PlayerModel.StaminaMax, GM.Player.PlayerModel.Stamina);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.Equal("HP and SP recovered.", UIMan.Instance.GetHandler<UIPopupDialog>().Message);
        Assert.True(UIShop.IsShopping);
        Answer("OK");
        Assert.False(UIShop.IsShopping);
        Assert.False(GM.GameEvent.Controller.IsRunning);
        NoErrors();
    }

    [Fact]
    public void TheBestRoomNeedsItsGoldStampsOnlyAPaidStayAndGivesBuffsAndImmunities()
    {
        Start(150);
        var immune = new List<PlayerStatus>();
        GM.Player.OnAddImmune += (status, icon, life, remain) => immune.Add(status);
        Stay(2);
        // The best room costs more than 150 gold. The stay is refused without a stamp or a buff
        // and stays in the shop. Three Backs and 80 frames leave it.
        Assert.Equal("I am afraid you do not have enough gold.", shop.NPCTalk);
        Assert.Equal((150, "---"), (Gold, Card()));
        Assert.IsType<UIShop>(UIMan.Instance.CurrentScreen);
        Assert.Equal(0, GM.Player.GetItemBuff(TattooType.HP));
        Back();
        Back();
        Back();
        EngineLoop.Frames(80);

        SetGold(300);
        Stay(2);
        // With 300 gold the best room leaves 100, so it costs 200. The stay adds one stamp, HP and
        // stamina item buffs of 20 each, and immunities in the order sleep, curse, paralysis.
        Assert.Equal((100, 1), (Gold, Card().Count(c => c == 'x')));
        Assert.Equal(20, GM.Player.GetItemBuff(TattooType.HP));
        Assert.Equal(20, GM.Player.GetItemBuff(TattooType.STAMINA));
        Assert.Equal(new[] { PlayerStatus.SLEEP, PlayerStatus.CURSE, PlayerStatus.PARALYSIS }, immune);
    }

    static string Card()
    {
        // One character per stamp, in the service's order: x for owned and - for not owned.
        return string.Concat(GM.Service<ShopService>().GetUserStampInfo().Select(s => s.IsOwned ? "x" : "-"));
    }

    [Fact]
    public void EveryStayStampsTheCardAndAFullCardGivesTheInnsRewardsInOrder()
    {
        Start(1000);
        Open("NPC_INN");
        Menu(3);
        var card = UIMan.Instance.GetHandler<UIStamp>();
        // The card has three stamp slots and starts empty. Back returns to the shop menu, and the
        // second Back leaves.
        Assert.Equal(3, card.stampItem.transform.parent.GetComponentsInChildren<UIStampItem>().Length);
        Assert.Equal("---", Card());
        Back();
        Assert.True(shop.IsShowMenuButton);
        Back();
        EngineLoop.Frames(80);

        Stay(1);
        Answer("OK");
        // The first stay adds a stamp and gives no reward yet.
        Assert.Equal(1, Card().Count(c => c == 'x'));
        Assert.Null(GM.Service<ItemService>().GetUserItem("ITEM_0501"));

        Stay(1);
        Answer("OK");
        // After the second stay the card reads "---" again and 2 ITEM_0501 are owned.
        Assert.Equal("---", Card());
        Assert.Equal(2, GM.Service<ItemService>().GetUserItem("ITEM_0501").Amount);
        Assert.Null(GM.Service<ItemService>().GetUserItem("ITEM_0503"));

        Stay(1);
        Answer("OK");
        Stay(1);
        Answer("OK");
        // After two more stays the reward is one ITEM_0503, and ITEM_0501 stays at 2. Four common
        // stays cost 4 × 50, leaving 1000 - 200 = 800 gold.
        Assert.Equal(1, GM.Service<ItemService>().GetUserItem("ITEM_0503").Amount);
        Assert.Equal(2, GM.Service<ItemService>().GetUserItem("ITEM_0501").Amount);
        Assert.Equal(800, Gold);

        // After RewardPlayer for INN_002 runs directly, the inn's menu no longer has a Stamp card
        // entry.
        GM.Service<ShopService>().RewardPlayer("INN_002");
        Open("NPC_INN");
        Assert.DoesNotContain("Stamp card", shop.buttons.Select(b => b._text));
        NoErrors();
    }
}
