/*
 * Implements the EventSystem select handler with an empty method.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TattooLine : MonoBehaviour, ISelectHandler
{
    public void OnSelect(BaseEventData eventData)
    {
    }
}
