/*
 * Enemy drop row: a group-level integer probability and a list of drop ids, which stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterEnemyDrop : MasterModel {

    public MasterEnemyDrop()
    {

    }
    public int GroupProbability { get; set; }
    public List<string> DropId { get; set; }
}
