/*
 * Flattens a main or sub game event from master data into one serializable value. The constructor
 * used decides whether the sub-quest fields are filled. Main events get -1 for minProgress and
 * maxProgress and a null subQuestId, which makes IsSubQuest false. Reset returns every field to
 * the sentinels -1, null or EventTriggerType.NULL.
 */
using System;

[Serializable]
public struct EventData
{
    public string           eventId;
    public string           subQuestId;
    public int              startProgress;
    public int              endProgress;
    public int              minProgress;
    public int              maxProgress;
    public string           luaScript;
    public EventTriggerType triggerType;
    public string baseObjectId;

    public EventData(MasterGameEvent gameEvent)
    {
        this.eventId        = gameEvent.Id;
        this.startProgress  = gameEvent.StartProgress;
        this.endProgress    = gameEvent.EndProgress;
        this.luaScript      = gameEvent.LuaScript;
        this.triggerType    = gameEvent.TriggerType;
        this.baseObjectId   = gameEvent.BaseObjectId;

        // Main events have no progress range of their own, so -1 stands for unset here.
        this.minProgress = -1;
        this.maxProgress = -1;
        this.subQuestId  = null;
    }

    public EventData(MasterSubGameEvent gameSubEvent)
    {
        this.eventId        = gameSubEvent.Id;
        this.startProgress  = gameSubEvent.StartProgress;
        this.endProgress    = gameSubEvent.EndProgress;
        this.luaScript      = gameSubEvent.LuaScript;
        this.triggerType    = gameSubEvent.TriggerType;
        this.baseObjectId   = gameSubEvent.BaseObjectId;

        this.minProgress    = gameSubEvent.MinProgress;
        this.maxProgress    = gameSubEvent.MaxProgress;
        this.subQuestId     = gameSubEvent.SubQuestId;
    }

    public bool IsSubQuest
    {
        get
        {
            // An empty subQuestId counts the same as null, so such an event is treated as a main
            // event.
            return !string.IsNullOrEmpty(subQuestId);
        }
    }

    /// <summary>
    /// Unlike the main-event constructor, this also sets startProgress and endProgress to -1.
    /// Because this is a struct, calling it on a copy leaves the original unchanged.
    /// </summary>
    public void Reset()
    {
        eventId = null;
        startProgress = -1;
        endProgress = -1;
        luaScript = null;
        triggerType = EventTriggerType.NULL;
        baseObjectId = null;
        minProgress = -1;
        maxProgress = -1;
        subQuestId = null;
        
    }
}
