/// <summary>
/// Map jump model with a fixed prefab name and user data parsed from the saved user object, null
/// without one.
/// </summary>
public class MapJumpModel : ObjectModel<MasterMapJump>
{
    private UserMapJumpData userData;

    public MapJumpModel(MasterMapJump data, UserObject userObj) : base(data)
    {
        Prefab = "gm_MapJump";
        userData = GetUserData<UserMapJumpData>(userObj);
    }

    public UserMapJumpData UserData
    {
        get
        {
            return userData;
        }
    }
}
