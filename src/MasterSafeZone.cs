/*
 * Safe zone master row: a radius that SafeZoneView applies, plus an Active flag.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSafeZone : MasterModel
{

    public MasterSafeZone()
    {

    }
    public float Radius { get; set; }
    public bool Active { get; set; }
}
