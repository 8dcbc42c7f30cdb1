/*
 * Camera master row holding a zoom, a position offset and a string naming the target.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterCamera : MasterModel {

    public MasterCamera()
    {

    }
    public float Zoom { get; set; }
    public float PosX { get; set; }
    public float PosY { get; set; }
    public float PosZ { get; set; }
    public string Target { get; set; }
}
