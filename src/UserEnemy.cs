/// <summary>
/// A UserModel subtype that adds a settable KillCount integer.
/// </summary>
public class UserEnemy : UserModel
{
    public int KillCount { get; set; }
}
