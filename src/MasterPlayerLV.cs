/*
 * Player stats per level, including stamina regeneration and the EXP needed to level up.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterPlayerLV : MasterModel
{

    public MasterPlayerLV()
    {

    }
    public int Level { get; set; }
    /// <summary>
    /// NextLevel is a string, unlike the integer Level.
    /// </summary>
    public string NextLevel { get; set; }
    public int HpMax { get; set; }
    public int Atk { get; set; }
    public int Def { get; set; }
    public int StaminaMax { get; set; }
    public float StaminaRegen { get; set; }
    public float StaminaDelayRegen { get; set; }
    public int ExpNeed { get; set; }
}
