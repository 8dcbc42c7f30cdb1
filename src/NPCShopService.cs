/*
 * Turns master NPC shop rows into per-user stock records and serves shop lookups, purchases and
 * saves. GetItemShop fills the user store from the master data the first time it finds that store
 * empty, copying each row under the same Id. Purchases lower the stored Amount in place. When the
 * shop screen closes, it restores every Type 0 row flagged CanReset to 99.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MasterNPCShop : MasterModel
{
    public MasterNPCShop()
    {
        ListItem = new List<string>();
    }

    public List<string> ListItem { set; get; }

    public string Description { set; get; }
}

[System.Serializable]
public class MasterNPCShopData : MasterModel
{
    public MasterNPCShopData()
    {
    }

    public string ItemId { set; get; }

    public int Amount { set; get; }

    //0.Sellbale 1.Repurchase
    public int Type { set; get; }
}

public class NPCShopItem : UserModel
{
    public NPCShopItem() { }

    public string IDItem { set; get; }

    public int Amount { set; get; }

    //0.Sellbale 1.Repurchase
    public int Type { set; get; }
}

public class NPCShopService
{
    IMasterCrud<MasterNPCShop> masterNpcShopCrud;
    IMasterCrud<MasterNPCShopData> masterNpcShopDataCrud;
    IUserCrud<ItemShopData> itemShopDataCrud;

    public NPCShopService()
    {
        Init();
    }

    public void Init()
    {
        masterNpcShopCrud = CrudFactory.GetMasterCrud<MasterNPCShop>();
        masterNpcShopDataCrud = CrudFactory.GetMasterCrud<MasterNPCShopData>();
        itemShopDataCrud = CrudFactory.GetUserCrud<ItemShopData>();
    }

    /// <summary>
    /// CanReset is set only for sellable rows (Type 0) whose master Amount is at least 99. Type 0
    /// with 99 qualifies, while Type 0 with 50 or any Type 1 row does not. Running this again
    /// overwrites existing stock with the master values through InsertOrUpdate.
    /// </summary>
    public void InitData()
    {
        var listNPCData = masterNpcShopDataCrud.GetListAll();

        for (int i = 0; i < listNPCData.Count; i++)
        {
            ItemShopData itemShopData = new ItemShopData()
            {
                Id = listNPCData[i].Id,
                IDItem = listNPCData[i].ItemId,
                Amount = listNPCData[i].Amount,
                Type = listNPCData[i].Type,
                CanReset = listNPCData[i].Type == 0 && listNPCData[i].Amount >= 99 ? true : false
            };

            itemShopDataCrud.InsertOrUpdate(itemShopData);

        }
    }

    public MasterNPCShop GetNPCShop(string id)
    {
        return masterNpcShopCrud.Find(id);
    }

    /// <summary>
    /// A null FindOne means no user stock exists yet, so the store is seeded before the lookup by
    /// id.
    /// </summary>
    public ItemShopData GetItemShop(string id)
    {
        ItemShopData item = itemShopDataCrud.FindOne();

        if (item == null)
        {
            InitData();
        }


        return itemShopDataCrud.Find(id);
    }

    public List<ItemShopData> GetAllItemShop()
    {
        return itemShopDataCrud.GetListAll();
    }

    public void SaveItemShop(ItemShopData shopItem)
    {
        itemShopDataCrud.InsertOrUpdate(shopItem);
    }

    /// <summary>
    /// Example: a stored Amount of 99 bought with count 3 is saved as 96 under the same id.
    /// </summary>
    public void BuyItem(string itemID, int count)
    {
        var item =  itemShopDataCrud.Find(itemID);
        item.Amount = item.Amount - count;

        itemShopDataCrud.InsertOrUpdate(item);
    }
}
