/*
 * Wraps a Unity Button so that its original click listeners run only through DoClick. Awake moves
 * the button's onClick event into a private field and gives the button a fresh, empty event.
 * Select, Deselect and the EventSystem select callbacks set IsFocus and swap which highlight and
 * normal objects are shown. Select and Deselect also change the EventSystem selection and the
 * sprite. DoClick delays the stored click by two frames and refuses a second click while one is
 * pending.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ButtonMapper : MonoBehaviour, ISelectHandler, IDeselectHandler {

	/// <summary>
	/// When this is Null, OnSelect and OnDeselect ignore EventSystem callbacks, but Select and
	/// Deselect still update the highlight objects.
	/// </summary>
	public UIInput.InputEnum button;
	public bool acceptOnFocus;
	public bool defaultButton;
	private Button uiButton;
	/// <summary>
	/// Holds the listeners that were assigned to the button before Awake ran; only InternalClick
	/// invokes them.
	/// </summary>
	private Button.ButtonClickedEvent onClick;

	public Sprite normalSprite;
	public Sprite highlightSprite;
	public GameObject[] normalObjs;
	public GameObject[] highlightObjs;

	/// <summary>
	/// True from the start of InternalClick until the stored event has run; while it is true,
	/// DoClick returns at once.
	/// </summary>
	private bool clicking = false;
	public Button UIButton
	{
		get{ return this.uiButton;}
	}
	public bool IsFocus{ get; set; }
	public Action OnSelectEvent { get; set; }
	public Action OnDeselectEvent { get; set; }

	void Awake()
	{
		this.uiButton = GetComponent<Button>();
		if(this.uiButton != null)
		{
			this.onClick = this.uiButton.onClick;
			// The fresh event replaces the button's own, so a direct press on the button no longer
			// reaches the stored listeners.
			this.uiButton.onClick = new Button.ButtonClickedEvent();
		}
		// Every highlight object starts hidden; the normal objects are left as they were set up.
		foreach(GameObject o in this.highlightObjs){
			o.SetActive(false);
		}
	}
	void OnDisable()
	{
		// Deactivation stops a pending click coroutine, so let later clicks through again.
		this.clicking = false;
	}
	public void Select()
	{
		this.IsFocus = true;
		EventSystem.current.SetSelectedGameObject(this.gameObject);
		// The sprite is swapped only when the Selectable has no transition of its own, so the two
		// never fight over the image.
		if(this.UIButton.transition == Selectable.Transition.None && this.highlightSprite != null)
		{
			this.UIButton.image.sprite = this.highlightSprite;
		}
		if(OnSelectEvent != null)
			OnSelectEvent();

		this.HandleOnSelect();
	}
	public void Deselect()
	{
		this.IsFocus = false;
		EventSystem.current.SetSelectedGameObject(null);
		if(this.UIButton.transition == Selectable.Transition.None && this.normalSprite != null)
		{
			this.UIButton.image.sprite = this.normalSprite;
		}
		if(OnDeselectEvent != null)
			OnDeselectEvent();

		this.HandleOnDeSelect();
	}
	public void OnSelect(BaseEventData data)
	{
		if (button == UIInput.InputEnum.Null)
			return;
		
		this.HandleOnSelect();
	}

	private void HandleOnSelect()
	{
		this.IsFocus = true;
		foreach(GameObject o in this.highlightObjs){
			o.SetActive(true);
		}
		foreach(GameObject o in this.normalObjs){
			o.SetActive(false);
		}
	}

	public void OnDeselect(BaseEventData data) 
	{
		if (this.button == UIInput.InputEnum.Null)
			return;
		
		this.HandleOnDeSelect ();
	}

	private void HandleOnDeSelect()
	{
		this.IsFocus = false;

		// Turning the Selectable off and on again drops its highlighted or pressed look back to
		// the normal state.
		this.uiButton.enabled = false;	// FORCE NORMAL COLOR
		this.uiButton.enabled = true;

		foreach(GameObject o in this.normalObjs){
			o.SetActive(true);
		}
		foreach(GameObject o in this.highlightObjs){
			o.SetActive(false);
		}
	}

	public void DoClick()
	{
		if (this.clicking)
			return;
		
		// A coroutine can't start on an inactive object, and a button that is not interactable
		// must not fire.
		if (this.gameObject.activeInHierarchy && this.UIButton.interactable)
			StartCoroutine (this.InternalClick ());
	}

	private IEnumerator InternalClick()
	{
		this.clicking = true;
		// The stored click runs two frames after DoClick, not in the frame of the input.
		yield return null;
		yield return null;

		if (this.onClick != null) 
			this.onClick.Invoke ();
		
		this.clicking = false;
	}
}
