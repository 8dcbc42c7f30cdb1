// Stand-in for 2DxFX sprite shader components (_2dxFX_BlackHole, _2dxFX_CircleFade): data holders for the
// shader values the game sets; nothing is drawn. Members the game calls only.
using UnityEngine;

public class _2dxFX_BlackHole : MonoBehaviour
{
    public float _Hole;
}

public class _2dxFX_CircleFade : MonoBehaviour
{
    public float _Offset;
}
