/*
 * Holds a mesh at a set turn, in edit mode too. Each frame with isRotate set, the mesh goes back
 * to defaultRotation, which SetDefault captures, and is then turned AngleRotateY degrees about its
 * own up axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshViewComponent : BaseEffectViewComponent
{
    public MeshRenderer meshRenderer;

    [HideInInspector]
    public bool isRotate;
    [HideInInspector]
    public float AngleRotateY;
    [HideInInspector]
    public Quaternion defaultRotation;

    void Start()
    {
     
    }

    void Update()
    {
        if (meshRenderer != null)
        {
            if (isRotate)
            {
                // Restoring first makes the angle absolute: AngleRotateY 45 stays 45 degrees from
                // the default instead of adding 45 every frame.
                meshRenderer.transform.localRotation = defaultRotation;

                meshRenderer.transform.RotateAround(meshRenderer.transform.position, meshRenderer.transform.up, AngleRotateY);
            }
        }
    }

    public void SetDefault()
    {
        defaultRotation = meshRenderer.transform.localRotation;
    }

    public override void Reset()
    {
        base.Reset();
        if (meshRenderer != null)
        {
            if (isRotate)
            {
                meshRenderer.transform.localRotation = defaultRotation;
            }
        }
    }

    public void Play()
    {

    }
}
