/// <summary>
/// Builds NPC models for the NPC prefix from the base object service's NPC records and the given
/// user object.
/// </summary>
public class NpcModelFactory : ModelFactory
{
    public NpcModelFactory()
    {
        Prefix = GlobalDefine.NPC;
        Path = "Character";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<BaseObjectService>().NpcCrud.Find(baseId);
        var model = new NpcModel(master, userData);

        return model;
    }

    
}
