/*
 * Drives the camp through a running game. Every test starts a new game, sets the player's state
 * directly through GM's services, and opens the camp with Escape. It then calls the dialogs'
 * handlers in the order their buttons and rows would, and asserts on both the dialogs' fields and
 * the data the services keep. The static helpers wrap each call in engine frames so shown dialogs
 * and popups have settled before the next step. Most tests walk back out with Escape, checking
 * that the battle screen is current again, and every test ends with NoErrors.
 */
using System.Linq;
using ObreBex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The camp: opened from the running game by UIBattle's ShowMenu action (Escape), its menu's buttons
/// and the dialogs they open, driven through their handlers as the prefabs' buttons and rows call them.
public class CampTests : GameTest
{
    /// <summary>
    /// Waits two frames before the click and five after it, so a dialog opened just before has
    /// settled and whatever the handler opens is showing when the caller asserts.
    /// </summary>
    static void Click(string handler, params string[] args) { EngineLoop.Frames(2); Host.Click(handler, args); EngineLoop.Frames(5); }
    /// <summary>
    /// Returns the handler of dialog type T held by UIMan. Tests compare it by reference against
    /// ShowingDialogs, and it can be null when that dialog was never shown, as the indoor and
    /// combat teleport test expects.
    /// </summary>
    static T Ui<T>() where T : UIManBase { return UIMan.Instance.GetHandler<T>(); }
    /// A button of the common popup (its row calls Callback with the button's index).
    static void Popup(int button) { EngineLoop.Frames(3); Ui<UICommonPopup>().Callback(button); EngineLoop.Frames(3); }
    /// <summary>
    /// Reads the bag entry of an item id. Tests still read Amount and EquipSlot from it after the
    /// amount has dropped to 0.
    /// </summary>
    static UserItem Bag(string id) { return GM.Service<ItemService>().GetUserItem(id); }

    /// Items picked up (the first-item tutorial already seen); the first equippable one lands in quick slot 0.
    static void Give(string id, int amount)
    {
        GM.Service<ShopService>().UpdateTutorialCompleteById("TUT_ITEM");
        // The bag keeps up to the item's MaxOwn and the rest goes to storage: ITEM_0001 given 12
        // with MaxOwn 10 leaves 10 in the bag and 2 stored.
        GM.Service<ItemService>().ReceiveItem(id, amount);
    }


    [Fact]
    public void TheCampMenuPausesTheGameAndShowsTheStatus()
    {
        NewGame();
        Give("ITEM_0001", 3);
        Give("ITEM_0003", 1);
        // 250 gold and no EXP, read back as Gold 250 and EXPInfo "0/100".
        GM.Service<UserInfoService>().ReceiveGoldExp(250, 0);
        // The two attributes together spend 3 of level 1's 4 tattoo points, which leaves the "1"
        // asserted as TattooPoint.
        GM.Service<TattooService>().OpenAttribute("ATB_0031");
        GM.Service<TattooService>().OpenAttribute("ATB_0032");      // ATK +20%, 3 of the 4 points of level 1
        // Applies the opened attributes' buffs to the player before the menu reads its ATK values.
        GM.Player.SetAllBuffFromTattoo();
        GM.Player.UseItem("ITEM_0003");                             // item ATK +20%
        // 60 of the 100 maximum gives both the "60/100" HPInfo and the HEALTH POINT label.
        GM.Player.PlayerModel.Hp = 60;

        // Escape in the game runs ShowMenu: the camp screen becomes current and the menu dialog is
        // shown over it, with time paused.
        Press(KeyCode.Escape, 5);

        var camp = Assert.IsType<UICamp>(UIMan.Instance.CurrentScreen);
        var menu = Ui<UICampMenu>();
        Assert.Contains(menu, UIMan.Instance.ShowingDialogs);
        Assert.True(GM.TimeManager.Paused);
        // Comparing tuples checks all the status fields in one assertion: level 1, stamina full at
        // 50/50, and none of the 100 EXP needed for level 2.
        Assert.Equal((1, "60/100", "50/50", "0/100", 250, "1"), (camp.Level, camp.HPInfo, camp.STInfo, camp.EXPInfo, camp.Gold, camp.TattooPoint));
        // base 10 * 1.2 (tattoo) + katana level 1 ATK 5 = 17 on the left, 12 on the empty right; then * 1.2 (item)
        Assert.Equal((20, 14, 5, 5), (menu.AtkLeft, menu.AtkRight, menu.DEF, menu.AtkWeaponLeft));
        Assert.Equal("00:00", menu.PlayTime);
        // The potion took quick slot 0 when it was given first, so the menu's first slot shows its
        // icon and its count of 3. The ATK item was given once and used, so none of it is left.
        Assert.Equal(("item_potion", "3"), (menu.ItemSlot1, menu.ItemNum1));
        // The labels carry the same values as the camp's info strings, each behind its caption.
        Assert.Equal("EXPERIENCE: 0/100", menu.lb_EXP.text);
        Assert.Equal("HEALTH POINT: 60/100", menu.lb_HP.text);
        Assert.Equal("STAMINA: 50/50", menu.lb_SP.text);

        // A second Escape closes the camp and unpauses the game.
        Press(KeyCode.Escape, 5);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        Assert.False(GM.TimeManager.Paused);
        NoErrors();
    }

