/*
 * Component, also run in edit mode, that keeps redMask on a child named "texture" of the first
 * MapObject found in the scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PivotPreviewController : MonoBehaviour
{

    public Transform textureObj;
    public Transform redMask;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
        // Until the child is found the search repeats every frame, and the mask starts following
        // on the frame after it is found.
        if(textureObj == null)
        {
            var monoMover = GameObject.FindObjectOfType<MapObject>();
            if(monoMover!=null)
            {
                textureObj = monoMover.transform.FindChild("texture");
            }
        }
        else
        {
            redMask.position = textureObj.position;
        }
	}
}
