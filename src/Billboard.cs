/*
 * Each frame, rotates the object to share the main camera's forward and up directions, and skips
 * frames with no camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if (GM.Cam.mainCam ==null)
        {
            return;
        }

        transform.LookAt(transform.position + GM.Cam.mainCam.transform.rotation * Vector3.forward,
        GM.Cam.mainCam.transform.rotation * Vector3.up);
    }
}
