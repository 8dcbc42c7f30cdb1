/// <summary>
/// Builds the player model for the player prefix from the base object service's player record, then
/// copies experience, level, HP and stamina from the stored user info onto it; the user object
/// argument is ignored. SetUserInfo can also refresh an existing player model. LoadWeapon wraps a
/// weapon record in a WeaponModel and returns null when the ID is not found.
/// </summary>
public class PlayerFactory : ModelFactory
{
    public PlayerFactory()
    {
        Prefix = GlobalDefine.PLAYER;
        Path = "Character";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var userInfo = GM.Service<UserInfoService>().GetUserInfo();

        var master = GM.Service<BaseObjectService>().PlayerCrud.Find(baseId);

        var playerModel = new PlayerModel(master);

        SetUserInfo(userInfo, playerModel);

        return playerModel;
    }

    public static void SetUserInfo(UserInfo userInfo, PlayerModel player)
    {
        player.Exp = userInfo.Exp;
        player.Level = userInfo.Level;
        player.Hp = userInfo.HP;
        player.Stamina = userInfo.Stamina;

        
        var lastPosition = GM.Service<UserInfoService>().GetLastPosition();
        if (GM.Map.mapdata != null)
        {
        }
    }

    public static WeaponModel LoadWeapon(string weaponid)
    {
        var weapon = GM.Service<BaseObjectService>().WeaponCrud.Find(weaponid);
        if (weapon == null)
        {
            return null;
        }

        return LoadWeapon(weapon);
    }

    public static WeaponModel LoadWeapon(MasterWeapon weapon)
    {
        return new WeaponModel(weapon);
    }
}
