/*
 * Effect hooks for a dragon enemy. Breath switches the flame particles on or off, and Tail and
 * Claw play their particles. PreFireball stores the player's position, and FireBall then launches
 * a fireball clone toward that stored point, so PreFireball must run first. FlyUp disables the
 * capsule collider, and OnPreAttackEffect clones and throws a fly effect.
 */
using UnityEngine;

public class DragonViewComponent : BaseViewComponent {

    public GameObject eff_Flame;
    public GameObject eff_Tail;
    public GameObject eff_Fly;
    public GameObject eff_Claw;
    public GameObject eff_FireBall;
    GameObject fireball;
    Vector3 storeTargetPos;
    float timeFireBall = 3f;
    public GameObject flyFX = null;

    private void Breath(int active) {
        // Activates the flame object if needed; an argument of 1 plays its particle systems, and
        // any other value stops them.
        if (!eff_Flame.activeSelf) {
            eff_Flame.SetActive(true);
        }
        ParticleSystem[] particles = eff_Flame.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSyne in particles) {
            if (active == 1) {
                particleSyne.Play();
            } else {
                particleSyne.Stop();
            }
        }
    }

    private void Tail() {
        ParticleSystem[] particles = eff_Tail.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSyne in particles) {
            particleSyne.Play();
        }        
    }

    private void Claw() {
        ParticleSystem[] particles = eff_Claw.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSyne in particles) {
            particleSyne.Play();
        }        
    }

    private void PreFireball() {
        // Stored ahead of FireBall, so the fireball flies toward where the player was at this
        // call, not at launch.
        storeTargetPos = GM.Player.PlayerView.transform.position;
    }
  
    private void FireBall() {
        fireball = GameObject.Instantiate(eff_FireBall);     
        // The clone starts at the template's world position and faces the stored target point.
        fireball.transform.position = eff_FireBall.transform.position;
        fireball.transform.forward = (this.storeTargetPos - eff_FireBall.transform.position).normalized;  
        fireball.SetActive(true);
        fireball.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
    }

    private void FlyUp() {
        // Requires a CapsuleCollider on this object, and nothing here turns it back on.
        this.GetComponent<CapsuleCollider>().enabled = false;
    }

    private void Fly() {
        
    }

    private void Update() {
        if (fireball != null) {
            // Counts down only while the last spawned fireball still exists.
            timeFireBall -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
    }


    private void OnPreAttackEffect() {
        GM.Effect.CloneEffect(flyFX, transform.position, flyFX.transform.forward, true).GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
    }
}
