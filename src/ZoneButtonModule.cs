/*
 * Module view for ZoneButton data; a click sends this button's Zone number to UIStory's OnClick
 * handler, and DataInstance only forwards to the base.
 */
using UnityEngine;
using ObreBex;

public class ZoneButtonModule : UIManModule<ZoneButton>
{
    public override ZoneButton DataInstance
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

    public void OnZoneClick()
    {
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIStory>().OnClick(DataInstance.Zone);
    }
}
