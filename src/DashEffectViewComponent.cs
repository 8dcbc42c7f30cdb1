using UnityEngine;

/// <summary>
/// Destroys its own GameObject once time seconds have passed, using unscaled game time.
/// </summary>
public class DashEffectViewComponent : MonoBehaviour
{
    public GameObject mainChar;
    public float force;
    public float time;

    float timeline;

    // Use this for initialization
    void Start()
    {
        timeline = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeline < time)
            timeline += Time.deltaTime;
        else
        {
            Destroy(gameObject);
        }
    }
}
