/*
 * User-side record of one NPC shop item's stock, type and restock flag.
 */
using UnityEngine;
using LitJson;

public class ItemShopData : UserModel
{
    public ItemShopData() { }

    #region Data
    public string IDItem { set; get; }

    public int Amount { set; get; }

    //0.Sellbale 1.Repurchase
    public int Type { set; get; }

    public bool CanReset { set; get; }
    #endregion
}
