/*
 * Drives controller navigation over a row of ButtonMapper buttons, linked to neighbouring rows
 * through prevList and nextList. The buttons are rebuilt from root's children in sibling order on
 * Awake, on each show of the owning UI and on Refresh. Only the focused row reads input in Update:
 * Up and Down hand focus to a neighbour row, while Left and Right step within the row and cross
 * into a neighbour at its ends. Selection runs through a coroutine that waits one frame, checks
 * state again, plays the cursor sound and selects the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ObreBex;

public class NameEntryListInputController : MonoBehaviour
{
    public Transform root;
    public bool autoFocus = true;
    public NameEntryListInputController prevList;
    public NameEntryListInputController nextList;

    /// <summary>
    /// Current position in mappers. It is set by InternalSelect and Update, and reset to 0 only by
    /// Deselect(true) or Refresh(true).
    /// </summary>
    private int selectedIndex;
    private UIManBase controller;
    private List<ButtonMapper> mappers = new List<ButtonMapper>();

    private bool isFocus;

    public bool IsFocus { get { return isFocus; } }
    public int SelectedIndex { get { return selectedIndex; } }

    void Awake()
    {
        // The owning UI: its State gates input and selection, and its UIType picks out this UI's
        // show callbacks.
        controller = GetComponentInParent<UIManBase>();
        UIMan.Instance.RegisterOnShowUIComplete(OnShowUIComplete);
        UIMan.Instance.RegisterOnHideUI(OnHideUI);
        Sort();
    }

    private void OnShowUIComplete(UIManBase ui, params object[] args)
    {
        // The Unity null check skips callbacks that reach a destroyed component.
        if (this != null && ui.UIType == controller.UIType)
        {
            Sort();
            if (autoFocus)
            {
                isFocus = true;
                if (mappers.Count > 0)
                {
                    // Reuses the kept selectedIndex, so reopening the UI returns to the last
                    // chosen button.
                    Select(selectedIndex);
                }
            }
        }
    }

    private void OnHideUI(UIManBase ui)
    {
        if (this == null || mappers.Count == 0 || controller == null)
            return;

        // Clears both the button highlight and the EventSystem selection while the UI is hidden.
        mappers[selectedIndex].Deselect();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.UpdateModules();
    }

    void Sort()
    {
        mappers.Clear();
        if (root == null)
            root = transform;
        List<Transform> tempTransforms = new List<Transform>();
        for (int i = 0; i < root.childCount; i++)
        {
            tempTransforms.Add(root.GetChild(i));
        }

        // Sibling order fixes the left-to-right button order that the index arithmetic in Update
        // relies on.
        tempTransforms.Sort(delegate(Transform x, Transform y)
        {
            return Comparer<int>.Default.Compare(x.GetSiblingIndex(), y.GetSiblingIndex());
        });

        for (int i = 0; i < tempTransforms.Count; i++)
        {
            mappers.Add(tempTransforms[i].GetComponent<ButtonMapper>());
        }
    }

    void Update()
    {
        if (mappers.Count == 0 || controller != null && controller.State != UIState.SHOW || !isFocus || mappers.Count == 0)
            return;

        bool left = GM.Controller.IsHold(UIInput.InputEnum.Left);
        bool right = GM.Controller.IsHold(UIInput.InputEnum.Right);
        bool up = GM.Controller.IsHold(UIInput.InputEnum.Up);
        bool down = GM.Controller.IsHold(UIInput.InputEnum.Down);

        // Down moves to nextList at the same index, or to its last button if that row is shorter;
        // for example, index 4 going into a 3-button row selects index 2. The return keeps Left
        // and Right from also acting in this frame.
        if (GM.Controller.UIActions.Down.WasPressed || down)
        {
            if (nextList != null && nextList.mappers.Count > 0)
            {
                isFocus = false;
                if (nextList.mappers.Count > selectedIndex)
                {
                    nextList.Select(selectedIndex);
                }
                else
                {
                    nextList.Select(nextList.mappers.Count - 1);
                }
                Deselect();
                return;
            }
        }

        // Up mirrors Down toward prevList, with the same clamping.
        if (GM.Controller.UIActions.Up.WasPressed || up)
        {
            if (prevList != null && prevList.mappers.Count > 0)
            {
                isFocus = false;
                if (prevList.mappers.Count > selectedIndex)
                {
                    prevList.Select(selectedIndex);
                }
                else
                {
                    prevList.Select(prevList.mappers.Count - 1);
                }

                Deselect();
                return;
            }
        }
        var currentIndex = selectedIndex;
        if (GM.Controller.UIActions.Left.WasPressed || left)
        {
            // Left at the first button enters prevList's last button, and Right at the last button
            // enters nextList's first, so linked rows act as one line.
            if (currentIndex == 0 && prevList != null)
            {
                isFocus = false;
                Deselect();
                prevList.Select(prevList.mappers.Count - 1);
                return;
            }
        }

        if (GM.Controller.UIActions.Right.WasPressed || right)
        {
            if (currentIndex == mappers.Count - 1 && nextList != null)
            {
                isFocus = false;
                Deselect();
                nextList.Select(0);
                return;
            }
        }
        if ((GM.Controller.UIActions.Left.WasPressed || left) && currentIndex > 0)
        {
            currentIndex--;
        }
        else if (GM.Controller.UIActions.Right.WasPressed || right)
        {
            if (currentIndex < mappers.Count - 1)
            {
                currentIndex++;
            }
        }

        // Keeps the index within 0..Count-1; for example, with 5 buttons an index of 6 becomes 4.
        if (currentIndex > mappers.Count - 1)
        {
            currentIndex = mappers.Count - 1;
        }
        else if (currentIndex < 0)
        {
            currentIndex = 0;
        }
        if (currentIndex >= mappers.Count)
        {
            currentIndex = mappers.Count - 1;
        }
        // Selecting only on a real change means a held direction at a row end with no neighbour
        // does not replay the cursor sound every frame.
        if (currentIndex != selectedIndex && isFocus)
        {
            selectedIndex = currentIndex;
            Select(selectedIndex);
        }
        left = false;
        right = false;
        up = false;
        left = false;
        return;
    }

    public void Select()
    {
        if (mappers.Count == 0 || controller != null && controller.State != UIState.SHOW)
            return;

        isFocus = true;
        if (mappers.Count > 0)
        {
            Select(selectedIndex);
        }
    }

    public void Select(int index)
    {
        StartCoroutine(InternalSelect(index));
    }

    private IEnumerator InternalSelect(int index)
    {
        // Waiting a frame lets the caller's own Deselect, which runs in Update right after Select,
        // finish first; bounds and UI state are then checked again.
        yield return null;

        if (index > mappers.Count - 1 || controller != null && controller.State != UIState.SHOW)
            yield break;

        isFocus = true;
        selectedIndex = index;
        Logger.Log("play sound cursor");
        GM.Sound.PlayEffect(SoundType.SFX_CURSOR, null, false);
        mappers[index].Select();
    }

    /// <summary>
    /// Clears focus and every highlight; with reset, the next entry starts at index 0.
    /// </summary>
    public void Deselect(bool reset = false)
    {
        isFocus = false;
        for (int i = 0; i < mappers.Count; i++)
        {
            mappers[i].Deselect();
        }
        if (reset)
            selectedIndex = 0;
    }

    public void Refresh(bool reset = false)
    {
        Sort();
        if (reset)
            selectedIndex = 0;
    }

    public int GetIndexOfButton(ButtonMapper bm)
    {
        return mappers.IndexOf(bm);
    }

    public int GetSizeOfList()
    {
        return mappers.Count;
    }

    /// <summary>
    /// Returns null for an index outside 0..Count-1 instead of throwing.
    /// </summary>
    public ButtonMapper GetButtonMapper(int index)
    {
        if (index < 0 || index >= mappers.Count)
            return null;
        return mappers[index];
    }
}
