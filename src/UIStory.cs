/*
 * Zone list dialog. Back hides it and unsubscribes. A zone click opens UIStoryInfo for that zone
 * and drops the back handler. ReSelect restores the handler and footer when that dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class UIStory : UIManDialog
{
    public ObservableList<ZoneButton> zones = new ObservableList<ZoneButton>();

    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    public void ReSelect()
    {
        GM.UI.OnBack += OnBack;

        List<FooterButtons> footerButtons = new List<FooterButtons>();
        footerButtons.Add(FooterButtons.CIRCLE);
        footerButtons.Add(FooterButtons.XXX);
        UIMan.Instance.GetHandler<UICamp>().SetFooter(footerButtons);
    }

    public void OnClick(int zone)
    {
        UIMan.Instance.ShowDialog<UIStoryInfo>(zone);
        GM.UI.OnBack -= OnBack;
    }
}
