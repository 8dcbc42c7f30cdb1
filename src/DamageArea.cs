/*
 * Deals areaDamage through GM.Combat when this object's particles collide with something under a
 * PlayerView root, at most once per delayPerHit seconds of game-scaled time.
 */
using UnityEngine;

public class DamageArea : MonoBehaviour {

    public float areaDamage = 10.0f;
    public float delayPerHit = 2.0f;
    public float force = 0.0f;
    public bool playHitMotionWhenCollided = false;


    private float DamageTimer = 0.0f;

    // Use this for initialization
    void Start () { }

    // Update is called once per frame
    void Update () {
        if (DamageTimer > 0) {
            // Counts down using GM.TimeManager.TIMESCALE, so the cooldown slows or halts with the
            // game's time scale.
            DamageTimer -= (Time.deltaTime * GM.TimeManager.TIMESCALE);
        }
    }

    void OnParticleCollision (GameObject other) {

        if (other.transform.root.GetComponent<PlayerView> () != null) {

            if (DamageTimer <= 0) {
                GM.Combat.CustomAreaHit (other.GetComponentInParent<BaseObjectView> (),
                    areaDamage, force, playHitMotionWhenCollided);
                DamageTimer = delayPerHit;
            }

        }
    }

}
