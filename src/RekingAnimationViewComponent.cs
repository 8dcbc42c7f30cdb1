/*
 * Shows the mask object when AttachHelmet receives 1 and hides it for any other value.
 */
using UnityEngine;
public class RekingAnimationViewComponent : MonoBehaviour
{
    public GameObject maskObj;

    public void AttachHelmet(int enable)
    {
        maskObj.SetActive(enable == 1 ? true : false);
    }
}
