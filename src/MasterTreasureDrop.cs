/*
 * Treasure drop row holding a BoxId list, which the empty constructor leaves null.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterTreasureDrop : MasterModel
{
    public MasterTreasureDrop()
    {
    }

    public List<string> BoxId { get; set; }
}
