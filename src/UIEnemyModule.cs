/*
 * List entry for an enemy that, on select, passes its data to the UIHistory controller and swaps
 * two optional highlight objects; deselect swaps them back. Each reference is null-checked, so any
 * of them may be left unassigned.
 */
using UnityEngine;
using ObreBex;

public class UIEnemyModule : UIManModule<EnemyDataModel>
{
    public UIHistory historyController;
    public GameObject activeOnSelected;
    public GameObject deactiveOnSelected;
    bool selecting = false;

    public void OnSelect()
    {
        selecting = true;
        if (historyController != null)
        {
            historyController.OnSelectButton(DataInstance);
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
