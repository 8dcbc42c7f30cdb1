/*
 * Serializable record of a placed map object, holding its transform, sprite flip, sorting order
 * and tint, stored in a ScriptableObject list and giving a tiny rectangle for quad-tree lookups.
 */
using UnityEngine;
using System;
using QuadTreeLib;

[Serializable()]
public class MapObjectDataList : ScriptableObject
{
    public System.Collections.Generic.List<MapObjectData> list;
}
[Serializable()]
public class MapObjectData : IHasRect
{
    public bool flipX;
    public bool flipY;
    public int orderInLayer;
    public int shadowOrderInLayer;
    public Vector3 pos;
    public Vector3 rotation;
    public Vector3 scale;
    public string mapObjectName;
    /// <summary>
    /// Holds the spawned or activated instance; the map spawner sets it on spawn and clears it on
    /// pooled despawn.
    /// </summary>
    public GameObject gRef;
    public bool onlyToActiveObject;
    public Color c;

    #region TreeStuff
    /// <summary>
    /// A 0.1 by 0.1 square on the XZ plane centred on pos; pos (3,0,5) spans x 2.95 to 3.05 and y
    /// 4.95 to 5.05.
    /// </summary>
    public Rect Rectangle { get { return new Rect(new Vector2(pos.x-0.05f, pos.z-0.05f), new Vector2(0.1f,0.1f)); } }
    #endregion

    public MapObjectData(Transform t)
    {
        pos = t.position;
        rotation = t.localEulerAngles;
        scale = t.localScale;

        string win = t.gameObject.name;
        // Cuts the name at the first "(" and trims it, so "Tree (3)" becomes "Tree" and works as
        // the spawner's prefab key.
        if(win.Contains("("))
        {
            win = win.Substring(0, win.IndexOf("("));
        }
        win = win.Trim();
        mapObjectName = win;
        // -99: no shadow order of its own, the shadow keeps the parent's.
        shadowOrderInLayer = -99;

        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            flipX = sr.flipX;
            flipY = sr.flipY;
            orderInLayer = sr.sortingOrder;
            c = sr.color;
        }
    }
    public MapObjectData()
    {
    }
}
