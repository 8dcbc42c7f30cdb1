using Spine.Unity;
using UnityEngine;

public class SkeletonGraphicCustom :SkeletonGraphic
{
	public bool ignoreTimeScale;
	private float lastInterval;
	private bool hasLastInterval;
	public override void Update()
	{
		if (ignoreTimeScale)
		{
			// A frozen skeleton gets no update at all when ignoring time scale.
			if (freeze)
			{
				return;
			}
			Update(CalDeltaTimeWithTimeScaleZero());
		}

        else
        {
            hasLastInterval = false;
            base.Update();
        }
    }

	/// <summary>
	/// Real time between successive calls, independent of Time.timeScale.
	/// </summary>
	private float CalDeltaTimeWithTimeScaleZero()
	{
		float result = Time.deltaTime*GM.TimeManager.TIMESCALE;
		if (ignoreTimeScale && Application.isPlaying)
		{
			float now = Time.realtimeSinceStartup;
			result = hasLastInterval ? (now - lastInterval) : 0f;
			lastInterval = now;
			hasLastInterval = true;
		}
		return result;
	}
}