    [Fact]
    public void AWeaponGoesToEitherHandAndTakingTheOtherHandsWeaponSwapsThem()
    {
        NewGame();
        var weapons = GM.Service<WeaponService>();
        Assert.Equal(new[] { "WEA_0001" }, weapons.GetAllUserWeapon().Select(w => w.Id));   // the opening's katana
        // The great sword from its treasure chest, opened with Interaction; its script tells of it.
        GM.Player.PlayerView.TransformViewComponent.Agent.Warp(new Vector3(4, 0, 32));
        EngineLoop.Frames(70);
        // The touch puts the player in the chest's trigger, E is Interaction, the two Returns step
        // through its script's talk, and the Exit touch leaves the trigger again.
        Host.Touch("GMK_4501");
        Press(KeyCode.E, 5);
        Press(KeyCode.Return, 10);
        Press(KeyCode.Return, 10);
        Host.Touch("GMK_4501", "Exit");
        // The ids are sorted, so the check does not depend on the order GetAllUserWeapon returns.
        Assert.Equal(new[] { "WEA_0001", "WEA_0002" }, weapons.GetAllUserWeapon().Select(w => w.Id).OrderBy(i => i));
        Press(KeyCode.Escape, 5);
        var menu = Ui<UICampMenu>();
        // OnClickWeapon opens the weapon choice. Each MoveBackward turns it one place, and the 40
        // frames let that movement end before P assigns the centred weapon.
        Click("OnClickWeapon");
        Click("MoveBackward");                      // the great sword comes to the centre
        EngineLoop.Frames(40);
        Press(KeyCode.P, 5);                           // Attack2: right hand
        var info = GM.Service<UserInfoService>().GetUserInfo();
        // The katana stays in the left hand as main weapon, and the great sword becomes the
        // right-hand sub weapon.
        Assert.Equal((WeaponType.Katana, WeaponType.GreatSword), (GM.Player.LeftWeapon, GM.Player.RightWeapon));
        Assert.Equal(("WEA_0001", "WEA_0002"), (info.MainWeaponId, info.SubWeaponId));
        // The menu refreshes the right-hand icon and ATK as soon as the weapon is assigned.
        Assert.Equal(("icon_greatsword1", 18), (menu.IconWeaponRight, menu.AtkRight));

        // Assigning the katana, already held in the left hand, to the right hand swaps the two
        // hands instead of holding one weapon twice.
        Click("MoveBackward");                      // the katana, held in the left hand
        EngineLoop.Frames(40);
        Press(KeyCode.P, 5);
        info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal((WeaponType.GreatSword, WeaponType.Katana), (GM.Player.LeftWeapon, GM.Player.RightWeapon));
        // The main and sub weapon ids in the user info swap along with the hands.
        Assert.Equal(("WEA_0002", "WEA_0001"), (info.MainWeaponId, info.SubWeaponId));
        Assert.Equal(("icon_greatsword1", "icon_katana1"), (menu.IconWeaponLeft, menu.IconWeaponRight));

        Press(KeyCode.Escape, 5);                      // leaves the choice, the menu stays
        Assert.Contains(menu, UIMan.Instance.ShowingDialogs);
        Press(KeyCode.Escape, 5);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        NoErrors();
    }

