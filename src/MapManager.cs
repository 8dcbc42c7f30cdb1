/*
 * Streams additive Unity scenes around the player on a square tile grid and keeps a separate grid
 * of pooled tiles for placing gimmicks. PrepareScenesArray copies the settings from mapdata and
 * turns each area's list of flat grid indexes into a table from shifted grid coordinates to
 * comma-joined scene names. LoadMap prepares that table and then either checks one given transform
 * or starts a coroutine that samples the player every tick. CheckPosition finds the player's tile,
 * queues scenes for tiles entering the loading square and schedules delayed unloading for tiles
 * leaving the larger unloading square. Update drains the queue in small batches with a frame wait
 * between them, and AddSceneGO records each finished scene and lowers the in-flight count.
 */
#define LOGGER
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Networking;

public class MapManager : MonoBehaviour, IManager<MapManager>
{

    /// <summary>
    /// Must be set, by SetData or from outside, before LoadMap; PrepareScenesArray copies every
    /// range and timing setting from it.
    /// </summary>
    [HideInInspector]
    public MapData mapdata;

    /// <summary>
    /// Keys are (column, row) grid coordinates shifted by minRange so the lowest tile is (0,0);
    /// with minRange 20, tile (-20,-20) has key (0,0). Values are one scene name or several joined
    /// by commas.
    /// </summary>
    Dictionary<Vector2, string> mapTile;
    //current position of player with -1 as minimum to use as key to access the Dictionary//
    Vector2 currentTile;
    /// <summary>
    /// Tile handled by the last CheckPosition; movement direction is measured from it.
    /// </summary>
    Vector2 prevTile;
    /// <summary>
    /// Indexed by shifted coordinates like mapTile. True once SceneLoading has examined a tile and
    /// until SceneUnloading clears it, so a tile is not queued twice.
    /// </summary>
    bool[,] mapOnSight;


    /// <summary>
    /// Number of async loads in flight. LoadLevelAsync and LoadNavigationAsync raise it; AddSceneGO
    /// and the end of LoadNavigationAsync lower it. New batches start only while it is zero or
    /// below.
    /// </summary>
    int currentSceneLoading = 0;
    /// <summary>
    /// Frames left before the next batch may start; counts down only while scenes are queued and
    /// nothing is in flight.
    /// </summary>
    int sceneLoadFrameNext = 0;
    /// <summary>
    /// Set on a waiting frame, so at least one waiting frame passes before each batch.
    /// </summary>
    bool sceneLoadFramesNextWaited = false;

    #region Variables

    float tick = 1f;
    float destroyTileDelay = 2f;
    int maxParalleSceneLoading = 1;
    int sceneLoadWaitFrames = 60;
    /// <summary>
    /// Defaults only; PrepareScenesArray overwrites all of these from mapdata. The Vector3 literals
    /// convert implicitly to Vector2, dropping z.
    /// </summary>
    Vector2 loadingRange = new Vector3(3, 3);
    Vector2 unloadingRange = new Vector3(5, 5);
    /// <summary>
    /// Only x and z enter the grid math: x is the tile width along world x, z its depth along world
    /// z.
    /// </summary>
    Vector3 tileSize = new Vector3(10, 3, 10);
    /// <summary>
    /// Valid tiles run from -minRange to +maxRange inclusive on each axis, so 20 and 20 give a grid
    /// 41 tiles wide.
    /// </summary>
    Vector2 maxRange = new Vector3(20, 20);
    Vector2 minRange = new Vector3(20, 20);
    /// <summary>
    /// Scene name to the GameObject passed to AddSceneGO; an entry is removed only when
    /// SceneManager.UnloadScene returns true.
    /// </summary>
    private Dictionary<string, GameObject> areaLoaded = new Dictionary<string, GameObject>();
    /// <summary>
    /// Queue of scenes waiting to load, taken from the front. SceneLoading adds a name only if it
    /// is absent from this list, areasIsLoading and areaLoaded.
    /// </summary>
    List<string> areasToLoad = new List<string>();
    /// <summary>
    /// Scenes handed to LoadSceneAsync but not yet reported through AddSceneGO.
    /// </summary>
    List<string> areasIsLoading = new List<string>();
    /// <summary>
    /// When true, CheckPosition loads the whole square around the player instead of only the edge
    /// strips.
    /// </summary>
    bool firstTime = true;

