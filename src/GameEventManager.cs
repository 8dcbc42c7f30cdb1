/*
 * Keeps a table of event triggers keyed by the id of the world object each is tied to, and runs
 * event scripts through a GameEventController added on demand. EndEvent saves the finished event's
 * end progress, then rescans every event and sub-event whose start progress has been reached. The
 * rescan registers triggers with GM.Objects and listens for enemy death, group clear and gimmick
 * destruction. When such a signal names a registered object, TriggerEvent starts its event.
 * Progression itself is stored in GameEventService.
 */
#define LOGGER
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObreBex;

public class GameEventManager : MonoBehaviour, IManager<GameEventManager> {

    public bool IsReady { get; set; }
    
    private GameEventController _controller;
    public GameEventController Controller
    {
        get
        {
            // Created on first access, so the first event start adds the GameEventController to
            // this object and sets EventObject on it.
            if (_controller == null)
            {
                _controller = gameObject.AddComponent<GameEventController>();
                _controller.EventObject = true;
            }
            return _controller;
        }
    }

    [SerializeField]
    private EventData currentEventData;

    /// <summary>
    /// Maps a world object id to the event data registered for it; AddEventTrigger overwrites, so
    /// each object holds at most one trigger.
    /// </summary>
    private Dictionary<string, EventData> eventTriggers = new Dictionary<string, EventData>();

    /// <summary>
    /// Coroutines queued by other code and started by ExecuteSchueduledTask.
    /// </summary>
    private List<IEnumerator> _scheduledTask = new List<IEnumerator>();

    public List<IEnumerator> ScheduledTask
    {
        get { return _scheduledTask; }
        set { _scheduledTask = value; }
    }

    public bool SaveCheckPoint { get; set; }

    public bool Fighting { get; set; }

    public bool LockBGM { get; set; }

    #region IManager implementation

    /// <summary>
    /// Not cached: every read and write goes through GameEventService, so loops that read it query
    /// the service each time.
    /// </summary>
    public int EventProgression
    {
        get { return (GM.Service<GameEventService>().GetEventProgression());}
        set { GM.Service<GameEventService>().SaveEventProgression(value); }
    }

    public void Reset()
    {
        // Only the trigger table is cleared; listeners and current event data stay until
        // ClearCache.
        eventTriggers.Clear();
    }

