/*
 * One drop entry: an item id, a quantity and an integer probability.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterDropData : MasterModel {

    public MasterDropData()
    {

    }
    public string ItemId { get; set; }
    public int Quantity { get; set; }
    public int Probability { get; set; }
}