    #endregion


    #region For Tile Pooling

    /// <summary>
    /// Every registered tile, including those with shouldLoadFromfile off; ResetTilesParams clears
    /// it.
    /// </summary>
    private List<TilePooling> listTilePooling = new List<TilePooling>();

    /// <summary>
    /// Jagged array indexed [row][column]: rows follow world z and columns follow world x.
    /// </summary>
    private TilePooling[][] tileMatrixs;
    /// <summary>
    /// World (x, z) of the grid's lower corner, half a tile below the smallest tile centre on each
    /// axis.
    /// </summary>
    private Vector2 lowestPos;

    /// <summary>
    /// Extent of the centres of tiles that load from file, together with the tile size;
    /// InitTileMatrix builds the grid from them.
    /// </summary>
    private float smallestX;
    private float smallestZ;
    private float biggestX;
    private float biggestZ;
    private float tileW;
    private float tileH;
    private int numRow;
    private int numCol;

	#endregion

    #region Properties
    public Dictionary<string, GameObject> AreaLoadeds
    {
        get
        {
            return areaLoaded;
        }
    }

    /// <summary>
    /// True while any scene is queued, in flight, or the navigation root is still loading.
    /// </summary>
    public bool IsLoadScene
    {
        get
        {
            if(currentSceneLoading == 0 && areasToLoad.Count == 0 && areasIsLoading.Count == 0)
            {
                return false;
            }

            return true;
        }
    }

    public bool IsReady { get; set; }
	#endregion

	#region Functions

	/// <summary>
	/// Returns this instance whether or not IsReady is set.
	/// </summary>
	public MapManager Init()
    {
        if (IsReady)
            return this;

        return this;
    }

