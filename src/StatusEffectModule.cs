/*
 * Module view for StatusEffectModel; the DataInstance override only passes reads and writes
 * through to the base.
 */
using UnityEngine;
using ObreBex;

public class StatusEffectModule : UIManModule<StatusEffectModel>
{
    public override StatusEffectModel DataInstance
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
}
