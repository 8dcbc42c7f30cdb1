/*
 * Master history entry for an enemy: name, description, image and location strings, which
 * UIHistoryEnemy matches against zone numbers.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterHistoryEnemy : MasterModel
{
	public MasterHistoryEnemy()
	{
        EnemyLocation = new List<string>();
	}

	public List<string> EnemyLocation { get; set; }

	public string Name { get; set; }

	public string Description { get; set; }

	public string Image { get; set; }

}
