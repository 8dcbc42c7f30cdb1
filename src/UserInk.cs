/// <summary>
/// User-save record for an owned ink with a single status flag.
/// </summary>
public class UserInk : UserModel {

    public bool InkStatus { get; set; }
}
