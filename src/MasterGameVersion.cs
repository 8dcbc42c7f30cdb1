/*
 * Master row carrying a single integer game version.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterGameVersion : MasterModel {

    public MasterGameVersion()
    {

    }
    public int Version { get; set; }
}
