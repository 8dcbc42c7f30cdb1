/// <summary>
/// A UserModel subtype that adds no members of its own.
/// </summary>
public class UserBigMapVisited : UserModel
{
   
}
