/*
 * Master record listing bad status ids; the constructor starts it with an empty list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterBadStatus : MasterModel
{
	public MasterBadStatus()
	{
		BadStatusId = new List<string>();
	}

	public List<string> BadStatusId { get; set; }
}
