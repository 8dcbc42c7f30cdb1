/*
 * Saved NPC state: last position and rotation, plus an active flag defaulting to true.
 */
using UnityEngine;

public class UserNPCData : UserObjectData
{
    public bool hasChanged;

    public float lastPosX, lastPosZ, lastRotY;

    //npc
    public bool isActive = true;

    public UserNPCData()
    {

    }
}
