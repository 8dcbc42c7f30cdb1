using UnityEngine;
using System.Collections.Generic;

public class MapData : ScriptableObject
{
    public string mapRoot;
    public string startPoint;
    public List<MapTileData> listAreaData = new List<MapTileData>();

    public List<string> listTile = new List<string>();


    //The tick value indicates how often the grid data will be checked
    public float tick = 3.0f;

    //destroy tile after data is removed
    public float destroyTileDelay = 2.0f;

    public int maxParalleSceneLoading = 1;

    public int sceneLoadWaitFrames = 60;

    /// <summary>
    /// The Vector3 literals here convert implicitly to Vector2, so only x and y are kept and z is
    /// dropped.
    /// </summary>
    public Vector2 loadingRange = new Vector3(3, 3);

    public Vector2 unloadingRange = new Vector3(5, 5);

    public Vector3 tileSize = new Vector3(10, 3, 10);

    public Vector2 maxRange = new Vector3(20, 20);
    public Vector2 minRange = new Vector3(20, 20);
}
