/*
 * Saved gimmick state: looted and opened flags, both false by default.
 */
using UnityEngine;

public class UserGimmickData : UserObjectData
{
    public bool isLooted;
    public bool isOpened;

    //루팅, 보물상자 용
    public UserGimmickData()
    {
    }

}
