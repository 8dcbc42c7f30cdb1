/// <summary>
/// Enemy group model with a fixed prefab name. Its active flag lives in user data parsed from the
/// saved object, which is null when no user object was given, and setting it notifies IsActive
/// subscribers.
/// </summary>
public class EnemyGroupModel : ObjectModel<MasterEnemyGroup>
{
    private UserEnemyGroupData userData;

    public EnemyGroupModel(MasterEnemyGroup data, UserObject userObj) : base(data)
    {
        Prefab = "ce_EnemyGroup";
        userData = GetUserData<UserEnemyGroupData>(userObj);
    }

    public UserEnemyGroupData UserData
    {
        get
        {
            return userData;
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
           
            userData.isActive = value;
            Notify();
        }
    }
}
