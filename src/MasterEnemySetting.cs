/*
 * Enemy setting row: which enemy is used, how many of it and at what level.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterEnemySetting : MasterModel {

    public MasterEnemySetting()
    {

    }
    public string EnemyId { get; set; }
    public int Quantity { get; set; }
    public int Level { get; set; }
}
