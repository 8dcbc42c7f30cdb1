/*
 * Generic model base that keeps the master record, copies its Id into the master ID, and uses
 * reflection to read a string Script property when the record type has one.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

[Serializable]
public class ObjectModel<T> : BaseObjectModel where T : MasterModel
{
    private T master;

    public ObjectModel(T data)
    {
        master = data;
        if(data!=null)
        {
            _MasterID = data.Id;

            var type = data.GetType();
            var property = type.GetProperty("Script");
            if (property != null)
            {
                this.script = (string)property.GetValue(data, null);
            }
        }       
    }

    public ObjectModel()
    {

    }

    public T Master
    {
        get
        {
            return master;
        }
    }

    public U GetUserData<U>(UserObject userObj) where U : UserObjectData
    {
        if (userObj == null) return null;

        // An empty saved string parses as "{}", which gives the user data type's initial field
        // values with only Id set; for UserEnemyGroupData that leaves isActive true.
        var data = string.IsNullOrEmpty(userObj.Data) ? "{}" : userObj.Data;

        var userData = JsonUtility.FromJson<U>(data);
        userData.Id = userObj.Id;
        return userData;
    }
}
