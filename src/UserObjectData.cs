/*
 * Base for saved per-object state. Save serializes the public fields of the actual subclass to
 * JSON and passes the JSON with the Id to the field service.
 */
using UnityEngine;

public class UserObjectData
{
    private string id;

    public bool visible;

    public UserObjectData()
    {
    }

    public string Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    /// <summary>
    /// 자기 자신을 저장하는 메쏘드
    /// </summary>
    public void Save()
    {
        var userObj = new UserObject();
        // The private id is not part of the JSON, so it travels beside it, and GetUserData
        // restores it after parsing.
        userObj.Id = id;
        userObj.Data = JsonUtility.ToJson(this);

        GM.Service<FieldService>().SaveUserObjectData(userObj);
    }


}
