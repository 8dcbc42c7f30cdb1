/// <summary>
/// A UserModel subtype with a settable integer Visited count.
/// </summary>
public class UserVisited : UserModel
{
    public int Visited { get; set; }
}
