/// <summary>
/// Serializable master-data row giving points rewarded and total points for a level.
/// </summary>
[System.Serializable]
public class MasterTattooPoint : MasterModel {
    public int Level { get; set; }
    public int PointReward { get; set; }
    public int TotalPoint { get; set; }
}
