using LitJson;
using UnityEngine;
using SQLite4Unity3d;
public class UserGameState : UserModel
{
    
    public bool currentGameProgress; //- cờ đánh dấu game set new hay nén được khởi hoạt không

    public UserGameState()
    {

    }
}
