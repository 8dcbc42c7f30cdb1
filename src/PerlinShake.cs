using UnityEngine;

/// <summary>
/// Shakes this transform (the main camera) with Perlin noise. PlayPerlinShake(duration, speed,
/// magnitude) offsets the local x and y by up to magnitude, sampled speed times per second, and
/// fades out over the last quarter of the duration. Time counts in scaled game time, so the shake
/// pauses with TIMESCALE. A new call restarts the shake.
/// </summary>
public class PerlinShake : MonoBehaviour
{
    private float duration;
    private float speed;
    private float magnitude;
    private float elapsed;
    private float seed;
    private bool playing;

    private Vector3 offset = Vector3.zero;
    private Vector3 shakenPosition;

    public void PlayPerlinShake(float duration, float speed, float magnitude)
    {
        this.duration = duration;
        this.speed = speed;
        this.magnitude = magnitude;
        elapsed = 0f;
        seed = Random.Range(0f, 100f);
        playing = duration > 0f;
    }

    void LateUpdate()
    {
        // The last offset is taken back unless something else has moved the camera since.
        if (offset != Vector3.zero && transform.localPosition == shakenPosition)
        {
            transform.localPosition -= offset;
        }
        offset = Vector3.zero;

        if (!playing)
        {
            return;
        }

        elapsed += Time.deltaTime * GM.TimeManager.TIMESCALE;
        if (elapsed >= duration)
        {
            playing = false;
            return;
        }

        float damper = 1f - Mathf.Clamp01(4f * (elapsed / duration) - 3f);
        float x = Mathf.PerlinNoise(seed + elapsed * speed, 0f) * 2f - 1f;
        float y = Mathf.PerlinNoise(0f, seed + elapsed * speed) * 2f - 1f;

        offset = new Vector3(x, y, 0f) * magnitude * damper;
        transform.localPosition += offset;
        shakenPosition = transform.localPosition;
    }
}
