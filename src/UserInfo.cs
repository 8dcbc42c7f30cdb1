using LitJson;
using UnityEngine;
using SQLite4Unity3d;
/// <summary>
/// Explicit table name, so renaming the class does not move the stored data.
/// </summary>
[Table("UserInfo")]
public class UserInfo : UserModel
{
    public UserInfo()
    {

    }
    public string Name { get; set; } //- tên người chơi
    /// <summary>
    /// Level is kept as a string id, not a number.
    /// </summary>
    public string Level { get; set; } //- Level người chơi
    public int Exp { get; set; } //- Số exp người chơi
    public float HP { get; set; } //- Số máu người chơi lưu
    public float Stamina { get; set; } //- lượng thể danh
    public int Gold { get; set; } //- lượng tiền
    public float LastPositionX { get; set; } 
    public float LastPositionY { get; set; }
    public float LastPositionZ { get; set; } 
    public float LastRotation { get; set; } //- hướng đi
    public string LastMapId { get; set; }//- mapID chuẩn bị qua
    public string MainWeaponId { get; set; }
    public string SubWeaponId { get; set; }
    public string PlayerId { get; set; } //- player đang sử dụng
    public double PlayHours { get; set; }//- thời gian chơi
    public string LastRegion { get; set; }//- region hiện tại đang đứng
    public string LastCamTriggerID { get; set; } //- ID của campos trigger
}
