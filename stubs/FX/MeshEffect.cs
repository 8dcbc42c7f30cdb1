// Stand-in for the mesh-effect plug-in's PSMeshRendererUpdater: holds whether the effect is active.
using UnityEngine;

public class PSMeshRendererUpdater : MonoBehaviour
{
    public bool IsActive = true;

    public void Activation(bool activeState) { IsActive = activeState; }
    public void UpdateMeshEffect() { }
}
