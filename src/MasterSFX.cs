/*
 * Sound effect row that adds Loop and ThreeD flags to MasterSound.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSFX : MasterSound {

    public MasterSFX()
    {

    }
    public bool Loop { get; set; }
    public bool ThreeD { get; set; }
}
