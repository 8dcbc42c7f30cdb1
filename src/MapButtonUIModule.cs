/*
 * Button module that hands its bound MapButtonModel to the UIJumpMap controller's LoadMap when
 * clicked.
 */
using UnityEngine;
using ObreBex;

public class MapButtonUIModule : UIManModule<MapButtonModel>
{
    public UIJumpMap controlder;
    public void ClickMe()
    {
        controlder.LoadMap(DataInstance);
    }
}
