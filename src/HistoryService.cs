/*
 * Gives the history screens one place to read master records (stories, drop sources and locations,
 * skill lists, enemies, NPCs) and to read and record the player's progress (read history entries,
 * met NPCs, visited points and big maps). The constructor runs Init, which takes every store from
 * CrudFactory, so a new instance is ready at once. Master stores are only read here, and user
 * records are written through InsertOrUpdate. Several writes first look for an existing record and
 * return early, so repeating them leaves the stored entry as it was.
 */
using System.Collections.Generic;

public class HistoryService
{
    private IMasterCrud<MasterDropSource> dropSourceCrud;
    private IMasterCrud<MasterDropLocation> dropLocaionCrud;
    private IMasterCrud<MasterSkillList> skillListCrud;
    private IMasterCrud<MasterStoryInfo> storyInfoCrud;
    private IMasterCrud<MasterHistoryEnemy> historyEnemyCrud;
    private IMasterCrud<MasterNPC> historyNpcCrud;

    private IUserCrud<UserHistory> userHistoryCrud;
    private IUserCrud<UserNPC> userNpcCrud;
    private IUserCrud<UserVisited> userVisitedCrud;
    private IUserCrud<UserBigMapVisited> UserBigMapVisitedCrud;

    public HistoryService()
    {
        Init();
    }

    /// <summary>
    /// Fetches every store from CrudFactory; calling it again replaces them with whatever the
    /// factory returns at that time.
    /// </summary>
    public void Init()
    {
        dropSourceCrud = CrudFactory.GetMasterCrud<MasterDropSource>();
        dropLocaionCrud = CrudFactory.GetMasterCrud<MasterDropLocation>();
        skillListCrud = CrudFactory.GetMasterCrud<MasterSkillList>();
        storyInfoCrud = CrudFactory.GetMasterCrud<MasterStoryInfo>();
        historyEnemyCrud = CrudFactory.GetMasterCrud<MasterHistoryEnemy>();
        historyNpcCrud = CrudFactory.GetMasterCrud<MasterNPC>();

        userHistoryCrud = CrudFactory.GetUserCrud<UserHistory>();
        userVisitedCrud = CrudFactory.GetUserCrud<UserVisited>();
        userNpcCrud = CrudFactory.GetUserCrud<UserNPC>();
        UserBigMapVisitedCrud = CrudFactory.GetUserCrud<UserBigMapVisited>();
    }

    /// <summary>
    /// Seeds the three starting NPCs as visited; AddUserNpc makes no existence check, so each call
    /// goes through InsertOrUpdate.
    /// </summary>
    public void InitData()
    {
        string[] npcId = {
            "NPC_0101",
            "NPC_0102",
            "NPC_0103"
        };

        for (int i = 0; i < npcId.Length; i++) {
            AddUserNpc(npcId[i]);
        }
    }

    public MasterStoryInfo GetStoryById(string id)
    {
        return storyInfoCrud.Find(id);
    }

    public MasterDropSource GetDropSource(string id)
    {
        return dropSourceCrud.Find(id);
    }

    public MasterDropLocation GetDropLocation(string id)
    {
        return dropLocaionCrud.Find(id);
    }

    public MasterSkillList GetSkillList(string id)
    {
        return skillListCrud.Find(id);
    }

    public List<MasterStoryInfo> GetAllStoryInfo()
    {
        return storyInfoCrud.GetListAll();
    }

    /// <summary>
    /// True when any visited record with this id exists, whatever its Visited value.
    /// </summary>
    public bool WasVisited(string id)
    {
        return userVisitedCrud.Find(id) != null;
    }

    /// <summary>
    /// Writes only on the first visit, with Visited set to 1; later calls return early.
    /// </summary>
    public void SavePositionVisit(string id)
    {
        if (WasVisited(id))
            return;

        UserVisited data = new UserVisited()
        {
            Id = id,
            Visited = 1
        };

        userVisitedCrud.InsertOrUpdate(data);
    }