    public void ClearCache()
    {
        currentEventData = default(EventData);

        //Remove event listener
        if (UIEventDispatcher.Controller.ContainsEvent(GameEventName.ON_ENEMY_DIE))
        {
            UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_ENEMY_DIE, OnEnemyDie);
        }
        if (UIEventDispatcher.Controller.ContainsEvent(GameEventName.ON_GROUP_CLEAR))
        {
            UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GROUP_CLEAR, OnGroupClear);
        }
        if (UIEventDispatcher.Controller.ContainsEvent(GameEventName.ON_GIMMICK_DESTROYED))
        {
            UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GIMMICK_DESTROYED, OnGimmickDestroyed);
        }
    }

    public EventData CurrentEventData
    {
        get { return currentEventData; }
    }

    public GameEventManager Init()
    {
        if (IsReady)
        {
            return this;
        }

        IsReady = true;

        return this;
    }

    public void TriggerEvent(string triggerId)
    {
        // Unknown ids only log a warning and leave currentEventData unchanged.
        if (eventTriggers.ContainsKey(triggerId))
        {
            //Get current event status
            currentEventData = eventTriggers[triggerId];

            //Udate event trigger event (enemy die, group die, pipe destroy...)
            if (currentEventData.triggerType == EventTriggerType.ENTER ||
                currentEventData.triggerType == EventTriggerType.DIE)
            {
                // For ENTER and DIE triggers the type is cleared before the data goes to
                // GM.Objects.ActiveTrigger. When that call returns true the entry is dropped, so
                // the dispatcher handlers ignore that object afterwards.
                currentEventData.triggerType = EventTriggerType.NULL;
                if (GM.Objects.ActiveTrigger(currentEventData))
                {
                    //Remove from event trigger list
                    RemoveEventTrigger(currentEventData.baseObjectId);
                }
            }

            StartEventAutomatically(currentEventData.eventId, currentEventData.subQuestId, currentEventData.luaScript);
        }
        else
        {
            Logger.LogFormatWarning("Could not find any event trigger by {0}!", triggerId);
        }
    }

    private void StartEventAutomatically(string eventId, string subQuestId, string luaScript)
    {
        // Trigger data that has an event id is run as stored; only data without one is reloaded
        // from GameEventService by eventId.
        if (string.IsNullOrEmpty(currentEventData.eventId))
        {
            currentEventData = new EventData(GM.Service<GameEventService>().GetEventById(eventId));
        }

        Controller.DoEvent(luaScript);

        Logger.Log("Start event: " + eventId);
    }

    public void StartEvent(string eventId, string subQuestId = null)
    {
        Logger.Log("Start event: " + eventId);

        EventData data;

        // A non-empty subQuestId selects the sub-event table, which is still looked up by eventId.
        if (string.IsNullOrEmpty(subQuestId))
        {
            data = new EventData(GM.Service<GameEventService>().GetEventById(eventId));
        }
        else
        {
            data = new EventData(GM.Service<GameEventService>().GetSubEventById(eventId));
        }
        currentEventData = data;

        Controller.DoEvent(data.luaScript);
    }

    public void EndEvent()
    {
        // End progress is saved before UpdateEventsStatus, so the rescan below already sees the
        // new progression and activates the events it unlocks.
        if (!string.IsNullOrEmpty(currentEventData.eventId))
        {
            if (currentEventData.IsSubQuest)
            {
                GM.GameEvent.SetSubQuestProgression(currentEventData.subQuestId,
                    currentEventData.endProgress);
            }
            else
            {
                GM.GameEvent.SetEventProgression(currentEventData.endProgress);
            }
        }
        GM.Player.AllowAttack = true;

        UpdateEventsStatus();
        // The flag is cleared before saving slot 0, so one request saves once.
        if(SaveCheckPoint)
        {
            SaveCheckPoint = false;
            GM.Storage.SaveGame(0);
        }
    }

    private void SetEventProgression(int progress)
    {
        EventProgression = progress;
    }

    private void SetSubQuestProgression(string subQuestId, int progress)
    {
        GM.Service<GameEventService>().SaveSubQuestProgression(subQuestId, progress);
    }

    private void UpdateEventsStatus()
    {
        //Update event trigger
        UpdateEventTriggers();

        //Update subquest trigger
        UpdateSubQuestTrigger();
    }

    private void UpdateEventTriggers()
    {
        var events = GM.Service<GameEventService>().GetAllEvent();
        for (int i = 0; i < events.Count; i++)
        {
            // Example: with progression 5, events with StartProgress 3 or 5 are passed on and one
            // with 7 is skipped; ActiveTrigger then asks the service whether each is active.
            if (events[i].StartProgress <= EventProgression)
            {
                var data = new EventData(events[i]);

                ActiveTrigger(data);
            }
        }
    }

    private void UpdateSubQuestTrigger()
    {
        var subEvents = GM.Service<GameEventService>().GetAllSubEvent();
        for (int i = 0; i < subEvents.Count; i++)
        {
            // Sub-events are gated by their MinProgress against the main progression.
            if (subEvents[i].MinProgress <= EventProgression)
            {
                var data = new EventData(subEvents[i]);

                ActiveTrigger(data);
            }
        }
    }

    private void ActiveTrigger(EventData data)
    {
        // Events without a world object have no trigger to register.
        if (string.IsNullOrEmpty(data.baseObjectId))
        {
            return;
        }

        bool active = false;

        if (data.IsSubQuest)
        {
            active = GM.Service<GameEventService>().IsSubGameEventActive(data.eventId);
        }
        else
        {
            active = GM.Service<GameEventService>().IsGameEventActive(data.eventId);
        }

        // Handles an inactive event whose object is still registered with a startProgress at or
        // above this one. Its trigger type is cleared and it is handed to GM.Objects, and a true
        // result removes the registration.
        if (!active && eventTriggers.ContainsKey(data.baseObjectId))
        {
            if (eventTriggers[data.baseObjectId].startProgress >= data.startProgress)
            {
                data.triggerType = EventTriggerType.NULL;

                if (GM.Objects.ActiveTrigger(data))
                {
                    RemoveEventTrigger(data.baseObjectId);
                }
            }
        }

        // An active event registers one listener for its trigger type, taking off the one an earlier
        // rescan added. Each handler unregisters itself on its trigger's call, so it fires once.
        if (active)
        {
            //Active tigger in game world
            if (GM.Objects.ActiveTrigger(data))
            {
                // Registration happens only when GM.Objects accepts the trigger; the ENTER start
                // and the listeners below run either way.
                AddEventTrigger(data);
            }

            if (data.triggerType == EventTriggerType.ENTER)
            {
                // ENTER events start during the rescan itself, without waiting for a signal, so
                // one EndEvent can start the next event at once.
                StartEvent(data.eventId, data.IsSubQuest ? data.subQuestId : null);
            }
            else if (data.triggerType == EventTriggerType.DIE)
            {
                UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_ENEMY_DIE, OnEnemyDie);
                UIEventDispatcher.AddEventListener<string>(GameEventName.ON_ENEMY_DIE, OnEnemyDie);
            }
            else if (data.triggerType == EventTriggerType.GROUP_CLEAR)
            {
                UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GROUP_CLEAR, OnGroupClear);
                UIEventDispatcher.AddEventListener<string>(GameEventName.ON_GROUP_CLEAR, OnGroupClear);
            }
            else if (data.triggerType == EventTriggerType.DESTROY)
            {
                UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GIMMICK_DESTROYED, OnGimmickDestroyed);
                UIEventDispatcher.AddEventListener<string>(GameEventName.ON_GIMMICK_DESTROYED, OnGimmickDestroyed);

                //Mark this gimmick for trigger destroy event
                GimmickView gimmickView = GM.Objects.GetView<GimmickView>(data.baseObjectId);
                // A gimmick with no view found is not flagged.
                if (gimmickView != null)
                {
                    gimmickView.EventGimmick = true;
                }
            }
        }
    }

    private void OnEnemyDie(string enemyId)
    {
        // One listener serves every registered object of this type, so signals for unregistered
        // ids are ignored. After the first match, no more of these signals are handled until a
        // rescan adds the listener back.
        if (!eventTriggers.ContainsKey(enemyId))
        {
            return;
        }

        UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_ENEMY_DIE, OnEnemyDie);

        TriggerEvent(enemyId);
    }

    private void OnGroupClear(string groupId)
    {
        if (!eventTriggers.ContainsKey(groupId))
        {
            return;
        }

        UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GROUP_CLEAR, OnGroupClear);

        TriggerEvent(groupId);
    }

    private void OnGimmickDestroyed(string gimmickId)
    {
        if (!eventTriggers.ContainsKey(gimmickId))
        {
            return;
        }

        UIEventDispatcher.RemoveEventListener<string>(GameEventName.ON_GIMMICK_DESTROYED, OnGimmickDestroyed);

        TriggerEvent(gimmickId);
    }

    public void RemoveEventTrigger(string baseObjectId)
    {
        if (eventTriggers.ContainsKey(baseObjectId))
        {
            eventTriggers.Remove(baseObjectId);
        }
    }

    public void AddEventTrigger(EventData data)
    {
        // Adding for an object that is already registered replaces its data, so the later event
        // wins.
        if (!eventTriggers.ContainsKey(data.baseObjectId))
        {
            eventTriggers.Add(data.baseObjectId, data);
        }
        else
        {
            //Update event trigger
            eventTriggers[data.baseObjectId] = data;
        }
    }

    public void ExecuteSchueduledTask()
    {
        // Null entries are skipped, and the list is emptied afterwards, so each queued task starts
        // at most once.
        foreach (IEnumerator task in ScheduledTask)
        {
            if (task != null)
                StartCoroutine(task);
        }
        ScheduledTask.Clear();
    }
    
    #endregion
}
