/// <summary>
/// Extends UserModel with one settable integer, CurrentProgress, without bounds.
/// </summary>
public class UserSubQuest : UserModel
{
    public int CurrentProgress { get; set; }
}
