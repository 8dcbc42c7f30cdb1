/// <summary>
/// Builds enemy group models for the enemy group prefix from the field service's master record and
/// the given user object.
/// </summary>
public class EnemyGroupModelFactory : ModelFactory
{
    public EnemyGroupModelFactory()
    {
        Prefix = GlobalDefine.ENEMY_GROUP;
        Path = "Enemy";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetEnemyGroup(baseId);

        var model = new EnemyGroupModel(master, userData);

        return model;


    }


}
