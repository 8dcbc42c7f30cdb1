/*
 * Keeps per-id buy-back entries in a user CRUD store. SaveRePurchase adds to an entry or creates
 * it with a type, and RePurchase takes from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RepurchaseService
{
    private IUserCrud<UserRepurchase> userRepurchaseCrud;
    public RepurchaseService()
    {
        Init();
    }

    public void Init()
    {
        this.userRepurchaseCrud = CrudFactory.GetUserCrud<UserRepurchase>();
    }

    public UserRepurchase GetRepurchase(string Id)
    {
        return userRepurchaseCrud.Find(Id);
    }

    public List<UserRepurchase> GetAllRepurchase()
    {
        return userRepurchaseCrud.GetListAll();
    }

    /// <summary>
    /// An existing entry only gains amount; type is used only when a new entry is created.
    /// </summary>
    public void SaveRePurchase(string _Id, int amount , int type)
    {
        UserRepurchase repurchase = GetRepurchase(_Id);
        if (repurchase != null)
        {
            repurchase.Amount += amount;
        }
        else {
            repurchase = new UserRepurchase()
            {
                Id = _Id,
                Amount = amount,
                Type = type
            };
        }

        userRepurchaseCrud.InsertOrUpdate(repurchase);
    }

    /// <summary>
    /// Subtracts amount and deletes the entry once the count reaches zero or below. For example, 3
    /// minus 3 deletes the entry, while 3 minus 1 keeps 2.
    /// </summary>
    public void RePurchase(string _Id , int amount)
    {
        UserRepurchase repurchase = GetRepurchase(_Id);
        
        repurchase.Amount -= amount;
        if (repurchase.Amount > 0)
        {
            userRepurchaseCrud.InsertOrUpdate(repurchase);
        }
        else
        {
            userRepurchaseCrud.Delete(_Id);
        }
    }
}
