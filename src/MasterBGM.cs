/*
 * Music master row that adds nothing to MasterSound's File and Volume.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterBGM : MasterSound {

    public MasterBGM()
    {

    }
}
