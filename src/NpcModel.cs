/*
 * NPC model that takes its prefab from the master record when one is present. Its last position,
 * rotation and active flag live in user data parsed from the saved object. The setters write
 * straight into that data and set hasChanged, without notifying subscribers. LastPosition keeps
 * only x and z and returns y as zero, and LastRotation keeps only the y angle.
 */
using UnityEngine;

public class NpcModel : ObjectModel<MasterNPC>
{
    private UserNPCData userData;

    public NpcModel(MasterNPC data, UserObject userObj) : base(data)
    {
        if (data!=null) Prefab = data.Prefab;

        userData = GetUserData<UserNPCData>(userObj);

    }

    public UserNPCData UserData
    {
        get
        {
            return userData;
        }
    }

    public Vector3 LastPosition
    {
        get
        {
            return new Vector3(userData.lastPosX, 0, userData.lastPosZ);
        }
        set
        {
            userData.hasChanged = true;
            userData.lastPosX = value.x;
            userData.lastPosZ = value.z;
        }
    }

    public Vector3 LastRotation
    {
        get
        {
            return new Vector3(0, userData.lastRotY, 0);
        }
        set
        {
            userData.hasChanged = true;
            userData.lastRotY = value.y;
        }
    }

    public bool IsActive
    {
        get
        {
            return userData.isActive;
        }
        set
        {
            userData.hasChanged = true;
            userData.isActive = value;
        }
    }

}
