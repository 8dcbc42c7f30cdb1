/*
 * Builds region point models for the region point prefix from the field service's master record;
 * the user object is unused.
 */
using UnityEngine;

public class RegionPointModelFactory : ModelFactory
{
    public RegionPointModelFactory()
    {
        Prefix = GlobalDefine.REGION_POINT;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetRegionPoint(baseId);

        var model = new RegionPointModel(master);

        return model;
    }
}
