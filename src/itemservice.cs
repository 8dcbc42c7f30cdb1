/*
 * Manages the player's inventory, an overflow storage and enemy drop rolls over item, drop,
 * drop-data and drop-group master tables. Drop rolls each configured drop kind of an enemy with a
 * weighted random pick, where the leftover probability means no drop, then rolls at most one
 * treasure from the enemy's drop group. ReceiveItem is the entry point for gains. Gold and EXP
 * items go to UserInfoService; other items fill the inventory up to MaxOwn, with the excess sent
 * to storage capped at 999. Equip slots are integer lists on each inventory record; slot lookups
 * take the first record holding the slot, and emptying an item clears its slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class ItemService
{
    private IMasterCrud<MasterItem> itemCrud;
    private IMasterCrud<MasterEnemyDrop> enemyDropCrud;
    private IMasterCrud<MasterDropData> dropDataCrud;
    private IMasterCrud<MasterDropGroup> dropGroupCrud;
    private IUserCrud<UserItem> userItemCrud;
    private IUserCrud<UserStorageItem> userStorageCrud;
    /// <summary>
    /// Raised from ReceiveItem for each equipable item that is not gold or EXP, whatever the
    /// storage outcome.
    /// </summary>
    public System.Action OnReceiveItem { get; set; }
    /// <summary>
    ///  Contructor
    /// </summary>
    public ItemService()
    {
        // Stores are assigned here so each method can use them straight after construction.
        this.Init();
    }

    /// <summary>
    /// Init Service
    /// </summary>
    public void Init()
    {
        this.itemCrud = CrudFactory.GetMasterCrud<MasterItem>();
        this.enemyDropCrud = CrudFactory.GetMasterCrud<MasterEnemyDrop>();
        this.dropDataCrud = CrudFactory.GetMasterCrud<MasterDropData>();
        this.dropGroupCrud = CrudFactory.GetMasterCrud<MasterDropGroup>();
        this.userItemCrud = CrudFactory.GetUserCrud<UserItem>();
        this.userStorageCrud = CrudFactory.GetUserCrud<UserStorageItem>();
    }

    /// <summary>
    /// Get all item in user inventory
    /// </summary>
    /// <returns></returns>
    public List<UserItem> GetAllUserItem()
    {
        return this.userItemCrud.GetListAll();
    }

    /// <summary>
    /// Return item in storage
    /// </summary>
    /// <returns></returns>
    public List<UserStorageItem> GetAllStorageItem()
    {
        return this.userStorageCrud.GetListAll();
    }

    public UserItem GetUserItem(string id)
    {
        return this.userItemCrud.Find(id);
    }
    public UserStorageItem GetUserStorageItem(string id)
    {
        return this.userStorageCrud.Find(id);
    }

    /// <summary>
    /// Only ids found in the master item table are received. No gold is taken here, and the
    /// ReceiveItem result is dropped.
    /// </summary>
    public void BuyItem(string id, int amount)
    {
        MasterItem mItem = this.GetMasterItem(id);
        if (mItem != null)
        {
            this.ReceiveItem(id, amount);
        }
    }

    public void SaleItem(string itemID, int count)
    {
        UserItem item = this.userItemCrud.Find(itemID);

        if (item == null)
        {
            Logger.LogError("ITEM INVENTORY NOT FOUND , ID =  " + itemID);
            return;
        }
        // Overselling clamps to zero with an error log. An emptied record is kept with amount 0
        // and its slots cleared, not deleted.
        item.Amount -= count;
        if (item.Amount < 0)
        {
            Logger.LogError("ITEM NUM Error");
            item.Amount = 0;
        }
        if (item.Amount <= 0)
        {
            item.EquipSlot.Clear();
        }
        this.userItemCrud.InsertOrUpdate(item);
    }

    public MasterItem GetMasterItem(string itemID)
    {
        return this.itemCrud.Find(itemID);
    }

    public List<MasterItem> GetAllMasterItem()
    {
        return this.itemCrud.GetListAll();
    }

    public DropData Drop(string enemyId)
    {
        // The enemy is used without a null check, so the id must exist.
        MasterEnemy enemy = GM.Service<FieldService>().GetEnemyById(enemyId);
        DropData data = new DropData();

        //Process Gold Drop
        if (!String.IsNullOrEmpty(enemy.GoldDrop))
        {
            // Each drop kind is rolled independently. With no gold or EXP drop configured, those
            // fields keep DropData's defaults, while missing HP, Stamina and material drops set 0
            // explicitly.
            MasterEnemyDrop goldDrop = this.enemyDropCrud.Find(enemy.GoldDrop);
            MasterDropData goldDropRand = this.DropItem(goldDrop);
            if (goldDropRand != null)
            {
                data.GoldId = goldDropRand.ItemId;
                data.Gold = goldDropRand.Quantity;
            }
            else
            {
                data.Gold = 0;
            }
        }
        //Process EXP drop
        if (!String.IsNullOrEmpty(enemy.ExpDrop))
        {
            MasterEnemyDrop expDrop = this.enemyDropCrud.Find(enemy.ExpDrop);
            MasterDropData expDropRand = this.DropItem(expDrop);
            if (expDropRand != null)
            {
                data.EXPId = expDropRand.ItemId;
                data.EXP = expDropRand.Quantity;
            }
            else
            {
                data.EXP = 0;
            }
        }
        //Process HP drop
        if (!String.IsNullOrEmpty(enemy.HPDrop))
        {
            MasterEnemyDrop hpDrop = this.enemyDropCrud.Find(enemy.HPDrop);
            MasterDropData hpDropRand = this.DropItem(hpDrop);
            if (hpDropRand != null)
            {
                data.HPId = hpDropRand.ItemId;
                data.HP = hpDropRand.Quantity;
            }
            else
            {
                data.HP = 0;
            }
        }
        else
        {
            data.HP = 0;
        }
        //Process Stamina drop
        if (!String.IsNullOrEmpty(enemy.StaminaDrop))
        {
            MasterEnemyDrop staminaDrop = this.enemyDropCrud.Find(enemy.StaminaDrop);
            MasterDropData staminaDropRand = this.DropItem(staminaDrop);
            if (staminaDropRand != null)
            {
                data.StaminaId = staminaDropRand.ItemId;
                data.Stamina = staminaDropRand.Quantity;
            }
            else
            {
                data.Stamina = 0;
            }
        }
        else
        {
            data.Stamina = 0;
        }

        //Process Material Drop
        if (!String.IsNullOrEmpty(enemy.MaterialDrop))
        {
            MasterEnemyDrop materialDrop = this.enemyDropCrud.Find(enemy.MaterialDrop);
            MasterDropData materialDropRand = this.DropItem(materialDrop);
            if (materialDropRand != null)
            {
                data.MaterialId = materialDropRand.ItemId;
                data.MaterialAmount = materialDropRand.Quantity;
            }
            else
            {
                data.MaterialAmount = 0;
            }
        }
        else
        {
            data.MaterialAmount = 0;
        }

        // Null when the enemy has no drop group, otherwise a list of zero or one treasure.
        data.Groups = this.DropGroup(enemyId);
        return data;
    }
    public MasterDropData DropItemFrom(string dropId)
    {
        // Null-tolerant form of DropItem for callers holding only a drop id.
        MasterEnemyDrop eDrop = this.enemyDropCrud.Find(dropId);
        if (eDrop != null)
        {
            return this.DropItem(eDrop);
        }
        return null;
    }

    private MasterDropData DropItem(MasterEnemyDrop enemyDrop)
    {
        List<ProportionValue<MasterDropData>> proList = new List<ProportionValue<MasterDropData>>();
        // Probability is a percentage per entry. Whatever remains below 1 goes to a null entry,
        // meaning no drop. Entries of 30 and 20 give weights 0.3, 0.2 and a 0.5 chance of null.
        float total = 1;

        for (int i = 0; i < enemyDrop.DropId.Count; i++)
        {
            MasterDropData dropData = this.dropDataCrud.Find(enemyDrop.DropId[i]);
            proList.Add(ProportionValue.Create(dropData.Probability / 100f, dropData));
            total -= dropData.Probability / 100f;
        }

        proList.Add(ProportionValue.Create<MasterDropData>(total, null));
        return ProportionValue.ChooseByRandom(proList);

    }

    public MasterDropGroup GetDropGroupData(string enemyId)
    {
        // Drop groups are keyed by enemy id; null when the enemy has none.
        MasterDropGroup group= this.dropGroupCrud.Find(enemyId);
        if (group == null)
        {
            return null;
        }
        return group;
    }
    public MasterDropData GetDropData(string dropId)
    {
        return this.dropDataCrud.Find(dropId);
    }
    public MasterItem GetItemData(string itemId)
    {
        return this.itemCrud.Find(itemId);
    }
    private List<UserTreasureGroup> DropGroup(string enemyId)
    {
        List<UserTreasureGroup> treasures = new List<UserTreasureGroup>();

        // Two-stage roll. First a box is chosen by each box's GroupProbability percentage, with
        // the remainder meaning no box. Then one entry is drawn from that box's DropId list by
        // Probability, as DropItem does.
        MasterDropGroup dropGroup = this.dropGroupCrud.Find(enemyId);
        if (dropGroup == null)
        {
            return null;
        }

        List<ProportionValue<string>> proList = new List<ProportionValue<string>>();
        float total = 1;

        // Boxes of 40 and 10 give weights 0.4, 0.1 and a 0.5 chance of no treasure.
        for (int i = 0; i < dropGroup.BoxId.Count; i++)
        {
            MasterEnemyDrop dropData = this.enemyDropCrud.Find(dropGroup.BoxId[i]);
            proList.Add(ProportionValue.Create(dropData.GroupProbability / 100f, dropGroup.BoxId[i]));
            total -= dropData.GroupProbability / 100f;
        }

        proList.Add(ProportionValue.Create<string>(total, null));

        string groupId = ProportionValue.ChooseByRandom(proList);
        //Add for Real Treasure
        if (groupId != null)
        {
            MasterEnemyDrop eDrop = this.enemyDropCrud.Find(groupId);
            List<ProportionValue<MasterDropData>> proDataList = new List<ProportionValue<MasterDropData>>();
            total = 1;
            for (int i = 0; i < eDrop.DropId.Count; i++)
            {
                MasterDropData dropData = this.dropDataCrud.Find(eDrop.DropId[i]);
                proDataList.Add(ProportionValue.Create(dropData.Probability / 100f, dropData));
                total -= dropData.Probability / 100f;
            }
            proDataList.Add(ProportionValue.Create<MasterDropData>(total, null));
            MasterDropData itemDrop = ProportionValue.ChooseByRandom(proDataList);

            if (itemDrop != null)
            {
                // Each treasure gets a new GUID as its id, so repeated drops from the same box
                // stay distinct.
                UserTreasureGroup tGroup = new UserTreasureGroup()
                {
                    Id = Guid.NewGuid().ToString(),
                    GroupId = groupId,
                    ItemId = itemDrop.ItemId,
                    Amount = itemDrop.Quantity
                };
                treasures.Add(tGroup);
            }
        }
        return treasures;
    }

    public bool IsAutoConsumeItem(string id)
    {
        // Assumes the id exists in the master table; a missing item would throw here.
        return this.itemCrud.Find(id).AutoConsume;
    }
    public ReceiveItemResult ReceiveItem(string id, int amount)
    {
        MasterItem item = this.itemCrud.Find(id);
        // The result starts as success with the full amount. An id missing from the master table
        // returns it unchanged without storing anything.
        ReceiveItemResult result = new ReceiveItemResult()
        {
            code = BusinessResultCode.RECEIVE_ITEM_SUCCESSFUL,
            amount = amount,
            storageAmount = 0,
        };

        //check fisrt weapon
        if (item != null && item.CanEquip)
        {
            // Any inventory record of an equipable item, even with amount 0, counts as already
            // owned. So auto-equip happens only when no such record exists.
            bool isFirst = true;
            List<UserItem> userList = GetAllUserItem();
            foreach (UserItem ui in userList)
            {
                MasterItem mi = GetMasterItem(ui.Id);
                if (mi.CanEquip)
                {
                    isFirst = false;
                    break;
                }
            }

            if (isFirst)
            {
                int slot = GlobalDefine.ItemPanel == 1 ? 0 : 3; //Ref Excel All Item Setting Slot
                // EquipItem saves a record with the slot before the amount is added; the Find
                // below picks that record up, so the slot survives.
                EquipItem(item.Id, slot);
            }
        }

        if (item != null)
        {
            //If it's not gold
            if (item.Gold <= 0 && item.EXP <= 0)
            {
                //get the inventory
                UserItem invItem = this.userItemCrud.Find(id);
                // A new record starts at zero with an empty slot list so the addition below works
                // the same for new and existing items.
                if (invItem == null)
                {
                    invItem = new UserItem()
                    {
                        Id = id,
                        Amount = 0,
                        EquipSlot = new List<int>(),
                    };
                }

                invItem.Amount += amount;
                if (invItem.Amount > item.MaxOwn)
                { //If it's bigger than max own, move to storage.

                    // With MaxOwn 10, 8 owned and 5 received: the total is 13, 3 goes to storage,
                    // the inventory is capped at 10, and the result reports amount 2 and
                    // storageAmount 3.
                    int storageAmount = invItem.Amount - item.MaxOwn;//amount in storage
                    invItem.Amount = item.MaxOwn;//move back to item

                    UserStorageItem sItem = this.userStorageCrud.Find(item.Id);
                    if (sItem == null)
                    {
                        sItem = new UserStorageItem()
                        {
                            Id = item.Id,
                            Amount = 0
                        };
                    }
                    sItem.Amount += storageAmount;
                    // 999 is the storage cap. When it is exceeded, neither record is saved, and the
                    // cached records get their old amounts back, so the inventory keeps its old amount.
                    if (sItem.Amount <= 999)
                    {
                        this.userStorageCrud.InsertOrUpdate(sItem);
                        this.userItemCrud.InsertOrUpdate(invItem);
                        result.storageAmount = storageAmount; // add this amount to storage
                        result.amount = amount - storageAmount; // add this amount to inventory
                        result.code = BusinessResultCode.RECEIVE_ITEM_INVENTORY_FULL;
                    }
                    else
                    {
                        // With the same 8 owned and 5 received but 998 in storage, storage returns
                        // to 998 and the inventory to 8, and the result reports nothing received.
                        sItem.Amount -= storageAmount;
                        invItem.Amount -= amount - storageAmount;
                        result.storageAmount = 0;
                        result.amount = 0;
                        result.code = BusinessResultCode.RECEIVE_ITEM_UNSUCCESSFUL;
                    }
                }
                else
                {
                    // Below the cap only the inventory record is written; storage is untouched.
                    this.userItemCrud.InsertOrUpdate(invItem);

                    // The item tutorial is skipped while a game event is running or a fight is on.
                    if (item.CanEquip && !GM.GameEvent.Controller.IsRunning && !GM.GameEvent.Fighting) //If this is not first time
                        GM.Tutorial.TutorialItem();

                }

                if (OnReceiveItem != null && item.CanEquip)
                {
                    OnReceiveItem();
                }
            }
            else
            { // If it's gold or EXP, just add them.
                // Gold takes precedence: an item with both Gold and EXP grants only gold. The
                // amount argument is not used here; the item's value is granted once through
                // ReceiveGoldExp, so tattoo buffs and the dead-player rule apply.
                if (item.Gold > 0)
                {
                    GM.Service<UserInfoService>().ReceiveGoldExp(item.Gold, 0);
                }
                else if (item.EXP > 0)
                {
                    GM.Service<UserInfoService>().ReceiveGoldExp(0, item.EXP);
                }
            }
        }
        return result;
    }

    public void EquipItem(string userItemId, int slot)
    {
        // Adds the slot without duplicating it. Other records holding the same slot keep it, and
        // slot lookups then return the first in list order. A new record is created with the slot
        // but no amount set.
        var userItem = this.userItemCrud.Find(userItemId);
        if (userItem != null)
        {
            if (!userItem.EquipSlot.Contains(slot))
            {
                userItem.EquipSlot.Add(slot);
            }
        }
        else
        {
            userItem = new UserItem()
            {
                Id = userItemId,
                EquipSlot = new List<int>() { slot }
            };
        }

        this.userItemCrud.InsertOrUpdate(userItem);
    }

    public void UnEquipItemOnSlot(string userItemId, int slot)
    {
        // Removes just this one slot from the record's list when it is present.
        var userItem = this.userItemCrud.Find(userItemId);
        if (userItem != null && userItem.EquipSlot.Contains(slot))
        {
            userItem.EquipSlot.Remove(slot);
        }
        this.userItemCrud.InsertOrUpdate(userItem);
    }

    public void UnEquipItem(string userItemId)
    {
        // Clears every slot of the record; the record must exist.
        var userItem = this.userItemCrud.Find(userItemId);
        userItem.EquipSlot.Clear();
        this.userItemCrud.InsertOrUpdate(userItem);
    }

    public int UseItem(string userItemId)
    {
        // Uses one unit and returns what remains. 0 is returned both when nothing could be used
        // and when the last unit was used.
        var userItem = this.userItemCrud.Find(userItemId);
        int amount = 0;
        if (userItem != null && userItem.Amount > 0)
        {
            userItem.Amount--;
            if (userItem.Amount <= 0)
            {
                userItem.EquipSlot.Clear();
            }
            this.userItemCrud.InsertOrUpdate(userItem);
            amount = userItem.Amount;
        }
        return amount;
    }

    public int GetItemAmount(string userItemId)
    {
        var userItem = this.userItemCrud.Find(userItemId);
        int amount = 0;
        if (userItem != null)
        {
            amount = userItem.Amount;
        }
        return amount;
    }

    public int UseItem(int slot)
    {
        // Uses one unit of the first inventory record equipped to the slot; returns 0 when no
        // record holds it.
        var userItems = this.GetAllUserItem();
        if (userItems != null && userItems.Count > 0)
        {
            var userItem = userItems.Where(ui => ui.EquipSlot.Contains(slot)).FirstOrDefault();
            if (userItem != null)
            {
                return this.UseItem(userItem.Id);
            }
        }
        return 0;
    }
    public MasterItem GetMasterItemBySlot(int slot)
    {
        // Maps a slot to the master data of the first record equipped there, or null.
        var userItems = this.GetAllUserItem();
        if (userItems != null)
        {
            var userItem = userItems.Where(ui => ui.EquipSlot.Contains(slot)).FirstOrDefault();
            if (userItem != null)
            {
                return this.GetMasterItem(userItem.Id);
            }
        }
        return null;
    }

    public MasterEnemyDrop GetEnemyDrop(string id)
    {
        return this.enemyDropCrud.Find(id);
    }
    public void MoveItemToInventory(string id, int amount)
    {
        // Acts only when both the master item and an inventory record exist. A missing storage
        // record starts from 0, and the amount is moved as given.
        UserItem userItem = this.userItemCrud.Find(id);
        UserStorageItem storageItem = this.userStorageCrud.Find(id);
        if (storageItem == null)
        {
            storageItem = new UserStorageItem
            {
                Id = id,
                Amount = 0
            };
        }

        MasterItem item = this.itemCrud.Find(id);
        if (item != null && userItem != null)
        {
            userItem.Amount += amount;
            storageItem.Amount -= amount;
            this.userItemCrud.InsertOrUpdate(userItem);
            this.userStorageCrud.InsertOrUpdate(storageItem);
        }
    }
    public void MoveItemToStorage(string id, int amount)
    {
        // Acts only when both the master item and an inventory record exist; a missing storage
        // record starts from 0.
        UserItem userItem = this.userItemCrud.Find(id);
        UserStorageItem storageItem = this.userStorageCrud.Find(id);
        if (storageItem == null)
        {
            storageItem = new UserStorageItem
            {
                Id = id,
                Amount = 0
            };
        }

        MasterItem item = this.itemCrud.Find(id);
        if (item != null && userItem != null)
        {
            userItem.Amount -= amount;
            storageItem.Amount += amount;

            if (userItem.Amount <= 0)
            {
                // An emptied inventory record loses all its equip slots.
                userItem.EquipSlot = new List<int>();
            }

            this.userItemCrud.InsertOrUpdate(userItem);
            this.userStorageCrud.InsertOrUpdate(storageItem);
        }
    }

    #region Dragon Item handle

    public bool IsOwnedAllDragonItem()
    {
        // Counts records, not amounts. Because UseDragonItem only zeroes amounts, this stays true
        // after the items have been used.
        int count = 0;
        foreach (string drItem in GlobalDefine.DRAGON_ITEMS)
        {
            if (GM.Service<ItemService>().GetUserItem(drItem) != null)
            {
                count++;
            }
        }
        if (count == GlobalDefine.DRAGON_ITEMS.Length)
        {
            return true;
        }
        return false;
    }

    public void SaveItem(UserItem item)
    {
        this.userItemCrud.InsertOrUpdate(item);
    }

    public void UseDragonItem()
    {
        // Sets each owned dragon item's amount to 0 and keeps its record.
        foreach (string drItem in GlobalDefine.DRAGON_ITEMS)
        {
            var item = GM.Service<ItemService>().GetUserItem(drItem);
            if (item != null)
            {
                item.Amount = 0;
                SaveItem(item);
            }
        }
    }
    #endregion

    #region TATOO
    /// <summary>
    /// GetBonusGoldByBuff
    /// </summary>
    /// <returns></returns>
    public int GetBonusGoldByBuff(int gold)
    {
        // Same gold buff rule as ReceiveGoldExp, without saving: any positive buff adds at least
        // 1.
        float goldBuff = GM.Service<TattooService>().GetBuff(TattooType.GOLD) / 100f;
        float gold2Exp = gold * goldBuff;
        if (goldBuff > 0)
        {
            gold2Exp = Mathf.Max(1, gold2Exp);
        }
        return gold + Mathf.RoundToInt(gold2Exp);
    }
    #endregion
}
