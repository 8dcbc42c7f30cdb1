/*
 * Ties a UI Toggle to one game language: Awake caches the Toggle on the same object, and a pointer
 * click writes this toggle's language into the game config only when the toggle reads as on at
 * click time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LanguageToggle : MonoBehaviour, IPointerClickHandler {

    public GameLanguge language;

    private Toggle toggle;

    public bool ToggleValue
    {
        get
        {
            return toggle.isOn;
        }
        set
        {
            toggle.isOn = value;
        }
    }

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    public void OnPointerClick(PointerEventData evd)
    {
        if (toggle.isOn)
        {
            GM.GameConfig.Language = language;
        }
    }
}
