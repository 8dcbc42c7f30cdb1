/*
 * Shows three kinds of enemy attack effect (pre-attack, attack and special) and spawns projectiles
 * in front of the enemy. Each effect works in one of two modes, picked by its bClone flag. In
 * clone mode it copies the effect object through GM.Effect and gives the copy an AutoDestruct
 * lifetime. In toggle mode it switches the object itself on and arms a private countdown, which
 * Update runs down before calling the matching disable method. Projectile launches instantiate a
 * prefab by index and hand it to that prefab's own Throw method.
 */
using UnityEngine;
/// <summary>
/// Shows enemy attack effects either by toggling a child object with a countdown or by cloning it
/// with an AutoDestruct timer, and spawns projectiles.
/// </summary>
public class EnemyAttackEffectViewComponent : MonoBehaviour {
	public GameObject eff_preAttack;
	public GameObject eff_Attack;
	public GameObject eff_Special;
	/// <summary>
	/// Only toggle mode sets these countdowns; a value above zero means the effect is currently
	/// showing.
	/// </summary>
	private float _eff_preAttackTime;
	private float _eff_AttackTime;
	private float _eff_SpecialTime;
	public bool bCloneEff_Pre;
	public bool bCloneEff_Atk;
	public bool bCloneEff_Special;
	private Transform myTransf;

	public int soundToPlayEffect = -1;

	/// <summary>
	/// Null until Start has run.
	/// </summary>
	public Transform MY_TRANSF{
		get{ return myTransf;	}
	}

	void Start(){
		
		myTransf = transform;
	}


	/// <summary>
	/// Durations in seconds. Toggle mode copies them into the countdowns, and clone mode uses them
	/// as the clone's lifetime.
	/// </summary>
	public float eff_preAttackTime= 0.6f;
	public float eff_AttackTime = 0.6f;
	public float eff_SpecialTime = 0.6f;

	public GameObject[] projectiles;
	/// <summary>
	/// LaunchExplosionProjectile reads this array with the same index as projectiles, so it needs
	/// at least as many entries; the default holds only one.
	/// </summary>
	public float[] projectileOffsets = new float[]{2};

	void Update(){
		if (_eff_preAttackTime > 0)
		{

			// The countdown is scaled by the game's TIMESCALE, so at a TIMESCALE of 0.5 a 0.6 s
			// effect stays on for 1.2 s of real time.
			_eff_preAttackTime-=Time.deltaTime * GM.TimeManager.TIMESCALE; 
			if(_eff_preAttackTime <= 0){
				disablePreEffect();
			}
		}

		if (_eff_AttackTime > 0)
		{
			_eff_AttackTime-=Time.deltaTime * GM.TimeManager.TIMESCALE;
			if(_eff_AttackTime <= 0){
				disableAttackEffect();
			}
		}

		if (_eff_SpecialTime > 0)
		{
			_eff_SpecialTime-=Time.deltaTime * GM.TimeManager.TIMESCALE;
			if(_eff_SpecialTime <= 0){
				disableSpecialEffect();
			}
		}
	}



	public void OnPreAttackEffect(){
		if(eff_preAttack != null)
		{
			if (bCloneEff_Pre) {
				var clonedObj = GM.Effect.CloneEffect (eff_preAttack, eff_preAttack.transform.position, eff_preAttack.transform.forward, true);

				clonedObj.AddComponent<AutoDestruct>().lifeTime = eff_preAttackTime;
			} else {
				eff_preAttack.SetActive (true);
				// Triggering again while the effect is already showing restarts the countdown
				// instead of stacking it.
				_eff_preAttackTime = eff_preAttackTime;
			}
		}
	}


	public void OnAttackEffect(){
		if(eff_Attack != null)
		{
			if (bCloneEff_Atk) {
				var clonedObj = GM.Effect.CloneEffect (eff_Attack, eff_Attack.transform.position, eff_Attack.transform.forward, true);

				clonedObj.AddComponent<AutoDestruct>().lifeTime = eff_AttackTime;
			} else {
				eff_Attack.SetActive (true);
				_eff_AttackTime = eff_AttackTime;
			}
		}
    }


	public void OnSpecialEffect(){
		if(eff_Special != null)
		{
			if (bCloneEff_Special) {
				var clonedObj = GM.Effect.CloneEffect (eff_Special, eff_Special.transform.position, eff_Special.transform.forward, true);

				clonedObj.AddComponent<AutoDestruct>().lifeTime = eff_SpecialTime;
			} else {
				eff_Special.SetActive (true);
				_eff_SpecialTime = eff_SpecialTime;
			}
		}
    }

	public void LaunchProjectile(int index){
		if(projectiles!=null && projectiles.Length>index && projectiles[index] != null){
			GameObject arrow = GameObject.Instantiate(projectiles[index]);
			// The projectile spawns half a unit ahead, facing the same way, and the prefab must
			// carry a DaggerViewComponent.
			arrow.transform.position = transform.position + transform.forward*0.5f  ;
			arrow.transform.forward = transform.forward;
			arrow.GetComponent<DaggerViewComponent>().Throw(transform,WeaponType.None,AttackType.None);
		}
	}

	public void LaunchExplosionProjectile(int index){
		if(projectiles!=null && projectiles.Length>index && projectiles[index] != null){
			GameObject arrow = GameObject.Instantiate(projectiles[index]);
			arrow.transform.position = transform.position + transform.forward*projectileOffsets[index]  ;
			arrow.transform.forward = transform.forward;
			arrow.SetActive(true);

			// A negative value keeps the prefab's own explosion sound; otherwise the sound is
			// picked from the EnemyView list, so an EnemyView must sit on this object.
			if (soundToPlayEffect >= 0) {
				arrow.GetComponent<ExplosionProjectViewComponent> ().SoundToplayExplosion1 = GetComponent<EnemyView> ().listSEs [soundToPlayEffect];
			}

			arrow.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());

		}
	}

	private void disablePreEffect(){
		eff_preAttack.SetActive(false);
	}

	private void disableAttackEffect(){
		eff_Attack.SetActive(false);
	}

	private void disableSpecialEffect(){
		eff_Special.SetActive(false);
	}
}
