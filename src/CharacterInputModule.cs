/*
 * Represents one pickable character in a name-entry screen: it shows its id as text, passes clicks
 * with that id to its UINameEntry, and reports selection with its own transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObreBex;

public class CharacterInputModule : MonoBehaviour, ISelectHandler
{
    public Text character;
    public UINameEntry ui;

    public string _id;
    public string Id
    {
        set { _id = value; character.text = _id; }
        get { return _id; }
    }

    void Awake()
    {
        character.text = _id;
    }

    public void OnClick()
    {
        ui.OnCharacterClick(_id);
    }

    public void OnSelect(BaseEventData eventData)
    {
        UIMan.Instance.GetHandler<UINameEntry>().OnCharacterSelect(this.gameObject.transform);
    }
}
