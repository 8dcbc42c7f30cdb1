/*
 * Handles animation events for one object. Attack events look up attack data and create the attack
 * through the combat system. Forward events push the object along its local z axis over a timed
 * curve. Effect events play an effect and, when a matching EffectData entry exists, drive that
 * effect animator's SpeedUp parameter. FixedUpdate advances the active push, and only one push
 * runs at a time, since a new Forward call replaces the current one. Update ticks each effect
 * updater and removes the ones whose data has been cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimEventViewComponent : BaseViewComponent {

    public List<ForwardData> listForwardData = new List<ForwardData>();

    // ME LOG: list of effect data
    public List<EffectData> listEffectsData = new List<EffectData>();
    List<EffectDataUpdater> listEffectDataUpdaters = new List<EffectDataUpdater>();

    ForwardData activeForwardData;

    float currTimeForward;

    void Awake()
    {
        // Falls back to the BaseObjectView on this object only when none was assigned in the
        // inspector.
        if (ObjectView == null) {
            ObjectView = GetComponent<BaseObjectView>();
        }
    }

	public void AtkEvent(string atkId)
    {
        Debug.Log("AtkEvent - atkId: " + atkId);

        MasterAttackData atkData = GM.Service<FieldService>().GetAttackDataById(atkId);
        GM.Combat.InstanceAttack(atkData, ObjectView);
    }

    public void Forward(int index)
    {
        // An index at or past the end of the list is ignored, and any push already running
        // continues.
        if ( listForwardData.Count > index) {

            activeForwardData = listForwardData[index];
            // Resetting the clock makes the new push sample its curve from time 0.
            currTimeForward = 0;
        }

    }

    public void EffEvent(string effId) {

        // Enum.Parse throws if effId is not the name of an EffName member.
        EffName effName = (EffName)Enum.Parse(typeof(EffName), effId);
        if ( Application.isPlaying == true) {
            EffectViewComponent effView = GM.Effect.Play(effName);
            if (effView != null) {
                foreach (var eff in listEffectsData) {
                    // Only the first matching entry gets an updater; the break stops the search
                    // there.
                    if ((eff != null) && (eff.name == effName)) {

                        EffectDataUpdater updater = new EffectDataUpdater();
                        updater._data = eff; // data is EffectData; (name, duration, speedCurve)
                        updater._time = 0;
                        updater._animator = effView.animator;

                        listEffectDataUpdaters.Add(updater);
                        break;
                    }
                }
            }
        }
    }

    public void ShowMotionRay() {
        GM.Effect.CloneEffect(EffName.eff_MotionRay, Vector3.zero, Vector3.zero, true);
    }

    void FixedUpdate() {

        if ( activeForwardData != null) {
            if ( currTimeForward < activeForwardData.time) {
                // Time is scaled by the global TIMESCALE. For example, with time 0.5, TIMESCALE 1
                // and a 0.02 fixed step, the push runs for about 25 steps.
                currTimeForward += Time.fixedDeltaTime * GM.TimeManager.TIMESCALE;

                // Each step moves force times the curve value, scaled by TIMESCALE again.
                // Translate defaults to local space, so the move is along the object's own forward
                // axis.
                float currForce = activeForwardData.force * activeForwardData.speedCurve.Evaluate(currTimeForward);
                transform.Translate( new Vector3(0, 0, currForce * GM.TimeManager.TIMESCALE));
            }
            else {
                // Once elapsed time reaches the duration, the push is dropped so later steps do
                // nothing.
                activeForwardData = null;
            }
        }
    }

    void Update() {

        // Finished updaters are collected and removed after the loop, because a list can't be
        // changed while foreach is enumerating it.
        List<EffectDataUpdater> removeList = new List<EffectDataUpdater>();
        foreach (var updater in listEffectDataUpdaters) {
            // The delta is multiplied by TIMESCALE twice; at TIMESCALE 0.5 a 0.02 s frame advances
            // the updater by 0.005.
            updater.Update(UnityEngine.Time.deltaTime * GM.TimeManager.TIMESCALE* GM.TimeManager.TIMESCALE) ;
            if (updater._data == null) {
                if (removeList == null) {
                    removeList = new List<EffectDataUpdater>();
                }
                removeList.Add(updater);
            }
        }

        if (removeList != null) {
            foreach (var updater in removeList) {
                listEffectDataUpdaters.Remove(updater);
            }
        }
    }

    public void ClearForwardData() {
        // Only a push still within its time is cleared; one whose time has run out is left for
        // FixedUpdate to drop.
        if ((activeForwardData != null) && (currTimeForward< activeForwardData.time))
            activeForwardData = null;
    }
}

/// <summary>
/// Advances one effect's clock by the delta times a speed sampled from the curve at progress
/// _time/duration, and writes that speed to the animator's SpeedUp float. When progress reaches the
/// duration it clears _data and _animator, and AnimEventViewComponent treats a null _data as the
/// signal to remove it.
/// </summary>
public class EffectDataUpdater {
    public EffectData _data;
    public float _time;
    public Animator _animator;

    public void Update(float deltaTime) {
        if ( (_data != null) && (_animator != null) ) {
            if ( _time < _data.duration) {
                // Example: with duration 2 and _time 1 the curve is sampled at 0.5; if that
                // returns 1.5, a 0.02 delta adds 0.03. A curve value of 0 stops _time from
                // advancing.
                float speed = _data.speedCurve.Evaluate(_time/ _data.duration);
                _time += deltaTime * speed;
                _animator.SetFloat("SpeedUp", speed);
            }
            else {
                _data = null;
                _animator = null;
            }
        }
    }
}

[Serializable]
public class ForwardData {
    public float time;
    public float force;
    public CharacterAction action;
    public AnimationCurve speedCurve;

    public ForwardData() {
    }

    public ForwardData(float time, float force, CharacterAction action, AnimationCurve speedCurve) {
        this.time = time;
        this.force = force;
        this.action = action;
        // Builds a new curve from the keys, so later edits to the curve that was passed in don't
        // change this data.
        this.speedCurve = new AnimationCurve(speedCurve.keys);
    }
}

[Serializable]
public class EffectData {
    public EffName name;
    public float duration;
    public AnimationCurve speedCurve;

    public EffectData() {
    }

    public EffectData(string keyName, float time, AnimationCurve speedCurve) {
        // keyName must be the name of an EffName member, or Enum.Parse throws.
        name = (EffName)Enum.Parse(typeof(EffName), keyName);
        duration = time;
        this.speedCurve = new AnimationCurve(speedCurve.keys);
    }
}
