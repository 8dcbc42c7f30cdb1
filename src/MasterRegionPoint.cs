/*
 * Region trigger master row with a shape, region and map ids, and world map details.
 * RegionPointView builds its trigger from this row.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterRegionPoint : MasterModel {

    public MasterRegionPoint()
    {

    }
    public float Rotation { get; set; }
    public float SizeX { get; set; }
    public float SizeY { get; set; }
    public float SizeZ { get; set; }
    public string RegionId { get; set; }
    public ColliderType Collider { get; set; }
    public bool IsVillage { get; set; }
    public string StartPointTeleId { get; set; }
    public string MapId { get; set; }
    public string WorldMapName { get; set; }
    public string WorldMapPlace { get; set; }

    /// <summary>
    /// SQLite4Unity3d's Ignore keeps this property out of the table mapping. It stores nothing
    /// itself and only reads and writes SizeX/SizeY/SizeZ, so setting (1,2,3) sets SizeX=1,
    /// SizeY=2, SizeZ=3.
    /// </summary>
    [Ignore]
    public Vector3 Size
    {
        get { return new Vector3(SizeX, SizeY, SizeZ); }
        set { SizeX = value.x; SizeY = value.y; SizeZ = value.z; }
    }
}
