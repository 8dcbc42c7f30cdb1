/// <summary>
/// Builds map jump models for the map jump prefix from the field service's master record and the
/// user object.
/// </summary>
public class MapJumpModelFactory : ModelFactory
{
    public MapJumpModelFactory()
    {
        Prefix = GlobalDefine.MAP_JUMP;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetMapJump(baseId);

        var model = new MapJumpModel(master, userData);

        return model;
    }
}
