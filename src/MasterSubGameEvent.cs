/*
 * Sub-quest event row that derives directly from MasterModel. It extends the main event fields
 * with a quest id and a min/max progress range.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterSubGameEvent : MasterModel {

    public MasterSubGameEvent()
    {

    }
    public string SubQuestId { get; set; }
    public int StartProgress { get; set; }
    public int EndProgress { get; set; }
    public int MinProgress { get; set; }
    public int MaxProgress { get; set; }
    public string LuaScript { get; set; }
    public EventTriggerType TriggerType { get; set; }
    public string BaseObjectId { get; set; }
}
