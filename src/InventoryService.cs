/*
 * Keeps item counts in the user table: adding creates a missing item at zero before increasing it,
 * and using lowers the amount and saves the result.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * - Item 목록을 들고 있어야한다.
 * - 유저가 특정 아이템을 획득할 때마다 아이템의 수량을 업데이트 한다. 
 * - 유저가 특정 아이템을 사용할 때마다 아이템의 수량을 업데이트 한다. 
 */
public class InventoryService
{
    IUserCrud<UserItem> inventoryCrud;

    public InventoryService()
    {
        Init();
    }

    public void Init()
    {
        inventoryCrud = CrudFactory.GetUserCrud<UserItem>();
    }

    public List<UserItem> GetInventory()
    {
        var allItems = inventoryCrud.GetListAll();

        return allItems;
    }

    public void AddItem(string itemID, int count)
    {
        // A missing item starts at 0, so adding 5 to a new id stores 5.
        var targetItemInfo = inventoryCrud.Find(itemID);

        if(targetItemInfo == null)
        {
            targetItemInfo = new UserItem();
            targetItemInfo.Id = itemID;
            targetItemInfo.Amount = 0;
        }

        targetItemInfo.Amount += count;

        inventoryCrud.InsertOrUpdate(targetItemInfo);
    }

    public void UseItem(string itemID, int count)
    {
        var targetItemInfo = inventoryCrud.Find(itemID);

        if (targetItemInfo == null)
        {
            // Using an unknown item logs an error and stores nothing.
            Logger.LogError($"ITEM INVENTORY NOT FOUND , ID =  {itemID}");
            return;
        }

        targetItemInfo.Amount -= count;
        // Going below zero logs an error and clamps to 0: 3 used from 2 stores 0.
        if(targetItemInfo.Amount < 0)
        {
            Logger.LogError("ITEM NUM Error");
            targetItemInfo.Amount = 0;
        }

        inventoryCrud.InsertOrUpdate(targetItemInfo);
    }
}
