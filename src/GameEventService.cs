/*
 * Stores main-game and sub-quest event definitions in master tables and the player's saved
 * progress in user tables, all reached through CRUD objects that Init takes from CrudFactory.
 * Editor-side methods create, insert, renumber and delete events so that each event's
 * StartProgress and EndProgress stay chained. In-game methods compare the single global progress
 * value and each sub-quest's own progress against those ranges to decide whether an event is
 * active. Most sub-quest operations start from GetAllSubEvent, whose grouping keeps one
 * sub-quest's events together in StartProgress order.
 */
using Pritatia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// **********이벤트 주의 사항**********
/// 
/// 1. 메인, 서브이벤트 모두
///  - 성공시 end progress + 1 해주기 ex. 0 - 1 이벤트를 성공시
///  - 종료 조건 end_progress는 global progress + 1
/// 
///  2. 서브이벤트만
///   - end_progress -1 일 경우 시작 이벤트 만족후 즉시 종료
///   - 최소 진행 이벤트와 최대 진행 이벤트 만족시에만 발동함 (min, max는 end = -1일 때만 넣기)
///   - 서브이벤트 발동 시 시작조건과 상관없이 다른 서브이벤트 즉시 종료
/// 
///   3. 에디터 상 주의사항
/// - 이벤트 삭제
///  삭제 후 모든 이벤트 인덱스가 달라지는 문제로 싱크가 다를 수 있으니 주의
/// - 100이 초과되는 이벤트는 어쩔수 없이 고정 이벤트로 작동
/// - 진행도 관리를 위해 서브 퀘스트는 코드상 SQ_ 를 붙인다. (4자리 수 고정값)
/// - 서브 이벤트를 정리했으면 save 버튼으로 게임 내부에 저장해두기
/// </summary>
public class GameEventService
{
    /// <summary>
    /// Put before the four-digit sequence from NewSubQuestId to form ids such as "SQ_0003";
    /// NewSubQuestId later reads back the part after '_'.
    /// </summary>
    const string SUBQUEST_PREFIX = "SQ_";
    /// <summary>
    /// Main-event script names are this prefix plus the id as four digits; GetEventByLuaFile uses
    /// this prefix to tell main scripts from sub-event scripts.
    /// </summary>
    const string MAINEVENT_LUA_PREFIX = "MQEVT_";

    /// <summary>
    /// Master tables hold event definitions, user tables hold the player's saved progress.
    /// </summary>
    IMasterCrud<MasterGameEvent> eventCrud;
    IUserCrud<UserGameEvent> userEventCrud;

    IMasterCrud<MasterSubGameEvent> subEventCrud;
    IUserCrud<UserSubQuest> userSubEventCrud;

    public GameEventService()
    {
        Init();
    }

    /// <summary>
    /// Every other method uses these four CRUD objects, so the constructor calls this first.
    /// </summary>
    public void Init()
    {
        eventCrud = CrudFactory.GetMasterCrud<MasterGameEvent>();
        userEventCrud = CrudFactory.GetUserCrud<UserGameEvent>();

        subEventCrud = CrudFactory.GetMasterCrud<MasterSubGameEvent>();
        userSubEventCrud = CrudFactory.GetUserCrud<UserSubQuest>();
    }

    /// <summary>
    /// Adds a user progress record for each sub-quest id in the master data and one global record
    /// with id "0" at progress 0. Existing records are left as they are, so a repeated call adds
    /// only what is absent.
    /// </summary>
    public void InitDataFirstTimes()
    {
        var quests = GetSubQuestIdList();

        for (int index = 0; index < quests.Count; ++index)
        {
            var userSQ = GetUserSubQuestById(quests[index]);
            if (userSQ == null)
            {
                userSQ = new UserSubQuest();
                userSQ.Id = quests[index];

                userSubEventCrud.InsertOrUpdate(userSQ);
            }
        }

        // Any existing user event record at all counts as the global record.
        var userData = userEventCrud.FindOne();
        if ( userData == null )
        {
            var newData = new UserGameEvent();
            newData.Id = "0";
            newData.CurrentProgress = 0;
            userEventCrud.InsertOrUpdate(newData);
        } 
    }

