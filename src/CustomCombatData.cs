/*
 * Holds save data for five weapon kinds (katana, great sword, dagger, twin axe, shield sword),
 * each with three numbered ints and a Power int, twenty values in all. It derives from MasterModel
 * and is marked [Serializable]. The empty constructor leaves every value at zero until it is
 * assigned.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Class used for save data, in order to can serializer.
/// </summary>
[Serializable]
public class CustomCombatData : MasterModel {

    public CustomCombatData()
    {
       
    }
    public int Katana1 { get; set; }
    public int Katana2 { get; set; }
    public int Katana3 { get; set; }
    public int KatanaPower { get; set; }
    public int GreatSword1 { get; set; }
    public int GreatSword2 { get; set; }
    public int GreatSword3 { get; set; }
    public int GreatSwordPower { get; set; }
    public int Dagger1 { get; set; }
    public int Dagger2 { get; set; }
    public int Dagger3 { get; set; }
    public int DaggerPower { get; set; }
    public int TwinAxe1 { get; set; }
    public int TwinAxe2 { get; set; }
    public int TwinAxe3 { get; set; }
    public int TwinAxePower { get; set; }
    public int ShieldSword1 { get; set; }
    public int ShieldSword2 { get; set; }
    public int ShieldSword3 { get; set; }
    public int ShieldSwordPower { get; set; }
}
