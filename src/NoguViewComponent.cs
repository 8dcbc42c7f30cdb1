/*
 * Plays the attack effect by its key through the effect manager, and clones the earth-shake object
 * in place, copying its position and rotation and activating the copy.
 */
using UnityEngine;

//Nogu Viewcomponent

public class NoguViewComponent : MonoBehaviour
{

    public EffectViewComponent eff_Attack;
    public GameObject eff_EarthShake;

    void Slash()
    {
        GM.Effect.Play(eff_Attack.Key);
    }

    void EarthShake()
    {
        var clone = Instantiate(eff_EarthShake);
        clone.transform.position = eff_EarthShake.transform.position;
        clone.transform.rotation = eff_EarthShake.transform.rotation;
        clone.SetActive(true);
    }
}
