/*
 * Shakes the object it sits on around its starting x and z. Shake ramps the strength up over the
 * first quarter of duration, holds it, and ramps it down over the last quarter. Meanwhile DoShake
 * keeps moving to random offsets until the fall-off tween completes, cancels every tween on the
 * object and calls onFinished with true.
 */
using System;
using UnityEngine;


public class CameraShake : MonoBehaviour 
{
	public Action<bool> onFinished;
	private float strength;

	private Vector3 targetPosition;
	private Vector3 orgPosition;

	private float returnTime = 0.25f;

	private int multiplier = 1;

	public void Shake(float amount, float duration, Action<bool> action = null)
	{
		onFinished = action;
		orgPosition = transform.position;
	
		LeanTween.value(gameObject, 0, amount, duration * 0.25f)
			.setOnUpdate((float val) =>
			{
				strength = val;
			});

		LeanTween.value(gameObject, amount, 0, duration * 0.25f)
			.setOnUpdate ((float val) => 
			{
				strength = val;
			}).setDelay (0.75f * duration)
			.setOnComplete (() => 
			{
				LeanTween.cancel (gameObject);
				if (onFinished != null)
					onFinished (true);
			});

		DoShake ();
	}

	void DoShake()
	{
		// y is kept at its original value, and only x and z move.
		targetPosition = new Vector3 (orgPosition.x + UnityEngine.Random.Range(0.5f,1f)*multiplier*strength, 
			orgPosition.y, orgPosition.z + UnityEngine.Random.Range (0.5f, 1f) * multiplier * strength);
		// Each 0.09 s move starts the next one, and multiplier flips sign so the offsets alternate
		// sides.
		LeanTween.move (gameObject, targetPosition, 0.09f)
			.setOnComplete (DoShake);
		multiplier = -multiplier;
	}
}
