/*
 * Main event dialogue line with an NPC id, an image, and Japanese and English text. MessageInfo
 * consumes it.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterMainEventMessage : MasterModel {

    public MasterMainEventMessage()
    {

    }
    public string NPC_Id { get; set; }
    public string Image { get; set; }
    public string JP { get; set; }
    public string EN { get; set; }
}
