/*
 * Sound point model whose constructor sets the fixed prefab name gm_SoundPoint.
 */
using UnityEngine;

public class SoundPointModel : ObjectModel<MasterSoundPoint>
{
    public SoundPointModel(MasterSoundPoint data) : base(data)
    {
        Prefab = "gm_SoundPoint";
    }
}
