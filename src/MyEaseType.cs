/// <summary>
/// Curves for MyEase.easeTween; linear falls to its straight-line default branch.
/// </summary>
public enum MyEaseType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
}
