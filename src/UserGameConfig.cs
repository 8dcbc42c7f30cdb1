/*
 * User setting for the language that MessageInfo resolves messages in.
 */
using LitJson;
using UnityEngine;

public class UserGameConfig : UserModel {

    public UserGameConfig()
    {
    }
    public GameLanguge Language { get; set; }
}
