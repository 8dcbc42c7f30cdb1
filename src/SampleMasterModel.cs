/*
 * Master model with Name and Age columns; both setters are private, so the values can only come
 * from a dictionary through ParseDict.
 */
using System.Collections.Generic;
using SQLite4Unity3d;

public class SampleMasterModel : MasterModel
{
	[Column("Name")]
	public string Name { get; private set; }

	[Column("Age")]
	public int Age { get; private set; }

	public override void ParseDict(Dictionary<string, System.Object> dict)
	{
		base.ParseDict(dict);

		Name = JsonParser.GetString(dict, "name");
		Age = JsonParser.GetInt(dict, "age");
	}
}
