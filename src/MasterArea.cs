/*
 * Area master row giving a scene name, a ground position (X and Z with a Y rotation), a three-axis
 * size and a display name.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;

[Serializable]
public class MasterArea : MasterModel {

    public MasterArea()
    {

    }
    public string Scene { get; set; }
    public float PosX { get; set; }
    public float PosZ { get; set; }
    public float RotY { get; set; }
    public float SizeX { get; set; }
    public float SizeZ { get; set; }
    public float SizeY { get; set; }
    public string AreaName { get; set; }
}
