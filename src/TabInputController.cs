/*
 * Cycles through tab buttons under root, ordered by sibling index or by x position. Start runs
 * Sort to collect ButtonMapper children; while Enable is set, Update reads the tab actions (and
 * Left/Right when useDpad is set), wraps the index, and Select deselects every tab before
 * selecting and clicking the chosen one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TabInputController : MonoBehaviour
{
    public bool useDpad = false;
    public Transform root;
    public bool navigationBaseOnPosition = false;

    public int Selected
    {
        get { return selected; }
    }

    /// <summary>
    /// Defaults to false, so Update ignores input until a caller enables it.
    /// </summary>
    public bool Enable { get; set; }

    void Start()
    {
        Sort();
    }

    int selected = 0;
    
    List<ButtonMapper> tabs = new List<ButtonMapper>();
    
    /// <summary>
    /// index must fall within tabs, so Sort has to have collected at least that many tabs first.
    /// </summary>
    public  void Select(int index)
    {
        foreach (var tab in tabs)
        {
            tab.Deselect();
        }
        
        tabs[index].Select();
        // Clicking as well as selecting means switching tabs also runs the button's click action.
        tabs[index].DoClick();
        
        selected = index;
    }

    public void Sort()
    {
        tabs.Clear();
        if (root == null)
        {
            root = this.transform;
        }
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < root.childCount; i++)
        {
            childs.Add(root.GetChild(i));
        }

        childs.Sort((x, y) =>
        {
            if (navigationBaseOnPosition)
            {
                // Position ordering runs left to right.
                return Comparer<float>.Default.Compare(x.position.x, y.position.x);
            }

            return Comparer<int>.Default.Compare(x.GetSiblingIndex(), y.GetSiblingIndex());
        });
        
        foreach (var item in childs)
        {
            // activeInHierarchy skips tabs under inactive parents at the time Sort runs; Sort has
            // to run again after activation changes.
            if (item.gameObject.activeInHierarchy && item.GetComponent<ButtonMapper>() != null)
            {
                tabs.Add(item.GetComponent<ButtonMapper>());
            }
        }
    }
    
    void Update()
    {
        if (!Enable)
        {
            return;
        }
        
        // Snapshot of the index, used to detect whether any input changed it this frame.
        int indexChange = selected;
        if (GM.Controller.UIActions.TabLeft.WasPressed ||
            (GM.Controller.UIActions.Left.WasPressed && useDpad))
        {
            selected--;
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
        }

        if (GM.Controller.UIActions.TabRight.WasPressed ||
            (GM.Controller.UIActions.Right.WasPressed && useDpad))
        {
            selected++;
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
        }

        // Tab advances like TabRight; pressing both in one frame moves two steps before wrapping.
        if (GM.Controller.UIActions.Tab.WasPressed)
        {
            selected++;
            GM.Sound.PlayEffect(SoundType.SFX_CURSOR);
        }
        // Wrap example with 3 tabs: 2 plus 1 gives 3, which becomes 0; 0 minus 1 gives -1, which
        // becomes 2.
        if (selected > tabs.Count - 1)
        {
            selected = 0;
        }

        if (selected < 0)
        {
            selected = tabs.Count - 1;
        }
        if (indexChange != selected)
        {
            Select(selected);
        }
    }
}
