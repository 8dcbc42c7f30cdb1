/*
 * List entry bound to a StoryDataModel that reports both clicks and focus to a UIHistory
 * controller through OnSelectButton. Losing focus hides activeOnSelected and shows
 * deactiveOnSelected, while gaining focus leaves both objects unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ObreBex;
using UnityEngine.UI;
using ObreBex.MVVM;

public class UIStoryModule : UIManModule<StoryDataModel>, ISelectHandler, IDeselectHandler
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
        // Focus alone reports the entry, so moving through the list updates the controller without
        // a click.
        selecting = true;
        if (controller != null) {
            controller.OnSelectButton (DataInstance);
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
    void Update()
    {
        
    }
}
