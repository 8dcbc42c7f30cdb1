/*
 * Snowman boss attacks: holding and throwing a snowball, a breath that launches cone effects one
 * after another, a punch slam with falling icicles around the player, bark effects and camera
 * shake. LookAtPlayer sets a flag, so Update turns the snowman toward the player every frame until
 * throwBall clears it. Balls cloned by preThrow are tracked in projectileList until thrown, so
 * cancelProjectile can destroy any that are still held. Timed sequences run as coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//Snow Man Viewcomponent

public class SnowManViewComponent : FXSpawnerBaseComponent
{
	/// <summary>
	/// Distance below which a thrown ball aims straight at the player instead of at throwAimTarget.
	/// </summary>
	public float closeExplodeRadius = 7;
    public GameObject snowballTemplate;
    public Transform holdAnchor;
    protected GameObject snowball;

    public GameObject barkTemplate;
    public Transform throwAimTarget;
    protected bool isInPreThrow = false;


    public float spawnGapMax;
    public GameObject[] spawnList;

    /// <summary>
    /// Balls currently held: preThrow adds them, the throw methods remove them, and
    /// cancelProjectile destroys whatever remains.
    /// </summary>
    public List<GameObject> projectileList = new List<GameObject>();

    public GameObject punchSlamTemplate;
    public Transform punchSlamAnchor;

    public GameObject[] barkFXList;
    public Transform[] barkFXAnchorList;

    [Header("Icicle")]
    public int FStar_Index;
    public float FStar_Duration;
    float FStar_time;
    public float FStar_TimeGap;
    public float FStar_Radius;
    public float FStar_StartY = 30;
    public int FStar_CountPerTime;

	public float shakeDuration = .6f;
	public float shakeSpeed = 6;
	public float shakeStrength = 1.5f;

    public void LookAtPlayer()
    {
        isInPreThrow = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (isInPreThrow)
        {
            _LookAtPlayer();
        }
    }

    public void _LookAtPlayer()
    {
        // LookRotation uses the full direction, so the snowman also tilts up or down when the
        // guest position's height differs from its own.
        Vector3 pos = GM.Player.PlayerView.GUEST_POSITION;
        Vector3 dir = pos - this.transform.position;
        this.transform.rotation = Quaternion.LookRotation(dir);
    }

	public void throwBall()
	{ 
        // preThrow must run first, or snowball is null here.
        projectileList.Remove(snowball);
        
        isInPreThrow = false;
		snowball.transform.parent = null;
		snowball.transform.forward = (throwAimTarget.position - snowball.transform.position).normalized;
		if ((GM.Player.PlayerView.transform.position - snowball.transform.position).magnitude < closeExplodeRadius)
		{
			snowball.transform.forward = (GM.Player.PlayerView.transform.position - snowball.transform.position).normalized;
		}
		snowball.GetComponent<SnowManBall>().Throw(GetComponent<EnemyView>());
		snowball = null;
	}

    public virtual void preThrow()
    {

        snowball = GM.Effect.CloneEffect(snowballTemplate, holdAnchor.position, holdAnchor.forward);
        
		snowball.transform.parent = holdAnchor;
		snowball.transform.localScale = Vector3.one;
        projectileList.Add(snowball);
	}

	public void startBreath()
    {
        GameObject bark = GM.Effect.CloneEffect(barkTemplate, barkTemplate.transform.position, barkTemplate.transform.forward);
        StartCoroutine(spawnCone());
    }

    IEnumerator spawnCone()
    {
        // Spawns spawnList entries in ascending order, waiting about spawnGapMax scaled seconds
        // before each one, the first included; for example, three entries with gap 0.5 spawn at
        // roughly 0.5, 1.0 and 1.5 seconds.
        int len = spawnList.Length - 1;
        float spawnGap = spawnGapMax;
        while (len >= 0)
        {
            while (spawnGap > 0)
            {
                spawnGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
                yield return 0;
            }
            // Converts the countdown into an ascending index: len 2, 1, 0 gives indices 0, 1, 2
            // for three entries.
            spawnConeByIndex(spawnList.Length - len - 1);
            len -= 1;
            spawnGap = spawnGapMax;
        }

    }
    void spawnConeByIndex(int index)
    {
        // Each entry is cloned at its template's own transform and needs an
        // ExplosionProjectViewComponent.
        GameObject g = GM.Effect.CloneEffect(spawnList[index], spawnList[index].transform.position, spawnList[index].transform.forward);
        g.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
    }

    public void PuchSlam()
    {

        GameObject punchGameObject = GM.Effect.CloneEffect(punchSlamTemplate, punchSlamAnchor.position, punchSlamAnchor.forward);
        
        StartCoroutine(spawnFallingStar());

        GM.Sound.PlayEffect("SFX_EBT_9005_EFFECT_ICE_FALL_ATTACK_1");
    }

    public void startBark()
    {
        for (int i = 0; i < barkFXList.Length; i++)
        {
            GameObject bark = GM.Effect.CloneEffect(barkFXList[i], barkFXAnchorList[i].position, barkFXAnchorList[i].forward);
            // Parenting keeps each bark effect attached to its anchor; barkFXAnchorList needs at
            // least as many entries as barkFXList.
            bark.transform.parent = barkFXAnchorList[i];
        }
    }

    /// <summary>
    /// The timer uses unscaled Time.deltaTime. Once it passes FStar_TimeGap, the elapsed time is
    /// subtracted from the remaining duration and FStar_CountPerTime icicles spawn; for example,
    /// duration 3 with gap 0.5 gives about six bursts. FStar_time is a field, so starting this
    /// coroutine again resets the countdown shared with any run already in progress.
    /// </summary>
    protected IEnumerator spawnFallingStar () {
		FStar_time = FStar_Duration;
		float timer = 0;
		while (FStar_time>0)
		{
			
			timer += Time.deltaTime;
			if ( timer > FStar_TimeGap)
			{
				FStar_time -= timer;
				timer = 0;
				for (int i=0; i<FStar_CountPerTime;i++)
				{
					execFallingStar(spawnFXatIndex (FStar_Index));
				}
			}
			yield return 0;
		}
	}

	public void execFallingStar(GameObject fx)
	{
		// Factor for converting degrees to radians, pi divided by 180.
		float DEG_TO_RAD = 0.017453292f;
		float ang = UnityEngine.Random.value * 360;
		// A random angle and a random fraction of FStar_Radius pick a point within that radius of
		// the player on x and z; because the fraction is uniform, points gather toward the centre.
		// The effect then starts at height FStar_StartY and is thrown straight down.
		Vector3 pos = GM.Player.PlayerView.transform.position + new Vector3 (UnityEngine.Random.value * FStar_Radius * Mathf.Cos (ang * DEG_TO_RAD), 0, UnityEngine.Random.value *  FStar_Radius * Mathf.Sin (ang * DEG_TO_RAD));
		pos.y = FStar_StartY;
		fx.transform.position = pos;
		fx.transform.forward = Vector3.down;
		fx.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
	}

    public void cancelProjectile()
    {
        // Takes the first held projectile, removes it from the list and destroys it, repeating
        // until the list is empty.
        while(projectileList.Count > 0) {
            GameObject snowball = projectileList[0];
            projectileList.Remove(snowball);
            Destroy(snowball);
        }
    }

	public void JumpSlamShake()
	{
		GM.Cam.mainCam.GetComponent<PerlinShake>().PlayPerlinShake(shakeDuration, shakeSpeed, shakeStrength);
	}
}
