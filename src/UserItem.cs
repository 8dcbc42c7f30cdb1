using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
public class UserItem : UserModel
{
    public UserItem()
    {

    }

    /// <summary>
    /// Count currently held.
    /// </summary>
    public int Amount { get; set; }//số lượng item hiện biết
    /// <summary>
    /// Slots this item is equipped in; null unless set.
    /// </summary>
    public List<int> EquipSlot {get;set;}
}
