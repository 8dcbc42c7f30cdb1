/*
 * Player master row holding only the prefab to spawn.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterPlayer : MasterModel {

    public MasterPlayer()
    {

    }
    public string Prefab { get; set; }
}
