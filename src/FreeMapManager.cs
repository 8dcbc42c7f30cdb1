/*
 * FreeMapData is a ScriptableObject holding distance, camera size, player position and milestone
 * position, colour and content lists; FreeMapManager is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeMapData : ScriptableObject
{
    public float distance;
    public float cameraSize;
    public List<Vector3> listMileStonePos;
    
    public List<int> listMileStoneColor;
    public List<string> listMileStoneContent;

    public Vector3 playerPosition;
}

public class FreeMapManager : MonoBehaviour
{

}
