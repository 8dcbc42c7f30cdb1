/// <summary>
/// Extends UserModel with one settable integer, Amount, unchecked for range.
/// </summary>
public class UserStorageMaterial : UserModel
{
    public int Amount { get; set; }
}
