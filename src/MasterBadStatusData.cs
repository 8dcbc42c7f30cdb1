/*
 * Master record for one bad status: its PlayerStatus type, effect time, value, probability,
 * lifetime and icon.
 */
using System;

[Serializable]
public class MasterBadStatusData : MasterModel
{
	public MasterBadStatusData()
	{
	}

	public PlayerStatus Type { get; set; }

	public float EffectTime { get; set; }

	public float Value { get; set; }

	public System.Int32 Propability { get; set; }

	public float LifeTime { get; set; }

	public string Icon { get; set; }

}
