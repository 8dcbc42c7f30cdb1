/*
 * Plain drop result that is not a MasterModel: each reward amount is paired with a string id. The
 * constructor leaves Groups unset, so it is null until assigned.
 */
using System.Collections.Generic;

public class DropData
{
    public DropData()
    {
    }

    public int EXP { get; set; }
    public string EXPId { get; set; }
    public int Gold { get; set; }
    public string GoldId { get; set; }
    public int HP { get; set; }
    public string HPId { get; set; }
    public int Stamina { get; set; }
    public string StaminaId { get; set; }
    public int MaterialAmount { get; set; }
    public string MaterialId { get; set; }
    public List<UserTreasureGroup> Groups { get; set; }
}
