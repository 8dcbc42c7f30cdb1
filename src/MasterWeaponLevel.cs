/*
 * Serializable master-data row for one level of one weapon, linked to the weapon by WP_Id;
 * WeaponService finds a row by matching both WP_Id and Level.
 */
using System.Collections.Generic;

[System.Serializable]
public class MasterWeaponLevel : MasterModel {

    /// <summary>
    /// RequireId starts as an empty list, so iterating it needs no null check.
    /// </summary>
    public MasterWeaponLevel()
    {
        RequireId = new List<string>();
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public string Icon { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }
    public string WP_Id { get; set; }
    public int Level { get; set; }
    /// <summary>
    /// WeaponService.UpWeaponExp caps a weapon's current EXP at this value from the next level's
    /// row.
    /// </summary>
    public int EXP_Require { get; set; }
    public string Prefab { get; set; }
    public string Image { get; set; }
    public float CriticalRate { get; set; }
    public float PowerATKRate { get; set; }
    public int GoldRequire { get; set; }
    public List<string> RequireId { get; set; }

}
