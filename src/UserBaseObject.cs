/*
 * User record type that adds no fields to UserModel.
 */
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
public class UserBaseObject : UserModel
{
    public UserBaseObject()
    {

    }
}
