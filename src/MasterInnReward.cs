/*
 * Serializable master records for inn rewards: a reward set lists reward ids, and each reward data
 * entry names an item id and an amount.
 */
using System.Collections.Generic;

[System.Serializable]
public class MasterInnReward : MasterModel
{
    public List<string> RewardId { get; set; }
}

/*Extended Master of MasterInnReward*/
[System.Serializable]
public class MasterInnRewardData : MasterModel
{
    public string ItemId { get; set; }
    public int Amount { get; set; }
}