    public MasterGameEvent GetEventById(string id)
    {
        return eventCrud.Find(id);
    }

    public List<MasterGameEvent> GetAllEvent()
    { 
        var l = eventCrud.GetListAll();
        // Sorted ascending by StartProgress, so events come out in play order.
        l.Sort((MasterGameEvent x, MasterGameEvent y) => { return Comparer<int>.Default.Compare(x.StartProgress, y.StartProgress); });
        return l;
    }

    public List<UserGameEvent> GetAllUserEvent()
    {
        return userEventCrud.GetListAll();
    }

    public UserGameEvent GetUserEventById(string id)
    {
        return userEventCrud.Find(id);
    }

    public MasterSubGameEvent GetSubEventById(string id)
    {
        return subEventCrud.Find(id);
    }

    public List<MasterSubGameEvent> GetAllSubEvent()
    {
        var l = subEventCrud.GetListAll();
        // First ordered by MinProgress, then bucketed by SubQuestId and each bucket re-sorted by
        // StartProgress. Example: A(SQ_0001, start 1), B(SQ_0002), C(SQ_0001, start 0) gives
        // SQ_0001 as [C, A], with B in its own group.
        l.Sort((MasterSubGameEvent x, MasterSubGameEvent y) => { return Comparer<int>.Default.Compare(x.MinProgress, y.MinProgress); });

        Dictionary<string, List<MasterSubGameEvent>> questList = new Dictionary<string, List<MasterSubGameEvent>>();

        for ( int index=0; index < l.Count; ++index )
        {
            var l_sq = l[index].SubQuestId;
            if ( !questList.ContainsKey(l_sq) )
                questList.Add(l_sq, new List<MasterSubGameEvent>());

            questList[l_sq].Add(l[index]);
        }

        // The same list is emptied and refilled with the grouped order.
        l.Clear();
        foreach ( var kvp in  questList )
        {
            kvp.Value.Sort((MasterSubGameEvent x, MasterSubGameEvent y) => { return Comparer<int>.Default.Compare(x.StartProgress, y.StartProgress); });
            l.AddRange(kvp.Value);
        }

        return l;
    }

    public List<UserSubQuest> GetAllUserSubEvent()
    {
        return userSubEventCrud.GetListAll();
    }

    public UserSubQuest GetUserSubQuestById(string id)
    {
        return userSubEventCrud.Find(id);
    }

    public List<string> GetSubQuestIdList()
    {
        // Distinct sub-quest ids, in the order they first appear in GetAllSubEvent.
        List<string> sqList = new List<string>();
        var s = GetAllSubEvent();
        for ( int index=0; index < s.Count; ++index )
        {
            if (!sqList.Contains(s[index].SubQuestId))
                sqList.Add(s[index].SubQuestId);
        }

        return sqList;
    }

    //SUB QUEST MGMT
    public List<MasterSubGameEvent> GetSubQuestEvents(string id)
    {
        // Because GetAllSubEvent keeps each sub-quest contiguous and sorted, the result is in
        // StartProgress order.
        List<MasterSubGameEvent> subEvents = new List<MasterSubGameEvent>();
        var l = GetAllSubEvent();
        for ( int index=0; index < l.Count; ++index)
        {
            if (l[index].SubQuestId == id)
                subEvents.Add(l[index]);
        }

        return subEvents;
    }

    public void ClearMasterEvents()
    {
        // Removes every master main event and sub event by id; user progress records are not
        // touched.
        var EventList = GetAllEvent();
        foreach (var oneItem in EventList)
        {
            // O! 삭제 by ID
            eventCrud.Delete(oneItem.Id);
        }

        var SubEventList = GetAllSubEvent();
        foreach (var subEvent in SubEventList)
        {
            // O! 삭제 by ID
            subEventCrud.Delete(subEvent.Id);
        }
    }

