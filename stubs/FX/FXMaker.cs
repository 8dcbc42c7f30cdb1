// Stand-in for FXMaker's effect scripts (NcEffectBehaviour, NsEffectManager): the base class of the game's
// Nc* effect components and the manager calls that pass speed and activation on to them. Members the
// game calls only; nothing is drawn.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }
    public virtual void OnSetActiveRecursively(bool bActive) { }
}

public static class NsEffectManager
{
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (target == null) return;
        foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true)) effect.OnUpdateEffectSpeed(fSpeedRate, true);
    }

    public static void SetActiveRecursively(GameObject target, bool bActive)
    {
        if (target == null) return;
        foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true)) effect.OnSetActiveRecursively(bActive);
        target.SetActive(bActive);
    }
}
