/*
 * List entry bound to an NpcDataModel that reports both clicks and focus to a UIHistory controller
 * through OnSelectButton. Gaining focus hides deactiveOnSelected. Losing focus hides
 * activeOnSelected and shows deactiveOnSelected again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ObreBex;
using UnityEngine.UI;
using ObreBex.MVVM;

public class UINpcModule : UIManModule<NpcDataModel>, ISelectHandler, IDeselectHandler
{
    public UIHistory controller;
    public GameObject activeOnSelected;
    public GameObject deactiveOnSelected;
    private bool selecting = false;
    public void OnClick()
    {
        if (controller != null) {
            controller.OnSelectButton (DataInstance);
        }
    }
    public void OnSelect (BaseEventData eventData)
    {
        selecting = true;
        // Focus alone reports the entry, so moving through the list updates the controller without
        // a click.
        if (controller != null) {
            controller.OnSelectButton (DataInstance);
        }
        if (deactiveOnSelected != null) {
            deactiveOnSelected.SetActive (false);
        }
    }

    public void OnDeselect (BaseEventData eventData)
    {
        selecting = false;
        if (activeOnSelected != null) {
            activeOnSelected.SetActive (false);
        }
        if (deactiveOnSelected != null) {
            deactiveOnSelected.SetActive (true);
        }
    }
}
