/// <summary>
/// Reads the single stored game configuration. When none exists, it creates and stores a default
/// with Id "0" and language JP, so a later call reads it back. Init fetches the store at
/// construction.
/// </summary>
public class GameConfigService
{
    IUserCrud<UserGameConfig> userGameConfigCrud;
    public GameConfigService()
    {
        Init();
    }
    public void Init()
    {
        userGameConfigCrud = CrudFactory.GetUserCrud<UserGameConfig>();
    }
    /// <summary>
    /// コンフィグ情報をDBから取得
    /// </summary>
    public UserGameConfig GetConfig()
    {
        var config = userGameConfigCrud.FindOne();
        if (config == null)
        {
            config = new UserGameConfig { Id = "0", Language = GameLanguge.JP };
            userGameConfigCrud.InsertOrUpdate(config);
        }
        return config;
    }
}
