/*
 * Handles a boss's animation events and runs the ongoing parts of its attacks in Update: a stone
 * storm on a countdown, turning toward the player while the dark-lightning object is active, and
 * spinning orbs around a stored center. Several starters switch to other FX patterns when
 * isHPBelow says health is low. PlaySE_PRE_VIO and PlayOrbsViral share ranEffect so the prelude
 * sound matches the attack that follows. toggleDarken stops any resize it started before beginning
 * another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VioAnimationViewComponent : FXSpawnerBaseComponent
{
    public GameObject[] eff_DarkOrbs;

    [Header("Teleport")]
    public ParticleSystem teleportEffect;

    [Header("Storm Stone")]
    public GameObject stonePrefab;
    public float stoneStormDuration = 3;
    public int stonesPerSecond = 2;
    private float lastStoneTime = -1;
    /// <summary>
    /// -1 means no storm is running. PlayStoneStorm sets this to the duration and lastStoneTime to
    /// 0.
    /// </summary>
    private float stormStoneTimer = -1;

    [Header("Dark Lightning")]
    public GameObject Eff_darkLightning;
    public GameObject colliderPrefab;
    public float deltaRotation = 90;

    [Header("Orb Vortex")]
    public GameObject OrbPrefab;
    public float orbRotateSpeed = 10;
    public int orbNumber = 4;
    private Vector3 vortexCenterPos;

    [Header("Final Slash")]
    public GameObject dragonSword;
    public GameObject[] slashPrefabs;
    public int[] slashPrefabIndex;

    [Header("Skill Darken")]
    public GameObject DarkenObj;
    private IEnumerator resizing;

    [Header("Homing Sparks")]
    public int homingSpark_FXIndex;
    public int homingSpark_preFXIndex;
    public int homingSpark_Count;
    public float homingSpark_Delay;
    public Transform homingSpark_Anchor;
    public float homingSpark_RotRand;
    public float homingSpark_PosRand;

    [Header("Ice Wind")]
    public int IceWind_FXIndex;
    public int IceWind_preFXIndex;
    public int IceWind_Count;
    public float IceWind_SpawnRadius;
    public float IceWind_InitAngle;

    [Header("Ultimate Meteor")]
    public int UltimateMeteor_FXIndex;
    public float UltimateMeteor_FallHeight;

    [Header("Spiral Pattern")]
    public int spiralPatt_FXIndex;
    public int spiralPatt_Quantity;
    public int spiralPatt_WaveCount;

    public float spiralPatt_InitialRadius;
    public float spiralPatt_RadiusGap;
    public float spiralPatt_WaveTimeGap;

    public float spiralPatt_initialAngle;
    public float spiralPatt_initialAngleGap;

    public bool spiralPatt_bFaceFromInitPos;

    private List<GameObject> orbsList = new List<GameObject>();

    /// <summary>
    /// -1 marks "no stored roll"; Random.value is never negative, so no real roll can take that
    /// value.
    /// </summary>
    private float ranEffect = -1;

    public float darkenMaxsize = 4.5f;

    public float darkenTimer = 1;
    public float darkenRemoveTimer = 1;

    private void Start()
    {

    }

    public void ResetSkill()
    {
        dragonSword.SetActive(false);
    }

    void Update()
    {
        if (stormStoneTimer > 0)
        {
            // With stonesPerSecond 2 the period is 0.5, so a 3-second storm drops a stone at 3 and
            // again each time the timer falls more than 0.5 below the last drop, roughly six in
            // all. With 0 the float division gives infinity and only the first stone falls.
            float period = 1.0f / stonesPerSecond;

            if (lastStoneTime == 0 || lastStoneTime - stormStoneTimer > period)
            {
                lastStoneTime = stormStoneTimer;
                // spawn stone
                GameObject stone = UnityEngine.MonoBehaviour.Instantiate(stonePrefab);
                stone.SetActive(true);
                // Stones start at world height 20 over the boss's x and z and face the player
                // before being thrown.
                stone.transform.position = new Vector3(transform.position.x, 20, transform.position.z);
                stone.transform.LookAt(GM.Player.PlayerView.transform);
                ExplosionProjectViewComponent component = stone.GetComponent<ExplosionProjectViewComponent>();
                component.Throw(GetComponent<EnemyView>());

            }

            stormStoneTimer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }

        // lightning
        if (Eff_darkLightning.activeSelf)
        {
            Quaternion targetRotation = Quaternion.LookRotation(GM.Player.PlayerView.transform.position - transform.position, Vector3.up);
            // Quaternion.Lerp clamps t at 1, so deltaRotation 90 with a 0.016 s frame (t about
            // 1.44) snaps the boss straight to the player, height difference included.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, targetRotation, deltaRotation * Time.deltaTime * GM.TimeManager.TIMESCALE);
        }

        // orb vortex
        if (orbsList.Count > 0)
        {

            for (int i = 0; i < orbsList.Count; i++)
            {
                // Entries that compare equal to null, as destroyed objects do in Unity, are
                // skipped. The others orbit at orbRotateSpeed degrees per scaled second.
                if (orbsList[i] != null)
                    orbsList[i].transform.RotateAround(vortexCenterPos, Vector3.up, orbRotateSpeed * Time.deltaTime * GM.TimeManager.TIMESCALE);
            }
        }

    }

    public void ShowBallOnHand(int index)
    {
        // Indices at or past the array length are ignored.
        if (index < eff_DarkOrbs.Length)
            eff_DarkOrbs[index].SetActive(true);
    }

    public void PlayStoneStorm()
    {
        if(isHPBelow(30))
        {
            StartUltimateMeteor();
        }
        else
        {
            stormStoneTimer = stoneStormDuration;
            lastStoneTime = 0;
        }
    }

    public void DarkLightning()
    {
        // Below 60, homing sparks replace the lightning half the time.
        if(UnityEngine.Random.value > 0.5f && isHPBelow(60))
        {
            StartHomingSparkAtk();
        }
        else
            Eff_darkLightning.SetActive(true);
    }

    public void RemoveNullOrb()
    {
        for (int i = 0; i < orbsList.Count; i++)
        {
            if (orbsList[i] == null)
            {
                // Removes only the first null found per call. Each vortex orb registers this
                // method as its explode callback.
                orbsList.RemoveAt(i);
                break;
            }
        }
    }

    public void PlaySE_PRE_VIO()
    {
        // Below 30, no prelude plays and ranEffect is left unchanged, because PlayOrbsViral then
        // takes the spiral pattern instead.
        if(isHPBelow(30))//skip this part
        {
            return;
        }

        ranEffect = UnityEngine.Random.value;

        if (ranEffect > 0.5f)
        {
            GM.Sound.PlayEffect("SFX_EBT_9009_ICEBLAST_START_1", null);
        }
        else
        {
            GM.Sound.PlayEffect("SFX_EBT_9010_SURROUNDINGATTACK_START_1", null);
        }
    }

    public void PlayOrbsViral()
    {
        if (isHPBelow(30))
        {
            PlaySpiralPatern();
            GM.Sound.PlayEffect("SFX_EBT_9009_SPIRALPATTERN_SKILL_1", null);
            return;
        }

        // Without a roll stored by PlaySE_PRE_VIO, it rolls now. A value of exactly 0.5 picks the
        // orbs.
        if (ranEffect == -1)
        {
            ranEffect = UnityEngine.Random.value;
        }

        if (ranEffect > 0.5f)
        {
            StartIceWindAtk();
            GM.Sound.PlayEffect("SFX_EBT_9009_ICEBLAST_ATTACK_1", null);
        }
        else
        {
            GM.Sound.PlayEffect("SFX_EBT_9009_SURROUNDINGATTACK_ATTACK_1", null);
            vortexCenterPos = transform.position;

            for (int i = 0; i < orbNumber; i++)
            {
                GameObject orb = UnityEngine.MonoBehaviour.Instantiate(OrbPrefab);
                orb.SetActive(true);
                // Orbs sit in fixed 90-degree steps from the boss's yaw, so an orbNumber above 4
                // repeats earlier directions. Each starts 1 unit out and 1.5 units up from
                // vortexCenterPos.
                orb.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + i * 90, 0);
                orb.transform.position = vortexCenterPos + orb.transform.forward * 1.0f + orb.transform.up * 1.5f;
                orbsList.Add(orb);
                orb.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());

                orb.GetComponent<ExplosionProjectViewComponent>().onExplodeDel = RemoveNullOrb;
            }
        }
        // Clearing the roll makes the next prelude and attack pair roll afresh.
        ranEffect = -1;
    }

    public void ShowDragonSword(int show)
    {
        // Only 1 shows the sword; any other value hides it.
        dragonSword.SetActive(show == 1);
    }

    public void LightningSlash(int index)
    {
        spawnFXatIndex(slashPrefabIndex[index]);
    }

    public void toggleDarken(int state)
    {
        print("toggleDarken " + state);
        // 0 shrinks the object to nothing, but only when it is shown. Any other value grows it to
        // darkenMaxsize.
        if (state == 0)
        {
            if (DarkenObj.activeSelf)
            {

                if (resizing != null)
                {
                    StopCoroutine(resizing);
                }

                resizing = _updateDarkenToSize(0);
                StartCoroutine(resizing);
            }
        }
        else
        {
            if (resizing != null)
            {
                StopCoroutine(resizing);
            }

            resizing = _updateDarkenToSize(darkenMaxsize);
            StartCoroutine(resizing);
        }
    }

    IEnumerator _updateDarkenToSize(float size)
    {
        float initSize = DarkenObj.transform.localScale.x;
        // Growing uses darkenTimer and shrinking uses darkenRemoveTimer; equal sizes count as
        // shrinking.
        float timer = initSize < size ? darkenTimer : darkenRemoveTimer;
        float maxTimer = timer;

        if (size > 0)
            DarkenObj.SetActive(true);

        while (timer > 0)
        {
            // Both directions move from initSize toward size. Growing from 0 to 4.5 over 1 s gives
            // 2.25 when timer is 0.5, and shrinking from 4.5 gives 2.25 at the same point.
            float newSize = Mathf.Lerp(Mathf.Min(initSize, size), Mathf.Max(initSize, size), (size < initSize ? timer : maxTimer - timer) / maxTimer);
            DarkenObj.transform.localScale = Vector3.one * newSize;
            // Counts down with Time.deltaTime alone, without the TIMESCALE factor the attack
            // timers use.
            timer -= Time.deltaTime;

            yield return 0;
        }

        // Only a shrink to 0 hides the object.
        if (size == 0)
            DarkenObj.SetActive(false);
    }

    public void StartHomingSparkAtk()
    {
        GM.Sound.PlayEffect("SFX_EBT_9009_HOMINGSPARKS_ATTACK_1", null);
        spawnFXatIndex(homingSpark_preFXIndex);
        spawnBasicWithDelegate(homingSpark_FXIndex, homingSpark_Anchor.position, homingSpark_Count, homingSpark_Delay, this.GetComponent<EnemyView>(), execHomingSpawn);
    }

    public void execHomingSpawn(GameObject obj, int index)
    {
        obj.transform.forward = homingSpark_Anchor.forward;
        // Starting from the anchor's facing, yaw varies within plus or minus homingSpark_RotRand
        // degrees and pitch within plus or minus homingSpark_PosRand degrees.
        obj.transform.Rotate(Vector3.up * (-homingSpark_RotRand + UnityEngine.Random.value * homingSpark_RotRand * 2));
        obj.transform.Rotate(Vector3.left * (-homingSpark_PosRand + UnityEngine.Random.value * homingSpark_PosRand * 2));
        // Then shifts along the object's own up and left axes by independent amounts within plus
        // or minus homingSpark_PosRand, so 0.5 keeps each shift within half a unit.
        obj.transform.Translate(Vector3.up * (-homingSpark_PosRand + UnityEngine.Random.value * homingSpark_PosRand * 2));
        obj.transform.Translate(Vector3.left * (-homingSpark_PosRand + UnityEngine.Random.value * homingSpark_PosRand * 2));
    }

    public void StartIceWindAtk()
    {
        spawnFXatIndex(IceWind_preFXIndex);
        spawnByRadius(IceWind_FXIndex, transform.position, IceWind_Count, IceWind_SpawnRadius, IceWind_InitAngle, 0, true, GetComponent<EnemyView>(), execIceWind);
    }

    public void execIceWind(GameObject obj, int index)
    {

    }

    public void StartUltimateMeteor()
    {
        GM.Sound.PlayEffect("SFX_EBT_9009_ULTIMATEMETEOR_ATTACK_1", null);
        GameObject obj = spawnFXatIndex(UltimateMeteor_FXIndex);
        // Placed UltimateMeteor_FallHeight above where the player is at call time and pointed
        // straight down. Throw runs only when an ExplosionProjectViewComponent is present.
        obj.transform.position = GM.Player.PlayerView.transform.position + Vector3.up * UltimateMeteor_FallHeight;
        obj.transform.forward = -Vector3.up;
        if (obj.GetComponent<ExplosionProjectViewComponent>() != null)
        {
            obj.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }
    }

    public void PlaySpiralPatern()
    {
        StartCoroutine(_spawnSpiralPatern());
    }

    IEnumerator _spawnSpiralPatern()
    {
        for (int i = 0; i < spiralPatt_WaveCount; i++)
        {
            // Same wave layout as the spike spiral: radius and start angle grow by their gaps each
            // wave, centered on the boss.
            spawnByRadius(spiralPatt_FXIndex, transform.position,
                spiralPatt_Quantity, spiralPatt_InitialRadius + i * spiralPatt_RadiusGap,
                spiralPatt_initialAngle + spiralPatt_initialAngleGap * i,
                0, spiralPatt_bFaceFromInitPos, GetComponent<EnemyView>());

            float cloneTimeGap = spiralPatt_WaveTimeGap;
            while (cloneTimeGap > 0)
            {
                yield return 0;
                cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            }
        }
    }

    private void OnTeleportEffect()
    {
        teleportEffect.Play();
    }
}
