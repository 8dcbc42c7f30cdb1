/*
 * Weapon master row: its type, prefab, three combo attack values with matching integer stamina
 * costs, attack power, EXP per kill and display strings.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterWeapon : MasterModel {

    public MasterWeapon()
    {

    }
    public WeaponType WeaponType { get; set; }
    public string Prefab { get; set; }

    public float AtkComboOne { get; set; }
    public float AtkComboTwo { get; set; }
    public float AtkComboThree { get; set; }
    public float AtkPower { get; set; }
    public int StaminaCostOne { get; set; }
    public int StaminaCostTwo { get; set; }
    public int StaminaCostThree { get; set; }

    public int ExpPerKill { get; set; }
    public string PlaceWeapon { get; set; }
    public string IconType { get; set; }

    public SwordEnum SwordType {get;set;}
}
