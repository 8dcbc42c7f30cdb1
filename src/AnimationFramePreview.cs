/*
 * Loops an animation preview: once the base-layer state runs past the end of its clip, speed goes
 * back to 1 and the play trigger is set again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationFramePreview : MonoBehaviour
{
    private Animator animator;
    public static string triggerName = "play";
    private void Awake()
    {
        this.animator = this.GetComponent<Animator>();
        this.animator.applyRootMotion = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            this.animator.speed = 1;
            this.animator.SetTrigger(triggerName);
        }
    }

    /// <summary>
    /// A speed set here lasts only until the current clip ends, because Update then resets it to 1.
    /// </summary>
    public void SetSpeed(float speed)
    {
        this.animator.speed = speed;
    }

    public void NewEvent(float speed)
    {
        Logger.Log("NOPE");
    }
}
