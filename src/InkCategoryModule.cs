/*
 * Selectable UI component holding an ink category number, defaulting to 1, and a UITattooEdit
 * reference.
 */
using ObreBex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class InkCategoryModule : MonoBehaviour, ISelectHandler
{
    public int inkCat = 1;
    public UITattooEdit controller;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
    }
}
