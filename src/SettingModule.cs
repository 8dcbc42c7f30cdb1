/*
 * Settings row that reports its own GameSetting value to the UISystemSetting handler when it gains
 * or loses selection, so that screen knows which row has focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ObreBex;
using SimpleJSON;

public class SettingModule : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public GameSetting settingType;

    public void OnSelect(BaseEventData eventData)
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UISystemSetting>().OnSettingSelect(settingType);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UISystemSetting>().OnSettingDeSelect(settingType);
    }
}