    /// <summary>
    /// Fills mapTile from parallel lists: mapdata.listTile[i] holds the comma-separated flat
    /// indexes covered by mapdata.listAreaData[i], so both lists must match in order.
    /// </summary>
    private void PrepareScenesArray()
    {
        // Drops the previous scene records; nothing here unloads the scenes they referred to.
        areaLoaded = new Dictionary<string, GameObject>();
        
        // LoadMap calls this before starting LoadNavigationAsync, so the counter reset does not
        // cancel the navigation load's increment.
        currentSceneLoading = 0;
        sceneLoadFrameNext = 0;
        sceneLoadFramesNextWaited = false;

        tick = mapdata.tick;
        destroyTileDelay = mapdata.destroyTileDelay;
        maxParalleSceneLoading = mapdata.maxParalleSceneLoading;
        sceneLoadWaitFrames = mapdata.sceneLoadWaitFrames;
        loadingRange = mapdata.loadingRange;
        unloadingRange = mapdata.unloadingRange;
        tileSize = mapdata.tileSize;
        maxRange = mapdata.maxRange;
        minRange = mapdata.minRange;

        //initialize map bitmap
        int x = (int)(maxRange.x + minRange.x + 1);
        // Grid size is maxRange + minRange + 1 on each axis, e.g. 20 + 20 + 1 = 41.
        int y = (int)(maxRange.y + minRange.y + 1);

        mapOnSight = new bool[x, y];
        //END

        

        mapTile = new Dictionary<Vector2, string>();

        for (int i = 0; i < mapdata.listTile.Count; i++)
        {
            // int.Parse throws on any entry that is not an integer.
            string[] indexes = mapdata.listTile[i].Split(',');
            for (int j = 0; j < indexes.Length; j++)
            {
                int index = int.Parse(indexes[j]);
                // Flat index = row * width + column. With width 41, index 85 gives r = 2 and c =
                // 85 - 82 = 3, so key (3,2).
                int r = (int)(index / (maxRange.x + (int)minRange.x + 1));
                int c = (int)(index - ((maxRange.x + (int)minRange.x + 1) * r));

                Vector2 match = new Vector2(c, r);
                if (!mapTile.ContainsKey(match))
                {
                    mapTile.Add(match, mapdata.listAreaData[i].sceneName);
                }
                else
                {
                    // A tile covered by several areas ends up mapped to "a,b", and every listed
                    // scene is loaded for it.
                    mapTile[match] += "," + mapdata.listAreaData[i].sceneName;
                }
            }
        }

        //clear the map bitmap
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                mapOnSight[i, j] = false;
            }
        }

    }

    /// <summary>
    /// Runs until the component's coroutines stop, checking the player every tick seconds and
    /// skipping a sample while PlayerView is null.
    /// </summary>
    IEnumerator PositionChecker()
    {
        while (true)
        {
            if (GM.Player.PlayerView != null)
                CheckPosition(GM.Player.PlayerView.transform.position);
            yield return new WaitForSeconds(tick);
        }
            
    }

    /// <summary>
    /// Converts a world position to a tile and works out which tiles enter or leave the ranges
    /// since the last call; nothing happens while the tile is unchanged.
    /// </summary>
    private void CheckPosition(Vector3 position)
    {
        //Facilitate Calculate (+ tileSize/2)//
        Vector3 position_ = position + tileSize / 2;
        
        //START CALCULATE//

        //POSTION in real coordinates
        //x = pos / tilesize, flooring it to sort the grid on tile size.
        currentTile.x = Mathf.FloorToInt(position_.x / tileSize.x);
        //Z POSTION in real coordinates
        //y = pos / tilesize, flooring it to sort the grid on tile size.
        currentTile.y = Mathf.FloorToInt(position_.z / tileSize.z);

        //END CALCULATE//
        if(firstTime)
        {
            // Full square of (2*loadingRange+1) tiles per side, clipped to the grid; range 3 gives
            // 7 x 7 = 49 tiles.
            List<Vector2> loadTiles = new List<Vector2>();
            //DIRECTION HORIZONTAL
            for (int i = (int)(currentTile.x - loadingRange.x); i <= (int)(currentTile.x + loadingRange.x); i++)
            {
                for (int j = (int)(currentTile.y - loadingRange.y); j <= (int)(currentTile.y + loadingRange.y); j++)
                {
                    Vector2 tile = new Vector2(i, j);
                    // Bounds are checked in unshifted tile coordinates, before SceneLoading adds
                    // minRange.
                    if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                    {
                        if(!loadTiles.Contains(tile))
                            loadTiles.Add(tile);
                    }
                }
            }
            //END HORIZONTAL

            firstTime = false;
            prevTile = currentTile;
            SceneLoading(loadTiles);
        }
        else if(prevTile != currentTile)
        {
            List<Vector2> loadTiles = new List<Vector2>();
            List<Vector2> unloadTiles = new List<Vector2>(); //this is collected when area become unsight

            // Each axis is handled on its own, so a diagonal move loads and unloads both a column
            // strip and a row strip.
            Vector2 dirCheck = currentTile - prevTile;
            if (dirCheck.x > 0) //RIGHT
            {
                // New columns run from the old loading edge + 1 to the new edge: from x 0 to 2
                // with range 3 this gives columns 4 and 5, across the rows around the current
                // tile.
                for (int i = (int)(prevTile.x + loadingRange.x) + 1; i <= (int)(currentTile.x + loadingRange.x); i++)
                {
                    for (int j = (int)(currentTile.y - loadingRange.y); j <= (int)(currentTile.y + loadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                    
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!loadTiles.Contains(tile))
                                loadTiles.Add(tile);
                        }
                    }
                }

                // Columns that left the unloading square: from x 0 to 2 with range 5 this gives -5
                // and -4. The unloading square is wider than the loading square, so a short step
                // back does not unload what was just loaded.
                for (int i = (int)(prevTile.x - unloadingRange.x); i < (int)(currentTile.x - unloadingRange.x); i++)
                {
                    for (int j = (int)(currentTile.y - unloadingRange.y); j <= (int)(currentTile.y + unloadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!unloadTiles.Contains(tile))
                                unloadTiles.Add(tile);
                        }
                    }
                }
            }
            else if (dirCheck.x < 0) //LEFT
            {
                // Mirror of the right-hand case: from x 0 to -2 with range 3, columns -4 and -5.
                for (int i = (int)(prevTile.x - loadingRange.x) - 1; i >= (int)(currentTile.x - loadingRange.x); i--)
                {
                    for (int j = (int)(currentTile.y - loadingRange.y); j <= (int)(currentTile.y + loadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!loadTiles.Contains(tile))
                                loadTiles.Add(tile);
                        }
                    }
                }

                // Mirror of the right-hand unload strip, walking down from the old right edge.
                for (int i = (int)(prevTile.x + unloadingRange.x); i > (int)(currentTile.x + unloadingRange.x); i--)
                {
                    for (int j = (int)(currentTile.y - unloadingRange.y); j <= (int)(currentTile.y + unloadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!unloadTiles.Contains(tile))
                                unloadTiles.Add(tile);
                        }
                    }
                }
            }

            // The y of a tile is the world z axis; these are the new rows along the top edge.
            if (dirCheck.y > 0) //UP
            {
                for (int i = (int)(currentTile.x - loadingRange.x); i <= (int)(currentTile.x + loadingRange.x); i++)
                {
                    for (int j = (int)(prevTile.y + loadingRange.y) + 1; j <= (int)(currentTile.y + loadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!loadTiles.Contains(tile))
                                loadTiles.Add(tile);
                        }
                    }
                }

                // Rows below the new unloading square, across all of its columns.
                for (int i = (int)(currentTile.x - unloadingRange.x); i <= (int)(currentTile.x + unloadingRange.x); i++)
                {
                    for (int j = (int)(prevTile.y - unloadingRange.y); j < (int)(currentTile.y - unloadingRange.y); j++)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!unloadTiles.Contains(tile))
                                unloadTiles.Add(tile);
                        }
                    }
                }
            }
            else if (dirCheck.y < 0) //DOWN
            {
                // Mirror of the upward case for rows along the bottom edge.
                for (int i = (int)(currentTile.x - loadingRange.x); i <= (int)(currentTile.x + loadingRange.x); i++)
                {
                    for (int j = (int)(prevTile.y - loadingRange.y) - 1; j >= (int)(currentTile.y - loadingRange.y); j--)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!loadTiles.Contains(tile))
                                loadTiles.Add(tile);
                        }
                    }
                }

                for (int i = (int)(currentTile.x - unloadingRange.x); i <= (int)(currentTile.x + unloadingRange.x); i++)
                {
                    // Rows above the new unloading square, walking down from the old top edge.
                    for (int j = (int)(prevTile.y + unloadingRange.y); j > (int)(currentTile.y + unloadingRange.y); j--)
                    {
                        Vector2 tile = new Vector2(i, j);
                        if (tile.x <= maxRange.x && tile.x >= -minRange.x && tile.y <= maxRange.y && tile.y >= -minRange.y)
                        {
                            if (!unloadTiles.Contains(tile))
                                unloadTiles.Add(tile);
                        }
                    }
                }
            }

            // Only queues scene names; Update starts the actual loads.
            SceneLoading(loadTiles);

            // The unload check runs after destroyTileDelay seconds and uses the tile the player is
            // on at that time.
            StartCoroutine(SceneUnloading(unloadTiles, destroyTileDelay));
            // prevTile is updated on both the first and the incremental path, so the next move
            // compares against the tile last handled.
            prevTile = currentTile;
        }



    }

    /// <summary>
    /// After the delay, destroys a loaded scene listed on any given tile only if its own footprint
    /// no longer overlaps the current unloading square, so a large area scene stays while any part
    /// of it is near.
    /// </summary>
    IEnumerator SceneUnloading(List<Vector2> unloadTile, float delay)
    {
        yield return new WaitForSeconds(delay);

        List<string> scenesToDestroy = new List<string>();

        // Lower corner of the unloading square in world units: tile 0 with range 5 and size 10
        // gives -55, and the side is 10 * 11 = 110, covering exactly the tiles centred at -50 to
        // 50.
        Vector2 rectPos = new Vector2((currentTile.x - unloadingRange.x) * tileSize.x - tileSize.x / 2, (currentTile.y - unloadingRange.y) * tileSize.z - tileSize.z / 2);
        Rect unloadRect = new Rect(rectPos, new Vector2(tileSize.x * (unloadingRange.x * 2 + 1), tileSize.z * (unloadingRange.y * 2 + 1)));

        for (int i = 0; i < unloadTile.Count; i++)
        {
            int x = (int)(unloadTile[i].x + minRange.x);
            int y = (int)(unloadTile[i].y + minRange.y);

            Vector2 key = new Vector2(x, y);

            if (mapTile != null && mapTile.ContainsKey(key))
            {
                string sceneloader = mapTile[key];
                if(sceneloader.Length > 0)
                {
                    string[] scenes = sceneloader.Split(',');
                    for(int j=0; j < scenes.Length; j++)
                    {
                        if(areaLoaded.ContainsKey(scenes[j]) && !scenesToDestroy.Contains(scenes[j]))
                        {
                            MapTile mptile = areaLoaded[scenes[j]].GetComponent<MapTile>();
                            Vector2 tileRealsize = new Vector2(mptile.size.x, mptile.size.z);
                            // The area's footprint is centred on its MapTile position and sized by
                            // MapTile.size on x and z.
                            Rect tileRect = new Rect(new Vector2(mptile.position.x - tileRealsize.x / 2, mptile.position.z - tileRealsize.y / 2), tileRealsize);

                            if (!MapUtilities.RectIntersect(unloadRect, tileRect))
                            {
                                scenesToDestroy.Add(scenes[j]);
                            }
                        }
                    }
                }
            }

            // Cleared even when the scene was kept, so the tile can be examined again when it
            // comes back into the loading range.
            mapOnSight[x, y] = false;
        }

        if (scenesToDestroy.Count > 0)
        {
            foreach (var scene in scenesToDestroy)
            {
                try
                {
                    // areaLoaded keeps the scene when UnloadScene returns false; an exception is
                    // logged and the remaining scenes are still tried.
                    if (SceneManager.UnloadScene(scene))
                    {
                        areaLoaded.Remove(scene);
                    }
                }
                catch(Exception err)
                {
                    Logger.LogError(err.Message);
                }
            }
        }
    }

    /// <summary>
    /// Queues every scene on the given tiles that is not loaded, queued or loading, skipping tiles
    /// already on sight.
    /// </summary>
    private void SceneLoading(List<Vector2> loadTile)
    {
        Vector2 rectPos = new Vector2((currentTile.x - loadingRange.x) * tileSize.x - tileSize.x / 2, (currentTile.y - loadingRange.y) * tileSize.z - tileSize.z / 2);
        Rect loadRect = new Rect(rectPos, new Vector2(tileSize.x * (loadingRange.x * 2 + 1), tileSize.z * (loadingRange.y*2 + 1)));

        for (int i = 0; i < loadTile.Count; i++)
        {
            int x = (int)(loadTile[i].x + minRange.x);
            int y = (int)(loadTile[i].y + minRange.y);

            Vector2 key = new Vector2(x, y);
            // Tiles outside mapTile or with no scenes are still marked on sight below, so they are
            // not looked up again until unloaded.
            if (!mapOnSight[x, y] && mapTile != null && mapTile.ContainsKey(key))
            {
                string sceneloader = mapTile[key];
                if (sceneloader.Length > 0)
                {
                    string[] scenes = sceneloader.Split(',');
                    for (int j = 0; j < scenes.Length; j++)
                    {
                        if (!areaLoaded.ContainsKey(scenes[j]) && !areasToLoad.Contains(scenes[j]) && !areasIsLoading.Contains(scenes[j]))
                        {
                            areasToLoad.Add(scenes[j]);
                        }
                    }
                }
            }

            mapOnSight[x, y] = true;
        }

    }

    /// <summary>
    /// Records a finished scene. The counter drops on every call, even when the name was already
    /// recorded.
    /// </summary>
    public void AddSceneGO(string sceneName, GameObject sceneGO)
    {
        if (!areaLoaded.ContainsKey(sceneName))
        {
            areaLoaded.Add(sceneName, sceneGO);
            areasIsLoading.Remove(sceneName);
        }

        currentSceneLoading--;
    }

    void Update()
    {
        LoadLevelAsync();
    }

    //LOAD LEVEL ASYNCHRONOUS**************
    void LoadLevelAsync()
    {
        // A batch starts only when nothing is in flight. The first qualifying frame only counts
        // down; after a batch, about sceneLoadWaitFrames further frames pass once its loads finish
        // before the next batch. Right after a reset the count is 0, so the first batch waits one
        // frame.
        if (areasToLoad.Count > 0 && currentSceneLoading <= 0)
        {
            if (sceneLoadFramesNextWaited && sceneLoadFrameNext <= 0) 
            {
                sceneLoadFramesNextWaited = false;
                sceneLoadFrameNext = sceneLoadWaitFrames;

                // Starts up to maxParalleSceneLoading scenes in queue order.
                while (currentSceneLoading < maxParalleSceneLoading && areasToLoad.Count > 0)
                {
                    string scene = areasToLoad[0];
                    // When the first queued scene cannot be streamed yet on the web player, it is
                    // not removed and the loop stops until a later batch.
                    if (!Application.isWebPlayer || (Application.isWebPlayer && Application.CanStreamedLevelBeLoaded(scene)))
                    {
                        areasToLoad.Remove(scene);
                        areasIsLoading.Add(scene);
                        currentSceneLoading++;
                        // The returned operation is not kept; the in-flight count drops only
                        // through AddSceneGO.
                        SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
                    }
                    else
                    {
                        break;
                    }

                }

            }
            else
            {
                sceneLoadFramesNextWaited = true;
                sceneLoadFrameNext -= 1;
            }
        }
    }

    /// <summary>
    /// Loads the map's root scene; counting it as in flight holds area loading until it completes.
    /// </summary>
    IEnumerator LoadNavigationAsync()
    {
        currentSceneLoading++;
        AsyncOperation async = SceneManager.LoadSceneAsync(mapdata.mapRoot, LoadSceneMode.Additive);
        yield return async;
        
        currentSceneLoading--;
    }

    //END OF LOAD LEVEL ASYNCHRONOUS**************

    //GET POSITION IN MAP**************
    public Vector3? GetPosInMap(Vector3 PosInArea, string areaName)
    {
        // Returns the position offset by the first area with that scene name, or null if none
        // matches: area at (100,0,50) and local (1,0,2) give (101,0,52).
        Vector3? posInMap = null;
        for (int i = 0; i < mapdata.listAreaData.Count; i++)
        {
            MapTileData area = mapdata.listAreaData[i];
            if (area.sceneName == areaName)
            {
                Vector3 newPosInMap = area.position + PosInArea;
                posInMap = newPosInMap;
                break;
            }
        }
        return posInMap;
    }

    public Vector3? GetPosInArea(Vector3 PosInMap, string areaName)
    {
        // Inverse of GetPosInMap; null if no area has that scene name.
        Vector3? posInArea = null;
        for (int i = 0; i < mapdata.listAreaData.Count; i++)
        {
            MapTileData area = mapdata.listAreaData[i];
            if (area.sceneName == areaName)
            {
                Vector3 newPosInArea = PosInMap - area.position;
                posInArea = newPosInArea;
                break;
            }
        }
        return posInArea;
    }
    //END OF GET POSITION IN MAP**************
    //--------------------------------Map Entiti setting -------------------------------//
    ///<summary> return corresponding mapdata by MapName </summary>
    ///<param name="mapName">'map_****'</param>
    ///<returns>'mapdata_****'</returns>
    public string GetMapData(string mapName)
    {
        // Takes the second '_'-separated part: "map_abc" gives "mapdata_abc", and "map_a_b" gives
        // "mapdata_a". A name without '_' throws.
        string[] words_mapName = mapName.Split('_');
        string mapData = "mapdata_" + words_mapName[1];

        return mapData;
    }

    public MasterSpawnPoint GetStartPoint(string mapName)
    {
        // Loads its own MapData resource and leaves this.mapdata untouched.
        string mapData = this.GetMapData(mapName);
        string fileName = ResourceConvention.Instance.GetFilePath(mapData, ResourceConvention.ResourceType.None);
        MapData mapSettingEntity = ResManager.LoadResource<MapData>(fileName);
        MasterSpawnPoint point = null;

        if (mapSettingEntity != null)
        {
            // When the resource loads but FieldService has no point with that id, an origin point
            // with zero rotation is used; when the resource is missing the result is null.
            point = GM.Service<FieldService>().GetStartPointById(mapSettingEntity.startPoint);
            if (point == null)
            {
                point = new MasterSpawnPoint()
                {
                    PosX = 0.0f,
                    RotY = 0.0f,
                    PosY = 0.0f,
                    PosZ = 0.0f
                };
            }
        }

        return point;
    }

    public void SetData(string mapName)
    {
        string mapData = this.GetMapData(mapName);
        string fileName = ResourceConvention.Instance.GetFilePath(mapData, ResourceConvention.ResourceType.None);
        // An empty path keeps the current mapdata; a failed load sets it to null, and LoadMap then
        // logs the error.
        if (fileName.Length > 0)
        {
            this.mapdata = ResManager.LoadResource<MapData>(fileName);
        }
    }

    //--------------------------------/Map Entiti setting -------------------------------//

    public void LoadMap(Transform player, bool firstTime = false)
    {
        // Tile pool registrations are cleared even when mapdata is missing.
        ResetTilesParams();
        if (mapdata != null)
        {
            // The parameter shadows the field, so the field is set through this.
            this.firstTime = firstTime;

            PrepareScenesArray();
            if (firstTime)
                StartCoroutine(LoadNavigationAsync());

            // Any transform other than the player's view gets a single check; the player's own
            // transform gets the periodic checker.
            if (player != GM.Player.PlayerView.transform)
                CheckPosition(player.transform.position);
            else
                StartCoroutine(PositionChecker());
        }
        else
        {
            Logger.LogError("No Map Data");
        }
        
    }

    public void LoadArea(string areaName)
    {
        // Loads directly, outside the queue, the counter and areaLoaded.
        StartCoroutine(_LoadArea(areaName));
    }

    IEnumerator _LoadArea(string areaName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(areaName, LoadSceneMode.Additive);
        yield return async;
    }

    public void UnloadArea(string areaName)
    {
        // Unloads directly; areaLoaded is not updated.
        SceneManager.UnloadScene(areaName);
    }

    #region For Tile Pooling

    /// <summary>
    /// Ignores a tile already registered. Tiles loading from file widen the bounds, set the tile
    /// size from their own MapTile, and rebuild the whole matrix.
    /// </summary>
    public void RegisterTilePool(TilePooling tile)
    {
        if(listTilePooling != null && !listTilePooling.Contains(tile))
        {
            listTilePooling.Add(tile);
			if(!tile.shouldLoadFromfile)
				return;

            var dataTile = tile.GetMapTile();
            var xPos = dataTile.position.x;
            var zPos = dataTile.position.z;

            if (smallestX >= xPos)
            {
                smallestX = xPos;
            }

            if (smallestZ >= zPos)
            {
                smallestZ = zPos;
            }

            if (biggestX <= xPos)
            {
                biggestX = xPos;
            }

            if (biggestZ <= zPos)
            {
                biggestZ = zPos;
            }

            tileW = dataTile.size.x;
            tileH = dataTile.size.z;
            InitTileMatrix();
		}
    }

    public bool CheckAndAssignGimmickToTile(GimmickView v)
    {
        // The index comes from positions alone, so it can be computed before the matrix is
        // checked.
        MyPos index = GetIndexObjectInMatrix(v.transform.position);

        // Returns false when no matrix has been built or the position falls outside it.
        if (tileMatrixs == null || index.x >= numRow || index.x < 0 || index.y >= numCol || index.y < 0)
        {
            Logger.LogWarning("Not Assigned----------------------No Tile Found for Gimmick: " + v.transform.name);
            return false;
        }
        Logger.Log("tileMatrixs numRow: " + numRow + ", numColum: " + numCol + "//Cur X: " + index.x + ", Cur Y: " + index.y);
        // A cell inside the grid may still be empty if no registered tile sits there.
        if (tileMatrixs[index.x][index.y] != null)
        {
            tileMatrixs[index.x][index.y].AddGimmick(v);
            Logger.LogWarning("Assigned");

            return true;
        }
        else
        {
            Logger.LogWarning("Not Assigned----------------------" + v.transform.name);
            return false;
        }
    }

    #endregion

    #region Tile Logic

    /// <summary>
    /// Resets bounds, sizes and the registration list; tileMatrixs and lowestPos keep their old
    /// values until InitTileMatrix rebuilds them.
    /// </summary>
    void ResetTilesParams()
    {
        smallestX = smallestZ = biggestX = biggestZ = tileW = tileH = 0;
        numRow = numCol = 0;
        listTilePooling.Clear();
    }
    public void InitTileMatrix()
    {
        // With zero extent on either axis the matrix is not rebuilt, and any earlier matrix stays.
        if(Mathf.Abs(smallestX - biggestX) == 0 || Mathf.Abs(smallestZ - biggestZ) == 0)
        {
            return;
        }

        lowestPos = new Vector2(smallestX - tileW / 2, smallestZ - tileH / 2);

        // Centres from 0 to 40 with width 10 give (45 - (-5)) / 10 = 5 columns; rows use z and the
        // tile depth the same way.
        numCol = (int)((biggestX + tileW / 2 - (smallestX - tileW / 2)) / tileW);
        numRow = (int)((biggestZ + tileH / 2 - (smallestZ - tileH / 2)) / tileH);

        tileMatrixs = new TilePooling[numRow][]; //2D array, number of rows

        for (int i = 0; i < numRow; i++)
        {
            tileMatrixs[i] = new TilePooling[numCol]; //set the number of columns for each row
        }

        //initialize values
        for (int i = 0; i < numRow; i++)
        {
            for (int j = 0; j < numCol; j++)
            {
                tileMatrixs[i][j] = null;
            }
        }

        foreach (TilePooling tp in listTilePooling)
        {
            if (tp.GetMapTile() == null)
                continue;
            MyPos index = GetIndexObjectInMatrix(tp.GetMapTile().position);
            Logger.Log(index.x + "-" + index.y + ": " + tp.gameObject);
            // Tiles whose index falls outside the grid are left out of the matrix.
            if (tileMatrixs.Length > index.x && tileMatrixs.Length > 0 && index.x >= 0 && tileMatrixs[index.x].Length > index.y && tileMatrixs[index.x].Length > 0 && index.y >= 0)
            {
                tileMatrixs[index.x][index.y] = tp;
            }
        }
    }

    /// <summary>
    /// Returns (row, column) for a world position; output.x holds the z-based row and output.y the
    /// x-based column, matching tileMatrixs[row][col].
    /// </summary>
    private MyPos GetIndexObjectInMatrix(Vector3 pop1)
    {
        //get reference 2d position
        Vector2 pos = new Vector2(pop1.x, pop1.z);

        MyPos output = new MyPos();

        //calculate index
        int xIndex = (int)((pos.x - lowestPos.x) / tileW);
        // The int cast truncates toward zero: with lowestPos.x -5 and width 10, x 17 gives 22/10 =
        // 2, and x -8 gives -3/10 = 0, not -1.
        int yIndex = (int)((pos.y - lowestPos.y) / tileH);

        output.x = yIndex;
        output.y = xIndex;

        return output;
    }

    #endregion
    #endregion
}
/// <summary>
/// Index pair filled by GetIndexObjectInMatrix, with x as the row and y as the column.
/// </summary>
public class MyPos
{
	public int x;
	public int y;
}
