/// <summary>
/// Stored user record of a timed status: remaining time, lifetime and buff value.
/// </summary>
public class UserStatus : UserModel
{
	public UserStatus()
	{
	}

	public float TimeLifeRemain { get; set; }
	public float TimeLife { get; set; }
	public float BuffValue { get; set; }

}
