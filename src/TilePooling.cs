/*
 * Streams one map tile's objects in and out around the main camera. Awake sorts child objects into
 * records and, when loading from file, starts an asynchronous load of more records. The LoadMap
 * coroutine waits for that load, computes the tile's XZ rectangle, registers the tile with the map
 * and fills a quad tree. Each frame, once active and loaded, a 100 by 240 sight rectangle around
 * the camera is queried against the tree. Hits are spawned through the MapObjectManager, and
 * records missing since the last query are despawned. Registered gimmick views are shown or hidden
 * each frame by their camera check.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using QuadTreeLib;
using System.Collections;
using UnityEngine;

    public class TilePooling : MonoBehaviour {
    const float playerSightRangeX = 100.0f;
    const float playerSightRangeY = 240.0f;
    public bool shouldLoadFromfile = true;

    /// <summary>
    /// Width along X and depth along Z of the sight rectangle, centred on the camera.
    /// </summary>
    Vector2 sightRange = new Vector2 (playerSightRangeX, playerSightRangeY);

    /// <summary>
    /// Set in Start only when loading from file; per-frame streaming runs only while this is true.
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// Records fed to the quad tree; filled by InitChild and by the asynchronous file load.
    /// </summary>
    List<MapObjectData> lstObjectData = new List<MapObjectData> ();
    protected List<GimmickView> lstGimmicks = new List<GimmickView>();

    MapTile mapTile;
    Transform playerPos;
    GameObject[] childs;
    Rect myRect;
    QuadTreeLib.QuadTree<MapObjectData> quadTree;

    protected MapObjectManager _cachedMapObjectManager;
    /// <summary>
    /// Set only by the file-load callback; LoadMap and the per-frame check both wait on it.
    /// </summary>
    bool isLoaded = false;

    void Awake () {
        // Keeps a manager assigned before Awake, and otherwise uses the global one.
        if (_cachedMapObjectManager == null) {
            _cachedMapObjectManager = GM.MapObjectManager;
        }

        StartCoroutine (LoadMap ());
    }

    public void AddMapObject (MapObjectData data) {
        lstObjectData.Add (data); 
    }

    /// <summary>
    /// Collects map data from each child transform
    /// and removes the MapObject component of each child.
    /// </summary>
    void InitChild () {

        childs = new GameObject[transform.childCount];
        LoadDataFromFile ();

        int i = 0;

        foreach (Transform child in transform) {

            MapObject mapObject = child.GetComponent<MapObject> ();

            // Children whose name contains plane produce no record, though their MapObject
            // component is still removed below.
            if (!child.name.Contains ("plane")) {

                MapObjectData mapObjectData = new MapObjectData (child);

                // vfx children are recorded with a direct reference and deactivated.
                if (child.name.StartsWith ("vfx")) {
                    mapObjectData.onlyToActiveObject = true;
                    mapObjectData.gRef = child.gameObject;
                    AddMapObject (mapObjectData);
                    child.gameObject.SetActive (false);
                } 
                
                else if (child.name.Contains ("CameraTrigger")) {
                    // Camera triggers keep their reference and stay active, but they are not added
                    // to the record list, so the tree never streams them.
                    mapObjectData.onlyToActiveObject = true;
                    mapObjectData.gRef = child.gameObject;
                    child.gameObject.SetActive (true);
                }else if (mapObject != null && !mapObject.usePooling) {
                    // Objects that opt out of pooling are recorded with a direct reference and
                    // left active.
                    mapObjectData.onlyToActiveObject = true;
                        mapObjectData.gRef = child.gameObject;
                        AddMapObject (mapObjectData);
                    } else {
                        // A pooled child is recorded and placed in the pool only when the
                        // manager's InitMapObject returns false.
                        if (!_cachedMapObjectManager.InitMapObject (mapObjectData.mapObjectName, child.gameObject)) {
                            AddMapObject (mapObjectData);
                            _cachedMapObjectManager.AddObjectToPool (mapObjectData.mapObjectName, child.gameObject);

                        }
                    }
                
            }

            // Removed after its usePooling flag has been read above; every child that has the
            // component loses it.
            if (mapObject != null) {
                Destroy (mapObject);
            }
        }

    }

    public void LoadDataFromFile () {
        if (!shouldLoadFromfile) {
            return;
        }       
        
        // The path is built from the GameObject name, which needs at least one underscore: a tile
        // named tile_03_a reads mapdata_03/tile_03_a.asset under the map data folder.
        string filepath = ResourceConvention.Instance.GetDynamicResourceFolderPath(GlobalDefine.MAPDATA_RESOURCE_KEY,ResourceConvention.ResourceType.None) + "/mapdata_" + transform.name.Split ('_') [1] + "/" + transform.name + ".asset";

        // The callback appends the loaded list to the child records and marks the tile loaded;
        // until it runs, LoadMap keeps waiting.
        GM.Res.LoadAsync<MapObjectDataList>(filepath, (objList) => {    
            lstObjectData.AddRange (objList.list);
            isLoaded = true;
        });     
    }

    IEnumerator LoadMap () {
        InitChild ();

        while (!isLoaded) {
            yield return null;
        }

        // Without file data the tile is not registered and no quad tree is built.
        if (!shouldLoadFromfile) {
            yield break;
        }

        mapTile = GetComponent<MapTile> ();

        // The MapTile position is the tile centre on XZ: a centre of (50, 100) with size 40 by 60
        // gives a rectangle from (30, 70) to (70, 130).
        Vector2 myPos = new Vector2 (mapTile.position.x, mapTile.position.z) - new Vector2 (mapTile.size.x, mapTile.size.z) / 2.0f;
        myRect = new Rect (myPos, new Vector2 (mapTile.size.x, mapTile.size.z));

        GM.Map.RegisterTilePool (this);

        quadTree = new QuadTreeLib.QuadTree<MapObjectData> (myRect, 4);

        for (int idx = 0; idx < lstObjectData.Count; idx++) {
            quadTree.Insert (lstObjectData[idx]);
        }
    }

    /// <summary>
    /// Null until LoadMap has passed its load wait.
    /// </summary>
    public MapTile GetMapTile () {
        return mapTile;
    }

    void Start () {
        if (!shouldLoadFromfile) {
            return;
        }
        isActive = true;
        // The main camera's transform is tracked as the player position.
        playerPos = Camera.main.transform;
    }

    void Update () {
        TrackingPlayerToLoadObjects ();
    }

    void TrackingPlayerToLoadObjects () {
        if (isActive && isLoaded && playerPos != null) {
            // A camera at XZ (0, 0) gives a sight rectangle from (-50, -120) to (50, 120).
            Rect playerRect = new Rect (GetPos (playerPos.gameObject) - (sightRange / 2), sightRange);

            // When the sight leaves the tile, nothing is despawned and lastQuery is kept, so
            // objects spawned last stay as they are until the sight overlaps again.
            if (!playerRect.Overlaps (myRect)) {
                return;
            }

            CheckMapObjects (playerRect);
            CheckShowGimmick();
        }
    }

    Vector2 GetPos (MapObjectData mod) {
        return new Vector2 (mod.pos.x, mod.pos.z);
    }

    Vector2 GetPos (GameObject g) {
        return new Vector2 (g.transform.position.x, g.transform.position.z);
    }

    Dictionary<MapObjectData, MapObjectData> lastQuery = null;

    /// <summary>
    /// Compares the object's XZ position with the tile rectangle; before LoadMap builds it, the
    /// rectangle is empty and contains nothing.
    /// </summary>
    public bool IsInsideTile (GameObject obj) {
        return myRect.Contains (GetPos (obj));
    }

    void CheckMapObjects (Rect playerRect) {
        // Every record in range is passed to SpawnMapObject on every frame, not only the newly
        // visible ones.
        Dictionary<MapObjectData, MapObjectData> dicData = quadTree.Query (playerRect);

        foreach (MapObjectData data in dicData.Values) {
            _cachedMapObjectManager.SpawnMapObject (data);
        }

        // Records in the previous result but not in this one are despawned; on the first query
        // nothing is despawned.
        if (lastQuery != null) {
            foreach(MapObjectData data in lastQuery.Keys){
                if (!dicData.ContainsKey (data)) {
                    _cachedMapObjectManager.DespawnMapObject (data);
                }
            }
            

        }

        lastQuery = dicData;

    }

    public void AddGimmick(GimmickView g)
    {
        // A gimmick is listed once, and a view whose camera is not enabled is hidden immediately.
        if (lstGimmicks != null && !lstGimmicks.Contains(g))
            lstGimmicks.Add(g);
        
        if(g != null && !g.IsEnableCamera())
            g.gameObject.SetActive(false);
    }

    void CheckShowGimmick()
    {
        int countGimmick = lstGimmicks.Count;
        for(int i = 0; i < countGimmick;++i)
        {
            if (lstGimmicks[i] != null)
            {
                // A gimmick is visible while IsEnableCamera is true and is otherwise hidden if
                // active; null entries are skipped.
                if (lstGimmicks[i].IsEnableCamera())
                    lstGimmicks[i].gameObject.SetActive(true);
                else if (lstGimmicks [i].gameObject.activeInHierarchy) {
                    lstGimmicks [i].gameObject.SetActive (false);
                }
            }
        } 
    }


    }
