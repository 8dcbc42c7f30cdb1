/// <summary>
/// Builds enemy models for the enemy prefix from the base object service's enemy records; the user
/// object is ignored.
/// </summary>
public class EnemyModelFactory : ModelFactory
{
    public EnemyModelFactory()
    {
        Prefix = GlobalDefine.ENEMY;
        Path = "Character";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<BaseObjectService>().EnemyCrud.Find(baseId);
        var model = new EnemyModel(master);

        return model;
    }
}
