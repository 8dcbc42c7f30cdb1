/*
 * Tracks the objects spawned on the current map. For each spawn point it builds a model, files it
 * under a fresh GUID and under its master id, and starts an asynchronous load of a view that is
 * bound to the model and registered when the load finishes. Each frame, Update drops finished load
 * requests and retries queued event triggers whose target object did not exist yet. It also turns
 * on NPCs, gimmicks and enemy groups that were registered as hidden, once their IsEnableCamera
 * check passes. LoadMap clears the per-map state before spawning, so master-id lookups only see
 * the current map. Gimmick destroy times and map-jump records are kept across maps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using GameDataEditor;

public class ObjectManager : MonoBehaviour, IManager<ObjectManager> {
    public bool IsReady { get; set; }
    /// <summary>
    /// True while any tracked request is non-null and not done. The list is scanned because Update
    /// only prunes finished requests once per frame.
    /// </summary>
    public bool IsLoading {
		get {
			for (int i = 0; i < AsyncRequests.Count; i++)
			{
				if (AsyncRequests[i] != null && !AsyncRequests[i].isDone)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Requests started by InstanceView. Finished ones are removed at the start of each Update.
	/// </summary>
	private List<ResourceRequest> AsyncRequests = new List<ResourceRequest>();
	private string currentMapId;
	/// <summary>
	/// Keyed by base object id: the event whose trigger type is currently applied to that object's
	/// model.
	/// </summary>
	private Dictionary<string, EventData> currentActiveEvent = new Dictionary<string, EventData>();
	/// <summary>
	/// Events whose target object was not available when they were triggered, keyed by base object
	/// id. Only the first event per id is kept; later ones with the same id are ignored.
	/// </summary>
	private Dictionary<string, EventData> cacheEvent = new Dictionary<string, EventData>();
	/// <summary>
	/// Scratch list of cacheEvent keys to remove after an Update pass. ActiveTrigger may also add
	/// to it.
	/// </summary>
	private List<string> activedEvents = new List<string>();

	// key objectID
	private Dictionary<string, IView> objectViews = new Dictionary<string, IView> ();

	// key : masterid, items : key objectID
	private Dictionary<string, List<string>> refModels = new Dictionary<string, List<string>> ();
	private Dictionary<string, BaseObjectModel> models = new Dictionary<string, BaseObjectModel> ();

	// List Observeration
	private List<NpcView> lstDisableNPCInScene = new List<NpcView>();
	private List<GimmickView> lstNotAssignedGimmick = new List<GimmickView>();

	// destroyed objects
	private Dictionary<string, float> destroyedGimmick = new Dictionary<string, float>();

	/// <summary>
	/// Per source map, the distinct destination maps jumped to from it. The entry is dropped once
	/// it holds RESET_JUMP_TIMES destinations.
	/// </summary>
	private Dictionary<string, List<string>> mapJumpDict = new Dictionary<string, List<string>>();
	private const int RESET_JUMP_TIMES = 2;

	private List<EnemyGroupView> listDisableEnemyGroupInScene = new List<EnemyGroupView>();

	public ObjectManager() {
	}

	/// <summary>
	/// Idempotent: a second call just returns the same instance.
	/// </summary>
	public ObjectManager Init() {
		if(IsReady) {
			return this;
		}

		IsReady = true;
		return this;
	}

	private void Update() {
		// The index only advances when nothing was removed, so the element that shifts into slot i
		// is checked too.
		for (int i = 0; i < AsyncRequests.Count;)
		{
			if (AsyncRequests[i].isDone)
			{
				AsyncRequests.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}

		// Keys are collected first and removed after the foreach, because removing from a
		// dictionary while enumerating it throws. A key may be listed twice (here and inside
		// ActiveTrigger), which is why removal checks ContainsKey.
		if(cacheEvent.Count > 0) {
			activedEvents.Clear();
			foreach(var data in cacheEvent) {
				if(ActiveTrigger(data.Value)) {
					GM.GameEvent.AddEventTrigger(data.Value);
					activedEvents.Add(data.Key);
				}
			}

			for(int i = 0; i < activedEvents.Count;  i++) {
				if(cacheEvent.ContainsKey(activedEvents[i])) {
					cacheEvent.Remove(activedEvents[i]);
				}
			}
		}

		CheckShowNPC();
		CheckShowGimmick();
		CheckActiveEnemyGroup();
	}
    
    // Add Gimmick to Show in camera 
    public void AddGimmickToCheck(GimmickView gv){
        if(!lstNotAssignedGimmick.Contains(gv)){
            lstNotAssignedGimmick.Add(gv);
        }
    }

    /// <summary>
    /// A gimmick is shown and dropped from the list only when its camera check passes and its
    /// master data is Active. Null entries and inactive gimmicks stay in the list for later frames.
    /// </summary>
    private void CheckShowGimmick(){
        // Gimmick isn't show by camera
        for (int i = 0; i < lstNotAssignedGimmick.Count;) {
            if(lstNotAssignedGimmick[i]!=null && lstNotAssignedGimmick[i].IsEnableCamera()){
                if(lstNotAssignedGimmick[i].Model.Master.Active){
                    lstNotAssignedGimmick[i].gameObject.SetActive(true);
                    lstNotAssignedGimmick.RemoveAt(i);
                }
                else
                    i++;
            }
            else
                i++;
        }        
    }

    // Add NPC to monitoring to show in camera
    public void AddNPCToCheck(NpcView gv){
        if(!lstDisableNPCInScene.Contains(gv)){
            lstDisableNPCInScene.Add(gv);
        }
    }

    private void CheckShowNPC() {
        // max caches the count, so after RemoveAt both i and max are decremented. This keeps the
        // next element at index i and the bound correct.
        for(int i = 0, max = lstDisableNPCInScene.Count; i < max; i++){
            if(lstDisableNPCInScene[i]!=null && lstDisableNPCInScene[i].Model.UserData.isActive && lstDisableNPCInScene[i].IsEnableCamera()){
                lstDisableNPCInScene[i].gameObject.SetActive(true);
                lstDisableNPCInScene.RemoveAt(i);
                i--;
                max--;
            }
        }  
    }

    public void AddObservedEnemyGroup(EnemyGroupView gv) {
        if(!listDisableEnemyGroupInScene.Contains(gv)) {
            listDisableEnemyGroupInScene.Add(gv);
        }
    }

    private void CheckActiveEnemyGroup() {
        for(int i = 0, max = listDisableEnemyGroupInScene.Count; i < max; i++) {
            if(listDisableEnemyGroupInScene[i]!=null && listDisableEnemyGroupInScene[i].IsEnableCamera()){
                listDisableEnemyGroupInScene[i].gameObject.SetActive(true);
                listDisableEnemyGroupInScene.RemoveAt(i);
                i--;
                max--;
            }            
        }
    }

	/// <summary>
	/// Clears only per-map state. destroyedGimmick, mapJumpDict and AsyncRequests are left
	/// untouched.
	/// </summary>
	void Reset(){
		currentActiveEvent.Clear();
		cacheEvent.Clear();
		activedEvents.Clear();
		objectViews.Clear();
		refModels.Clear();
		models.Clear();
        // Add Reset in list observeration
        lstDisableNPCInScene.Clear();
        lstNotAssignedGimmick.Clear();
        listDisableEnemyGroupInScene.Clear();
	}

	/// <summary>
	/// Example with RESET_JUMP_TIMES = 2: A→B stores {A:[B]}. B→A adds {B:[A]}, and now
	/// CanRespawnByMapJump is false on A. A→C makes A's list [B,C], which reaches 2, so A's record
	/// is removed.
	/// </summary>
	public void LoadMap(string map){
		if(!string.IsNullOrEmpty(currentMapId))
		{
			if (!mapJumpDict.ContainsKey(currentMapId))
			{
				mapJumpDict.Add(currentMapId, new List<string>());
			}
			
			if (!mapJumpDict[currentMapId].Contains(map))
			{
				mapJumpDict[currentMapId].Add(map);
			}
			
			if (mapJumpDict[currentMapId].Count >= RESET_JUMP_TIMES)
			{
				mapJumpDict.Remove(currentMapId);
			}
		}
		currentMapId = map;
		Reset();

		// Every spawn point with an object id gets a model. Its saved UserObject from FieldService
		// is used, or a new one carrying the spawn point id.
		List<AreaSpawnData> dats = GM.Service<FieldService>().GetSpawnData(map);

		for(int i = 0; i < dats.Count; i++)
		{
			var areaObject = dats[i];
			if (!string.IsNullOrEmpty(areaObject.SpawnPoint.ObjectId))
			{
				var userObj = GM.Service<FieldService>().GetUserObject(areaObject.SpawnPoint.Id);
				if (userObj == null)
				{
					userObj = new UserObject();
					userObj.Id = areaObject.SpawnPoint.Id;
				}
				var model = CreateModel(areaObject.SpawnPoint, userObj);
				if (model != null)
				{
					InstanceView(model);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the event's trigger type was applied to the object's model. If no object
	/// exists for the base id, the event is cached so Update can retry it each frame. If several
	/// objects share the base id, the event is refused. The id "GMK_0000" is always refused.
	/// </summary>
	public bool ActiveTrigger(EventData eventData) {
		if(eventData.baseObjectId == "GMK_0000") {
			return false;
		}
		string baseObjId = eventData.baseObjectId;
		var ids = GetModel(baseObjId);
        // ids is null when baseObjId doesn't exist in this scene
		if(ids == null) {
			if(!cacheEvent.ContainsKey(baseObjId)) {
				cacheEvent.Add(baseObjId, eventData);
			}
			return false;
		}
		else if(ids.Count == 0) {
			Logger.LogError("Somthing wrong ... there are no Obj with base Id " + baseObjId);
			return false;
		}
		else if(ids.Count > 1) {
			Logger.LogError("Somthing wrong ... there are too many Obj same base Id " + baseObjId);
			return false;
		}
		// refModels maps base ids to object ids, and models holds the model itself.
		var model = models[ids[0]];
		
		// A null model is treated like a missing object and the event is cached for retry.
		if(model != null) {
			// A main quest trigger always replaces the current event. A sub-quest trigger only
			// takes over when the current event's trigger is NULL (an ended event's), or when it
			// belongs to the same sub-quest. Otherwise it is refused so that it does not overwrite
			// another quest's trigger.
			if(!eventData.IsSubQuest) {
				model.TriggerType = eventData.triggerType;
				if(!currentActiveEvent.ContainsKey(baseObjId)) {
					currentActiveEvent.Add(baseObjId, eventData);
				}
				else {
					currentActiveEvent[baseObjId] = eventData;
				}
			}
			else {
				if(currentActiveEvent.ContainsKey(baseObjId)) {
					if(currentActiveEvent[baseObjId].triggerType == EventTriggerType.NULL) {
						model.TriggerType = eventData.triggerType;
						currentActiveEvent[baseObjId] = eventData;
						return true;
					}
					else{
						if(currentActiveEvent[baseObjId].subQuestId == eventData.subQuestId) {
							model.TriggerType = eventData.triggerType;
							currentActiveEvent[baseObjId] = eventData;
							return true;
						}
						else {
							return false;
						}
					}
				}
				else
				{
					model.TriggerType = eventData.triggerType;
					currentActiveEvent.Add(baseObjId, eventData);
					return true;
				
				}
			}
			// Only the main-quest path reaches here. An event that was applied from the cache is
			// marked for removal from cacheEvent.
			if(cacheEvent.ContainsKey(baseObjId) && !activedEvents.Contains(baseObjId)) {
				activedEvents.Add(baseObjId);
			}
			return true;
		}
		else {
			if(!cacheEvent.ContainsKey(baseObjId)) {
				cacheEvent.Add(baseObjId, eventData);
			}
			return false;
		}
	}

	/// <summary>
	/// Casts each registered view to T. A view of another type throws InvalidCastException.
	/// </summary>
	public List<T> GetListView<T>(string masterID) where T : IView {
		List<T> views = new List<T>();
		if (refModels.ContainsKey(masterID))
		{
			List<string> ids = refModels[masterID];
			for (int i = 0; i < ids.Count; i++)
			{
				if (objectViews.ContainsKey(ids[i]))
				{
					views.Add((T)objectViews[ids[i]]);
				}
			}
		}
		return views;
    }

	/// <summary>
	/// Returns the first registered view for the master id, or the default of T if none is loaded
	/// yet.
	/// </summary>
	public T GetView<T>(string masterID) where T: IView {
		IView view = null;
		if (refModels.ContainsKey(masterID))
		{
			List<string> ids = refModels[masterID];
			for (int i = 0; i < ids.Count; i++)
			{
				if (objectViews.ContainsKey(ids[i]))
				{
					view = objectViews[ids[i]];
					break;
				}
			}
		}
		return (T)view;
	}

	/// <summary>
	/// The player id returns the player's view, ids with the NPC prefix return an NpcView, and
	/// anything else is looked up as an enemy. The NPC branch needs its view to be loaded already.
	/// An enemy found here is marked as an event enemy.
	/// </summary>
	public BaseObjectView GetCharacter(string characterId) {
		BaseObjectView character = null;
		if(characterId == GlobalDefine.PLAYER_ID) {
			character = GM.Player.PlayerView;
			character.gameObject.SetActive(true);
			return character;
		}
		if (ModelFactory.By(characterId).Prefix == GlobalDefine.NPC) {
			character = GetView<NpcView>(characterId);
			character.gameObject.SetActive(true);
			return character;
		}
		var enemy = GetView<EnemyView>(characterId);
		if(enemy != null) {
			enemy.SetAsEventEnemy();
			enemy.gameObject.SetActive(true);
		}
		return enemy;
	}

	public ResourceRequest InstanceView(string masterID, Action<GameObject> finishAction = null)
	{
		// Creates a model with no user data, then loads its view.
		var model = CreateModel(masterID, null);

		return InstanceView(model, finishAction);
	}

	/// <summary>
	/// Returns null, and tracks nothing, when the model or its prefab is missing. The callback
	/// registers the view under the model's ObjectID, and Dictionary.Add throws if that id is
	/// already registered. A PlayerView also becomes GM.Player's view and model, and its weapon
	/// objects are refreshed for the five weapon types.
	/// </summary>
	public ResourceRequest InstanceView(BaseObjectModel model, Action<GameObject> finishAction = null)
	{
		ResourceRequest r = null;
		if(model != null && model.Prefab != null)
		{
			r = model.Instantiate(v => {
				Logger.Log(this, nameof(ObjectManager), "InstantiateDone {0}", model.MasterID);
				v.ObjectID = model.ObjectID;
				v.Binding(model);
				objectViews.Add(v.ObjectID, v);
				if (v is PlayerView)
				{
					GM.Player.PlayerView = (PlayerView)v;
					GM.Player.PlayerModel = (PlayerModel)model;
					GM.Player.PlayerView.UpdateWeaponObj(WeaponType.Katana);
					GM.Player.PlayerView.UpdateWeaponObj(WeaponType.GreatSword);
					GM.Player.PlayerView.UpdateWeaponObj(WeaponType.Dagger);
					GM.Player.PlayerView.UpdateWeaponObj(WeaponType.TwinAxe);
					GM.Player.PlayerView.UpdateWeaponObj(WeaponType.ShieldSword);
				}

				if(finishAction != null)
				{
					finishAction(v.gameObject);
				}
			});
		}
		if(r != null)
		AsyncRequests.Add(r);

		return r;
	}

	/// <summary>
	/// Returns the stored list itself, so changes made by the caller affect refModels. Returns null
	/// for an unknown master id.
	/// </summary>
	public List<string> GetModel(string masterID) {
		if(refModels.ContainsKey(masterID)) {
			return refModels[masterID];
		}

		return null;
	}

	/// <summary>
	/// Each call gets a new GUID. Spawning the same master id twice adds two object ids under it,
	/// which makes ActiveTrigger refuse events for that id.
	/// </summary>
	public BaseObjectModel CreateModel(string masterID, UserObject userData) {
		var model = ModelFactory.By(masterID).LoadModel(masterID, userData);
		var objectId = Guid.NewGuid().ToString();
		model.ObjectID = objectId;
		models.Add(objectId, model);
		if (refModels.ContainsKey(masterID))
		{
			refModels[masterID].Add(objectId);
		}
		else
		{
			List<string> ids = new List<string>() { objectId };
			refModels.Add(masterID, ids);
		}
		
		return model;
	}

	/// <summary>
	/// Returns null when the spawn point has no object id. Otherwise the spawn point data is copied
	/// onto the new model.
	/// </summary>
	public BaseObjectModel CreateModel(MasterSpawnPoint spawnPoint, UserObject userData)
	{
		BaseObjectModel model = null;
		if (!string.IsNullOrEmpty(spawnPoint.ObjectId))
		{
			model = CreateModel(spawnPoint.ObjectId, userData);
			ModelFactory.SetSpawnPointData(model, spawnPoint);
		}

		return model;
	}

	/// <summary>
	/// Records the real time since startup. Destroying the same id again overwrites the earlier
	/// time.
	/// </summary>
	public void DestroyObject(string id) {
		if(destroyedGimmick.ContainsKey(id)) {
			destroyedGimmick[id] = Time.realtimeSinceStartup;
		}
		else {
			destroyedGimmick.Add(id, Time.realtimeSinceStartup);
		}
	}

	public void RespawnObject(string id){
		destroyedGimmick.Remove(id);
	}

	//destroyed object that hasn't respawned returns its destroy time (0 or greater)
	//object not destroyed returns -1
	public float GetDestroyedTime(string id){
		if(destroyedGimmick.ContainsKey(id)){
			return destroyedGimmick[id];
		}
		return -1;
	}

	/// <summary>
	/// False while the current map still has a jump record that has not reached RESET_JUMP_TIMES.
	/// </summary>
	public bool CanRespawnByMapJump()
	{
		if (mapJumpDict.ContainsKey(currentMapId))
		{
			return false;
		}
		return true;
	}
}
