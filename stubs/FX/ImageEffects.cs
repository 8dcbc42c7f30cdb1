// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effect
// components as data holders of the values the game sets; nothing is drawn. Members the game calls only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }

    public class VignetteAndChromaticAberration : PostEffectsBase
    {
        public float intensity = 0.036f;
    }

    public class BlurOptimized : PostEffectsBase { }
}
