/*
 * Thrown rock that, one frame after spawning, disables its animator and registers onHit as the
 * explosion callback. While the explosion component is active, reaching height zero triggers the
 * explosion. Once the component is inactive, the rock sinks each physics step: at 10 units per
 * second above ground, then at forceHideDown. It is destroyed at y = -5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CaptainRock : MonoBehaviour {

	Animator _animator;

	public GameObject flyWind;

    public float forceHideDown = 1.0f;

    IEnumerator Start () {
        yield return 0; //delay single frame to ensure everything else in spawn has started properly

		_animator = GetComponentInChildren<Animator> ();

		_animator.enabled = false;
		GetComponent<ExplosionProjectViewComponent> ().onExplodeDel = onHit;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void FixedUpdate()
    {
        if (transform.position.y <= 0 && GetComponent<ExplosionProjectViewComponent>().active)
        {
            GetComponent<ExplosionProjectViewComponent>().Explosion();
        }
        else if (!GetComponent<ExplosionProjectViewComponent>().active)
        {
            float force = -forceHideDown;
            if (transform.position.y > 0)
            {
                force = -10;
            }
            // With forceHideDown 1, a 0.02 s step at time scale 1 moves the rock down 0.02 once it
            // is below ground.
            transform.Translate(Vector3.up * force * Time.fixedDeltaTime * GM.TimeManager.TIMESCALE);
            if (transform.position.y <= -5)
            {
                Destroy(gameObject);
            }
        }
    }

	/// <summary>
	/// Explosion callback: starts the animation and hides the shadow child and the wind effect.
	/// </summary>
	public void onHit()
	{
		_animator.enabled = true;
		transform.FindChild ("shadow (1)").gameObject.SetActive (false);
		flyWind.SetActive (false);
	}

	public void OnThrow()
	{
		flyWind.SetActive (true);
	}
}
