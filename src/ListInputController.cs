/*
 * Drives directional navigation over a list of buttons whose data comes from an
 * ObservableListBinder found among the parents. When the owning UIManBase's UI type finishes
 * showing, it rebuilds its mapper list with Sort and, if autoFocus is set, selects the remembered
 * index; when that UI hides, it resets the index unless selectedIsDefault is set and clears the
 * EventSystem selection. While focused and the UI is in SHOW state, Update reads the UI actions,
 * moves selectedIndex within the binder's DataCount by wrapping or clamping, and can hand focus to
 * prevList or nextList at the ends. Selection is deferred by a frame through the InternalSelect
 * coroutine, which focuses or scrolls the binder and then selects the item's ButtonMapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObreBex.MVVM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObreBex;

public class ListInputController : MonoBehaviour
{
    /// <summary>
    /// When true, moving past either end wraps to the other end; when false, the index is clamped.
    /// </summary>
    public bool autoCycling     = true;
    public bool autoFocus       = true;
    /// <summary>
    /// vertical and horizontal pick which action pairs move the index; both may be set at once.
    /// </summary>
    public bool vertical        = false;
    public bool horizontal      = false;
    /// <summary>
    /// When true, selectedIndex survives the UI being hidden instead of returning to 0.
    /// </summary>
    public bool selectedIsDefault = false;
    /// <summary>
    /// Makes Sort order children by world position instead of hierarchy order.
    /// </summary>
    public bool navigationBaseOnPosition = false;
    /// <summary>
    /// Children of this transform are the candidate buttons; Sort falls back to this component's
    /// own transform when it is unassigned.
    /// </summary>
    public Transform root;
    public ListInputController prevList;
    public ListInputController nextList;
    /// <summary>
    /// With changeListVertical, Up and Down can move focus to prevList and nextList;
    /// changeListHorizontal does the same with Left and Right.
    /// </summary>
    public bool changeListVertical = false;
    public bool changeListHorizontal = false;

    /// <summary>
    /// Index into the binder's data, not into mappers; it is bounded by Binder.DataCount.
    /// </summary>
    int selectedIndex = 0;
    /// <summary>
    /// Filled by Sort and only walked by Deselect.
    /// </summary>
    private List<ButtonMapper> mappers = new List<ButtonMapper>();
    
    UIManBase controller;
    private bool isFocus;

    private ObservableListBinder binder;
    /// <summary>
    /// Resolved lazily from the parents on first use and cached afterwards.
    /// </summary>
    public ObservableListBinder Binder
    {
        get
        {
            if (binder == null)
            {
                binder = GetComponentInParent<ObservableListBinder>();
            }

            return binder;
        }
    }

    private bool canControl = true;
    public bool IsFocus
    {
        get { return isFocus; }
    }

    public int SelectedIndex
    {
        get { return selectedIndex; }
    }

    public bool CanControl
    {
        get { return canControl; }
        set { canControl = value; }
    }
    
    private float lastPress;

    /// <summary>
    /// The UIMan callbacks fire for every UI, so both handlers compare the UI's UIType with this
    /// list's controller before acting.
    /// </summary>
    void Awake()
    {
        controller = GetComponentInParent<UIManBase>();
        SingletonBehaviour<UIMan>.Instance.RegisterOnShowUIComplete(OnShowUIComplete);
        SingletonBehaviour<UIMan>.Instance.RegisterOnHideUI(OnHideUI);
    }

    private void OnShowUIComplete(UIManBase ui, object[] args)
    {
        // Unity's overloaded comparison makes this false for a destroyed component, so a callback
        // that still reaches a destroyed list does nothing.
        if (this != null && ui.UIType == controller.UIType)
        {
            Sort();
            if (autoFocus)
            {
                isFocus = true;
                // Selecting an empty list would have no item to focus.
                if (Binder.DataCount > 0)
                {
                    Select(selectedIndex);
                }
            }
        }
    }

    private void OnHideUI(UIManBase ui)
    {
        // Skips when this object is destroyed, the binder exists but is empty, there is no parent
        // controller, or the hidden UI is not this list's UI.
        if (this == null || this.Binder != null && this.Binder.DataCount == 0 || controller == null || ui.UIType != controller.UIType)
        {
            return;
        }

        if (!selectedIsDefault)
        {
            selectedIndex = 0;
        }
        
        // Clearing the selected GameObject stops a button of the hidden UI from staying selected;
        // UpdateModules refreshes the input modules right away.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.UpdateModules();
    }

    void Sort()
    {
        mappers.Clear();
        if (root == null)
        {
            root = this.transform;
        }
        // Children are copied out so they can be sorted without touching the hierarchy.
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < root.childCount; i++)
        {
            childs.Add(root.GetChild(i));
        }

        // With position ordering, vertical lists run top to bottom (higher y first) and horizontal
        // lists left to right, as do lists with neither set. Otherwise hierarchy order is used.
        childs.Sort((x, y) =>
        {
            if (navigationBaseOnPosition)
            {
                if (vertical)
                {
                    return Comparer<float>.Default.Compare(y.position.y, x.position.y);
                }
                else if (horizontal)
                {
                    return Comparer<float>.Default.Compare(x.position.x, y.position.x);
                }

                return Comparer<float>.Default.Compare(x.position.x, y.position.x);
            }

            return Comparer<int>.Default.Compare(x.GetSiblingIndex(), y.GetSiblingIndex());
        });
        
        // Assigns the field directly, so the cached binder is refreshed on every Sort; with no
        // binder, every child passes the next test.
        binder = GetComponentInParent<ObservableListBinder>();
        for (int i = 0; i < childs.Count; i++)
        {
            if (binder == null || (binder != null && this.Binder.IsActive(childs[i].gameObject)))
            {
                // activeSelf tests only the child's own flag, so a child under an inactive parent
                // still qualifies; non-interactable buttons are left out.
                if (childs[i].gameObject.activeSelf &&
                    childs[i].GetComponent<Button>() != null && childs[i].GetComponent<Button>().interactable)
                {
                    mappers.Add(childs[i].GetComponent<ButtonMapper>());
                }
            }
        }
    }

    void Update()
    {
        // Nothing moves while the list is empty, its UI is not in SHOW state, it is not focused,
        // or CanControl has been turned off.
        if ((Binder != null && Binder.DataCount == 0) ||
            (controller != null &&
             controller.State != UIState.SHOW) ||
            !isFocus || Binder.DataCount == 0 || !this.canControl)
        {
            return;
        }
        #region//Change List
        // For a horizontal list, Up and Down leave at once; for a vertical list they leave only
        // from the matching end, e.g. with 5 items Down works only at index 4 and Up only at index
        // 0.
        if (changeListVertical)
        {
            if (horizontal)
            {
                if (GM.Controller.UIActions.Down.WasPressed && nextList != null && nextList.Binder.DataCount > 0)
                {
                    isFocus = false;
                    nextList.Select();
                }
                
                if (GM.Controller.UIActions.Up.WasPressed && prevList != null && prevList.Binder.DataCount > 0)
                {
                    isFocus = false;
                    prevList.Select();
                }
            }
            else if (vertical)
            {
                if (GM.Controller.UIActions.Down.WasPressed && nextList != null && nextList.Binder.DataCount > 0 && selectedIndex == this.Binder.DataCount - 1)
                {
                    // Deselect also deselects every mapper, whereas the other branches only drop
                    // focus.
                    Deselect();
                    nextList.Select();
                }
                
                if (GM.Controller.UIActions.Up.WasPressed && prevList != null && prevList.Binder.DataCount > 0 && selectedIndex == 0)
                {
                    Deselect();
                    prevList.Select();
                }
            }
        }

        if (changeListHorizontal)
        {
            if (vertical)
            {
                if (GM.Controller.UIActions.Right.WasPressed && nextList != null && nextList.Binder.DataCount > 0)
                {
                    isFocus = false;
                    nextList.Select();
                }
                
                if (GM.Controller.UIActions.Left.WasPressed && prevList != null && prevList.Binder.DataCount > 0)
                {
                    isFocus = false;
                    prevList.Select();
                }
            }
            else if (horizontal)
            {
                if (GM.Controller.UIActions.Right.WasPressed && nextList != null && nextList.Binder.DataCount > 0 && selectedIndex == this.Binder.DataCount - 1)
                {
                    isFocus = false;
                    nextList.Select();
                }
                
                if (GM.Controller.UIActions.Left.WasPressed && prevList != null && prevList.Binder.DataCount > 0 && selectedIndex == 0)
                {
                    isFocus = false;
                    prevList.Select();
                }
            }
        }

        #endregion
        
        // Working copy of the index; selectedIndex changes only if the final value differs and
        // focus is still held.
        int indexChange = selectedIndex;
        bool isLeftOrUp = false;
        // Horizontal moves are bounded here, so on their own they stay in range and the wrap below
        // never applies to them.
        if (horizontal)
        {
            if (GM.Controller.UIActions.Left.WasPressed || GM.Controller.IsHold(UIInput.InputEnum.Left)) 
            {
                if (indexChange > 0) 
                {
                    indexChange--;
                    isLeftOrUp = true;
                
                } 
            } 
            // Right is ignored in a frame where Left already moved the index.
            if (!isLeftOrUp && (GM.Controller.UIActions.Right.WasPressed || GM.Controller.IsHold(UIInput.InputEnum.Right)))  
            {
                if (indexChange < Binder.DataCount - 1) 
                {
                    indexChange++;
                    isLeftOrUp = false;
                }
            } 
        }

        // Vertical moves are not bounded here; Up wins over Down, and the range is settled by the
        // wrap or clamp below.
        if (vertical)
        {
            if (GM.Controller.UIActions.Up.WasPressed || GM.Controller.IsHold(UIInput.InputEnum.Up)) 
            {
                indexChange--;
                isLeftOrUp = true;
                
            } 
            else if (GM.Controller.UIActions.Down.WasPressed || GM.Controller.IsHold(UIInput.InputEnum.Down)) 
            {
                 indexChange++;
                 isLeftOrUp = false;
            } 
        }

        // Example with 5 items: Down at 4 gives 5, which becomes 0; Up at 0 gives -1, which
        // becomes 4.
        if (autoCycling)
        {
            if (indexChange > this.Binder.DataCount - 1)
            {
                indexChange = 0;
            }
            else if (indexChange < 0)
            {
                indexChange = this.Binder.DataCount - 1;
            }
        }
        else
        {
            // An index equal to DataCount passes this check and is pulled back to DataCount - 1 by
            // the final clamp below.
            if (indexChange > this.Binder.DataCount)
            {
                indexChange = this.Binder.DataCount - 1;
            }
            if (indexChange < 0)
            {
                indexChange = 0;
            }
        }
        // Final clamp shared by both modes, so the index never reaches DataCount.
        if(indexChange >= this.Binder.DataCount) indexChange = this.Binder.DataCount - 1;
        // isFocus is checked again because a list switch earlier in this frame may have dropped
        // focus; without it this list would still move and select.
        if (indexChange != selectedIndex && isFocus)
        {
            selectedIndex = indexChange;
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);

            // Scrolling is requested only when the binder reports a viewport height above zero.
            if (Binder != null && Binder.GetViewportHeight() > 0)
            {
                Select(selectedIndex, true);
            }
            else
            {
                Select(selectedIndex);
            }
        }
    }

    /// <summary>
    /// Entry point used by neighbouring lists to pass focus here; it restores the remembered index
    /// rather than starting at 0.
    /// </summary>
    public void Select()
    {
        if (this.Binder.DataCount == 0 || (controller != null && controller.State != UIState.SHOW))
        {
            return;
        }

        this.isFocus = true;
        if (this.Binder.DataCount > 0)
        {
            this.Select(selectedIndex);
        }
    }

    /// <summary>
    /// Selection runs in a coroutine, so it takes effect a frame later rather than in this call.
    /// </summary>
    public void Select(int index, bool scroll = false)
    {
        StartCoroutine(InternalSelect(index, scroll));
    }

    IEnumerator InternalSelect(int index, bool scroll = false)
    {
        // After waiting a frame, the checks are made again, so an index beyond the data or a UI
        // that has left SHOW is skipped.
        yield return null;
        if ((Binder != null && index > Binder.DataCount - 1) || 
            controller != null && controller.State != UIState.SHOW)
        {
            yield break;
        }

        // Index 0 always focuses the first item; other indexes scroll only on request. On the
        // Update path, selectedIndex already equals index when FocusItem reads it.
        if (index == 0)
        {
            Binder.FocusItem(0);
        }
        else if (scroll)
        {
            Binder.FocusItem(selectedIndex);
        }
        
        isFocus = true;
        selectedIndex = index;
        // Another frame passes before the ButtonMapper is selected, and only when the binder
        // reports the item as viewable.
        yield return null;
        if (Binder.IsViewable(selectedIndex))
        {
            Binder.GetItemV2(selectedIndex).GetComponent<ButtonMapper>().Select();
        }
    }

    /// <summary>
    /// With reset, the next Select starts again from the first item.
    /// </summary>
    public void Deselect(bool reset = false)
    {
        isFocus = false;
        foreach (var mapper in mappers)
        {
            mapper.Deselect();
        }

        if (reset)
        {
            selectedIndex = 0;
        }
    }

    /// <summary>
    /// Rebuilds the mapper list from the current children without selecting anything.
    /// </summary>
    public void Refresh(bool reset = false)
    {
        Sort();
        if (reset)
        {
            selectedIndex = 0;
        }
    }

    /// <summary>
    /// Reports the binder's data count, not the number of mappers found by Sort.
    /// </summary>
    public int GetSizeOfList()
    {
        return Binder.DataCount;
    }
}
