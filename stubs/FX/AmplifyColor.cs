// Stand-in for Amplify Color (AmplifyColorBase, AmplifyColorEffect; src/AmplifyColor/Quality.cs is the
// game's copy of its Quality enum): the colour-grading camera effect as a data holder of the blend the
// game sets; nothing is drawn. Members the game calls only.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
    public float BlendAmount;
    public Texture LutBlendTexture;
    public Texture MaskTexture;
}

public sealed class AmplifyColorEffect : AmplifyColorBase { }
