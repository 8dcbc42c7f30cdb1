/*
 * Spawns a boss's attack effects, all by index into the base cloneFXList. These are meteors that
 * are spawned in turn and later thrown at the player, rings of lightning orbs, stars falling
 * around the player's position, widening rings that are lifted and dropped, and a spread of clones
 * fired from an anchor. meteorList is the shared state between the meteor calls. PreConsecutive
 * clears and refills it, and fireMeteor removes from it. doConsecutiveAtk expects meteors to
 * remain in the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MomDragon2ViewComponent : FXSpawnerBaseComponent
{
	[Header("Element Meteor")]
	public int[] meteorIndexList;
	public float meteorSpawnGap;

	[Header("Lighting Ball")]
	public int lightingOrb_FXIndex;
	public int lightingOrb_Quantity;
	public int lightingOrb_WaveCount;
	public float lightingOrb_InitialRadius;
	public float lightingOrb_RadiusGap;
	public float lightingOrb_spawnTimeGap;
	public float lightingOrb_WaveTimeGap;
	
	public float lightingOrb_initialAngle;
	public float lightingOrb_initialAngleGap;
	public bool lightingOrb_bFaceFromInitPos;

	[Header("FallingStar")]
	public int FStar_Index;
	public float FStar_Duration; float FStar_time;
	Vector3 FStar_SpawnCenter;
	public float FStar_StartY = 30;
	public float FStar_TimeGap;
	public float FStar_Radius;

	[Header("Final Attack")]
	public int FinalAtk_FXIndex;
	public int FinalAtk_Quantity;
	public int FinalAtk_IncrementQuan;
	public int FinalAtk_WaveCount;
	public float FinalAtk_InitialRadius;
	public float FinalAtk_RadiusGap;
	public float FinalAtk_WaveTimeGap;
	public float FinalAtk_initialAngle;
	public float FinalAtk_initialAngleGap;
	public bool FinalAtk_bFaceFromInitPos;
	public int FinalAtk_AdditionalFXIndex;

	[Header("Homing Roar")]
	public int homingRoar_FXIndex;
	public int homingRoar_preFXIndex;
	public int homingRoar_Count;
	public float homingRoar_Delay;
	public Transform homingRoar_Anchor;
	public float homingRoar_RotRand;
	public float homingRoar_PosRand;

	List<string> creeps;

	[Header("Death FX")]
	public int Death_FallToGround_FXIndex;
	/// <summary>
	/// Meteors spawned but not yet thrown, in spawn order; firing always takes the front entry.
	/// </summary>
	List<GameObject> meteorList = new List<GameObject>();

	public void PreConsecutive()
	{
		// Clear only drops references; meteors left over from an earlier run are not destroyed.
		meteorList.Clear();

		StartCoroutine(_spawnMeteor());
	}

	public void doLightingBall()
	{
		StartCoroutine(spawnlightingOrb());
	}

	public void doFinalAtk()
	{
		StartCoroutine(spawnFallingStar());
		
		GM.Sound.PlayEffect("SFX_EBT_9012_FINALATTACK_ATTACK_1", null, false);
	}
	
	public void do1HPAtk()
	{
		StartCoroutine(spawnFinalAttack());
		
		GM.Sound.PlayEffect("SFX_EBT_9012_FINALATTACK_B_ATTACK_1", null, false);
	}

	private IEnumerator _spawnMeteor()
	{
		// One meteor is spawned per entry, duplicates included, with a TIMESCALE-scaled gap
		// between spawns.
		foreach (int i in meteorIndexList) {
			meteorList.Add(spawnFXatIndex (i));
			float cloneTimeGap = meteorSpawnGap;
			while (cloneTimeGap > 0) {
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	public void doConsecutiveAtk(int index)
	{
		// Index 0 or 1 throws one meteor, which needs at least one in the list. Index 2 or more
		// throws all the rest, 0.1 apart.
		if(index < 2)
			fireMeteor(meteorList[0]);
		else
			StartCoroutine(fireAllMeteor());
	}

	private IEnumerator fireAllMeteor()
	{
		// The loop ends because fireMeteor removes each meteor it throws.
		while(meteorList.Count > 0)
		{
			fireMeteor(meteorList[0]);
			float	cloneTimeGap = 0.1f;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}
					
	public void fireMeteor(GameObject meteor)
	{
		meteor.GetComponent<Orbiting>().bActive = false;
		
		// Aims from the meteor's current position straight at the player before throwing it and
		// removing it from the list.
		meteor.transform.forward = (GM.Player.PlayerView.transform.position - meteor.transform.position).normalized;
		meteor.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
		
		meteorList.Remove(meteor);
	}

	private IEnumerator spawnlightingOrb()
	{
		for(int i=0;i<lightingOrb_WaveCount;++i)
		{
			// Same ring layout as the base radius spawn, but with lightingOrb_spawnTimeGap, so the
			// orbs of one ring appear one at a time.
			spawnByRadius(lightingOrb_FXIndex, transform.position, lightingOrb_Quantity, lightingOrb_InitialRadius + (i * lightingOrb_RadiusGap), 
			              lightingOrb_initialAngle + lightingOrb_initialAngleGap * i, lightingOrb_spawnTimeGap, lightingOrb_bFaceFromInitPos, GetComponent<EnemyView>());
				
			float	cloneTimeGap = lightingOrb_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	private IEnumerator spawnFallingStar()
	{
		// The center is stored in a field because execFallingStar reads it for every star.
		FStar_SpawnCenter = GM.Player.PlayerView.transform.position;
		FStar_time = FStar_Duration;
		
		float	timer = 0;

		while(FStar_time > 0)
		{
			// This loop uses unscaled Time.deltaTime, unlike the others. The remaining duration
			// drops by the elapsed timer at each spawn, so a duration of 3 with a gap of 0.5 gives
			// about six stars.
			timer += Time.deltaTime;
			
			if(timer > FStar_TimeGap)
			{
				FStar_time -= timer;
				timer = 0;
				execFallingStar(spawnFXatIndex(FStar_Index));
			}
			
			yield return null;
		}
	}

	public void execFallingStar(GameObject fx)
	{
		float deg2Rad = (Mathf.PI/180);

		float ang = Random.value*360;
		
		// The angle and a fraction of the radius are both uniform random values, so the stars
		// cluster toward the center.
		Vector3	spawnPos = FStar_SpawnCenter + new Vector3(Random.value * FStar_Radius * Mathf.Cos(ang * deg2Rad) , 0, Random.value * FStar_Radius * Mathf.Sin(ang * deg2Rad) );
		spawnPos.y = FStar_StartY;
		fx.transform.position = spawnPos;
		fx.transform.forward = Vector3.down;
		fx.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
	}

	private IEnumerator spawnFinalAttack()
	{
		spawnFXatIndex(FinalAtk_AdditionalFXIndex);
		
		for(int i=0;i<FinalAtk_WaveCount;++i)
		{
			// Wave i spawns Quantity + i*IncrementQuan clones, so 6 with an increment of 2 gives
			// 6, 8 and 10. With bThrowOnSpawn false, execFinalAtk does the lifting and throwing
			// instead.
			spawnByRadius(FinalAtk_FXIndex, transform.position, FinalAtk_Quantity + (FinalAtk_IncrementQuan * i), FinalAtk_InitialRadius + (i * FinalAtk_RadiusGap), 
			              FinalAtk_initialAngle + FinalAtk_initialAngleGap * i, 0, FinalAtk_bFaceFromInitPos, GetComponent<EnemyView>(), execFinalAtk, false);
				
			float	cloneTimeGap = FinalAtk_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	public void execFinalAtk(GameObject fx, int index)
	{
		Vector3 spawnPos = fx.transform.position;
		// Keeps the ring's x and z and lifts the clone to the same height as the falling stars,
		// pointing down.
		spawnPos.y = FStar_StartY;
		fx.transform.position = spawnPos;
		fx.transform.forward = Vector3.down;
		fx.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
	}

	public void doRoar()
	{
		// The pre-effect is spawned once. homingRoar_Count clones then follow, homingRoar_Delay
		// apart.
		spawnFXatIndex(homingRoar_preFXIndex);

		spawnBasicWithDelegate(homingRoar_FXIndex, homingRoar_Anchor.transform.position, homingRoar_Count, homingRoar_Delay, GetComponent<EnemyView>(), execHomingSpawn);
	}
	
	public void execHomingSpawn(GameObject obj, int index)
	{
		obj.transform.position = homingRoar_Anchor.position;
		obj.transform.forward = homingRoar_Anchor.forward;
		
		// Each clone turns by a random yaw in [-RotRand, RotRand] and a random pitch in [-PosRand,
		// PosRand]. It then shifts by random amounts in the same range along its local up and left
		// axes, which have already been rotated, since Translate defaults to local space.
		obj.transform.Rotate(Vector3.up* ( -homingRoar_RotRand + (0 + Random.value * homingRoar_RotRand * 2)) );
		obj.transform.Rotate(Vector3.left* ( -homingRoar_PosRand + (0 + Random.value * homingRoar_PosRand * 2)) );
		obj.transform.Translate(Vector3.up* ( -homingRoar_PosRand + (0 + Random.value * homingRoar_PosRand * 2)) );
		obj.transform.Translate(Vector3.left* ( -homingRoar_PosRand + (0 + Random.value * homingRoar_PosRand * 2)) );
	}

	void Start()
	{
		creeps = new List<string>();
		for (int i = 1; i <= 5; i++)
		{
				creeps.Add ("EBT_semi_060" + i);			
		}

	}	

	public void spawnFallToGroundFX()
	{
		spawnFXatIndex(Death_FallToGround_FXIndex);
	}
}
