/*
 * Tracks per-user material counts in two stores, a carried inventory and a storage, and checks
 * them against a master material table. Init fetches the three CRUD stores from CrudFactory. Each
 * changing method finds a record by id, adjusts its Amount and writes it back with InsertOrUpdate.
 * ReceiveMaterial caps the inventory at the master MaxOwn and sends any excess to storage,
 * reporting the split in a ReceiveItemResult. Sale removes from the inventory, and the two Move
 * methods shift amounts between inventory and storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries a BusinessResultCode telling the caller how an operation ended.
/// </summary>
public class BusinessResult
{

    public BusinessResultCode code;

    public BusinessResult() { }
}

/// <summary>
/// amount is the part that went into the inventory and storageAmount the part sent to storage;
/// ReceiveMaterial fills both.
/// </summary>
public class ReceiveItemResult : BusinessResult
{
    public int amount;
    public int storageAmount;

    public ReceiveItemResult() { }
}

public class MoveToInventoryResult
{
    public MoveToInventoryResult() { }
}

/// <summary>
/// Serializable master data for a material; MaxOwn is the inventory cap that ReceiveMaterial
/// enforces.
/// </summary>
[Serializable]
public class MasterMaterial : MasterModel
{

    public MasterMaterial() { }

    public string Name { get; set; }

    public string Icon { get; set; }

    public int BuyPrice { get; set; }

    public string Description { get; set; }

    public int MaxOwn { get; set; }

    public string TypeName { get; set; }

    public int SellPrice { get; set; }

    public string DropSource { get; set; }

    public string DropLocation { get; set; }

    public bool CanSell { get; set; }
}


public class MaterialService
{
    private IMasterCrud<MasterMaterial> masterMaterialCrud;
    private IUserCrud<UserMaterial> userMaterialCrud;
    private IUserCrud<UserStorageMaterial> userStorageCrud;

    /// <summary>
    /// The constructor calls Init, so the stores are set as soon as the service exists.
    /// </summary>
    public MaterialService()
    {
        Init();
    }

    /// <summary>
    /// Calling Init again replaces all three stores with fresh ones from CrudFactory.
    /// </summary>
    public void Init()
    {
        this.masterMaterialCrud = CrudFactory.GetMasterCrud<MasterMaterial>();
        this.userMaterialCrud = CrudFactory.GetUserCrud<UserMaterial>();
        this.userStorageCrud = CrudFactory.GetUserCrud<UserStorageMaterial>();
    }

    public MasterMaterial GetMaterial(string id)
    {
        return masterMaterialCrud.Find(id);
    }

    public List<MasterMaterial> GetAllMaterial()
    {
        return masterMaterialCrud.GetListAll();
    }


    public UserMaterial GetUserMaterial(string id)
    {
        return userMaterialCrud.Find(id);
    }

    public UserStorageMaterial GetUserStorageMaterial(string id)
    {
        return userStorageCrud.Find(id);
    }


    public void SaveUserMaterial(UserMaterial userMat)
    {
        userMaterialCrud.InsertOrUpdate(userMat);
    }

    public List<UserMaterial> GetAllUserMaterial()
    {
        return userMaterialCrud.GetListAll();
    }

    public List<UserStorageMaterial> GetAllStorageMaterial() {
        return userStorageCrud.GetListAll();
    }

    /// <summary>
    /// Adds count to the inventory record, starting a new one at zero when the id has none; it does
    /// not look at the master record or MaxOwn.
    /// </summary>
    public void BuyMaterial(string itemID, int count)
    {
        UserMaterial inv = userMaterialCrud.Find(itemID);
        if (inv == null)
        {
            inv = new UserMaterial() { Id = itemID, Amount = 0};
        }

        inv.Amount += count;

        userMaterialCrud.InsertOrUpdate(inv);
    }

    /// <summary>
    /// Starts from a success result that reports the whole amount as received; if the id has no
    /// master record, nothing is saved and that result is returned as it is.
    /// </summary>
    public ReceiveItemResult ReceiveMaterial(string id, int amount)
    {
        ReceiveItemResult resutlRL = new ReceiveItemResult(){code = BusinessResultCode.RECEIVE_ITEM_SUCCESSFUL , amount = amount , storageAmount = 0};
        MasterMaterial masterInv = masterMaterialCrud.Find(id);
        if (masterInv != null)
        {

            UserMaterial inv = userMaterialCrud.Find(id);
            if (inv == null)
            {
                inv = new UserMaterial() { Id = id, Amount = 0 };
            }

            inv.Amount += amount;

            // Example: MaxOwn 99, holding 95, receiving 10 gives 105, so amountOverflow is 6. The
            // inventory is set to 99 and storage gains 6. The result reports amount 4,
            // storageAmount 6 and RECEIVE_ITEM_INVENTORY_FULL.
            if (inv.Amount > masterInv.MaxOwn)
            {
                int amountOverflow = inv.Amount - masterInv.MaxOwn;
                
                inv.Amount = masterInv.MaxOwn;

                UserStorageMaterial invStorage = userStorageCrud.Find(id);
                if (invStorage == null)
                {
                    invStorage = new UserStorageMaterial() { Id = id, Amount = 0 };
                }
                invStorage.Amount += amountOverflow;

                userStorageCrud.InsertOrUpdate(invStorage);
                resutlRL.code = BusinessResultCode.RECEIVE_ITEM_INVENTORY_FULL;
                resutlRL.storageAmount = amountOverflow;
                resutlRL.amount = amount - amountOverflow;
            }

            // The inventory record is saved in both cases; when there was overflow, the storage
            // record is saved first.
            userMaterialCrud.InsertOrUpdate(inv);
        }

        return resutlRL;
    }

    /// <summary>
    /// Removes count from the inventory. A missing record is logged and nothing is saved. A result
    /// below zero is logged and set to 0: holding 3 and selling 5 gives -2, which is stored as 0.
    /// </summary>
    public void Sale(string itemID, int count)
    {
        UserMaterial inv = userMaterialCrud.Find(itemID);
        if (inv == null)
        {
            Logger.LogError("ITEM INVENTORY NOT FOUND , ID =  " + itemID);
            return;
        }

        inv.Amount = inv.Amount - count;

        if (inv.Amount < 0)
        {
            Logger.LogError("ITEM NUM Error");
            inv.Amount = 0;
        }

        userMaterialCrud.InsertOrUpdate(inv);
    }


    /// <summary>
    /// Moves amount from storage to inventory. A storage record is made at zero if missing, but
    /// nothing is written unless both a master record and an inventory record exist for the id.
    /// </summary>
    public void MoveMaterialToInventory(string id , int amount)
    {
        UserMaterial inv = userMaterialCrud.Find(id);
        UserStorageMaterial user = userStorageCrud.Find(id);
        if (user == null)
        {
            user = new UserStorageMaterial() { Id = id, Amount = 0 };
        }

        MasterMaterial inventoryMaster = masterMaterialCrud.Find(id);
        if(inventoryMaster != null && inv != null) {
            inv.Amount += amount;
            user.Amount -= amount;
            userMaterialCrud.InsertOrUpdate(inv);
            userStorageCrud.InsertOrUpdate(user);
        }

    }

    /// <summary>
    /// The reverse of MoveMaterialToInventory: takes amount from the inventory and adds it to
    /// storage, under the same existence checks.
    /// </summary>
    public void MoveMaterialToStorage(string id , int amount)
    {
        UserMaterial inv = userMaterialCrud.Find(id);
        UserStorageMaterial user = userStorageCrud.Find(id);
        if (user == null)
        {
            user = new UserStorageMaterial() { Id = id, Amount = 0 };
        }

        MasterMaterial inventoryMaster = masterMaterialCrud.Find(id);
        if (inventoryMaster != null && inv != null)
        {
            inv.Amount -= amount;
            user.Amount += amount;
            userMaterialCrud.InsertOrUpdate(inv);
            userStorageCrud.InsertOrUpdate(user);
        }
    }

}
