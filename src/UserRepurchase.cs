/*
 * User record holding an amount and a type, keyed by its inherited Id.
 */
using UnityEngine;

public class UserRepurchase : UserModel
{
    public UserRepurchase(){}

    public int Amount { set; get; }

    //0.Sellbale 1.Repurchase
    public int Type { set; get; }

}
