/*
 * Keeps a per-animation list of speed curves, keyed by animation name, in a ScriptableObject.
 * SetData adds or replaces the entry, and the lookups scan the list in order and return the first
 * entry whose name matches. Stored curves are built from copies of the given keys, so later edits
 * to the caller's curve do not reach the stored one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationSpeedData:ScriptableObject
{
    public List<SpeedData> listCurve=new List<SpeedData>();

    public bool Contains(string animation)
    {
        foreach (var item in listCurve)
        {
            if (item.animation == animation)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Overwrites the curve of the first entry with a matching name and returns early, so a name
    /// already present gains no second entry; only unknown names are appended.
    /// </summary>
    public void SetData(string character, string animation, AnimationCurve speedCurve)
    {
        foreach (var item in listCurve)
        {
            if (item.animation == animation)
            {
                item.speedCurve = new AnimationCurve(speedCurve.keys);
                return;
            }
        }
        listCurve.Add(new SpeedData(animation, speedCurve));
    }
    /// <summary>
    /// Hands back the stored curve object itself rather than a copy, and returns null when no entry
    /// matches.
    /// </summary>
    public AnimationCurve GetCurveData(string animation)
    {
        foreach (var item in listCurve)
        {
            if (item.animation == animation)
                return item.speedCurve;
        }
        return null;
    }
    public SpeedData GetData(string animation)
    {
        foreach (var item in listCurve)
        {
            if (item.animation == animation)
                return item;
        }
        return null;
    }
}



[System.Serializable]
public class SpeedData
{
    public string animation;
    public AnimationCurve speedCurve;

    public SpeedData()
    {

    }
    public SpeedData(string animation, AnimationCurve speedCurve)
    {
        this.animation=animation;
        // Building a fresh curve from the keys decouples the stored curve from the argument.
        this.speedCurve = new AnimationCurve(speedCurve.keys);
    }
}
