public class Tatoo
{
    /// <summary>
    /// Tattoo trees, numbered as MasterTattooAttribute.AttributeTree: one per weapon, then the ink
    /// slots.
    /// </summary>
    public enum Type
    {
        KATANA = 1,
        GREAT_SWORD = 2,
        DAGGER = 3,
        TWIN_AXE = 4,
        SHIELD_SWORD = 5,
        INKSLOT = 6,
    }
}
