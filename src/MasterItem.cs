/*
 * Item master row: display data, prices, the HP/Stamina/Gold/EXP it grants, stat bonuses, the
 * status effect it applies, and flags for consuming, selling, equipping and teleporting.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterItem: MasterModel {

    public MasterItem()
    {
    }
    public string Prefab { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public int HP { get; set; }
    public int Stamina { get; set; }
    public int Gold { get; set; }
    public int BuyPrice { get; set; }
    public int SellPrice { get; set; }
    public int EXP { get; set; }
    public string Description { get; set; }
    public string TypeName { get; set; }
    public string DropSource { get; set; }
    public string DropLocation { get; set; }
    public bool AutoConsume { get; set; }
    public int MaxOwn { get; set; }
    public int MaxHPBonus { get; set; }
    public int MaxStaminaBonus { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }
    /// <summary>
    /// BadStatus uses the same PlayerStatus enum as MasterAttackData.badStatusType. EffectDuration
    /// and Immune are ints.
    /// </summary>
    public PlayerStatus BadStatus { get; set; }
    public int EffectDuration { get; set; }
    public int Immune { get; set; }
    /// <summary>
    /// EffectPrefab is an EffName enum value, not a prefab path string like Prefab.
    /// </summary>
    public EffName EffectPrefab { get; set; }
    public bool IsTeleport { get; set; }
    public bool CanSell { get; set; }
    public bool CanEquip { get; set; }
}
