/*
 * Sound trigger master row: a shape, a sound id, an SFX or music type, and an AutoPlay flag.
 * SoundPointView reads it.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSoundPoint : MasterModel {

    public MasterSoundPoint()
    {

    }
    public float Rotation { get; set; }
    public float SizeX { get; set; }
    public float SizeY { get; set; }
    public float SizeZ { get; set; }
    public string SoundId { get; set; }
    public SoundPointType Type { get; set; }
    public ColliderType Collider { get; set; }
    public bool AutoPlay { get; set; }

    /// <summary>
    /// Ignored by the SQLite mapping. It wraps SizeX/SizeY/SizeZ, which SoundPointView sizes its
    /// first box from.
    /// </summary>
    [Ignore]
    public Vector3 Size
    {
        get { return new Vector3(SizeX, SizeY, SizeZ); }
        set { SizeX = value.x; SizeY = value.y; SizeZ = value.z; }
    }
}
