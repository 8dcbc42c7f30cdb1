/*
 * Behavior tree action that plays the named effect when it starts, but only if the name is
 * non-empty and the shared played flag is false; it then sets the flag.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class PlaySoundAction : BehaviorDesigner.Runtime.Tasks.Action 
{

    public string sound = string.Empty;
    public SharedBool played = false;




    public override void OnStart()
    {
        base.OnStart();
        if (sound.Length > 0 && !played.Value)
        {
            GM.Sound.PlayEffect(sound);
            played.Value = true;
        }

    }
}
