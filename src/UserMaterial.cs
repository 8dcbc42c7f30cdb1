/// <summary>
/// User record for a material id with its held Amount.
/// </summary>
public class UserMaterial : UserModel
{
    public UserMaterial() { }
    public int Amount { get; set; }
}
