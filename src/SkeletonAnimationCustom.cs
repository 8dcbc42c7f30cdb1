/*
 * Spine skeleton animation that, when ignoreTimeScale is set, advances by the real time elapsed
 * between its own updates instead of scaled frame time; otherwise it updates normally.
 */
using Spine.Unity;
using UnityEngine;

public class SkeletonAnimationCustom : SkeletonAnimation
{
	public bool ignoreTimeScale;
	private float lastInterval;
	public override void Update()
	{
		if (ignoreTimeScale)
			Update(CalDeltaTimeWithTimeScaleZero());
		else
		{
			// Clearing the stamp makes the first unscaled update after switching back return zero
			// instead of a delta spanning the whole scaled period.
			lastInterval = 0f;
			base.Update();
		}
	}
	private float CalDeltaTimeWithTimeScaleZero()
	{
		// The scaled value is returned only outside play mode, because Update calls this only with
		// ignoreTimeScale set.
		float result = Time.deltaTime*GM.TimeManager.TIMESCALE;
		if (ignoreTimeScale && Application.isPlaying)
		{
			float now = Time.realtimeSinceStartup;
			// The first call yields 0; after that, calls at 10.00 s and 10.02 s give a delta of
			// 0.02 s.
			result = lastInterval > 0f ? (now - lastInterval) : 0f;
			lastInterval = now;
		}
		return result;
	}
}
