/*
 * Turns the object about its Y axis by 3 degrees per frame while the UI Left action is held, or
 * the other way while Right is held; Left wins when both are pressed.
 */
using UnityEngine;

public class RotateCharactor : MonoBehaviour
{
    /// <summary>
    /// Starts at zero and is written over the whole local rotation, so any initial rotation is
    /// replaced on the first press.
    /// </summary>
    Vector3 rotate;
    float speedRotate = 3f;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (GM.Controller.UIActions.Left.IsPressed)
        {
            rotate.y += speedRotate;
            transform.localEulerAngles = rotate;
        }
        else if (GM.Controller.UIActions.Right.IsPressed)
        {
            rotate.y -= speedRotate; 
            transform.localEulerAngles = rotate;
        }
	}
}
