/*
 * Sets UIManExt.IsFadingScenario to true when this screen starts showing or hiding and back to
 * false when that transition completes, so the flag marks the span of each transition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObreBex;
using UnityEngine.Rendering;

public class UIScenario : UIManScreen {

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        UIManExt.IsFadingScenario = true;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();

        UIManExt.IsFadingScenario = false;
    }

    public override void OnHide()
    {
        base.OnHide();

        UIManExt.IsFadingScenario = true;
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();

        UIManExt.IsFadingScenario = false;
    }

}
