/*
 * Keeps this object's local X position and X scale mirrored to the parent sprite renderer's flipX.
 * It runs in edit mode, and the renderer is cached on Start or enable before CheckFlip runs.
 */
using UnityEngine;


[ExecuteInEditMode]
public class FlipPaticle : MonoBehaviour 
{
    /// <summary>
    /// Gives the side the object sits on while unflipped: true is positive X and false is negative
    /// X. Scale ends negative when flipped and positive when not, in both modes.
    /// </summary>
    public bool initXBiggerThanZero = true;
    SpriteRenderer _cachehSpriteRenderer;
	void Start ()
	{
        if(_cachehSpriteRenderer == null)
            _cachehSpriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
		
		CheckFlip();
	}
	public void CheckFlip()
	{
        Vector3 pos = transform.localPosition;
        Vector3 scale = transform.localScale;

        if (initXBiggerThanZero)
		{
            // A missing renderer is treated as unflipped. Each axis is negated only when its sign
            // is wrong, so pos.x 0.3 under flipX becomes -0.3 and stays there on later calls.
            if (_cachehSpriteRenderer != null && _cachehSpriteRenderer.flipX)
            {
                if (pos.x >= 0)
                    pos.x *= -1;
                transform.localPosition = pos;

                if (scale.x > 0)
                    scale.x *= -1;
                transform.localScale = scale;
            }
            else
            {
                if (pos.x < 0)
                    pos.x *= -1;
                transform.localPosition = pos;

                if (scale.x < 0)
                    scale.x *= -1;
                transform.localScale = scale;
            }

           
		}
		else
		{
            if (_cachehSpriteRenderer != null && _cachehSpriteRenderer.flipX)
            {
                if (pos.x < 0)
                    pos.x *= -1;
                transform.localPosition = pos;

                if (scale.x > 0)
                    scale.x *= -1;
                transform.localScale = scale;
            }
            else
            {
                if (pos.x >= 0)
                    pos.x *= -1;
                transform.localPosition = pos;

                if (scale.x < 0)
                    scale.x *= -1;
                transform.localScale = scale;
            }
		}

	}
    void OnEnable()
    {
        if (_cachehSpriteRenderer == null)
            _cachehSpriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
        CheckFlip();
    }
}
