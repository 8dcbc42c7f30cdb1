/*
 * Whip visuals and attack effects for an enemy; every public action except hitDel does nothing
 * unless bActive is set. enableAtkWhip swaps the idle and attack whips and starts or smoothly
 * stops the trail. Start registers hitDel on the EnemyView, so hits on a non-clone spawn
 * notCloneHitFX.
 */
using UnityEngine;
using System.Collections;

//Revel Viewcomponent
public class RevelViewComponent : FXSpawnerBaseComponent
{
	public bool bActive = false;
	public GameObject idleWhip;
	public GameObject atkWhip;
	public WeaponTrailController whipTrail;
	public GameObject notCloneHitFX;
	public float cloneMasterDelay = 1.5f;
	public float spawnCloneDelay = .6f;

	void Start()
	{
		if (GetComponent<EnemyView>() != null)
		{
			GetComponent<EnemyView>().hitDel = hitDel;
		}
	}
	void Update()
	{

	}

	public void enableAtkWhip(int bEnable)
	{
		if (!bActive)
		{
			return;
		}
		// A value other than 0 or 1 hides both whips and stops the trail.
		idleWhip.SetActive(bEnable == 0);
		atkWhip.SetActive(bEnable == 1);

		if (bEnable == 1) {
			whipTrail.Swing ();
		}
		else {
			whipTrail.StopSmoothly ();
		}
	}

	public void spawnNormalWhipAtk()
	{
		if (!bActive)
		{
			return;
		}
		spawnFXatIndex(0);
	}

	public void spawnHeavyWhipAtk()
	{
		if (!bActive)
		{
			return;
		}
		spawnFXatIndex(1);
	}

	public void spawnContinueWhip()
	{
		if (!bActive)
		{
			return;
		}
		spawnFXatIndex(2).transform.forward = transform.forward;
	}

	public void spawnCloningFXfor(GameObject target)
	{
		if (!bActive)
		{
			return;
		}
		StartCoroutine(_spawnCloningFXfor(target));
	}

	IEnumerator _spawnCloningFXfor(GameObject target)
	{
		// WaitForSeconds follows Unity's Time.timeScale; it waits cloneMasterDelay, spawns effect
		// 3 at the target, then waits spawnCloneDelay before activating the target.
		yield return new WaitForSeconds(cloneMasterDelay);
		spawnFXatIndex(3).transform.position = target.transform.position;
		GM.Sound.PlayEffect("SFX_EBT_9008_SUMMONCLONE_1");
		yield return new WaitForSeconds(spawnCloneDelay);
		target.SetActive(true);
	}

	public void hitDel(EnemyView ev)
	{
		// Needs a bool variable named IsClone on the hit enemy's behaviour tree; the effect is
		// cloned at the template's own position and direction.
		if (!(bool)ev.BehaviorTree.GetVariable("IsClone").GetValue ())
		{
			GM.Effect.CloneEffect(notCloneHitFX, notCloneHitFX.transform.position, notCloneHitFX.transform.forward);
		}
	}
}
