/*
 * Component with a public method that plays a sound effect by its id.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {
    public void PlaySound(string id)
    {
        GM.Sound.PlayEffect(id, null, false);
    }
}
