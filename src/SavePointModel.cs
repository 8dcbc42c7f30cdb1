/// <summary>
/// Uses a fixed prefab name; no user data.
/// </summary>
public class SavePointModel : ObjectModel<MasterSavePoint>
{
    public SavePointModel(MasterSavePoint data) : base(data)
    {
        Prefab = "gm_SavePoint";
    }
}
