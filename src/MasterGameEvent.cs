/*
 * Main event master row: a progress range, a Lua script name, a trigger type and the base object
 * it is tied to.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterGameEvent : MasterModel {

    public MasterGameEvent()
    {

    }
    public int StartProgress { get; set; }
    public int EndProgress { get; set; }
    public string LuaScript { get; set; }
    public EventTriggerType TriggerType { get; set; }
    public string BaseObjectId { get; set; }
}
