/*
 * Builds an ordered list of ButtonMapper entries from the active children of root, and moves a
 * selection through it when the game controller's Left, Right, Up or Down is pressed. Awake builds
 * the list and subscribes to the UI manager's show-complete and hide events. When the parent
 * UIManBase finishes showing, the list is rebuilt and, with autoFocus, the remembered index is
 * selected. On hide, the current entry is deselected and the index may be reset to the first
 * entry. Update reads input only while focused and while the parent UI is in the SHOW state. Each
 * selection goes through a coroutine that waits one frame before calling Select on the chosen
 * mapper.
 */
#define LOGGER
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ObreBex;

using System;

public class ListInputControllerExtend : MonoBehaviour
{
    public bool vertical;
    public bool horizontal;
    /// <summary>
    /// When true, stepping past either end wraps around to the other end. When false, the index is
    /// held at the first or last entry.
    /// </summary>
    public bool autoCycling = true;
    /// <summary>
    /// When true, selectedIndex survives a hide, so the next show reselects the same entry.
    /// Otherwise OnHideUI resets it to 0.
    /// </summary>
    public bool selectedIsDefault;
    public bool navigationBaseOnPosition;
    public bool isGrid;
    /// <summary>
    /// Maps each direction to a fixed index instead of stepping: Up gives 0, Left 1, Right 2 and
    /// Down 3.
    /// </summary>
    public bool is4Direction;
    /// <summary>
    /// Parent whose children form the list. Sort falls back to this object's own transform when
    /// this is unset.
    /// </summary>
    public Transform root;
    /// <summary>
    /// Row width used with isGrid: Up and Down move by this many entries.
    /// </summary>
    public int gridCol = 2;
    public int gridRow = 2;

    public bool autoFocus = true;

    /// <summary>
    /// Position in mappers of the current entry. It can run past the end after a Refresh without
    /// reset, and is clamped before use in OnHideUI and Update.
    /// </summary>
    private int selectedIndex;

    /// <summary>
    /// Reference to UIManBase to check State
    /// </summary>
    private UIManBase controller;

    /// <summary>
    /// Set by Select, InternalSelect and OnShowUIComplete, and cleared by Deselect. Update ignores
    /// input while this is false.
    /// </summary>
    private bool isFocus;
    /// <summary>
    /// Entries in navigation order, rebuilt by Sort.
    /// </summary>
    private List<ButtonMapper> mappers = new List<ButtonMapper>();

    private ObreBex.MVVM.ObservableListBinder binder;

    public bool IsFocus {
        get {
            return isFocus;
        }
    }

    public int SelectedIndex {
        get {
            return selectedIndex;
        }
    }

    /// <summary>
    /// Subscribes once to the UI manager events. The handlers then filter by the UIType of the
    /// enclosing UIManBase.
    /// </summary>
    void Awake()
    {
        controller = GetComponentInParent<UIManBase>();
        Sort();
        UIMan.Instance.RegisterOnShowUIComplete(OnShowUIComplete);
        UIMan.Instance.RegisterOnHideUI(OnHideUI);
    }

    /// <summary>
    /// Runs for every UI that finishes showing. Only a match on the parent's UIType rebuilds the
    /// list, so children activated or changed while hidden are picked up before selecting.
    /// </summary>
    private void OnShowUIComplete(UIManBase ui, object[] args)
    {
        if (ui.UIType == controller.UIType)
        {
            Sort();
            if (autoFocus)
            {
                isFocus = true;
                if (mappers.Count > 0)
                {
                    Select(selectedIndex);
                }
            }
        }
    }

    private void OnHideUI(UIManBase ui)
    {
        if (mappers.Count == 0 || controller == null || ui.UIType != controller.UIType)
        {
            return;
        }

        // A Refresh that shrank the list without reset=true could leave selectedIndex past the
        // end, so it is pulled back into range first.
        if (selectedIndex >= mappers.Count)
        {
            selectedIndex = mappers.Count - 1;
        }
        mappers[selectedIndex].Deselect();
        // Clearing the EventSystem selection and updating its modules drops the hidden button as
        // the current selected object.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.UpdateModules();

        // Unless the selection should persist, the next show starts from the first entry, and the
        // EventSystem is pointed at that entry now.
        if (!selectedIsDefault)
        {
            selectedIndex = 0;
            if (mappers.Count > 0)
            {
                EventSystem.current.SetSelectedGameObject(mappers[0].gameObject);
            }
        }

    }

    /// <summary>
    /// Rebuilds mappers from root's children in three steps. It sorts them, keeps only the active
    /// ones, and, when an ObservableListBinder is found in the parents, keeps only children named
    /// "showing".
    /// </summary>
    private void Sort()
    {
        mappers.Clear();

        if (root == null)
        {
            root = transform;
        }

        List<Transform> childs = new List<Transform>();
        for (int c = 0; c < root.childCount; c++)
        {
            childs.Add(root.GetChild(c));
        }

        // With position-based navigation, vertical orders top to bottom (higher y first) and
        // horizontal left to right (lower x first), as when neither flag is set. Without
        // position-based navigation, hierarchy order is used.
        childs.Sort((x, y) =>
        {
            // List.Sort is not stable, so two children at the same position may come out in either
            // order.
            if (navigationBaseOnPosition)
            {
                if (vertical)
                {
                    return Comparer<float>.Default.Compare(y.position.y, x.position.y);
                }
                if (horizontal)
                {
                    return Comparer<float>.Default.Compare(x.position.x, y.position.x);
                }
                return Comparer<float>.Default.Compare(x.position.x, y.position.x);
            }

            return Comparer<int>.Default.Compare(x.GetSiblingIndex(), y.GetSiblingIndex());
        });

        // The binder is looked up again on each rebuild. When one is present, other children under
        // root are left out even if active.
        binder = GetComponentInParent<ObreBex.MVVM.ObservableListBinder>();
        for (int c = 0; c < childs.Count; c++)
        {
            if (binder == null ||
                (binder != null && childs[c].name.Equals("showing")))
            {
                if (childs[c].gameObject.activeSelf)
                {
                    mappers.Add(childs[c].GetComponent<ButtonMapper>());
                }
            }
        }
    }

