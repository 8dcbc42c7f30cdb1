/*
 * Weapon list item whose button handlers each forward its bound UIWeaponDataModel, or that model's
 * Id, to one screen handler fetched from UIMan: blacksmith, weapon history or camp menu.
 */
using ObreBex;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class UIWeaponDataModule : UIManModule<UIWeaponDataModel>
{
    public override UIWeaponDataModel DataInstance
    {
        get
        {
            return base.DataInstance;
        }

        set
        {
            base.DataInstance = value;
        }
    }
    public void OnClick()
    {   
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIBlackSmith>().OnWeaponSelect(DataInstance);
    }

    public void OnEvolutionClick()
    {
        // Evolution is requested, with the weapon's id and current level, only when CanEvo is set;
        // otherwise the click is ignored.
        if (DataInstance.CanEvo)
            SingletonBehaviour<UIMan>.Instance.GetHandler<UIBlackSmith>().HandeEvolution(DataInstance.Id, DataInstance.Level);
    }

    public void OnHistoryWeaponClick()
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIHistoryWeapon>().OnWeaponClick(DataInstance.Id);
    }

    public void OnCampWeaponSelect()
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UICampMenu>().OnWeaponSelect(DataInstance);
    }
}
