/*
 * Attack hitbox master row whose collider moves from a start shape to an end shape over the
 * attack. Each shape is stored as flat Pos/Size floats, with suffix 1 for the start and 2 for the
 * end. Size1 and Size2 give collider-aware sizes. Start and End return raw AttackCollision
 * snapshots, and Current blends between them. Each call builds new objects, so callers may change
 * the results freely.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;

[Serializable]
public class MasterAttackData : MasterModel {

    public MasterAttackData()
    {

    }
    public ColliderType Collider { get; set; }
    public float PosX1 { get; set; }
    public float PosY1 { get; set; }
    public float PosZ1 { get; set; }
    public float SizeX1 { get; set; }
    public float SizeY1 { get; set; }
    public float SizeZ1 { get; set; }
    public float PosX2 { get; set; }
    public float PosY2 { get; set; }
    public float PosZ2 { get; set; }
    public float SizeX2 { get; set; }
    public float SizeY2 { get; set; }
    public float SizeZ2 { get; set; }
    public float AttackTime { get; set; }
    public float StaminaCost { get; set; }
    public int WeaponType { get; set; }
    public int AttackType { get; set; }
    public float AttackForce { get; set; }
    public int IsChargeAttack { get; set; }
    public PlayerStatus badStatusType { get; set; }
    public float BadStatusDamage { get; set; }
    public float BadStatusDuration { get; set; }
    public int Propability { get; set; }

    /// <summary>
    /// For any collider that is not BOX, x and y both become the radius (SizeX1) and z keeps
    /// SizeZ1. For example, SizeX1=0.5 and SizeZ1=2 give (0.5, 0.5, 2).
    /// </summary>
    public Vector3 Size1
    {
        get {
            if (Collider == ColliderType.BOX)
                return new Vector3(SizeX1, SizeY1, SizeZ1);
            return new Vector3(Radius1, Radius1, SizeZ1);
        }
    }

    public Vector3 Center1
    {
        get
        {
            return new Vector3(PosX1, PosY1, PosZ1);
        }
    }

    public float Radius1{get{return SizeX1;}}

    public Vector3 Size2
    {
        get
        {
            if (Collider == ColliderType.BOX)
                return new Vector3(SizeX2, SizeY2, SizeZ2);
            return new Vector3(Radius2, Radius2, SizeZ2);
        }
    }

    public Vector3 Center2
    {
        get
        {
            return new Vector3(PosX2, PosY2, PosZ2);
        }
    }

    public float Radius2 { get { return SizeX2; } }

    /// <summary>
    /// Copies the raw SizeX1..SizeZ1 no matter what the collider type is. Whoever reads the result
    /// uses Radius, which is Size.x, for non-box shapes.
    /// </summary>
    public AttackCollision Start
    {
        get
        {
            return new AttackCollision()
            {
                Collider = Collider,
                Pos = new Vector3(PosX1, PosY1, PosZ1),
                Size = new Vector3(SizeX1, SizeY1, SizeZ1)
            };
        }
    }


    public AttackCollision End
    {
        get
        {
            return new AttackCollision()
            {
                Collider = Collider,
                Pos = new Vector3(PosX2,PosY2,PosZ2),
                Size = new Vector3(SizeX2,SizeY2, SizeZ2)
            };
        }
    }

    /// <summary>
    /// Lerps position and size from Start to End. Vector3.Lerp clamps the fraction to 0..1. For
    /// example, Pos1=(0,0,0), Pos2=(0,0,2) and precent=0.25 give (0,0,0.5), and precent=1.5 gives
    /// End.
    /// </summary>
    public AttackCollision Current(float precent)
    {
        AttackCollision start = Start;
        AttackCollision end = End;

        return new AttackCollision()
        {
            Collider = Collider,
            Pos = Vector3.Lerp(start.Pos, end.Pos, precent),
            Size = Vector3.Lerp(start.Size, end.Size, precent)
        };
    }


}

/// <summary>
/// Mutable snapshot of one hitbox shape. Radius only has meaning when Collider is not BOX.
/// </summary>
public class AttackCollision
{
    public ColliderType Collider;
    public Vector3 Pos;
    public Vector3 Size;

    public float Radius { get { return Size.x; } }
}
