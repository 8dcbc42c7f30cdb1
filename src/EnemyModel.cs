/*
 * Enemy model built from its master record: hp starts at the master value, which also becomes
 * MaxHp, and the enemy counts as alive while hp stays above zero.
 */
using System;

[Serializable]
public class EnemyModel : ObjectModel<MasterEnemy>
{
    private int hp;

    public int MaxHp;

    public EnemyModel(MasterEnemy masterEnemy) : base(masterEnemy)
    {
        Hp = masterEnemy.Hp;
        MaxHp = Hp;

        Prefab = masterEnemy.Prefab;
    }

    public int Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
            Notify();
        }
    }

    public bool Alive
    {
        get
        {
            return hp > 0;
        }
    }
}
