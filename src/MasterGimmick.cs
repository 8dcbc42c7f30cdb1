/*
 * Gimmick master row: its type, prefab, script, collider shape, durability, damage, drops, respawn
 * time and destroy sound.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterGimmick : MasterModel {

    public MasterGimmick()
    {

    }
    public GimmickType Type { get; set; }
    public string Prefab { get; set; }
    public string Script { get; set; }
    public bool Active { get; set; }
    /// <summary>
    /// The collider kind is a string here, whereas other master rows use the ColliderType enum.
    /// </summary>
    public string ColliderType { get; set; }
    public float CenterX { get; set; }
    public float CenterY { get; set; }
    public float CenterZ { get; set; }
    public float SizeX { get; set; }
    public float SizeY { get; set; }
    public float SizeZ { get; set; }
    /// <summary>
    /// Radius is stored separately from SizeX, unlike region and sound points, which reuse SizeX as
    /// their sphere radius.
    /// </summary>
    public float Radius { get; set; }
    public string DropId { get; set; }
    public string GoldDrop { get; set; }
    public float RespawnTime { get; set; }
    public int Durability { get; set; }
    public int Damage { get; set; }
    public string DestroySFX { get; set; }
    public bool IsEventObject { get; set; }
}
