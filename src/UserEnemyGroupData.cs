/// <summary>
/// Saved enemy group state; groups are active by default.
/// </summary>
public class UserEnemyGroupData : UserObjectData
{
    //몬스터 그룹의 경우
    public bool isActive = true;

    public UserEnemyGroupData()
    {

    }
}
