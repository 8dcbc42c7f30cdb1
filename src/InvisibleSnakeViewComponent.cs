/*
 * Swaps the material on every listed mesh between a visible and an invisible one and shows the
 * shadow only while the snake is visible.
 */
using UnityEngine;

public class InvisibleSnakeViewComponent : MonoBehaviour
{
    public SkinnedMeshRenderer[] meshes;
    private Material visibleMat;
    public Material visibleMatRef;
    private Material invisibleMat;
    public GameObject Shadow;

    void Awake()
    {

        // The first mesh's starting material becomes the invisible material that OnInvisible
        // applies to every mesh.
        invisibleMat = meshes[0].material;
        if (visibleMatRef == null)
        {
            // Without a reference material the whole GameObject is destroyed.
            Destroy(this.gameObject);
            return;
        }
        // The visible material is an instance of the reference, shared by all the meshes.
        visibleMat = Instantiate(visibleMatRef);
    }
    void OnVisible()
    {
        
        foreach (var mesh in meshes)
        {
            mesh.material = visibleMat;
        }
        Shadow.SetActive(true);
    }

    void OnInvisible()
    {
        foreach (var mesh in meshes)
        {
            mesh.material = invisibleMat;
        }
        Shadow.SetActive(false);
    }
}
