/*
 * Applies the safe zone radius to an existing sphere trigger and reports the player's enter, stay
 * and exit to GM.Player. Nothing is reported while the zone is inactive.
 */
using UnityEngine;

/// <summary>
/// Control player in or out of SafeZone
/// </summary>
public class SafeZoneView : ObjectView<SafeZoneModel>
{

    public SafeZoneView()
    {
    }

    public override void Binding(BaseObjectModel model)
    {
        base.Binding(model);
        // The GameObject is renamed after the master id.
        name = model.MasterID;
        // GetComponent adds nothing, so the object must already carry a SphereCollider.
        SphereCollider collider = gameObject.GetComponent<SphereCollider>();
        collider.radius = Model.Master.Radius;
    }

    void OnTriggerEnter(Collider other)
    {
        if (Model.Active && other.CompareTag(Tags.PLAYER))
        {
            GM.Player.EnterSafeZone(Model.Master.Id);
        }
    }

    /// <summary>
    /// While the player stays inside, this fires on every physics step, each time passing the
    /// zone's master id.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (Model.Active && other.CompareTag(Tags.PLAYER))
        {
            GM.Player.StaySafeZone(Model.Master.Id);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (Model.Active && other.CompareTag(Tags.PLAYER))
        {
            GM.Player.ExitSafeZone(Model.Master.Id);
        }
    }
}
