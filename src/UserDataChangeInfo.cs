/// <summary>
/// Plain holder naming a model, a record id and a change action.
/// </summary>
public class UserDataChangeInfo
{
    public UserDataChangeInfo()
    {
    }
    public string Model { get; set; }
    public string Id { get; set; }
    public UserDataChangeAction ActionType { get; set; }
}
