/*
 * User record that keeps its payload as a single string.
 */
using LitJson;
using UnityEngine;

public class UserObject : UserModel {
    public UserObject()
    {
    }
    public string Data { get; set; }
}
