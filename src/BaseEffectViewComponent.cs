/*
 * Empty virtual Init, Play, Reset and Stop hooks that effect subclasses may override.
 */
using UnityEngine;

public class BaseEffectViewComponent : MonoBehaviour
{

    public virtual void Init()
    {

    }

    public virtual void Play()
    {

    }

    public virtual void Reset()
    {

    }

    public virtual void Stop()
    {

    }
}
