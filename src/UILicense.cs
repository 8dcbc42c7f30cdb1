/*
 * Shows a scrollable license dialog. On show it sets the back and scroll footer hints and
 * subscribes to the UI back event; back unsubscribes and hides the dialog, and hide completion
 * reports 0 through Callback. Each frame, holding Up or Down moves the scroll position by
 * speedScroll.
 */
using UnityEngine;
using ObreBex;

public class UILicense : UIManDialog
{
    public Footer footer;
    public UnityEngine.UI.ScrollRect scroll;
    public float speedScroll = 0.1f;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_ROLL);

        GM.UI.OnBack += OnBack;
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
        Callback(0);
    }

    private void OnBack()
    {
        GM.UI.OnBack -= OnBack;
        HideMe();
    }

    private void Update()
    {
        // The step is applied per frame and is not scaled by frame time, so scroll speed follows
        // the frame rate.
        if(GM.Controller.UIActions.Up.IsPressed && scroll.verticalNormalizedPosition < 1f)
        {
            scroll.verticalNormalizedPosition += speedScroll;
        }
        else if (GM.Controller.UIActions.Down.IsPressed && scroll.verticalNormalizedPosition > 0f)
        {
            scroll.verticalNormalizedPosition -= speedScroll;
        }
    }
}
