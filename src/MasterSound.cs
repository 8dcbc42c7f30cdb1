/*
 * Base sound row holding a file name and a volume, shared by MasterBGM and MasterSFX.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSound : MasterModel {

    public MasterSound()
    {

    }
    public string File { get; set; }
    public float Volume { get; set; }
}
