/*
 * Enemy group master row listing setting ids along with spawn radius, respawn time and flags.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterEnemyGroup : MasterModel {

    /// <summary>
    /// The list is created up front, so a new group has an empty EnemySettingIds rather than null.
    /// OneTimes is reset to false explicitly.
    /// </summary>
    public MasterEnemyGroup()
    {
        EnemySettingIds = new List<string>();
        OneTimes = false;
    }
    public List<string> EnemySettingIds { get; set; }
    public bool AutoSpawn { get; set; }
    public float Radius { get; set; }
    public float RespawnTime { get; set; }
    public bool OneTimes { get; set; }
}
