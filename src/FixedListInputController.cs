/*
 * Builds an ordered list of ButtonMapper entries from the active Button children of a root, and
 * moves focus among them from GM.Controller UI actions every frame. Sort rebuilds the list in
 * Awake, in Refresh, and when the owning UIManBase screen finishes showing. Moving to a neighbour
 * list clears isFocus here and calls that list's Select. The neighbour takes focus one frame later
 * in InternalSelect. A selection can also tween a ScrollRect so the chosen item stays in view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObreBex;
using ObreBex.MVVM;

public class FixedListInputController : MonoBehaviour {

	public bool vertical;
	public bool horizontal;
	/// <summary>
	/// When true, stepping past either end wraps to the other end; when false, the index is
	/// clamped.
	/// </summary>
	public bool autoCycling = true;
	public bool autoFocus = true;
	/// <summary>
	/// When true, OnHideUI keeps selectedIndex, so the same item is selected next time the screen
	/// is shown.
	/// </summary>
	public bool selectedIsDefault = false;
	/// <summary>
	/// When true, Sort orders the children by world position instead of by sibling order.
	/// </summary>
	public bool navigationBaseOnPosition;
	public Transform root;
	public FixedListInputController prevList;
	public FixedListInputController nextList;
	/// <summary>
	/// Up and Down move focus to prevList or nextList; changeListHorizontal does the same with Left
	/// and Right.
	/// </summary>
	public bool changeListVertical;
	public bool changeListHorizontal;
	public bool grid;

	public ScrollRect scrollRect;
	public float contentWith;
	/// <summary>
	/// contentHeight is the height of one item and contentSpace the gap between items;
	/// ScrollToTarget turns an index into a scroll offset with them.
	/// </summary>
	public float contentHeight;
	public float contentSpace;
	public bool canScroll;

	/// <summary>
	/// This is an index into mappers, so it is only meaningful after Sort has run.
	/// </summary>
	private int selectedIndex;
	private List<ButtonMapper> mappers = new List<ButtonMapper> ();

	private UIManBase controller;
	private bool isFocus;
	/// <summary>
	/// When false, Update ignores all input, though Select can still be called from outside.
	/// </summary>
	private bool canControl = true;
	private ObservableListBinder binder;

	public bool IsFocus{ get { return this.isFocus; } }
	public int SelectedIndex{ get { return this.selectedIndex; } }
	public bool CanControl{ get { return this.canControl; } set { this.canControl = value; } }

	void Awake()
	{
		this.controller = this.GetComponentInParent<UIManBase> ();
		// UIMan calls these callbacks for every UI; OnShowUIComplete reacts only to the UI whose
		// type matches the owning controller.
		SingletonBehaviour<UIMan>.Instance.RegisterOnShowUIComplete(this.OnShowUIComplete);
		SingletonBehaviour<UIMan>.Instance.RegisterOnHideUI(this.OnHideUI);
		this.Sort ();
	}

	private void OnShowUIComplete(UIManBase ui, object[] args)
	{
		if (ui.UIType == this.controller.UIType) {
			this.Sort ();
			if (this.autoFocus) {
				this.isFocus = true;
				if (this.mappers.Count > 0) {
					// The index falls back to 0 when the list has shrunk or the stored button is
					// not interactable. For example, with 5 items before, 3 now, and selectedIndex
					// 4, Select(0) is used.
					if (this.selectedIndex >= this.mappers.Count || !this.mappers [this.selectedIndex].GetComponent<Button> ().interactable) {
						this.Select (0);
					} else {
						this.Select (this.selectedIndex);
					}
				}
			}
		}
	}

	private void OnHideUI(UIManBase ui)
	{
		if (this.mappers.Count <= 0 || this.controller == null)
			return;

		// Assumes selectedIndex is still within mappers.
		this.mappers [this.selectedIndex].Deselect();
		EventSystem.current.SetSelectedGameObject (null);
		EventSystem.current.UpdateModules ();
		// Unless the selection is kept, the list goes back to its first item and makes that item
		// the EventSystem's selection.
		if (!this.selectedIsDefault) { 
			this.selectedIndex = 0; 
			if(this.mappers.Count > 0)
			{
				EventSystem.current.SetSelectedGameObject (this.mappers  [0].gameObject);
			}
		}
	}
	private void Sort()
	{
		this.mappers.Clear ();
		// With no root set, the children of this object form the list.
		if (this.root == null) {
			this.root = this.transform;
		}

		List<Transform> transList = new List<Transform> ();
		for(int i = 0 ; i < this.root.childCount; ++i)
		{
			transList.Add (this.root.GetChild (i));
		}

		// By position: vertical lists sort top to bottom, others left to right; otherwise
		// hierarchy order.
		transList.Sort (
			delegate(Transform x, Transform y)
			{
				if(this.navigationBaseOnPosition){
					if(this.vertical)
					{
						return Comparer<float>.Default.Compare(y.position.y, x.position.y);
					}
					else if(this.horizontal)
					{
						return Comparer<float>.Default.Compare(x.position.x, y.position.x);
					}
					else
					{
						return Comparer<float>.Default.Compare(x.position.x, y.position.x);
					}
				}else{
					return Comparer<int>.Default.Compare(x.GetSiblingIndex(), y.GetSiblingIndex());
				}

			});

		this.binder = this.GetComponentInParent<ObservableListBinder> ();
		for (int i = 0; i < transList.Count; i++)
		{
			// When a list binder is present, a child counts only if the binder reports it active,
			// or if the binder has no contentPrefab. The child must also be active itself and
			// carry a Button.
			if (this.binder == null || (this.binder != null && (this.binder.IsActive (transList [i].gameObject) || this.binder.contentPrefab == null))) {
				if (transList [i].gameObject.activeSelf && transList [i].GetComponent<Button> () != null) {
					this.mappers.Add (transList [i].GetComponent<ButtonMapper> ());
				}
			}
		}
	}

	void Update () {

		// Input is handled only while the screen is shown, this list has focus and control is
		// enabled.
		if (this.mappers.Count <= 0 || 
			(this.controller != null && this.controller.State != UIState.SHOW) ||
			!this.isFocus || this.mappers.Count <= 0 || !this.canControl)
			return;
		// Move to next list navigation
		if (this.changeListVertical) {
			// In a grid that is not vertical, Up and Down jump to the same index in the neighbour
			// list; InternalSelect drops that move if the index is past the end of the neighbour
			// list.
			if (this.grid && !this.vertical) {
				if (GM.Controller.UIActions.Down.WasPressed && this.nextList != null && this.nextList.mappers.Count > 0) {
					this.isFocus = false;
					this.nextList.Select (this.selectedIndex);
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					return;
				}

				if (GM.Controller.UIActions.Up.WasPressed && this.prevList != null && this.prevList.mappers.Count > 0) {
					this.isFocus = false;
					this.prevList.Select (this.selectedIndex);
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					return;
				}
			}
			// A horizontal list leaves on any Up or Down press. A vertical list leaves only on
			// Down from its last item or Up from its first.
			if (this.horizontal) {
				if (GM.Controller.UIActions.Down.WasPressed && this.nextList != null && this.nextList.mappers.Count > 0 && this.nextList.isActiveAndEnabled) {
					this.isFocus = false;
					this.nextList.Select ();
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					return;
				}

				if (GM.Controller.UIActions.Up.WasPressed && this.prevList != null && this.prevList.mappers.Count > 0 && this.prevList.isActiveAndEnabled) {
					this.isFocus = false;
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					this.prevList.Select ();
				}
			} else if (this.vertical) {
				if (GM.Controller.UIActions.Down.WasPressed && this.nextList != null && this.nextList.mappers.Count > 0 && this.selectedIndex == (this.mappers.Count - 1) && this.nextList.isActiveAndEnabled) {
					this.isFocus = false;
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					this.nextList.Select ();
				}

				if (GM.Controller.UIActions.Up.WasPressed && this.prevList != null && this.prevList.mappers.Count > 0 && this.selectedIndex == 0 && this.prevList.isActiveAndEnabled) {
					this.isFocus = false;
					GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
					this.prevList.Select ();
				}
			}
		}

		if (this.changeListHorizontal) {
			if (this.vertical) {
				if (GM.Controller.UIActions.Right.WasPressed && this.nextList != null && this.nextList.mappers.Count > 0 && this.nextList.isActiveAndEnabled) {
					this.isFocus = false;
					this.nextList.Select ();
				}

				if (GM.Controller.UIActions.Left.WasPressed && this.prevList != null && this.prevList.mappers.Count > 0 && this.prevList.isActiveAndEnabled) {
					this.isFocus = false;
					this.prevList.Select ();
				}
			} else if (this.horizontal) {
				if (GM.Controller.UIActions.Right.WasPressed && this.nextList != null && this.nextList.mappers.Count > 0 && this.selectedIndex == (this.mappers.Count - 1) && this.nextList.isActiveAndEnabled) {
					this.isFocus = false;
					this.nextList.Select ();
				}

				if (GM.Controller.UIActions.Left.WasPressed && this.prevList != null && this.prevList.mappers.Count > 0 && this.selectedIndex == 0 && this.prevList.isActiveAndEnabled) {
					this.isFocus = false;
					this.prevList.Select ();
				}
			}
		}

		// The candidate index is worked out first and is applied only if it differs from the
		// current one. A held direction keeps moving the cursor, just as a press does.
		int index = this.selectedIndex;
		bool isUp = false;
		if (this.horizontal) {
			//Move left
			if ((GM.Controller.UIActions.Left.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Left)) && index > 0) {
				for (int i = index - 1; i >= 0; i--) {
					if (this.mappers [i].GetComponent<Button> ().interactable) {
						index = i;
						break;
					}
				}
				isUp = true;
			}
			//Move right
			else if (GM.Controller.UIActions.Right.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Right)) {
				if (index < this.mappers.Count - 1) {
					for (int i = index + 1; i < this.mappers.Count; i++) {
						if (this.mappers [i].GetComponent<Button> ().interactable) {
							index = i;
							break;
						}
					}
					isUp = false;
				}
			}
		}

		if (this.vertical) {
			// Move next
			if (GM.Controller.UIActions.Up.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Up)) {
				// Up at the top sets the index to -1, so the bounds step below wraps or clamps it.
				// With 4 items, that gives index 3 when cycling and 0 when not.
				if (index > 0) {
					for (int i = index - 1; i >= 0; i--) {
						if (this.mappers [i].GetComponent<Button> ().interactable) {
							index = i;
							break;
						}
					}
				} else {
					index--;
				}
				isUp = true;
			}else if (GM.Controller.UIActions.Down.WasPressed || GM.Controller.IsHold (UIInput.InputEnum.Down)) {
				if (index < this.mappers.Count - 1) {
					for (int i = index + 1; i < this.mappers.Count; i++) {
						if (this.mappers [i].GetComponent<Button> ().interactable) {
							index = i;
							break;
						}
					}
				} else {
					index++;
				}
				isUp = false;
			}
		}

		if (this.autoCycling) {
			if (index > this.mappers.Count - 1) {
				index = 0;
			} else if (index < 0) {
				index = this.mappers.Count - 1;
			}
		} else {
			if (index > this.mappers.Count - 1) {
				index = this.mappers.Count - 1;
			} else if (index < 0) {
				index = 0;
			}
		}

		// This keeps the index inside the list even when cycling is on.
		if (index >= this.mappers.Count) {
			index = this.mappers.Count - 1;
		}

		// If a list change above already cleared isFocus, no local move is applied in the same
		// frame.
		if (index != this.selectedIndex && this.isFocus) {
			this.selectedIndex = index;
			GM.Sound.PlayEffect (SoundType.SFX_CURSOR);
			this.Select(this.selectedIndex);
		}
	}

	public void Select()
	{
		if (this.mappers.Count <= 0 ||
			(this.controller != null && this.controller.State != UIState.SHOW))
			return;
		
		if (this.mappers.Count > 0) {
			this.Select (this.selectedIndex);
		}
	}
	public void Select(int index)
	{
		// The selection itself happens a frame later, once the EventSystem and the layout have
		// settled.
		this.StartCoroutine (this.InternalSelect (index));
	}

	private IEnumerator InternalSelect(int index)
	{
		yield return null;

		// The bounds and the screen state are checked again after the wait, because either may
		// have changed during that frame.
		if (index > this.mappers.Count - 1 ||
		    (this.controller != null && this.controller.State != UIState.SHOW))
			yield break;
		
		this.isFocus = true;
		this.selectedIndex = index;
		this.mappers [index].Select ();

		// Selecting the first item of a bound list resets the scroll to its start instead of
		// following the item.
		if (index == 0 && this.binder != null) {
			this.FocusElementRoot ();
		}

		if (this.canScroll) {
			this.ScrollToTarget (this.mappers[this.selectedIndex].GetComponent<RectTransform> (), this.selectedIndex);
		}
	}

	public void Deselect(bool reset = false)
	{
		// Every mapper is deselected, not only the current one; the stored index is kept unless
		// reset is true.
		this.isFocus = false;
		foreach (ButtonMapper b in this.mappers) {
			b.Deselect ();
		}
		if (reset)
			this.selectedIndex = 0;
	}

	public void Refresh(bool reset = false)
	{
		this.Sort ();
		if (reset)
			this.selectedIndex = 0;
	}

	public int GetIndexOfButton(ButtonMapper bm)
	{
		return this.mappers.IndexOf (bm);
	}

	public int GetSizeOfList()
	{
		return this.mappers.Count;
	}

	public ButtonMapper GetButtonMapper(int index)
	{
		if (index < 0 || index >= this.mappers.Count)
			return null;
		return this.mappers [index];
	}

	public void FocusElementRoot()
	{
		// Canvases are updated first so the content's position is current. Only the scroll axis is
		// zeroed, and the other coordinate is kept.
		Canvas.ForceUpdateCanvases ();
		if (this.scrollRect.horizontal) {
			this.scrollRect.content.anchoredPosition = new Vector2 (0,this.scrollRect.content.anchoredPosition.y);
		} else {
			this.scrollRect.content.anchoredPosition = new Vector2 (this.scrollRect.content.anchoredPosition.x, 0);
		}
	}

	/// <summary>
	/// Converts the target into viewport space. If the target sits below the lower threshold, the
	/// item's bottom is aligned with the viewport's bottom; if it is at or above half the viewport
	/// height, the item is aligned with the top. With a viewport of 300, item height 100, gap 10
	/// and index 4, the lower threshold is -60 and the offset becomes 250, while the upper case
	/// gives 440. The x offset is set to 0 in both cases, and the move is tweened over
	/// scrollSensitivity.
	/// </summary>
	public void ScrollToTarget(RectTransform target, int index){
		Vector2 pos = this.scrollRect.viewport.transform.InverseTransformPoint (target.position);
		Vector2 offsetY = this.scrollRect.content.anchoredPosition;

		if (pos.y <= -((this.GetViewportHeight() / 2.0f) + this.contentSpace - this.contentHeight)) {
			offsetY = new Vector2 (0, (index + 1) * (this.contentHeight + this.contentSpace) - this.GetViewportHeight ());
		}

		if (pos.y >= (this.GetViewportHeight () / 2.0f)) {
			offsetY = new Vector2 (0, index * (this.contentHeight + this.contentSpace));
		}
		LeanTween.move (this.scrollRect.content, offsetY, this.scrollRect.scrollSensitivity);
	}
	/// <summary>
	/// Returns 0 when there is no ScrollRect or viewport.
	/// </summary>
	public float GetViewportHeight(){
		if(scrollRect != null && scrollRect.viewport != null)
			return scrollRect.viewport.rect.height;
		return 0f;
	}
}
