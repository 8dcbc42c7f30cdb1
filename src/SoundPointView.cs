/*
 * Attaches triggers from sound point master data and plays the point's sound. AutoPlay points play
 * once after loading finishes. Other points play on player enter and stay, except while loading or
 * while GM.GameEvent.LockBGM is set. PlaySound sends SFX-type points to PlayEffect and every other
 * type to PlayMusic.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Define client rule when player in sound point
/// </summary>
public class SoundPointView : ObjectView<SoundPointModel>
{

    public SoundPointView()
    {

    }

    protected override void Binding(SoundPointModel model)
    {
        base.Binding(model);
        // This box is sized from Master.Size before AddCollider attaches the collider chosen by
        // Collider.
        BoxCollider b = gameObject.AddComponent<BoxCollider>();
        b.size = model.Master.Size;
        b.isTrigger = true;
        AddCollider();
        // AutoPlay sound waits in a coroutine so that it does not start during a load.
        if (model.Master.AutoPlay)
            StartCoroutine(WaitPlaySound());
    }

    public override void Update()
    {
        base.Update();
    }

    // Add collider base on master data.
    void AddCollider()
    {
        Collider collider = null;
        if (Model.Master.Collider == ColliderType.BOX)
        {
            BoxCollider b = gameObject.AddComponent<BoxCollider>();
            b.size = new Vector3(Model.Master.SizeX, Model.Master.SizeY, Model.Master.SizeZ);
            collider = b;
        }
        else
        {
            SphereCollider s = gameObject.AddComponent<SphereCollider>();
            s.radius = Model.Master.SizeX;
            collider = s;
        }

        collider.isTrigger = true;
    }


    // Define client rule when player in sound point
    void OnTriggerEnter(Collider col)
    {
        if (GM.Instance.Loading) return;

        // AutoPlay points are excluded here because they play only through WaitPlaySound.
        if (!Model.Master.AutoPlay && col.CompareTag(Tags.PLAYER) && !GM.GameEvent.LockBGM)
        {
            PlaySound();
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (GM.Instance.Loading) return;
        // Because this runs on every physics step, PlaySound is called repeatedly while the player
        // stays inside.
        if (!Model.Master.AutoPlay && col.CompareTag(Tags.PLAYER) && !GM.GameEvent.LockBGM)
        {
            PlaySound();
        }
    }

    IEnumerator WaitPlaySound()
    {
        // The coroutine checks once per frame and continues the frame after Loading becomes false.
        while (GM.Instance.Loading)
            yield return null;

        PlaySound();
    }

    void PlaySound()
    {
        if (Model.Master.Type == SoundPointType.SFX)
        {
            GM.Sound.PlayEffect(Model.Master.SoundId, this, false);
        }
        else
        {
            GM.Sound.PlayMusic(Model.Master.SoundId, false, 1f);
        }
    }
}
