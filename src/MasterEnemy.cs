/*
 * Enemy master row holding combat, rest, perception, movement and chase tuning, plus string drop
 * references and weapon affinity strings. CanAlert and AttackCount are ints, while most tuning
 * values are floats.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterEnemy : MasterModel {

    public MasterEnemy()
    {

    }
    public float AttackRange { get; set; }
    public float AttackRate { get; set; }
    public int RestRate { get; set; }
    public string Prefab { get; set; }
    /// <summary>
    /// This base Level is separate from the Level carried by each MasterEnemySetting, and also from
    /// the rows of MasterEnemyLV.
    /// </summary>
    public int Level { get; set; }
    public string Script { get; set; }
    public int Hp { get; set; }
    public float Damage { get; set; }
    /// <summary>
    /// The drop fields are strings rather than amounts. DropData is where resolved amounts sit next
    /// to matching ids.
    /// </summary>
    public string ExpDrop { get; set; }
    public string GoldDrop { get; set; }
    public string HPDrop { get; set; }
    public string StaminaDrop { get; set; }
    public float SightRange { get; set; }
    public float FieldOfView { get; set; }
    public float Sensitivity { get; set; }
    public float RestDuration { get; set; }
    public float WalkSpeed { get; set; }
    public float RunSpeed { get; set; }
    public float BackPercent { get; set; }
    public float MaxChaseTime { get; set; }
    public int CanAlert { get; set; }
    public float WaitPercent { get; set; }
    public int AttackCount { get; set; }
    public float StareTime { get; set; }
    public string MaterialDrop { get; set; }
    public float OutOfStrengMelee { get; set; }
    public float OutOfStrengRange { get; set; }
    public float MeleeAttackRange { get; set; }

    public string weakWeapon { get; set; }
    public string strongWeapon { get; set; }

    /// <summary>
    /// SizeId and UnlockMapjumpID are plain string references. Nothing in the class checks them.
    /// </summary>
    public string SizeId { get; set; }  
    public string UnlockMapjumpID {get; set; }  
}
