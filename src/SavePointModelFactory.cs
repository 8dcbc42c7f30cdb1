/*
 * Builds save point models for the save point prefix from the field service's master record. No
 * user data is read, so these models carry no saved state.
 */
using UnityEngine;

/// <summary>
/// 세이브포인트는 일반 GameObject
/// </summary>
public class SavePointModelFactory : ModelFactory
{
    public SavePointModelFactory()
    {
        Prefix = GlobalDefine.SAVE_POINT;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetSavePoint(baseId);

        var model = new SavePointModel(master);

        return model;
    }
}
