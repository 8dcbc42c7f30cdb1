/*
 * Save-slot record converted to and from JSON with Unity's JsonUtility; a slot counts as Empty
 * when mission is null or empty.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveSlotData
{
	// current slot
	public int slot;
	// save name
	public string slotName;

	public string mission;
	public string date;
	public string playHours;
	public string playerName;

	public SaveSlotData()
	{
	}

	public SaveSlotData(string json)
	{
		// Fields absent from the JSON keep their current values.
		JsonUtility.FromJsonOverwrite (json, this);
	}

	public bool Empty
	{
		get
		{
			return  string.IsNullOrEmpty (mission);
		}
	}

	public override string ToString ()
	{
		return JsonUtility.ToJson (this);
	}
}
