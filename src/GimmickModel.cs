/// <summary>
/// Gimmick model whose prefab comes from its master record. The looted and opened flags are stored
/// in user data parsed from the saved user object, so changes to them land in UserData and
/// UserData.Save writes them back. Durability is a plain field that starts at zero. Every setter
/// notifies subscribers under its property name.
/// </summary>
public class GimmickModel : ObjectModel<MasterGimmick>
{
    private UserGimmickData userData;

    private int durability;

    public GimmickModel(MasterGimmick data, UserObject userObj) : base(data)
    {
        Prefab = data.Prefab;

        userData = GetUserData<UserGimmickData>(userObj);
    }

    public UserGimmickData UserData
    {
        get
        {
            return userData;
        }
    }

    public bool IsLooted
    {
        get
        {
            return userData.isLooted;
        }
        set
        {
            userData.isLooted = value;
            Notify();
        }
    }

    public bool IsOpened
    {
        get
        {
            return userData.isOpened;
        }
        set
        {
            userData.isOpened = value;
            Notify();
        }
    }

    public int Durability
    {
        get
        {
            return durability;
        }
        set
        {
            durability = value;

            Notify();
        }
    }


}
