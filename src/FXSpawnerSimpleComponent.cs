/*
 * Runs a configurable attack from this object's position. It first optionally detaches the object,
 * flattens it to y 0 and waits an initial delay. It then runs either waves of expanding rings or
 * waves of lines laid out around the player. Each wave is handed to the base class's spawnByRadius
 * or spawnByLine without waiting for it to finish, so a slow line wave can overlap the next one.
 * Start fills enemyView from this object when it is unset, and starts the attack when
 * bSpawnOnStart is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXSpawnerSimpleComponent : FXSpawnerBaseComponent
{
	public bool bSpawnOnStart;
	public bool bDetachSelfWhenSpawn;
	public bool bAlignSelfToZeroYWhenSpawn;
	public float intialDelay;

	public EnemyView enemyView;

	public bool bRadiusPattern;
	[Header("ExplosionPatternRadius")]
	public int explPatt_FXIndex;
	public int explPatt_Quantity;
	public int explPatt_WaveCount;
	public float explPatt_InitialRadius;
	public float explPatt_RadiusGap;
	public float explPatt_WaveTimeGap;

	public float explPatt_initialAngle;
	public float explPatt_initialAngleGap;
	public bool explPatt_bFaceFromInitPos;

	[Header("ExplosionPatternLine")]
	public int explLine_FXIndex;
	public int explLine_Quantity;
	public int explLine_WaveCount;
	public Vector3 explLine_CharOffset;
	public float explLine_SpawnTimeGap;
	public float explLine_WaveTimeGap;	//overlap with radius pattarn
	public bool explLine_bReversedHoz;
	public bool explLine_bReversedVer;

	// Use this for initialization
	void Start () {
		if(enemyView == null)	enemyView = GetComponent<EnemyView>();

		if(bSpawnOnStart == true)
			StartSimpleSpawn();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void StartSimpleSpawn()
	{
		// Detaching happens before the coroutine, so a moving parent no longer drags the spawn
		// origin.
		if(bDetachSelfWhenSpawn == true)	transform.parent = null;
		StartCoroutine(spawnPatternAttack());
	}

	IEnumerator spawnPatternAttack()
	{
		if(bAlignSelfToZeroYWhenSpawn == true)
		{
			transform.rotation = new Quaternion();
			// Only y is zeroed; x and z keep the current position.
			Vector3 pos = transform.position;
			pos.y = 0;
			transform.position = pos;
		}

		if(intialDelay > 0)
		{
			// WaitForSeconds follows Time.timeScale, not GM.TimeManager.TIMESCALE like the wave
			// gaps below.
			yield return new WaitForSeconds(intialDelay);
		}

		if(bRadiusPattern == true)
		{
			StartCoroutine(spawnExplosionPatternRadius());
		}
		else
		{
			StartCoroutine(spawnExplosionPatternLine());
		}
	}

	IEnumerator spawnExplosionPatternRadius()
	{
		for(int i=0;i<explPatt_WaveCount;++i)
		{
			// Wave i uses radius InitialRadius + i*RadiusGap and angle initialAngle +
			// i*initialAngleGap, so radius 2 with gap 1.5 gives 5 on wave 2. A time gap of 0 makes
			// each ring appear in one frame.
			spawnByRadius(explPatt_FXIndex, transform.position, explPatt_Quantity, explPatt_InitialRadius + (i * explPatt_RadiusGap), 
			              explPatt_initialAngle + explPatt_initialAngleGap * i, 0, explPatt_bFaceFromInitPos, enemyView);
			
			float	cloneTimeGap = explPatt_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	IEnumerator spawnExplosionPatternLine()
	{
		// The player's position is read once, so every wave is laid out around where the player
		// stood when the pattern began.
		Vector3 charPos = GM.Player.PlayerView.transform.position;
		// The step along x is offset.x divided by half the quantity. For example, offset x 4 with
		// quantity 8 gives a step of 1, so a line runs from the player's x minus 4 to plus 3.
		Vector3 lineSpawnGapHoz = explLine_CharOffset / (explLine_Quantity/2f);
		lineSpawnGapHoz.y = 0;
		lineSpawnGapHoz.z = 0;

		// The step along z uses half the wave count, so successive waves shift along z.
		Vector3 lineSpawnGapVer = explLine_CharOffset / (explLine_WaveCount/2f);
		lineSpawnGapVer.y = 0;
		lineSpawnGapVer.x = 0;

		for(int i=0;i<explLine_WaveCount;++i)
		{
			Vector3 newStartOffset = explLine_CharOffset;
			// With reversal set, odd waves mirror the start offset so they begin on the opposite
			// side.
			newStartOffset.x = explLine_bReversedHoz == true ? (i % 2 == 0 ? newStartOffset.x : -newStartOffset.x) : newStartOffset.x;
			newStartOffset.z = explLine_bReversedVer == true ? (i % 2 == 0 ? newStartOffset.z : -newStartOffset.z) : newStartOffset.z;

			Vector3 startPos = charPos - newStartOffset + (lineSpawnGapVer * i * (explLine_bReversedVer == true && i % 2 != 0 ? -1 : 1));

			// With horizontal reversal, odd waves also walk their line in the negative x
			// direction.
			spawnByLine(explLine_FXIndex, startPos, explLine_Quantity, explLine_bReversedHoz == true ? (i % 2 == 0 ? lineSpawnGapHoz : -lineSpawnGapHoz) : lineSpawnGapHoz, explLine_SpawnTimeGap, enemyView);
			
			// This wait uses the line pattern's wave gap and unscaled WaitForSeconds.
			yield return new WaitForSeconds(explLine_WaveTimeGap);
		}
	}
}
