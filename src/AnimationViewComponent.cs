/*
 * Wraps the object's Animator with parameter setters and getters. It tracks which bool parameters
 * PlayAnim has switched on, so they can be switched off together. It keeps a paralysis flag that
 * holds the animator speed at 0 while set, and it cross-fades states on the event animation layer
 * with a loop flag. The Animator and SkeletonAnimation properties look up their components lazily
 * on first use.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationViewComponent : BaseViewComponent
{
    const string Layer = "Event";

    Animator animator;

    public Animator Animator {
        get {
            if (animator == null) {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    /// <summary>
    /// -1 means the Event layer index hasn't been looked up yet; PlayAnim fills it on its first
    /// call.
    /// </summary>
    int indexLayer = -1;

    SkeletonAnimation skeletonAnim;
    public SkeletonAnimation SkeleAnim {
        get {
            if (skeletonAnim == null) {
                skeletonAnim = GetComponentInChildren<SkeletonAnimation>();
            }
            return skeletonAnim;
        }
    }

    /// <summary>
    /// Names of the bool parameters set true by PlayAnim that haven't been reset yet.
    /// </summary>
    public List<string> activeProperty = new List<string>();

    private bool isParalysis = false;

    void Awake()
    {
        if (animator == null) {
            animator = GetComponent<Animator>();
        }
    }

    public void SetBool(string param, bool value)
    {
        Animator.SetBool(param, value);
    }

    public void SetTrigger(string param)
    {
        Animator.SetTrigger(param);
    }

    public void ResetTrigger(string param) { 
        Animator.ResetTrigger(param);
    }

    public bool GetBool(string param)
    {
        return Animator.GetBool(param);
    }

    public void SetFloat(string param, float value)
    {
        Animator.SetFloat(param, value);
    }

    public float GetFloat(string param)
    {
        return Animator.GetFloat(param);
    }

    public void SetInt(string param, int value)
    {
        Animator.SetInteger(param, value);
    }

    public int GetInt(string param)
    {
        return Animator.GetInteger(param);
    }

    public void SetSpeed(float value)
    {
        // Reads the field, not the lazy property, so this does nothing until Awake or a read of
        // Animator has filled it.
        if (animator == null) {
            return;
        }

        // While paralysed, any requested speed is replaced with 0.
        if (isParalysis == true) {
            animator.speed = 0f;
        }
        else {
            animator.speed = value;
        }
    }

    public void SetParalysisDuration(float dur) {

        // Only changes of state act. A positive duration starts paralysis once. A zero or negative
        // duration ends it and restores speed 1, not the speed that was in use before.
        if (isParalysis == false && dur > 0) {
            isParalysis = true;
            SetSpeed(0f);
        }
        else if (isParalysis == true && dur <= 0f) {
            isParalysis = false;
            SetSpeed(1f);
        }

    }

    public void PlayAnim(string anim)
    {
        if (indexLayer == -1 && !string.IsNullOrEmpty(Layer)) {
            indexLayer = Animator.GetLayerIndex(Layer);
        }

        if (Animator != null) {
            // If the state now playing on the Event layer loops, every bool set earlier is
            // switched off before the new one, so looping animations don't stack. If the current
            // state doesn't loop, the earlier bools stay on.
            if (Animator.GetCurrentAnimatorStateInfo(indexLayer).loop == true) {
                for (int i = 0; i < activeProperty.Count; i++) {
                    // Stop previous playing anim (loop = true)
                    Animator.SetBool(activeProperty[i], false);
                }
                activeProperty.Clear();
            }
            
            Animator.SetBool(anim, true);
            activeProperty.Add(anim);            
        }
    }

    public void StopAllAnim() {
        for (int i = 0; i < activeProperty.Count; i++) {
            Animator.SetBool(activeProperty[i], false);
        }
        activeProperty.Clear();
    }

    public void ChangeAnimation() {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Uses the SkeletonAnimation on this object itself, not the one in children that SkeleAnim
        // finds, and plays "cut" once on track 0.
        skeletonAnimation.state.SetAnimation(0, "cut", false);
    }

    public void PlayEventAnim(string stateName, bool loop)
    {
        // ArmUp is always played as looping, whatever value is passed for loop.
        if (stateName.CompareTo("ArmUp") == 0) {
            animator.SetBool(AnimatorParameter.IS_LOOP, true);
        } else {
            animator.SetBool(AnimatorParameter.IS_LOOP, loop);
        }
        // CrossFade takes its transition time as a fraction of the state's length, so this blends
        // over 0.1 of the target state.
        animator.CrossFade(stateName, 0.1f, Animator.GetLayerIndex(AnimLayer.EVENT_ANIM_LAYER));
    }

    public void StopAnimEvent()
    {
        animator.SetBool(AnimatorParameter.IS_LOOP, false);
    }

    public AnimatorStateInfo CurrentStateinfo {
        get {
            // Reads layer 0, not the Event layer that PlayAnim checks.
            return Animator.GetCurrentAnimatorStateInfo(0);
        }
    }
}
