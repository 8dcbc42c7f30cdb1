/*
 * Builds sound point models for the sound point prefix from the field service's master record,
 * ignoring the user object.
 */
using UnityEngine;

public class SoundPointModelFactory : ModelFactory
{
    public SoundPointModelFactory()
    {
        Prefix = GlobalDefine.SOUND_POINT;
        Path = "Gimmick";
    }

    public override BaseObjectModel LoadModel(string baseId, UserObject userData)
    {
        var master = GM.Service<FieldService>().GetSoundPoint(baseId);

        var model = new SoundPointModel(master);

        return model;
    }
}
