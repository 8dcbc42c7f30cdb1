/*
 * Builds gimmick models for the gimmick prefix from the field service's master record and the user
 * object.
 */
using UnityEngine;

/// <summary>
/// 기믹은 일반 게임오브젝트
/// </summary>
public class GimmickModelFactory : ModelFactory
{
    public GimmickModelFactory()
    {
        Prefix = GlobalDefine.GIMMICK;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetGimmick(baseId);

        if (master == null)
        {
            // A missing record is only logged; the model is still constructed with the null
            // master.
            Logger.LogError("Gimmick " + baseId + " is null!!!!");
        }

        var model = new GimmickModel(master, userData);

        return model;
    }


}
