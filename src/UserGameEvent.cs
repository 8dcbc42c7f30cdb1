/*
 * User record that stores the current event progress as an int.
 */
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
public class UserGameEvent : UserModel {

    public UserGameEvent()
    {

    }
    public int CurrentProgress { get; set; }
}
