/// <summary>
/// A UserModel subtype that carries a settable IsVisited flag.
/// </summary>
public class UserNPC : UserModel
{
    public bool IsVisited { get; set; }
}
