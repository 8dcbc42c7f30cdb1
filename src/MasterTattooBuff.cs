/// <summary>
/// Serializable master-data record pairing a TattooType with an integer buff value.
/// </summary>
[System.Serializable]
public class MasterTattooBuff : MasterModel {

    public TattooType Type { get; set; }
    public int BuffValue { get; set; }
}
