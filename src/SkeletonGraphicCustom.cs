/*
 * UI Spine skeleton with the same real-time stepping as the scene version when ignoreTimeScale is
 * set, and it skips the update entirely while frozen.
 */
using Spine.Unity;
using UnityEngine;

public class SkeletonGraphicCustom :SkeletonGraphic
{
	public bool ignoreTimeScale;
	private float lastInterval;
	public override void Update()
	{
		if (ignoreTimeScale)
		{
			// Frozen frames leave lastInterval unchanged, so the first delta after unfreezing
			// covers the whole frozen span.
			if (freeze)
			{
				return;
			}
			Update(CalDeltaTimeWithTimeScaleZero());
		}

        else
        {
            // Reset so that turning ignoreTimeScale back on starts with a zero delta.
            lastInterval = 0f;
            base.Update();
        }
    }

	private float CalDeltaTimeWithTimeScaleZero()
	{
		float result = Time.deltaTime*GM.TimeManager.TIMESCALE;
		if (ignoreTimeScale && Application.isPlaying)
		{
			float now = Time.realtimeSinceStartup;
			result = lastInterval > 0f ? (now - lastInterval) : 0f;
			lastInterval = now;
		}
		return result;
	}
}
