/*
 * Runs a boss's area attacks, each started as a coroutine from FX spawned by index. The attack is
 * chosen at call time from combat state, isHPBelow checks, a landmine cooldown and the distance
 * from the last black-hole ring. The choices are meteor drops around the player, a black-hole ring
 * around the boss, spiral spike waves, and landmine waves around the player. Update counts the
 * cooldown down, and execLandMine sets it from a spawned mine's TIMELINE. Swing and StopSmoothly
 * drive the two weapon trails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vio2ViewComponent : FXSpawnerBaseComponent
{

    [Header("MeteorDrop")]
    public int meteorFXIndex;
    public int meteorQuantity;
    public float meteorDropGap;
    public Vector3 meteorOffsetMax;

    [Header("BlackHole")]
    public int blackholeFXIndex;
    public int blackholeQuantity;
    public float blackholeSpawnRadius;

    public WeaponTrailController weapTrail1;
    public WeaponTrailController weapTrail2;

    [Header("Spiral Spike")]
    public int spike_FXIndex;
    public int spike_Quantity;
    public int spike_WaveCount;

    public float spike_InitialRadius;
    public float spike_RadiusGap;
    public float spike_WaveTimeGap;

    public float spike_initialAngle;
    public float spike_initialAngleGap;

    public bool spike_bFaceFromInitPos;

    [Header("LandMine")]
    public int landmine_FXIndex;
    public int landmine_Quantity;
    public int landmine_WaveCount;

    public float landmine_InitialRadius;
    public float landmine_RadiusGap;
    public float landmine_WaveTimeGap;

    public float landmine_initialAngle;
    public float landmine_initialAngleGap;

    public bool landmine_bFaceFromInitPos;

    /// <summary>
    /// Vector3.zero stands for "no ring spawned yet". spawnBlackHole stores the boss position here.
    /// </summary>
    private Vector3 lastBlackHoleCenter = Vector3.zero;

    private void Start()
    {

    }

    /// <summary>
    /// Starts at 0 so the first landmine can fire. It then counts down by TIMESCALE-scaled time
    /// until execLandMine raises it.
    /// </summary>
    private float landmine_cd;

    void Update()
    {
        landmine_cd -= Time.deltaTime * GM.TimeManager.TIMESCALE;
    }

    public bool bInCombat
    {
        get
        {
            // True only while this object has an enabled BehaviorTree. Both attack starters do
            // nothing otherwise.
            if (GetComponent<BehaviorDesigner.Runtime.BehaviorTree>() != null && GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled == true)
            {
                return true;
            }
            return false;
        }
    }

    public void startSurroundingAttack()
    {
        if(!bInCombat)
        {
            return;
        }

        if (isHPBelow(30))
        {
            StartCoroutine(spawnSpiralSpike());
        }
        else
        {
            StartCoroutine(dropMeteor());
        }
    }

    public void startSurroundingAttack2()
    {
        if (!bInCombat)
        {
            return;
        }
        

        if (isHPBelow(50))
        {
            if (landmine_cd <= 0)
            {
                StartCoroutine(spawnLandMine());
            }
            else
            {
                spawnRapidAtk();//landmine is under cd this time. Do sth else this time
            }
        }
        else
        {
            // A new ring needs the boss to be more than twice the spawn radius from the last
            // center, so radius 3 means more than 6 units. Otherwise a random rapid attack runs
            // instead.
            if(lastBlackHoleCenter == Vector3.zero || (transform.position - lastBlackHoleCenter).magnitude > blackholeSpawnRadius * 2)
            {
                StartCoroutine(spawnBlackHole());
            }
            else
            {
                spawnRapidAtk();
            }
        }
    }

    public void spawnRapidAtk()
    {
        if (UnityEngine.Random.value > .5f)
        {
            StartCoroutine(spawnSpiralSpike());
        }
        else
        {
            StartCoroutine(dropMeteor());
        }
    }

    IEnumerator dropMeteor()
    {
        GM.Sound.PlayEffect("SFX_EBT_9010_SURROUNDINGATTACK_ATTACK_1", null);
        for(int i = 0; i < meteorQuantity;i++)
        {
            // One random scalar scales all of meteorOffsetMax, so drops fall on a line from the
            // player minus half the offset to the player plus half. For example, (4, 0, 4) with
            // value 0.25 gives the player position + (-1, 0, -1). The player position is read
            // again for each drop.
            dropFallingBeamAtPositionWithDamage(GM.Player.PlayerView.transform.position - meteorOffsetMax / 2 + (meteorOffsetMax * UnityEngine.Random.value));
            // Waits with WaitForSeconds, not with the TIMESCALE countdown the wave coroutines use.
            yield return new WaitForSeconds(meteorDropGap);
        }
    }

    public void dropFallingBeamAtPositionWithDamage(Vector3 pos)
    {
        GameObject fx = spawnFXatIndex(meteorFXIndex);
        fx.transform.position = pos;
    }

    public void dropFallingBeamAtPosition(Vector3 pos)
    {
        GameObject fx = spawnFXatIndex(meteorFXIndex);
        fx.transform.position = pos;
        // Unlike the WithDamage variant, this zeroes the child explosion's radius and damage
        // multiplier.
        fx.GetComponentInChildren<ExplosionProjectViewComponent>().explosionRadius = 0;
        fx.GetComponentInChildren<ExplosionProjectViewComponent>().damageMultiplier = 0;
    }

    IEnumerator spawnBlackHole()
    {
        lastBlackHoleCenter = transform.position;
        float deg2Rad = Mathf.PI / 180f;

        for (int i = 0; i < blackholeQuantity; i++)
        {
            var projt = spawnFXatIndex(blackholeFXIndex);
            // Spaces the points evenly on a flat circle: 4 with radius 2 gives offsets (2,0,0),
            // (0,0,2), (-2,0,0) and (0,0,-2), up to float rounding. With quantity 0 the loop, and
            // its division, never runs.
            projt.transform.position = transform.position + new Vector3(blackholeSpawnRadius * Mathf.Cos(360f / blackholeQuantity * i * deg2Rad),
                                                                            0,
                                                                        blackholeSpawnRadius * Mathf.Sin(360f / blackholeQuantity * i * deg2Rad));
            // Each projectile is thrown one frame after it is placed, so the ring builds up one
            // per frame.
            yield return 0;

            projt.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }
    }

    public void Swing(int index)
    {
        // 0 swings the first trail, 1 the second and 2 both; other values do nothing.
        switch (index)
        {
            case 0:
                weapTrail1.Swing();
                break;
            case 1:
                weapTrail2.Swing();
                break;
            case 2:
                weapTrail1.Swing();
                weapTrail2.Swing();
                break;
            default:
                break;
        }
    }

    public void StopSmoothly()
    {
        weapTrail1.StopSmoothly();
        weapTrail2.StopSmoothly();
    }

    IEnumerator spawnSpiralSpike()
    {
        GM.Sound.PlayEffect("SFX_EBT_9010_SURROUNDINGATTACK_B_ATTACK_1", null);

        for (int i = 0; i < spike_WaveCount; i++)
        {
            // Wave i uses radius spike_InitialRadius + i * spike_RadiusGap and start angle
            // spike_initialAngle + i * spike_initialAngleGap, so radius 2 with gap 1.5 gives 5 on
            // wave 2. The center is read again for each wave, so it follows the boss.
            spawnByRadius(spike_FXIndex, transform.position,
                spike_Quantity, spike_InitialRadius + i * spike_RadiusGap,
                spike_initialAngle + spike_initialAngleGap * i,
                0, spike_bFaceFromInitPos,GetComponent<EnemyView>());

            float cloneTimeGap = spike_WaveTimeGap;
            // Waits whole frames until spike_WaveTimeGap of TIMESCALE-scaled time has passed, also
            // after the last wave. A gap of 0 or less skips the wait.
            while (cloneTimeGap > 0)
            {
                yield return 0;
                cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
        }
    }

    IEnumerator spawnLandMine()
    {
        for (int i = 0; i < landmine_WaveCount; i++)
        {
            // Centered on where the player is as each wave starts, with execLandMine passed as the
            // callback.
            spawnByRadius(landmine_FXIndex, GM.Player.PlayerView.transform.position,
                landmine_Quantity, landmine_InitialRadius + i * landmine_RadiusGap,
                landmine_initialAngle + landmine_initialAngleGap * i,
                0, landmine_bFaceFromInitPos, GetComponent<EnemyView>(), execLandMine);

            float cloneTimeGap = landmine_WaveTimeGap;
            while (cloneTimeGap > 0)
            {
                yield return 0;
                cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
        }
    }

    public void execLandMine(GameObject fx, int index)
    {
        // Each call overwrites the cooldown, so the latest value decides when
        // startSurroundingAttack2 may pick landmines again.
        landmine_cd = fx.GetComponent<ExplosionProjectViewComponent>().TIMELINE;
    }
}
