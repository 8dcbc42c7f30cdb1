/*
 * Map jump master row: a trigger radius, a start point, a target region, a world map place and
 * flags for auto jump, special effect and active.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterMapJump : MasterModel {

    public MasterMapJump()
    {

    }
    public float Radius { get; set; }
    public string StartPoint { get; set; }
    public bool AutoJump { get; set; }
    public string TargetRegionId { get; set; }
    public bool SpecialEffect { get; set; }
    public string WorldMapPlace { get; set; }
    public bool Active { get; set; }
}