    //유니티 에디터에서 이벤트 정보를 수정할 때 쓰는 데이터
    public void UpdateEvent(EventData data)
    {
        // Builds a fresh master object from the editor data under data.eventId; only sub events
        // carry MinProgress, MaxProgress and SubQuestId.
        if (data.IsSubQuest)
        {
            var forUpdate = new MasterSubGameEvent()
            {
                Id = data.eventId,
                StartProgress = data.startProgress,
                EndProgress = data.endProgress,
                LuaScript = data.luaScript,
                TriggerType = data.triggerType,
                BaseObjectId = data.baseObjectId,

                MinProgress = data.minProgress,
                MaxProgress = data.maxProgress,
                SubQuestId = data.subQuestId
            };
            subEventCrud.InsertOrUpdate(forUpdate);
        }
        else
        {
            var forUpdate = new MasterGameEvent()
            {
                Id = data.eventId,
                StartProgress = data.startProgress,
                EndProgress = data.endProgress,
                LuaScript = data.luaScript,
                TriggerType = data.triggerType,
                BaseObjectId = data.baseObjectId
            };
            eventCrud.InsertOrUpdate(forUpdate);
        }
    }

    public string NewSubQuestId()
    {
        var allSubEvents = GetAllSubEvent();
        var maxKey = 0;

        foreach (var subEvent in allSubEvents)
        {
            int elem = 0;
            // Takes the number after the first '_' and keeps the largest; an unparsable part
            // counts as 0. Example: SQ_0007 and SQ_0012 give "0013", and no sub events give
            // "0001".
            int.TryParse(subEvent.SubQuestId.Split('_')[1], out elem);
            if (elem > maxKey)
                maxKey = elem;
        }

        return (maxKey + 1).ToString("D4");
    }

    public string NewSubEventId()
    {
        var l = GetAllSubEvent();
        if (l == null || l.Count == 0)
            return "1"; //시작은 1번으로
        //Id (고유) 정렬해서 저장함 - 이래야지 친구들이랑 같이 푸시가 가능하다
        l.Sort((MasterSubGameEvent x, MasterSubGameEvent y) => { return Comparer<int>.Default.Compare(int.Parse(x.Id), int.Parse(y.Id)); });

        return (int.Parse(l[l.Count - 1].Id) + 1).ToString();
    }

    public string NewEventId()
    {
        var l = GetAllEvent();
        if (l == null || l.Count == 0)
            return "1"; //시작은 1번으로
        
        //Id (고유) 정렬해서 저장함 - 이래야지 친구들이랑 같이 푸시가 가능하다
        l.Sort((MasterGameEvent x, MasterGameEvent y) => { return Comparer<int>.Default.Compare(int.Parse(x.Id), int.Parse(y.Id)); });

        return (int.Parse(l[l.Count - 1].Id) +1 ).ToString();
    }

    public void NewSubQuest(int minProgress)
    {
        // A new sub-quest has one event, 0 to -1, active while global progress is in [minProgress,
        // minProgress + 1). Example: minProgress 3 means it is active only at global progress 3.
        var seq = NewSubQuestId();
        MasterSubGameEvent subQuest = new MasterSubGameEvent()
        {
            Id = NewSubEventId(),
            SubQuestId = $"{SUBQUEST_PREFIX}{seq}",
            StartProgress = 0,
            EndProgress = -1,
            MinProgress = minProgress,
            MaxProgress = minProgress + 1,
        };

        subEventCrud.InsertOrUpdate(subQuest);
    }

    public void NewMainEvent()
    {
        // The new event starts at the current event count. Example: four events give 4 to 5, and a
        // new id "7" gives script "MQEVT_0007".
        var newSeq = GetAllEvent().Count;
        var seq = NewEventId();
        MasterGameEvent mainQuest = new MasterGameEvent()
        {
            Id = seq,
            StartProgress = newSeq,
            EndProgress = newSeq + 1,
            LuaScript = $"{MAINEVENT_LUA_PREFIX}{int.Parse(seq):D4}",
        };

        eventCrud.InsertOrUpdate(mainQuest);
    }

    public void DeleteMainEvent(string id)
    {
        // With a missing id the transaction still opens and commits with nothing deleted.
        CrudFactory.BeginUserTransaction();
        var targetEvent = eventCrud.Find(id);

        if (targetEvent != null)
        {
            var allSubEvents = GetAllSubEvent();
            for (int index = 0; index < allSubEvents.Count; ++index)
            {
                var subEvent = allSubEvents[index];

                // Sub events whose MinProgress equals this event's EndProgress are removed with
                // it.
                if (subEvent.MinProgress == targetEvent.EndProgress)
                {
                    subEventCrud.Delete(subEvent.Id);
                }
            }

            eventCrud.Delete(id);
        }

        CrudFactory.CommitUserTransaction();
    }

