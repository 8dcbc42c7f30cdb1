using LitJson;
using UnityEngine;

/// <summary>
/// User record that stores a stored item's amount.
/// </summary>
public class UserStorageItem : UserModel
{
    public UserStorageItem()
    {

    }

    public int Amount { get; set; }
}