    /// <summary>
    /// Each frame turns at most one horizontal and one vertical press into a candidate index, then
    /// wraps or clamps it to the list. It selects the result only if it differs from the current
    /// index.
    /// </summary>
    void Update()
    {
        if (mappers.Count == 0)
        {
            return;
        }
        if (controller != null && controller.State != UIState.SHOW)
        {
            return;
        }
        if (!isFocus || mappers.Count == 0)
        {
            return;
        }

        int index = selectedIndex;
        if (horizontal)
        {
            // Left needs an entry before the current one, unless is4Direction is set, where it
            // jumps straight to index 1.
            if (GM.Controller.UIActions.Left.WasPressed
                && (index > 0 || is4Direction))
            {
                if (is4Direction)
                {
                    index = 1;
                }
                else if (isGrid)
                {
                    index--;
                }
                else
                {
                    index--;
                }
            }
            else if (GM.Controller.UIActions.Right.WasPressed
                && (index < root.childCount - 1 || is4Direction))
            {
                if (is4Direction)
                {
                    index = 2;
                }
                else if (isGrid)
                {
                    index++;
                }
                else
                {
                    index++;
                }
            }
        }
        // Vertical handling runs after horizontal on the same index, so with both flags set, a
        // horizontal and a vertical press in one frame both apply.
        if (vertical)
        {
            // Up needs index above 0 even with is4Direction, so pressing Up at index 0 does
            // nothing.
            if (GM.Controller.UIActions.Up.WasPressed && index > 0)
            {
                if (is4Direction)
                {
                    index = 0;
                }
                else if (isGrid)
                {
                    // In a grid, Up moves one row. With gridCol 3, index 4 becomes 1. From index 1
                    // it becomes -2, which autoCycling wraps to the last entry and which otherwise
                    // clamps to 0.
                    index -= gridCol;
                }
                else
                {
                    index--;
                }
            }
            else if (GM.Controller.UIActions.Down.WasPressed
                && index < root.childCount - 1)
            {
                if (is4Direction)
                {
                    index = 3;
                }
                else if (isGrid)
                {
                    index += gridCol;
                }
                else
                {
                    index++;
                }
            }
        }

        // Example with 5 entries and 5 children, gridCol 2: a grid Down from index 3 gives 5. With
        // autoCycling this wraps to 0; without it, the index is held at 4.
        if (autoCycling)
        {
            if (index > mappers.Count - 1)
            {
                index = 0;
            }
            else if (index < 0)
            {
                index = mappers.Count - 1;
            }
        }
        else
        {
            if (index > mappers.Count - 1)
            {
                index = mappers.Count - 1;
            }
            else if (index < 0)
            {
                index = 0;
            }
        }

        // Pulls a stale selectedIndex back into range after the list shrank, so the comparison
        // below is made against a valid entry.
        if (selectedIndex >= mappers.Count)
        {
            selectedIndex = mappers.Count - 1;
        }

        // Only a change starts a selection coroutine, so frames without a move do nothing.
        if (index != selectedIndex && isFocus)
        {
            selectedIndex = index;
            Select(selectedIndex);
        }
    }

    /// <summary>
    /// Call to activate controller input
    /// </summary>
    public void Select()
    {
        if (mappers.Count == 0)
        {
            return;
        }
        if (controller != null && controller.State != UIState.SHOW)
        {
            return;
        }
        if (mappers.Count == 0)
        {
            return;
        }
        isFocus = true;
        if (mappers.Count > 0)
        {
            Select(selectedIndex);
        }
    }

    /// <summary>
    /// Selection is always deferred through InternalSelect, so state set later in the same frame by
    /// the caller is in place when the mapper is selected.
    /// </summary>
    public void Select(int index)
    {
        StartCoroutine(InternalSelect(index));
    }

    private System.Collections.IEnumerator InternalSelect(int index)
    {
        // Waiting one frame means the checks below see the list and UI state as they are then. An
        // index past the end, or a UI no longer shown, is dropped without changing selectedIndex
        // or focus.
        yield return null;
        if (index > mappers.Count - 1 ||
            (controller != null 
                && controller.State != UIState.SHOW))
        {
            yield break;
        }
        isFocus = true;
        selectedIndex = index;

        mappers[index].Select();
    }

    /// <summary>
    /// Call to deactivate controller input
    /// </summary>
    public void Deselect(bool reset = false)
    {
        isFocus = false;
        foreach (ButtonMapper mapper in mappers)
        {
            mapper.Deselect();
        }
        if (reset)
        {
            selectedIndex = 0;
        }
    }

    /// <summary>
    /// Rebuilds the list. Without reset, the old selectedIndex is kept even if it now lies past the
    /// end, where Update and OnHideUI clamp it.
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
    /// Returns -1 for a mapper that is not in the current list.
    /// </summary>
    public int GetIndexOfButton(ButtonMapper bm)
    {
        return mappers.IndexOf(bm);
    }

    /// <summary>
    /// Throws for an index outside the list, as List indexing does.
    /// </summary>
    public ButtonMapper GetButtonMapper(int index)
    {
        return mappers[index];
    }
}
