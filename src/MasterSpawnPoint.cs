/*
 * Spawn point master row: a map, an object id, a 3D position, a Y rotation and a point type.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSpawnPoint : MasterModel {

    public MasterSpawnPoint()
    {

    }
    public string MapId { get; set; }
    public string ObjectId { get; set; }
    public float PosX { get; set; }
    public float PosY { get; set; }
    public float PosZ { get; set; }
    public float RotY { get; set; }
    public PointType PointType { get; set; }

    /// <summary>
    /// A new Vector3 is built from PosX/PosY/PosZ on each read. RotY is not included.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return new Vector3(PosX, PosY, PosZ);
        }
    }
}
