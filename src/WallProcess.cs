using UnityEngine;

public class WallProcess : MonoBehaviour
{
    public int process;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the wall goes once progression reaches process.
        if (GM.GameEvent.EventProgression >= process)
        {
            Destroy(gameObject);
        }
    }
}