    /// <summary>
    /// Keeps only visited ids that FieldService also knows as start points, e.g. visited {A, B}
    /// with only A a start point gives [A].
    /// </summary>
    public List<UserVisited> GetAllVillageHasVisited()
    {
        List<UserVisited> visitedList = new List<UserVisited>();
        var list = userVisitedCrud.GetListAll();

        foreach(UserVisited data in list) {
            if(GM.Service<FieldService>().GetStartPointById(data.Id) != null) {
                visitedList.Add(data);
            }
        }

        return visitedList;
    }

    /// <summary>
    /// Maps each visited id to its region point through FieldService and drops ids that have none;
    /// the result follows the order of the visited list.
    /// </summary>
    public List<MasterRegionPoint> GetAllRegionHasVisited()
    {
        List<MasterRegionPoint> points = new List<MasterRegionPoint>();
        var allPoint = GM.Service<FieldService>().GetAllRegionPoint();

        var list = userVisitedCrud.GetListAll();
        foreach (UserVisited data in list) {
            MasterRegionPoint point = GM.Service<FieldService>().GetRegionPoint(data.Id);
            if (point != null) {
                points.Add(point);
            }
        }

        return points;
    }

    public List<UserVisited> GetAllWorldMapPointHasVisited()
    {
        return userVisitedCrud.GetListAll();
    }

    public MasterHistoryEnemy GetEnemyById(string id)
    {
        return historyEnemyCrud.Find(id);
    }

    public List<MasterHistoryEnemy> GetAllEnemy()
    {
        return historyEnemyCrud.GetListAll();
    }

    public List<MasterNPC> GetAllMasterNPC()
    {
        return historyNpcCrud.GetListAll();
    }

    public MasterNPC GetMasterNPCById(string id)
    {
        return historyNpcCrud.Find(id);
    }

    public List<UserHistory> GetAllUserHistory()
    {
        return userHistoryCrud.GetListAll();
    }

    /// <summary>
    /// Returns the stored IsRead flag; when no entry has this id, Find yields null and the caught
    /// exception comes back as false.
    /// </summary>
    public bool GetUserHistoryById(string id)
    {
        try {
            return GetAllUserHistory().Find(x => x.Id == id).IsRead;
        } catch {
            return false;
        }
    }

    /// <summary>
    /// An existing entry, read or not, is left untouched; only a new id is stored, and it is marked
    /// read.
    /// </summary>
    public void HistoryWasRead(string id)
    {
        if (GetAllUserHistory().Find(x => x.Id == id) != null) {
            return;
        }

        UserHistory data = new UserHistory()
        {
            Id = id,
            IsRead = true
        };

        userHistoryCrud.InsertOrUpdate(data);
    }

    /// <summary>
    /// Makes no existence check, so each call passes IsVisited true to InsertOrUpdate.
    /// </summary>
    public void AddUserNpc(string id)
    {
        UserNPC data = new UserNPC()
        {
            Id = id,
            IsVisited = true
        };

        userNpcCrud.InsertOrUpdate(data);
    }

    public List<UserNPC> GetAllUserNpc()
    {
        return userNpcCrud.GetListAll();
    }

    public UserNPC GetUserNpcById(string id)
    {
        return userNpcCrud.Find(id);
    }

    /// <summary>
    /// Same record as AddUserNpc for a new id, but the write is skipped when the id is already
    /// stored.
    /// </summary>
    public void NpcWasVisited(string id)
    {
        if(GetAllUserNpc().Find(x=>x.Id == id) != null) {
            return;
        }

        UserNPC data = new UserNPC()
        {
            Id = id,
            IsVisited = true
        };

        userNpcCrud.InsertOrUpdate(data);
    }

    /// <summary>
    /// Stores only the id, with no existence check before InsertOrUpdate.
    /// </summary>
    public void AddUserVisitedBigMap(string bigMapId)
    {
        UserBigMapVisited data = new UserBigMapVisited()
        {
            Id = bigMapId
        };

        UserBigMapVisitedCrud.InsertOrUpdate(data);
    }

    public List<UserBigMapVisited> GetAllBigMapUserHasVisited()
    {
        return UserBigMapVisitedCrud.GetListAll();
    }
}
