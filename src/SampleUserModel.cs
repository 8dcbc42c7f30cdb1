/*
 * User model with Name and Age columns, an enum and a list of longs, which Sample stores and reads
 * back.
 */
using System.Collections.Generic;
using SQLite4Unity3d;

public class SampleUserModel : UserModel
{
	[Column("Name")]
	public string Name { get; set; }

	[Column("Age")]
	public int Age { get; set; }

	public SampleEnum TestEnum {get;set;}

	// For test serializable
	public List<long> TestListLong {get;set;}
}
