/*
 * Enemy stats per level: maximum HP, attack and defense. Unlike most master rows, this class is
 * not marked [Serializable].
 */
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
public class MasterEnemyLV : MasterModel
{

    public MasterEnemyLV()
    {

    }
    public int Level { get; set; }
    public int HpMax { get; set; }
    public int Atk { get; set; }
    public int Def { get; set; }
}
