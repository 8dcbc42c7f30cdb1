/// <summary>
/// Sword kinds with explicit values 0 to 5, None being 0.
/// </summary>
public enum SwordEnum
{
    None = 0,

    Sword = 1,
    Kunai = 2,
    Double = 3,

    Super = 4,

    Shield = 5,
}
