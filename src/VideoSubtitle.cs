/*
 * Passes subtitle text to the Subtitle property of the UIVideo above it, found once in Start.
 */
using UnityEngine;

public class VideoSubtitle : MonoBehaviour {

    UIVideo video;

    private void Start()
    {
        video = GetComponentInParent<UIVideo>();
    }

    public void UpdateSubtitle(string text) {
        video.Subtitle = text;
    }
}
