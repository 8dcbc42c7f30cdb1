/// <summary>
/// User record for a tattoo attribute: a default flag and an ink id.
/// </summary>
public class UserTattooAttribute : UserModel {
    public bool IsDefault { get; set; }
    public string InkId { get; set; }
}
