/*
 * Dialog whose show and hide overrides only defer to the base class; its one action, UnlockAllWP,
 * calls InitData on the WeaponService obtained from GM.
 */
using UnityEngine;
using ObreBex;

public class UICheat : UIManDialog
{
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }

    public void UnlockAllWP()
    {
        GM.Service<WeaponService>().InitData();
    }
}
