/*
 * Plain data holder pairing a text label with an integer callback index.
 */
using UnityEngine;

public class CustomButtonData
{
    public string label;
    public int callbackIndex;
}
