/*
 * List entry for a weapon data model that shows its selected state. OnSelect reports the data
 * instance to the UIHistory controller and swaps two optional GameObjects, and OnDeselect swaps
 * them back.
 */
using ObreBex;
using UnityEngine;

public class UIWeaponModule : UIManModule<WeaponDataModel>
{
    #region views
    public UIHistory controller;
    public GameObject activeOnSelected;
    public GameObject deactiveOnSelected;
    #endregion
    #region variables
    private bool selecting;
    #endregion

 
    /// <summary>
    /// Each reference is null-checked, so any of them may be left unassigned.
    /// </summary>
    public void OnSelect()
    {
        selecting = true;
        if (controller != null)
        {
            controller.OnSelectButton(DataInstance);
        }

        if (activeOnSelected != null)
        {
            activeOnSelected.SetActive(true);
        }
        
        if (deactiveOnSelected != null)
        {
            deactiveOnSelected.SetActive(false);
        }
    }

    public void OnDeselect()
    {

        selecting = false;
        
        if (activeOnSelected != null)
        {
            activeOnSelected.SetActive(false);
        }
        
        if (deactiveOnSelected != null)
        {
            deactiveOnSelected.SetActive(true);
        }
    }
}
