/*
 * Holds one string per combat input action and converts the whole set to and from JSON with
 * Unity's JsonUtility; the copy constructor duplicates each field.
 */
using UnityEngine;
using ObreBex;

public class CombatKeyData
{
	public string WP1Attack;
	public string WP2Attack;
	public string Roll;
	public string UseItem1;
	public string UseItem2;
	public string UseItem3;
	public string ChangeItemPallet;
	public string Interact;
	public string Up;
	public string Down;
	public string Left;
	public string Right;
	public string OpenMap;

	public CombatKeyData()
	{
	}

	/// <summary>
	/// A field added to the class must also be copied here, or copies will silently lose it.
	/// </summary>
	public CombatKeyData(CombatKeyData data)
	{
		WP1Attack = data.WP1Attack;
		WP2Attack = data.WP2Attack;
		Roll = data.Roll;
		UseItem1 = data.UseItem1;
		UseItem2 = data.UseItem2;
		UseItem3 = data.UseItem3;
		ChangeItemPallet = data.ChangeItemPallet;
		Interact = data.Interact;
		Up = data.Up;
		Down = data.Down;
		Left = data.Left;
		Right = data.Right;
		OpenMap = data.OpenMap;
	}

	/// <summary>
	/// Keys missing from the JSON leave their fields null, because FromJsonOverwrite writes only
	/// the keys present.
	/// </summary>
	public CombatKeyData(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
	}

	public override string ToString()
	{
		return JsonUtility.ToJson(this);
	}
}