    public void InsertNewEvent(string prevEventId)
    {
        CrudFactory.BeginUserTransaction();
        var prevEvent = eventCrud.Find(prevEventId);

        var seq = NewEventId();
        // Starts where the previous event ends: a previous event of 2 to 3 gives 3 to 4. Later
        // events are not shifted.
        MasterGameEvent mainQuest = new MasterGameEvent()
        {
            Id = seq,
            StartProgress = prevEvent.EndProgress,
            EndProgress = prevEvent.EndProgress + 1,
            LuaScript = $"{MAINEVENT_LUA_PREFIX}{int.Parse(seq):D4}",
        };

        eventCrud.InsertOrUpdate(mainQuest);

        CrudFactory.CommitUserTransaction();
    }

    public List<MasterSubGameEvent> GetSubQuest(string subQuestId)
    {
        var l = GetAllSubEvent();

        var subQuest = l.Where(subEvent => subEvent.SubQuestId == subQuestId).ToList();
        // Re-sorted by StartProgress within the filtered sub-quest.
        subQuest.Sort((MasterSubGameEvent x, MasterSubGameEvent y) => { return Comparer<int>.Default.Compare(x.StartProgress, y.StartProgress); });

        return subQuest;
    }

    public MasterGameEvent GetMainEventByProgress(int endProgress)
    {
        var mainEvents = GetAllEvent();
        MasterGameEvent target = null;

        // The first main event whose EndProgress matches is returned, or null when none matches.
        foreach( var one in mainEvents )
        {
            if (one.EndProgress == endProgress)
            {
                target = one;
                break;
            }
        }

        return target;
    }

    public void NewSubEvent(string subQuestId, int index)
    {
        var subQuest = GetSubQuest(subQuestId);

        // Events after index move forward by one; an EndProgress of -1 stays -1.
        for (int i = index+1; i < subQuest.Count; i++)
        {
            subQuest[i].StartProgress++;
            if (subQuest[i].EndProgress > -1)
                subQuest[i].EndProgress++;

            UpdateEvent(new EventData(subQuest[i]));
        }

        // If index is the last event, the new event becomes the last with end -1 and the old last
        // event gets end start + 1. Otherwise the new event ends one past the old end at index.
        // Example: [0→1, 1→-1] with index 0 gives 1→2 inserted and the old second event as 2→-1.
        // With index 1 the second becomes 1→2 and the new event is 2→-1.
        var currentEnd = (index == subQuest.Count - 1) ? -1 : subQuest[index].EndProgress + 1;
        if (currentEnd == -1)
        {
            subQuest[index].EndProgress = subQuest[index].StartProgress + 1;
            UpdateEvent(new EventData(subQuest[index]));
        }

        var newSubEvent = new MasterSubGameEvent()
        {
            Id = NewSubEventId(),
            SubQuestId = subQuestId,
            StartProgress = subQuest[index].EndProgress,
            EndProgress = currentEnd,
            MinProgress = subQuest[0].MinProgress,
            MaxProgress = subQuest[0].MaxProgress
        };

        UpdateEvent(new EventData(newSubEvent));
    }

    public void DeleteSubEvent(string subQuestId, int index)
    {
        CrudFactory.BeginUserTransaction();
        var subQuest = GetSubQuest(subQuestId);

        // Later events shift back one before the deletion. Example: [0→1, 1→2, 2→-1] with index 1
        // leaves [0→1, 1→-1].
        for (int i = index + 1; i < subQuest.Count; i++)
        {
            subQuest[i].StartProgress--;
            if (subQuest[i].EndProgress > -1)
                subQuest[i].EndProgress--;
            
            UpdateEvent(new EventData(subQuest[i]));
        }

        subEventCrud.Delete(subQuest[index].Id);
        CrudFactory.CommitUserTransaction();
    }

