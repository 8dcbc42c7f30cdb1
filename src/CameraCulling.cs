/*
 * Clears the whole screen to black before culling, then restores the main camera's viewport rect.
 */
using UnityEngine;
public class CameraCulling : MonoBehaviour
{
	void OnPreCull()
	{
        if (Camera.main == null)
            return;

		var oldRect = Camera.main.rect;

		var rect = new Rect(0, 0, 1f, 1f);
		Camera.main.rect = rect;
		GL.Clear(true, true, Color.black);

		Camera.main.rect = oldRect;
	}
}
