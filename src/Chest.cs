using UnityEngine;

/// <summary>
/// Chest that plays its open animation when triggered.
/// </summary>
public class Chest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTrigger()
    {
        // Needs an AnimationViewComponent on the same object with an "open" trigger in its
        // animator.
        GetComponent<AnimationViewComponent>().Animator.SetTrigger("open");
    }
}
