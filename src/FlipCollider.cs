/*
 * Mirrors this object's local X scale and X position to match the flipX of a sprite renderer,
 * taken from the parent or, failing that, from the parent's child named "texture". It runs in edit
 * mode as well as in play, on Start and on each enable. CheckFlip is public, and the map spawner
 * calls it again after setting a new flip.
 */
using UnityEngine;


[ExecuteInEditMode]
public class FlipCollider : MonoBehaviour 
{
	void Start ()
	{
		CheckFlip();
	}
	public void CheckFlip()
	{
        SpriteRenderer rendererParent = transform.parent.GetComponent<SpriteRenderer>();
        if (rendererParent != null)
        {
            Vector3 scale = transform.localScale;
            Vector3 pos = transform.localPosition;
            if (rendererParent.flipX)
            {
                // Scale and position are negated together, and only when the sign disagrees, so
                // repeated calls change nothing more: scale.x 2 and pos.x 0.5 under flipX become
                // -2 and -0.5, and a second call leaves them.
                if (scale.x > 0)
                {
                    scale.x *= -1;
                    pos.x *= -1;
                }
            }
            else
            {
                if (scale.x < 0)
                {
                    scale.x *= -1;
                    pos.x *= -1;
                }
            }

            transform.localScale = scale;
            transform.localPosition = pos;
        }
        else
        {
            // This is the fallback when the parent has no renderer; if "texture" or its renderer
            // is also missing, the transform is left as it is.
            Transform parentTransform = transform.parent.FindChild("texture");
            if (parentTransform != null)
            {
                rendererParent = parentTransform.GetComponent<SpriteRenderer>();
                if (rendererParent != null)
                {
                    Vector3 scale = transform.localScale;
                    Vector3 pos = transform.localPosition;
                    if (rendererParent.flipX)
                    {
                        if (scale.x > 0)
                        {
                            scale.x *= -1;
                            pos.x *= -1;
                        }
                    }
                    else
                    {
                        if (scale.x < 0)
                        {
                            scale.x *= -1;
                            pos.x *= -1;
                        }
                    }

                    transform.localScale = scale;
                    transform.localPosition = pos;
                }
            }

        }
		
	}
    void OnEnable()
    {
        CheckFlip();
    }
}
