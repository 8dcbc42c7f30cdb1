/// <summary>
/// Serializable master-data row naming one material id and the amount required.
/// </summary>
[System.Serializable]
public class MasterWeaponRequire : MasterModel {
    public string MaterialId { get; set; }
    public int Amount { get; set; }
}
