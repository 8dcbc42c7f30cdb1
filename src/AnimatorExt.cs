using UnityEngine;

public static class AnimatorExt
{
    /// <summary>
    /// Turns the animator on (it may have been disabled to freeze the panel) and plays the state
    /// from its start.
    /// </summary>
    public static void EnableAndPlay(this Animator animator, string stateName)
    {
        animator.enabled = true;
        animator.Play(stateName, -1, 0f);
    }
}
