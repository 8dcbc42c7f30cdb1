/*
 * Master record holding a list of skill ids, empty when constructed.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterSkillList : MasterModel
{
	public MasterSkillList()
	{
		Skills = new List<string>();
	}

	public List<string> Skills { get; set; }
}
