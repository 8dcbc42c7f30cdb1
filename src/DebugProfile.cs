/*
 * ScriptableObject asset holding the player state that DebugHelper writes into UserInfo, with hp
 * and stamina defaulting to 100.
 */
using UnityEngine;

public class DebugProfile : ScriptableObject
{
    public string level;
    public int exp;

    public Vector3 position;
    public string mapData;

    public string startPointId;
    public string eventId;

    public int hp = 100;
    public int stamina = 100;
}
