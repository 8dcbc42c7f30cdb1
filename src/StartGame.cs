using UnityEngine;

public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Caps rendering at 60 fps before the game starts.
        Application.targetFrameRate = 60;
        GM.Instance.StartGame();
    }
}
