/*
 * Builds safe zone models for the SAFE_POINT prefix from the field service's master record,
 * ignoring the user object.
 */
using UnityEngine;

public class SafeZoneModelFactory : ModelFactory
{
    public SafeZoneModelFactory()
    {
        Prefix = GlobalDefine.SAFE_POINT;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetSafeZone(baseId);

        var model = new SafeZoneModel(master);

        return model;
    }
}
