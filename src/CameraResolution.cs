/*
 * Letterboxes or pillarboxes the attached camera to a 16:9 viewport, recomputing only when the
 * screen size differs from the size stored on the last pass.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour
{
	/*　カメラは16:9で固定　*/
	private int screenWidth = 0;
	private int screenHeight = 0;

	void Update()
	{
        if (screenWidth != Screen.width || screenHeight != Screen.height)
		{
			const float aspect = 16.0f / 9.0f;
			float baseAspect = Screen.width / (float)Screen.height;
			float aspectRate = baseAspect / aspect;
			Camera c = GetComponent<Camera>();

			// Example: 1920x1200 gives aspectRate 0.9, so height 0.9 and y 0.05, with bars above
			// and below.
			if (aspectRate < 1.0f)
			{
				Rect r = c.rect;
				r.width = 1.0f;
				r.height = aspectRate;
				r.x = 0.0f;
				r.y = (1.0f - aspectRate) * 0.5f;
				c.rect = r;
			}
			else
			{
				float t = 1.0f / aspectRate;
				Rect r = c.rect;
				r.width = t;
				r.height = 1.0f;
				r.x = (1.0f - t) * 0.5f;
				r.y = 0.0f;
				c.rect = r;
			}

			screenWidth = Screen.width;
			screenHeight = Screen.height;
		}
	}
}
