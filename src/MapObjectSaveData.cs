/*
 * Serializable snapshots of placed map objects. MapObjectSaveData captures a transform and its
 * sprite settings, MapOfTileData groups snapshots under a key, and TileSaveData holds those groups
 * and finds one by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapObjectSaveData
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
    public bool flipX;
    public bool flipY;
    public int orderInLayer;
    public bool onlyToActiveObject;

    public float r;
    public float g;
    public float b;
    public float a;

    /// <summary>
    /// Stays -99 when the transform has no child named shadow.
    /// </summary>
    public int shadownOrderInLayer = -99;

    public MapObjectSaveData(Transform t)
    {
        // Position is taken in world space, while rotation and scale are local.
        this.position = t.position;
        this.rotation = t.localEulerAngles;
        this.scale = t.localScale;

        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        
        // Without a SpriteRenderer the flips, sorting order and colour keep their defaults, so the
        // saved colour is (0,0,0,0).
        if(sprite != null)
        {
            flipX = sprite.flipX;
            flipY = sprite.flipY;
            orderInLayer = sprite.sortingOrder;

            Color c = sprite.color;

            r = c.r;
            g = c.g;
            b = c.b;
            a = c.a;
        }

        // FindChild looks only among direct children for the exact name shadow.
        Transform shadow = t.FindChild("shadow");

        if(shadow != null)
        {
            SpriteRenderer shadowSprite = shadow.GetComponent<SpriteRenderer>();
            shadownOrderInLayer = shadowSprite.sortingOrder;
        }
    }
}

[Serializable]
public class MapOfTileData {
    public string key;
    public List<MapObjectSaveData> lst = new List<MapObjectSaveData>();
}

[Serializable]
public class TileSaveData
{
    public List<MapOfTileData> lst = new List<MapOfTileData>();    

    /// <summary>
    /// Linear search that returns the first group whose key matches, or null when none does.
    /// </summary>
    public MapOfTileData FindMapOfTile(string key)
    {
        foreach (MapOfTileData data in lst)
        {
            if (data.key.Equals(key))
            {
                return data;
            }
        }

        return null;
    }
}