    [Fact]
    public void TheInventoryUsesAndEquipsItemsListsInksAndBattleUsesTheQuickSlot()
    {
        NewGame();
        Give("ITEM_0001", 3);
        Give("ITEM_0003", 2);
        // One ink is bought so the ink list has a row to check.
        GM.Service<TattooService>().BuyInk("INK_0001");
        // HP 40 makes the potion's heal visible both here and in battle.
        GM.Player.PlayerModel.Hp = 40;
        Press(KeyCode.Escape, 5);
        Click("OnClickItem");
        var inventory = Ui<UIInventory>();
        Click("OnSelectItemList");
        Assert.Equal(new[] { "ITEM_0001", "ITEM_0003" }, inventory.items.Select(i => i.Id));
        // Quick slot 0 already holds the potion from the first Give.
        Assert.Equal("ITEM_0001", inventory.itemSlots[0].DataInstance.Id);

        // OnClickItem opens the common popup for the row; the button index chooses the action.
        inventory.OnClickItem(inventory.items[0]);
        Popup(1);                                               // Use
        // 40 + 30 = 70.
        Assert.Equal(70, GM.Player.PlayerModel.Hp);             // +30% of 100
        // One of the three potions is spent.
        Assert.Equal(2, Bag("ITEM_0001").Amount);
        // The camp's HP string follows the heal at once.
        Assert.Equal("70/100", GM.UI.Camp.HPInfo);

        inventory.OnClickItem(inventory.items.First(i => i.Id == "ITEM_0003"));
        Popup(2);                                               // Equip, then the slot
        // Slot 1 was free, so equipping needs no confirmation.
        inventory.OnClickSlot(inventory.itemSlots[1]);
        Assert.Equal(new[] { 1 }, Bag("ITEM_0003").EquipSlot);
        Assert.Equal("ITEM_0003", inventory.itemSlots[1].DataInstance.Id);

        Click("OnSelectInkList");
        Assert.Equal(("INK_0001", "Crimson Ink"), (inventory.inks.Single().InkId, inventory.inks.Single().Name));
        // NullItem is false while the ink list has a row.
        Assert.False(inventory.NullItem);

        Press(KeyCode.Escape, 5);                                  // back to the menu, then to the game
        Press(KeyCode.Escape, 5);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        // HP is lowered again so the potion from the quick slot has something to heal.
        GM.Player.PlayerModel.Hp = 40;
        Press(KeyCode.Alpha2, 5);                                  // UseItem2: quick slot 1
        // The ATK item from quick slot 1 gives its 20 item buff, and its count drops from 2 to 1.
        Assert.True(GM.Player.GetItemBuff(TattooType.ATK) == 20);
        Assert.Equal(1, Bag("ITEM_0003").Amount);
        // Alpha1 uses quick slot 0, the potion: 40 + 30 = 70.
        Press(KeyCode.Alpha1, 5);
        Assert.Equal(70, GM.Player.PlayerModel.Hp);
        // Three potions, one used in the camp and one here, leave the battle screen's slot showing
        // 1.
        Assert.Equal("1", Ui<UIBattle>().ItemNum1);
        NoErrors();
    }

    [Fact]
    public void StorageMovesItemsAndMaterialsBetweenBagAndStorage()
    {
        NewGame();
        Give("ITEM_0001", 12);                                  // MaxOwn 10: two overflow into storage
        GM.Service<MaterialService>().ReceiveMaterial("MAT_0001", 5);
        GM.GameEvent.Controller.OpenStorage();                  // as Lua OpenStorage and the storage gimmick open it
        EngineLoop.Frames(5);
        var storage = Ui<UIStorage>();
        // Storage opens as a dialog over the camp screen, starting on the storage side.
        Assert.IsType<UICamp>(UIMan.Instance.CurrentScreen);
        Assert.True(storage.InStoragePanel);
        // Storage holds only the two potions that overflowed.
        Assert.Equal(("ITEM_0001", 2), (storage.items.Single().Id, storage.items.Single().Amount));

        storage.OnSelectItem(storage.items[0]);                 // the bag is full: nothing can come out
        // RightArrow raises the amount to take out. With the bag at 10 of 10, the inventory-full
        // popup opens instead.
        Press(KeyCode.RightArrow, 5);
        // The message is compared with the localized common text rather than a fixed string.
        Assert.Equal(GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INVENTORYFULL), Ui<UIPopupDialog>().Message);
        Click("OK");

