/*
 * Save point trigger shape. SavePointView uses CenterX..Z and SizeX..Z for a box, and CenterX..Z
 * with Radius for any other collider type.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSavePoint : MasterModel {

    public MasterSavePoint()
    {

    }
    public ColliderType ColliderType { get; set; }
    public float CenterX { get; set; }
    public float CenterY { get; set; }
    public float CenterZ { get; set; }
    public float SizeX { get; set; }
    public float SizeY { get; set; }
    public float SizeZ { get; set; }
    public float Radius { get; set; }
}
