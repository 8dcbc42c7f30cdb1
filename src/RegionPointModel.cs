/*
 * Region point model whose constructor sets the fixed prefab name gm_RegionPoint.
 */
using UnityEngine;

public class RegionPointModel : ObjectModel<MasterRegionPoint>
{
    public RegionPointModel(MasterRegionPoint data) : base(data)
    {
        Prefab = "gm_RegionPoint";
    }
}
