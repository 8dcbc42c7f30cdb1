/// <summary>
/// Serializable master-data record for one ink; Name and Description hold message ids that
/// UIInkShop resolves through MessageService before display.
/// </summary>
[System.Serializable]
public class MasterInk : MasterModel
{
    public TattooType Type { get; set; }
    public int BuffValue { get; set; }
    public int Category { get; set; }
    public string Icon { get; set; }
    public string DropSource { get; set; }
    public string DropLocation { get; set; }
    public int Price { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
