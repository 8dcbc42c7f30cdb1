/// <summary>
/// A UserModel subtype that carries a settable IsRead flag.
/// </summary>
public class UserHistory : UserModel
{
    public bool IsRead { get; set; }
}
