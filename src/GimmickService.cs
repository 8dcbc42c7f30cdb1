/*
 * Saves and loads one string of data per object id in the user table; each save writes a new
 * record holding only Id and Data under that id.
 */
using UnityEngine;


public class GimmickService
{
    IUserCrud<UserObject> gimmickCrud;

    public GimmickService()
    {
        Init();
    }

    public void Init()
    {
        gimmickCrud = CrudFactory.GetUserCrud<UserObject>();
    }



    public UserObject GetGimmickData(string id)
    {
        return gimmickCrud.Find(id);
    }



    public void SaveGimmickData(string id, string data)
    {
        UserObject userObject = new UserObject();
        userObject.Id = id;
        userObject.Data = data;

        gimmickCrud.InsertOrUpdate(userObject);
    }
}
