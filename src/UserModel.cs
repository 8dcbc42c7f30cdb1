using SQLite4Unity3d;
using System.Collections.Generic;

public abstract class UserModel : BaseModel
{
	protected UserModel()
	{
	}

	/// <summary>
	/// Every user model is keyed by this string Id. GetId is sealed, so subclasses cannot choose
	/// another key.
	/// </summary>
	[PrimaryKey]
	public string Id { get; set; }

	/// <summary>
	/// Another field
	/// </summary>
	public string MyContent { get; set; }

	/// <summary>
	/// Converts Dictionary to model
	/// </summary>
	/// <param name="dict">Dictionary.</param>
	public virtual void ParseDict(Dictionary<string, object> dict)
	{
		// A null dictionary leaves Id as it was.
		if (dict != null) {
			Id = JsonParser.GetString (dict, "id");
		}
	}

	/// <summary>
	/// Gets the model instance Id.
	/// </summary>
	/// <returns>The identifier.</returns>
	public sealed override string GetId()
	{
		return Id;
	}
}
