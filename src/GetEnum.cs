/*
 * Component holding a single public GameSetting value for other code to read.
 */
using UnityEngine;

public class GetEnum : MonoBehaviour
{
    public GameSetting SettingType;
}
