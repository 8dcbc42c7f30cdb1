/*
 * User record that stores the version of the saved data.
 */
using System;
using LitJson;
using UnityEngine;

public class UserDataVersion : UserModel {

    public UserDataVersion()
    {
    }
    public int Version { get; set; }
}
