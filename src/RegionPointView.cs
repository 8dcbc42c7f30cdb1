/*
 * Builds a trigger collider from region master data when the model is bound. On player contact it
 * records region changes and the in-house state. Enter logic runs only when the region id differs
 * from GlobalDefine.IdRegionBefore: it saves the visit, updates the shared id, shows the region
 * name on UIBattle when that UI is open, and stores the last region. Stay logic uses
 * UIManExt.regionPointSave, which is shared across all region points, so its work runs once per
 * point until another point overwrites that value.
 */
using UnityEngine;
using ObreBex;

/// <summary>
/// Define rule client when player in region
/// </summary>
public class RegionPointView : ObjectView<RegionPointModel>
{

    public RegionPointView()
    {
    }

    /// <summary>
    /// The collider is added after base binding because AddCollider reads Model.Master.
    /// </summary>
    protected override void Binding(RegionPointModel model)
    {
        base.Binding(model);
        AddCollider();
    }

    public override void Update()
    {
        base.Update();
    }

    // Add collider base on master data.
    void AddCollider()
    {
        Collider collider = null;
        if (Model.Master.Collider == ColliderType.BOX)
        {
            BoxCollider b = gameObject.AddComponent<BoxCollider>();
            b.size = new Vector3(Model.Master.SizeX, Model.Master.SizeY, Model.Master.SizeZ);
            collider = b;
        }
        else
        {
            SphereCollider s = gameObject.AddComponent<SphereCollider>();
            // Spheres reuse SizeX as their radius. For example, SizeX=4 gives radius 4.
            s.radius = Model.Master.SizeX;
            collider = s;
        }

        // Trigger mode makes the collider fire OnTrigger callbacks without physically blocking the
        // player.
        collider.isTrigger = true;
    }

    // Define client rule when player in region
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(Tags.PLAYER))
        {
            // Equals is called on RegionId, so it must not be null. Walking between points of the
            // same region does nothing here.
            if (!Model.Master.RegionId.Equals(GlobalDefine.IdRegionBefore))
            {
                GM.Service<HistoryService>().SavePositionVisit(Model.Master.Id);
                GlobalDefine.IdRegionBefore = Model.Master.RegionId;
                if (UIMan.Instance.GetHandler<UIBattle>() != null)
                {
                    UIMan.Instance.GetHandler<UIBattle>().ShowRegionName(Model.Master.RegionId);
                }

                GM.Service<UserInfoService>().SetLastRegion(Model.Master.RegionId);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag(Tags.PLAYER))
        {
            if (UIManExt.regionPointSave == Model.Master.Id) return;
            UIManExt.regionPointSave = Model.Master.Id;

            // The comparison is exact and case-sensitive. Any other WorldMapPlace, including null,
            // sets IsJumpInHouse to false.
            if (Model.Master.WorldMapPlace == "InHouse")
            {
                UIManExt.IsJumpInHouse = true;
            }else{
                UIManExt.IsJumpInHouse = false;
            }
        }
    }
}
