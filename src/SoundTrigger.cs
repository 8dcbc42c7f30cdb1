/*
 * Plays a sound when a collider tagged checkTag enters or leaves this object's trigger, either as
 * an effect or as queued music without a cross-fade. Start preloads the enter sound and then the
 * exit sound one frame later.
 */
using UnityEngine;
using System.Collections;

public class SoundTrigger : MonoBehaviour
{
	public SoundType onEnterSound;
	public SoundType onExitSound;
	public bool isEffectSound;
	public string checkTag = "Player";

	IEnumerator Start ()
	{
		GM.Sound.Preload (onEnterSound);
		yield return null;
		GM.Sound.Preload (onExitSound);
	}

	void OnTriggerEnter (Collider col)
	{
		if (onEnterSound != SoundType.NULL && col.CompareTag (checkTag)) {
			if (isEffectSound) {
				GM.Sound.PlayEffect (onEnterSound);
			} else {
				GM.Sound.PlayMusic (onEnterSound, false, 1);
			}
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (onExitSound != SoundType.NULL && col.CompareTag (checkTag)) {
			if (isEffectSound) {
				GM.Sound.PlayEffect (onExitSound);
			} else {
				GM.Sound.PlayMusic (onExitSound, false, 1);
			}
		}
	}
}
