/// <summary>
/// Extends UserModel with a group ID, item ID and integer amount.
/// </summary>
public class UserTreasureGroup : UserModel
{
    public string GroupId { get; set; }

    public string ItemId { get; set; }

    public int Amount { get; set; }
}