    public void DeleteSubQuest(string subQuestId)
    {
        CrudFactory.BeginUserTransaction();
        var l = GetAllSubEvent();
        // Deletes every event with this SubQuestId; the user progress record for it remains.
        var subQuest = l.Where(subEvent => subEvent.SubQuestId == subQuestId);

        foreach (var subEvent in subQuest)
        {
            subEventCrud.Delete(subEvent.Id);
        }
        CrudFactory.CommitUserTransaction();
    }

    public string[] GetAllLuaFiles()
    {
        var l = GetAllEvent();
        // Main-event scripts come first, then sub-event scripts, each in its list's order.
        var luas = l.Select(arg => arg.LuaScript).ToList();

        var l2 = GetAllSubEvent();
        luas.AddRange(l2.Select(arg => arg.LuaScript).ToList());

        return luas.ToArray();
    }

    public EventData GetEventByLuaFile(string lua)
    {
        // When no event matches, a default EventData is returned.
        EventData result = new EventData();

        if (lua.Contains(MAINEVENT_LUA_PREFIX))
        {
            var eventData = GetAllEvent().FirstOrDefault(e => e.LuaScript == lua);
            if (eventData != null)
                result = new EventData(eventData);
        }
        else // 서브이벤트 lua
        {
            var eventData = GetAllSubEvent().FirstOrDefault(e => e.LuaScript == lua);
            if (eventData != null)
                result = new EventData(eventData);
        }
        return result;
    }

    //실제 인게임 이벤트 처리
    public int GetEventProgression()
    {
        // The single user event record holds global progress; without it, progress reads as 0.
        if (userEventCrud.FindOne() != null)
            return userEventCrud.FindOne().CurrentProgress;

        return 0;
    }

    public void SaveEventProgression(int progress)
    {
        // Writes only if the record exists, so InitDataFirstTimes must have created it.
        var saveData = userEventCrud.FindOne();
        if (saveData != null)
        {
            saveData.CurrentProgress = progress;
            userEventCrud.InsertOrUpdate(saveData);
        }
    }

    public void SaveSubQuestProgression(string subQuestId, int progress)
    {
        // Looks the sub-quest up by SubQuestId and saves nothing when no user record exists.
        var saveData = userSubEventCrud.Find(subQuestId);
        if (saveData != null)
        {
            saveData.CurrentProgress = progress;
            userSubEventCrud.InsertOrUpdate(saveData);
        }
    }

    public bool IsGameEventActive(string id)
    {
        var masterEvent = GetEventById(id);

        // A main event is active only when global progress equals its StartProgress: an event of 2
        // to 3 is active at progress 2.
        if (masterEvent.StartProgress == GetEventProgression())
            return true;

        return false;
    }

    public bool IsSubGameEventActive(string id)
    {
        var masterEvent = GetSubEventById(id);
        var globalProgression = GetEventProgression();

        // Global progress must lie in [MinProgress, MaxProgress), and the sub-quest's own
        // non-negative progress must equal this event's StartProgress. Example: Min 3, Max 4,
        // start 1 is active only at global progress 3 with sub-quest progress 1.
        if (masterEvent.MinProgress <= globalProgression && masterEvent.MaxProgress > globalProgression)
        {
            UserSubQuest subQuest = GetUserSubQuestById(masterEvent.SubQuestId);

            if (subQuest.CurrentProgress >= 0 && subQuest.CurrentProgress == masterEvent.StartProgress)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public int GetSubEventProgression(string id)
    {
        return userSubEventCrud.Find(id).CurrentProgress;
    }

    public void UpdateProgress(long id)
    {
        // Looks the record up by the numeric id as a string.
        var userEvent = GetUserEventById(id.ToString());
        int newProgress = 0;

        if (userEvent != null)
        {
            // Only progress below 1 is raised, so 0 becomes 1 and 1 or more stays unchanged; a
            // missing record is created at 0.
            if (userEvent.CurrentProgress < 1)
                userEvent.CurrentProgress++;
        } 
        else
        {
            userEvent = new UserGameEvent();
            userEvent.Id = id.ToString();
            userEvent.CurrentProgress = newProgress;
        }

        userEventCrud.InsertOrUpdate(userEvent);
    }
}
