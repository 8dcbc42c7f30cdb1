/*
 * Variant of the enemy effect component whose attack effect and projectiles depend on whether the
 * FireMonsterViewComponent reports fire mode. In fire mode it shows eff_Attack2 and fires a
 * three-way fan from projectiles[1]. Otherwise it shows eff_Attack and fires a single
 * projectiles[0]. Effects are switched off by Invoke after a delay rather than by the base
 * countdown, and the clone flags are not consulted.
 */
using UnityEngine;

public class FireEagleSkillController : EnemyAttackEffectViewComponent {
	public FireMonsterViewComponent fireMonsterViewComponent;
	public GameObject eff_Attack2;
	public float eff_AttackTime2 = 0.6f; 
	public int sandStormNum = 3;
	// Use this for initialization
	void Start () {
		if(fireMonsterViewComponent == null)
			fireMonsterViewComponent = GetComponent<FireMonsterViewComponent>();
			
	}

	/// <summary>
	/// When no FireMonsterViewComponent was assigned or found, no effect is shown at all.
	/// </summary>
	public void OnAttackEffect(){
		if(fireMonsterViewComponent == null)
			return;
		
		if(fireMonsterViewComponent.IsInFireMode){
			if(eff_Attack2 != null)
			{
				eff_Attack2.SetActive(true);
				// Invoke delays follow Time.timeScale, not GM.TimeManager.TIMESCALE.
				Invoke("disableAttackEffect2",eff_AttackTime2);
			}
		}
		else
		{
			if(eff_Attack != null)
			{
				eff_Attack.SetActive(true);
				Invoke("disableAttackEffect",eff_AttackTime);
			}
		}
	}

	void disableAttackEffect2(){
		eff_Attack2.SetActive(false);
	}

	public void LaunchProjectile (int index){
		if(fireMonsterViewComponent != null && fireMonsterViewComponent.IsInFireMode){
			// This branch does no array check, so projectiles must hold at least two entries.
			GameObject arrow = GameObject.Instantiate(projectiles[1]);
			arrow.transform.position = transform.position + transform.forward*0.5f  ;
			arrow.transform.forward = transform.forward;

			GameObject arrow1 = GameObject.Instantiate(projectiles[1]);
			arrow1.transform.position = transform.position + transform.forward*0.5f  ;
			arrow1.transform.forward = transform.forward;
			// Each side copy is turned 15 degrees from the centre one, giving a 30 degree spread.
			arrow1.transform.Rotate(Vector3.up * 15f);

			GameObject arrow2 = GameObject.Instantiate(projectiles[1]);
			arrow2.transform.position = transform.position + transform.forward*0.5f  ;
			arrow2.transform.forward = transform.forward;
			arrow2.transform.Rotate(Vector3.up * -15f);
			
			arrow.GetComponent<DaggerViewComponent>().Throw(transform,WeaponType.None,AttackType.None);
			arrow1.GetComponent<DaggerViewComponent>().Throw(transform,WeaponType.None,AttackType.None);
			arrow2.GetComponent<DaggerViewComponent>().Throw(transform,WeaponType.None,AttackType.None);
		}
		else
		if(projectiles!=null && projectiles.Length>index && projectiles[0] != null){
			GameObject arrow = GameObject.Instantiate(projectiles[0]);
			arrow.transform.position = transform.position + transform.forward*0.5f  ;
			arrow.transform.forward = transform.forward;
			arrow.GetComponent<DaggerViewComponent>().Throw(transform,WeaponType.None,AttackType.None);
		}
	}
}
