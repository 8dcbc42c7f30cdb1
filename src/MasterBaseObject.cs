/*
 * Placed-object master row: the area it belongs to, its prefab, its ground position, its Y
 * rotation and an auto-spawn flag.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterBaseObject : MasterModel {

    public MasterBaseObject()
    {

    }
    public string Area { get; set; }
    public string Prefab { get; set; }
    public float PosX { get; set; }
    public float PosZ { get; set; }
    public float RotY { get; set; }
    public bool AutoSpawn { get; set; }
}
