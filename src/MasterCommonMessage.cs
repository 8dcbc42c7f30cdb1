/*
 * Common text entry with Japanese and English variants, which MessageInfo reads by language.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterCommonMessage : MasterModel {

    public MasterCommonMessage()
    {

    }
    public string JP { get; set; }
    public string EN { get; set; }
}
