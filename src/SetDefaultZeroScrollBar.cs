/*
 * Sets the attached Scrollbar's handle size to zero when the object wakes.
 */
using UnityEngine;

public class SetDefaultZeroScrollBar : MonoBehaviour
{
    void Awake()
    {
        GetComponent<UnityEngine.UI.Scrollbar>().size = 0.0f;
    }
}
