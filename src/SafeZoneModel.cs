/// <summary>
/// Safe zone model with a fixed prefab name; its Active flag starts from the master record and
/// notifies subscribers whenever it is set.
/// </summary>
public class SafeZoneModel : ObjectModel<MasterSafeZone>
{
    private bool active;

    public SafeZoneModel(MasterSafeZone data) : base(data)
    {
        Prefab = "gm_SafeZone";

        Active = Master.Active;
    }

    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
            Notify();
        }
    }
}
