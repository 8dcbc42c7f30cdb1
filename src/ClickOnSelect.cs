/*
 * Invokes the sibling Button's onClick each time the EventSystem selects this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickOnSelect : MonoBehaviour, ISelectHandler {

	private Button button;

	void Awake()
	{
		this.button = this.GetComponent<Button> ();
	}

    public void OnSelect(BaseEventData eventData)
    {
        this.button.onClick.Invoke();
    }
}
