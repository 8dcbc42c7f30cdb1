/*
 * Drop group whose BoxId list the empty constructor leaves null.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterDropGroup : MasterModel {

    public MasterDropGroup()
    {

    }
    public List<string> BoxId { get; set; }
}