        Press(KeyCode.PageUp, 5);                                  // Square: the bag's side
        Assert.False(storage.InStoragePanel);
        storage.OnSelectItem(storage.items.Single());
        // Three presses select 3 potions to store.
        for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow, 5);
        storage.OnClickItem(storage.items.Single());
        Click("Yes");
        // Yes moves them: the bag goes from 10 to 7 and storage from 2 to 5.
        Assert.Equal((7, 5), (Bag("ITEM_0001").Amount, GM.Service<ItemService>().GetUserStorageItem("ITEM_0001").Amount));

        Press(KeyCode.Tab, 5);                                     // the materials tab
        Click("OnSelectMaterialList");
        // The panel is still on the bag's side, so the two presses select 2 of the 5 materials to
        // store.
        storage.OnSelectMaterial(storage.materials.Single());
        Press(KeyCode.RightArrow, 5);
        Press(KeyCode.RightArrow, 5);
        storage.OnClickMaterial(storage.materials.Single());
        Click("Yes");
        // 5 - 2 = 3 stay in the bag and 2 go to storage.
        Assert.Equal((3, 2), (GM.Service<MaterialService>().GetUserMaterial("MAT_0001").Amount, GM.Service<MaterialService>().GetUserStorageMaterial("MAT_0001").Amount));
        // The list row shows the bag's new amount, so the list is refreshed after the move.
        Assert.Equal(3, storage.materials.Single().Amount);

        Press(KeyCode.Escape, 5);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        // The static IsShow flag is cleared once storage closes.
        Assert.False(UIStorage.IsShow);
        NoErrors();
    }

    [Fact]
    public void HistoryListsTheStoryItemsWeaponsAndEnemiesMet()
    {
        NewGame();
        Give("ITEM_0001", 2);
        GM.Service<MaterialService>().ReceiveMaterial("MAT_0002", 1);
        // Three kills are saved for EBT_0601 through the field service, which the enemy tab reads
        // back.
        var wolf = GM.Service<FieldService>().GetUserEnemy("EBT_0601");
        wolf.KillCount = 3;
        GM.Service<FieldService>().SaveUserEnemy(wolf);
        Press(KeyCode.Escape, 5);
        Click("OnClickHistory");
        var history = Ui<UIHistory>();

        // Only STORY_0001 is unlocked; locked stories are listed with "???" as their id.
        Assert.Equal(new[] { "STORY_0001", "???", "???" }, history.storys.Select(s => s.Id));
        Assert.Equal(("Departure", "Hero woke up in the meadow."), (history.Title, history.Description));   // its focused row
        // Showing the story tab with its first row focused records STORY_0001 in the user history.
        Assert.True(GM.Service<HistoryService>().GetUserHistoryById("STORY_0001"));

        EngineLoop.Frames(70);                                  // the other tabs load a second after the show
        Click("OnSelectItemTab");
        // Items and materials share the item tab; selecting a row shows its name and buy and sale
        // prices.
        history.OnSelectButton(history.items.First(i => i.Id == "ITEM_0001"));
        Assert.Equal(("Potion", 50, 25), (history.Title, history.BuyPrice, history.SalePrice));
        history.OnSelectButton(history.items.First(i => i.Id == "MAT_0002"));
        Assert.Equal(("Wolf Fang", 60, 20), (history.Title, history.BuyPrice, history.SalePrice));

        Click("OnSelectWeaponTab");
        Assert.Equal(1, history.weapons.Count(w => w.Id != ""));  // level 1 of the one weapon owned, the katana
        // The weapon levels not owned are shown as "???", 19 of them.
        Assert.Equal(19, history.weapons.Count(w => w.Name == "???"));
        history.OnSelectButton(history.weapons.First(w => w.Id == "WPL_0101"));
        // Level 1 lights the first star only.
        Assert.Equal(("Katana", 5, 1, true, false, "WEA_0001_BG"), (history.Title, history.ATK, history.DEF, history.Star1, history.Star2, history.BGWeapon));

        Click("OnSelectEnemytab");
        var entry = history.enemies.First(e => e.Id == "EBT_0601");
        // The row's Amount is the kill count as text.
        Assert.Equal(("Meadow Slime", "3"), (entry.Name, entry.Amount));
        history.OnSelectButton(entry);
        // LivePlace puts each place on its own line, each ending with a newline.
        Assert.Equal((3, "First Meadow\nWindvane Village\n"), (history.EnemyKilled, history.LivePlace));
        NoErrors();
    }

    [Fact]
    public void TheTattooOverviewShowsTheTreesAndTheirBuffs()
    {
        NewGame();
        var tattoos = GM.Service<TattooService>();
        tattoos.BuyInk("INK_0003");                             // katana power attack +15%
        tattoos.OpenAttribute("ATB_0051");                      // ink slot, EXP +10%, 2 points
        tattoos.SetInkToAttribute("ATB_0051", "INK_0003");
        Press(KeyCode.Escape, 5);
        Click("OnClickTattoo");
        var tattoo = Ui<UITattooCamp>();
        // Level 1's 4 points minus the 2 spent on ATB_0051 leave 2.
        Assert.Equal(2, tattoo.TattooPoint);

        // OnTreeSelect focuses tree 1, and OnTreeClick opens it and lists its attributes.
        Click("OnTreeSelect", "1");
        Click("OnTreeClick", "1");
        Assert.Equal(new[] { ("ATB_0001", true, "icon_tattoo"), ("ATB_0002", false, "icon_tattoocanunlock"), ("ATB_0003", false, "icon_tattoolock") },
            tattoo.attributes.Select(a => (a.AttributeId, a.IsOpen, a.Icon)));
        // ATB_0002 needs 2 points, which the 2 left can pay, matching its can-unlock icon.
        Assert.Equal("2", tattoo.attributes[1].PointRequire);
        Click("OnAttributeSelect", "ATB_0001");
        Assert.Equal(("Katana ATK", "5%"), (tattoo.wpBuffName[0].text, tattoo.wpBuffInfo[0].text));
        // The EXP +10% of ATB_0051 shows as BuffEXP 10.
        Assert.Equal(10, tattoo.BuffEXP);
        Press(KeyCode.RightArrow, 5);
        // RightArrow moves to the buff info panel.
        Assert.True(tattoo.ShowBuffInfo);

        Click("OnTreeClick", "6");
        // In tree 6 the first row shows the ink set in its slot rather than an attribute icon.
        Assert.Equal(("ink_gold", "Golden Ink"), (tattoo.attributes[0].Icon, tattoo.attributes[0].Description));
        Click("OnAttributeSelect", "ATB_0051");                 // an ink slot: power and gauge of every weapon
        Assert.Equal(("Katana power", "15%"), (tattoo.wpBuffName[0].text, tattoo.wpBuffInfo[0].text));
        Assert.False(GM.UI.AllowBack);                          // focused on the piece
        // The first Escape leaves the focused piece and allows back again; the second closes the
        // tattoo screen back to the camp menu.
        Press(KeyCode.Escape, 5);
        Assert.True(GM.UI.AllowBack);
        Press(KeyCode.Escape, 5);
        Assert.Contains(Ui<UICampMenu>(), UIMan.Instance.ShowingDialogs);
        NoErrors();
    }

    [Fact]
    public void TheWorldMapShowsThePlayerVisitedRegionsAndBigMaps()
    {
        NewGame();
        GM.Service<HistoryService>().SavePositionVisit("REG_1100_Village");   // as the region's trigger does
        Press(KeyCode.Escape, 5);
        Click("OnClickWorldMap");
        var map = Ui<UIWorldMap>();
        var labels = map.allRegionName[0].arrRegionLocalMap;
        // The first label of region 0 stays hidden, while the visited village's label shows its
        // name.
        Assert.False(labels[0].txtRegionName.enabled);
        Assert.Equal((true, "Windvane Village"), (labels[1].txtRegionName.enabled, labels[1].txtRegionName.text));
        // The expected icon position divides the x of 10 by mapRatioX and the 20 by twice that
        // ratio.
        Assert.Equal(new Vector2(10 / map.mapRatioX, 20 / (2 * map.mapRatioX)), map.PlayerIconRect[0].anchoredPosition);
        Assert.False(map.worldMapPices[0].mapPieces.activeSelf);   // map_1100 visited
        // A map not visited keeps its cover piece active.
        Assert.True(map.worldMapPices[1].mapPieces.activeSelf);

        Press(KeyCode.Escape, 5);
        Assert.Contains(Ui<UICampMenu>(), UIMan.Instance.ShowingDialogs);
        Press(KeyCode.Escape, 5);
        Press(KeyCode.M, 5);                                       // OpenMap in the game pauses it
        Assert.Contains(map, UIMan.Instance.ShowingDialogs);
        Assert.True(GM.TimeManager.Paused);
        // Escape closes the map shown from the game and resumes time.
        Press(KeyCode.Escape, 5);
        Assert.DoesNotContain(map, UIMan.Instance.ShowingDialogs);
        Assert.False(GM.TimeManager.Paused);
        NoErrors();
    }

    /// The cloud's animation events, in the order its animation fires them.
    static void Fly()
    {
        // The events are called by hand, so the flight does not depend on the animation playing.
        var cloud = GM.Teleport;
        cloud.PlayerJumpUp();
        cloud.GetOffset();
        cloud.Complete();
        // Waits up to 300 frames for any loading to end before the landing events run.
        for (int i = 0; i < 300 && SystemSingleton<GM>.Instance.Loading; i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
        cloud.PlayerJumpDown();
        cloud.EndLocalLoading();
        // UnlockInput, called last, gives control back after landing.
        cloud.UnlockInput();
    }

    [Fact]
    public void ATeleportItemTakesThePlayerToAVisitedRegion()
    {
        NewGame();
        // Two teleport items: one is used from the inventory and the other from quick slot 0,
        // which the first of them took.
        Give("ITEM_0006", 2);
        GM.Service<HistoryService>().SavePositionVisit("REG_1100_Village");
        GM.Service<HistoryService>().SavePositionVisit("REG_1200_Port");
        Press(KeyCode.Escape, 5);
        Click("OnClickItem");
        Click("OnSelectItemList");
        var inventory = Ui<UIInventory>();
        inventory.OnClickItem(inventory.items.Single());
        Popup(1);                                               // Use
        var teleport = Ui<UITeleport>();
        // Only the visited regions are listed, followed by a Cancel row.
        Assert.Equal(new[] { "Windvane Village", "Misty Port", "Cancel" }, teleport.villages.Select(v => v.Name));

        var scene = SceneManager.GetActiveScene();
        teleport.OnClickItem(teleport.villages[0]);             // same map: the Game scene is not loaded again
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        // The item is spent when the destination is chosen, before the flight: 2 - 1 = 1.
        Assert.Equal(1, Bag("ITEM_0006").Amount);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        // The destination map and position are saved before the flight starts.
        Assert.Equal(("map_1100", 60f, 80f), (info.LastMapId, info.LastPositionX, info.LastPositionZ));
        Assert.True(GM.Teleport.IsTeleporting);
        Fly();
        // The active scene is the same one as before, so nothing was reloaded.
        Assert.Equal(scene, SceneManager.GetActiveScene());
        Assert.Equal(new Vector3(60, 0, 80), GM.Player.PlayerView.transform.position);
        // The teleport state is back to Available after landing.
        Assert.Equal(PlayerManager.TeleState.Available, GM.Player.currentTeleSate);

        Press(KeyCode.Alpha1, 5);                                  // the quick slot in battle, to the other map
        // The quick slot reopened the teleport list, and its second row takes the player to the
        // other map.
        teleport.OnClickItem(teleport.villages[1]);
        Assert.Equal("map_1200", GM.Service<UserInfoService>().GetUserInfo().LastMapId);
        Fly();
        Assert.Equal(new Vector3(36, 0, 44), GM.Player.PlayerView.transform.position);
        Assert.Equal(0, Bag("ITEM_0006").Amount);
        // Spending the last item also frees its quick slot.
        Assert.Empty(Bag("ITEM_0006").EquipSlot);
        NoErrors();
    }

    [Fact]
    public void HealsStopAtTheMaximumAndAnItemBuffReplacesOneOfItsKind()
    {
        NewGame();
        GM.Player.PlayerView.transform.position = new Vector3(500, 0, 500);    // away from the enemies
        var player = GM.Player;
        var model = player.PlayerModel;
        model.Hp = 90;
        player.UseItem("ITEM_0001");                            // +30% of 100
        model.Stamina = 10;
        player.UseItem("ITEM_0002");                            // +50% of 50
        // 90 + 30 is capped at 100; 10 + 25 = 35.
        Assert.Equal((100f, 35f), (model.Hp, model.Stamina));
        player.UseItem("ITEM_0002");
        // 35 + 25 = 60 is capped at the stamina maximum of 50.
        Assert.Equal(50, model.Stamina);

        player.UseItem("ITEM_0004");                            // DEF +15%, max HP +10% for 60 s
        player.UseItem("ITEM_0003");                            // ATK +20% for 60 s
        // Max HP becomes 100 * 1.1 = 110, and the DEF item buff is 15.
        Assert.Equal((110f, 15), (model.HpMax, player.GetItemBuff(TattooType.DEF)));
        // 160 frames of 0.25 s each pass 40 s.
        EngineLoop.Frames(160, 0.25f);
        player.UseItem("ITEM_0003");                            // replaces the ATK buff: 60 s again, not 40
        // Another 120 frames pass 30 s more. At 70 s the DEF and HP buffs of 60 s have ended,
        // while the ATK buff renewed at 40 s has 30 s left.
        EngineLoop.Frames(120, 0.25f);
        Assert.Equal((20, 0, 0), (player.GetItemBuff(TattooType.ATK), player.GetItemBuff(TattooType.DEF), player.GetItemBuff(TattooType.HP)));
        // Max HP is back to 100, and HP, which stayed at 100, fits within it.
        Assert.Equal((100f, 100f), (model.HpMax, model.Hp));
        // The battle screen's buff list keeps only the ATK buff.
        Assert.Equal(new[] { TattooType.ATK }, Ui<UIBattle>().listBuff.Select(b => b.TattooType));
        // 124 frames of 0.25 s add 31 s, 61 s after the renewal and past its 60 s.
        EngineLoop.Frames(124, 0.25f);
        Assert.Equal(0, player.GetItemBuff(TattooType.ATK));
        NoErrors();
    }

    [Fact]
    public void QuickSlotsAreEquippedReplacedOnlyWhenConfirmedUnequippedAndFreedWhenUsedUp()
    {
        NewGame();
        Give("ITEM_0001", 1);                                   // the first equippable item takes slot 0
        Give("ITEM_0003", 2);
        Assert.Equal(new[] { 0 }, Bag("ITEM_0001").EquipSlot);
        // The second item given finds slot 0 taken and is not equipped.
        Assert.Empty(Bag("ITEM_0003").EquipSlot);
        Press(KeyCode.Escape, 5);
        Click("OnClickItem");
        var inventory = Ui<UIInventory>();
        ItemDataModel Row(string id) => inventory.items.First(i => i.Id == id);

        inventory.OnClickItem(Row("ITEM_0003"));
        Popup(2);                                               // Equip
        inventory.OnClickSlot(inventory.itemSlots[0]);          // taken: asks first
        // No leaves slot 0 with the potion.
        Click("No");
        Assert.Equal(new[] { 0 }, Bag("ITEM_0001").EquipSlot);
        inventory.OnClickItem(Row("ITEM_0003"));
        Popup(2);
        inventory.OnClickSlot(inventory.itemSlots[0]);
        Click("Yes");
        Assert.Empty(Bag("ITEM_0001").EquipSlot);
        // Yes moves slot 0 from the potion to the ATK item.
        Assert.Equal(new[] { 0 }, Bag("ITEM_0003").EquipSlot);

        inventory.OnClickItem(Row("ITEM_0003"));
        Popup(3);                                               // equipped: Use, Unequip, Equip, Cancel
        // Equipping again adds slot 4 and keeps slot 0.
        inventory.OnClickSlot(inventory.itemSlots[4]);
        Assert.Equal(new[] { 0, 4 }, Bag("ITEM_0003").EquipSlot);
        inventory.OnClickItem(Row("ITEM_0003"));
        Popup(2);                                               // Unequip: every slot
        Assert.Empty(Bag("ITEM_0003").EquipSlot);
        // Every slot shows an empty id after the unequip.
        Assert.All(inventory.itemSlots, slot => Assert.True(string.IsNullOrEmpty(slot.DataInstance.Id)));

        inventory.OnClickItem(Row("ITEM_0001"));
        Popup(2);
        // The single potion goes into slot 2.
        inventory.OnClickSlot(inventory.itemSlots[2]);
        inventory.OnClickItem(Row("ITEM_0001"));
        Popup(1);                                               // Use the last one: its slot is freed
        Assert.Equal((0, 0), (Bag("ITEM_0001").Amount, Bag("ITEM_0001").EquipSlot.Count));
        // A freed slot shows an empty string as its id.
        Assert.Equal("", inventory.itemSlots[2].DataInstance.Id);
        // Items with no amount left drop out of the inventory list.
        Assert.DoesNotContain(inventory.items, i => i.Id == "ITEM_0001");
        NoErrors();
    }

    [Fact]
    public void ItemsOverflowIntoStorageUpToItsCapAndMovesStopAtTheRoomLeft()
    {
        NewGame();
        GM.Service<ShopService>().UpdateTutorialCompleteById("TUT_ITEM");
        var items = GM.Service<ItemService>();
        var result = items.ReceiveItem("ITEM_0001", 1007);      // MaxOwn 10
        // 1007 - 10 = 997 go to storage.
        Assert.Equal((BusinessResultCode.RECEIVE_ITEM_INVENTORY_FULL, 10, 997), (result.code, result.amount, result.storageAmount));
        result = items.ReceiveItem("ITEM_0001", 3);             // storage would pass 999: nothing is kept
        Assert.Equal(BusinessResultCode.RECEIVE_ITEM_UNSUCCESSFUL, result.code);
        // The refused receive leaves both the bag and storage as they were.
        Assert.Equal((10, 997), (Bag("ITEM_0001").Amount, items.GetUserStorageItem("ITEM_0001").Amount));
        var materials = GM.Service<MaterialService>();
        // 25 - 20 = 5 of the material go to storage.
        Assert.Equal(5, materials.ReceiveMaterial("MAT_0003", 25).storageAmount);     // MaxOwn 20
        Assert.Equal(20, materials.GetUserMaterial("MAT_0003").Amount);

        // Using one item drops the bag from 10 to 9, leaving room for 1.
        items.UseItem("ITEM_0001");
        GM.GameEvent.Controller.OpenStorage();
        EngineLoop.Frames(5);
        var storage = Ui<UIStorage>();
        storage.OnSelectItem(storage.items.Single());           // 997 stored, room for 1 in the bag
        for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow, 5);
        // Three presses stop at 1, the room left in the bag.
        Assert.Equal(1, storage.items.Single().SelectedNum);
        Press(KeyCode.PageUp, 5);
        storage.OnSelectItem(storage.items.Single());           // 9 in the bag, room for 2 in storage
        for (int i = 0; i < 4; i++) Press(KeyCode.RightArrow, 5);
        // Four presses stop at 2, the room between 997 and storage's cap of 999.
        Assert.Equal(2, storage.items.Single().SelectedNum);
        storage.OnClickItem(storage.items.Single());
        Click("Yes");
        // 9 - 2 = 7 stay in the bag, and storage reaches 997 + 2 = 999.
        Assert.Equal((7, 999), (Bag("ITEM_0001").Amount, items.GetUserStorageItem("ITEM_0001").Amount));
        NoErrors();
    }

    [Fact]
    public void AHistoryEntryIsMarkedReadOnceAndLockedEntriesAreNeither()
    {
        NewGame();
        Give("ITEM_0001", 1);
        Press(KeyCode.Escape, 5);
        Click("OnClickHistory");
        var history = Ui<UIHistory>();
        Click("OnSelectStoryTab");
        Assert.False(history.storys[0].IsRead);
        history.OnSelectButton(history.storys[0]);
        // Selecting the same story a second time must not add another history entry.
        history.OnSelectButton(history.storys[0]);
        history.OnSelectButton(history.storys[1]);              // locked: the panel keeps the last entry
        Assert.Equal("Departure", history.Title);
        EngineLoop.Frames(70);
        Click("OnSelectItemTab");
        history.OnSelectButton(history.items.First(i => i.Id == "ITEM_0001"));
        history.OnSelectButton(history.items.Last());           // an empty cell
        // Only opened entries are recorded, and each only once: the locked story and the empty
        // cell add nothing.
        Assert.Equal(new[] { "ITEM_0001", "STORY_0001" }, GM.Service<HistoryService>().GetAllUserHistory().Select(h => h.Id).OrderBy(id => id));

        Press(KeyCode.Escape, 5);
        Click("OnClickHistory");
        Click("OnSelectStoryTab");
        Assert.Equal(new[] { true, true, true }, history.storys.Select(s => s.IsRead));   // locked ones count as read
        NoErrors();
    }

    [Fact]
    public void TeleportIsRefusedIndoorsAndInCombat()
    {
        NewGame();
        Give("ITEM_0006", 1);
        GM.Service<HistoryService>().SavePositionVisit("REG_1100_Village");
        UIManExt.IsJumpInHouse = true;                          // inside a house
        // ITEM_0006 is in quick slot 0, so Alpha1 tries to use it.
        Press(KeyCode.Alpha1, 5);                                  // the quick slot in battle
        Assert.Equal("You cannot use this indoors.", Ui<UIPopupDialog>().Message);
        // The refusal popup pauses the game until OK closes it.
        Assert.True(GM.TimeManager.Paused);
        Click("OK");
        Assert.False(GM.TimeManager.Paused);
        // After OK, time runs again and back is allowed again.
        Assert.True(GM.UI.AllowBack);

        UIManExt.IsJumpInHouse = false;
        Object.FindObjectsOfType<EnemyView>().First(e => e.InCombat != null).Attack();   // an enemy attacks: combat
        Press(KeyCode.Escape, 5);
        Click("OnClickItem");
        Click("OnSelectItemList");
        var inventory = Ui<UIInventory>();
        inventory.OnClickItem(inventory.items.Single());
        Popup(1);                                               // Use
        Assert.Equal("You cannot use this in combat.", Ui<UIPopupDialog>().Message);
        Click("OK");
        // The item is kept, and no teleport dialog was ever shown.
        Assert.Equal(1, Bag("ITEM_0006").Amount);
        Assert.Null(Ui<UITeleport>());
        NoErrors();
    }
}
