/// <summary>
/// User-save record holding an owned weapon's level and current EXP.
/// </summary>
public class UserWeapon : UserModel {


    public int Level { get; set; }
    public int EXP_Current { get; set; }
}
