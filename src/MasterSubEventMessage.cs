/*
 * Sub-event dialogue line. Unlike the main message, it carries a Progress value that MessageInfo
 * copies.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSubEventMessage : MasterModel {

    public MasterSubEventMessage()
    {

    }
    public string NPC_Id { get; set; }
    public int Progress { get; set; }
    public string Image { get; set; }
    public string JP { get; set; }
    public string EN { get; set; }
}
