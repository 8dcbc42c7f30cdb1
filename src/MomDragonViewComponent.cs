/*
 * Drives a boss enemy's weapon element aura and its elemental attack effects. Each Pre* method
 * switches the weapon to the matching element before its run* attack. PreCaneStab also stores the
 * player's position, and SpawnBlizzard later uses it to place the tornado. changeElement turns off
 * the previous weapon effect and trims the weapon mesh back to its first material. It then turns
 * on the elementDataList entry indexed by the enum value. The wave attacks run as coroutines that
 * wait between waves using time scaled by the game's time manager. The transformation step counts
 * a kill, spawns the replacement enemy by ID, disables the behaviour tree and deactivates this
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

//Mom Dragon Viewcomponent
//Consecutive Attacks script included

public class MomDragonViewComponent : FXSpawnerBaseComponent
{
	/// <summary>
	/// Member order matters: changeElement uses the enum's integer value as the index into
	/// elementDataList, and changeRandomElement picks from 0 to 4, one value per member listed
	/// here.
	/// </summary>
	public enum Element
    {
        Fire,
        Ice,
        Wind,
        Thunder,
        Poison
    }

    /// <summary>
    /// Pairs an element with its weapon effect object in the inspector; lookups here use only the
    /// array position, not the element field.
    /// </summary>
    [System.Serializable]
    public class ElementSkillInfo
    {
        public Element element;

		public GameObject weapElement;
    }
    public Element curElement;
	public ElementSkillInfo[] elementDataList;

	/// <summary>
	/// The weapon effect that is currently active; it is null until the first changeElement call,
	/// which then skips the deactivation step.
	/// </summary>
	public GameObject curWeaponFX;

	public SkinnedMeshRenderer weaponMesh;

	//Blizzard
	public GameObject blizzardTemplate;
	/// <summary>
	/// Written by PreCaneStab and read by SpawnBlizzard, so the tornado lands where the player
	/// stood when the wind-up began rather than where they are at impact.
	/// </summary>
	Vector3 thunderTornadoSpawnPos;
	/// <summary>
	/// Enemy ID instanced on transformation; OnTransformingToDragon restores this default if the
	/// field is left null or empty.
	/// </summary>
	public string transformingID = "EBT_9012";
	public float blizzard_shakeDuration = 1.5f;
	public float blizzard_shakeSpeed = 50;
	public float blizzard_shakeMagnitude = .5f;

	public bool bRadiusPattern;

	/// <summary>
	/// For wave i the ring radius is InitialRadius + i * RadiusGap and the start angle is
	/// initialAngle + i * initialAngleGap; for example, radius 3 with gap 2 gives radii 3, 5 and 7
	/// over three waves.
	/// </summary>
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
	public float explLine_WaveTimeGap;
	public bool explLine_bReversedHoz;
	public bool explLine_bReversedVer;

	[Header("IceSharpUp")]
	public int iceSharpUpIndex;

	[Header("ThunderTornado")]
	public int blizzard_index;

	[Header("FireTornado")]
	public int fireTornado_FXIndex;
	public int fireTornado_Quantity;
	public int fireTornado_WaveCount;
	public float fireTornado_InitialRadius;
	public float fireTornado_RadiusGap;
	public float fireTornado_WaveTimeGap;
	public float fireTornado_initialAngle;
	public float fireTornado_initialAngleGap;
	public bool fireTornado_bFaceFromInitPos;

	[Header("poisonGlobe")]
	public int poisonGlobe_FXIndex;
	public int poisonGlobe_Quantity;
	public int poisonGlobe_WaveCount;
	public float poisonGlobe_InitialRadius;
	public float poisonGlobe_RadiusGap;
	public float poisonGlobe_WaveTimeGap;
	public float poisonGlobe_initialAngle;
	public float poisonGlobe_initialAngleGap;
	public bool poisonGlobe_bFaceFromInitPos;

	/// <summary>
	/// Each array lists the effect indices spawned together for one consecutive attack;
	/// spawnConsecutiveAtk maps index 0 to Atk1 through index 4 to Atk5.
	/// </summary>
	[Header("WindDragon")]
	public int[] windDragonAtk1Index;
	public int[] windDragonAtk2Index;
	public int[] windDragonAtk3Index;
	public int[] windDragonAtk4Index;
	public int[] windDragonAtk5Index;

	[Header("SpreadBothHand")]
	public int SpreadBothHand_FXIndex;
	public int dragonFormAppear_FXIndex;

	public int teleport_FXIndex;
	public int doneTeleport_FXIndex;

	/// <summary>
	/// Kept so that detachBothHandFx can unparent the effect spawned by goSpreadHand, which
	/// therefore has to run first.
	/// </summary>
	GameObject bothhandFx;
	GameObject dragonFormAppearFX;
	// Use this for initialization
	void Start ()
	{
		// Picks a random element at start so the weapon has an active effect before any Pre* call.
		changeRandomElement ();
		// Registers doneTeleport as the teleport completion callback, which needs a
		// TeleportViewComponent on the same object.
		GetComponent<TeleportViewComponent>().teleportDoneDel = doneTeleport;
	}

	public void runCaneStab()
    {
		SpawnBlizzard();
    }

	public void runCaneShake()
    {
		StartCoroutine(spawnPoisonGlobe());
	}

	public void runCaneForward()
    {
		spawnFXatIndex(iceSharpUpIndex);
	}

    public void runCaneHold()
    {
		StartCoroutine(spawnFireTornado());
	}

	public void PreCaneStab()
    {
		thunderTornadoSpawnPos = GM.Player.PlayerView.transform.position;
		changeElement(Element.Thunder);
    }

	public void PreConsecutive()
    {
		changeElement(Element.Wind);
	}

	public void PreCaneForward()
    {
		changeElement(Element.Ice);
	}

	public void PreCaneHold()
    {
		changeElement(Element.Fire);
	}

	public void PreCaneShake()
    {
		changeElement(Element.Poison);
	}

	public void changeRandomElement()
    {
		// Random.Range with int arguments excludes the upper bound, so this yields 0 to 4.
		changeElement((Element)Random.Range(0, 5));
	}

	public void changeElement(Element toElement)
    {
		print("changeElement to " + toElement.ToString());

		// On the very first call there is no previous effect, so this block is skipped.
		if (curWeaponFX != null)
        {
			curWeaponFX.GetComponent<PSMeshRendererUpdater>().Activation(false);
			curWeaponFX.SetActive(false);
			// Keeps only the first material on the weapon mesh, clearing any extra slots before
			// the next effect is set up.
			weaponMesh.materials = new Material[]{weaponMesh.materials[0]};
		}

		curElement = toElement;
		// elementDataList needs at least five entries, in the same order as Element, or this index
		// is out of range.
		curWeaponFX = elementDataList[(int)curElement].weapElement;
		curWeaponFX.SetActive(true);

		// Refreshes the new effect against the mesh before activating it.
		curWeaponFX.GetComponent<PSMeshRendererUpdater>().UpdateMeshEffect ();
		curWeaponFX.GetComponent<PSMeshRendererUpdater>().Activation(true);
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Picks a random weapon element and runs the poison globe wave pattern.
	/// </summary>
	public void spawnPatternAttack(int index)
	{
		changeRandomElement ();
		StartCoroutine(spawnPoisonGlobe ());
	}

	/// <summary>
	/// Spawns one ring per wave, then waits explPatt_WaveTimeGap seconds of scaled time; with
	/// TIMESCALE 0.5 a 1 second gap takes 2 real seconds, and with TIMESCALE 0 the wait never ends.
	/// </summary>
	IEnumerator spawnExplosionPatternRadius ()
	{
		for (int i = 0; i < explPatt_WaveCount; i++)
		{
			spawnByRadius (explPatt_FXIndex, transform.position, explPatt_Quantity, explPatt_InitialRadius + i * explPatt_RadiusGap,
				explPatt_initialAngle + explPatt_initialAngleGap * i, 0, explPatt_bFaceFromInitPos, GetComponent<EnemyView> ());

			// A gap of zero or less skips the wait, so the next wave spawns in the same frame.
			float cloneTimeGap = explPatt_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return 0;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	IEnumerator spawnExplosionPatternLine ()
	{
		// The player position is read once, so every wave is laid out around where the player
		// stood when the coroutine started.
		Vector3 charPos = GM.Player.PlayerView.transform.position;
		// The horizontal step is the offset's x divided by half the quantity, with y and z zeroed;
		// for example, x 10 and quantity 5 give a step of 4 along x.
		Vector3 lineSpawnGapHoz = explLine_CharOffset / ((float)explLine_Quantity / 2);
		lineSpawnGapHoz.y = 0;
		lineSpawnGapHoz.z = 0;
		// The step between waves keeps only z, dividing the offset's z by half the wave count; for
		// example, z 6 and 3 waves give a step of 4.
		Vector3 lineSpawnGapVer = explLine_CharOffset / ((float)explLine_WaveCount / 2);
		lineSpawnGapVer.y = 0;
		lineSpawnGapVer.x = 0;
		for (int i = 0; i < explLine_WaveCount; i++)
		{
			Vector3 newStartOffset = explLine_CharOffset;
			// With a reversal flag set, odd waves mirror the offset's x (horizontal flag) or z
			// (vertical flag), so consecutive lines start from opposite sides.
			newStartOffset.x = explLine_bReversedHoz ? i % 2 == 0 ? newStartOffset.x : -newStartOffset.x : newStartOffset.x;
			newStartOffset.z = explLine_bReversedVer ? i % 2 == 0 ? newStartOffset.z : -newStartOffset.z : newStartOffset.z;
			// Each wave starts at the player position minus the possibly mirrored offset, moved i
			// vertical steps; with vertical reversal on, odd waves move the opposite way.
			Vector3 startPos = charPos - newStartOffset + lineSpawnGapVer * i * (explLine_bReversedVer && i % 2 != 0 ? -1 : 1);
			// With horizontal reversal on, odd waves pass a negated step, so those lines run back
			// the other way.
			spawnByLine (explLine_FXIndex, startPos, explLine_Quantity, 
				explLine_bReversedHoz ? i % 2 == 0 ? lineSpawnGapHoz : -lineSpawnGapHoz : lineSpawnGapHoz, explLine_SpawnTimeGap, GetComponent<EnemyView> ());

			float cloneTimeGap = explLine_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return 0;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	public void SpawnBlizzard()
	{
		// Shakes the main camera with the blizzard settings, then places the effect at the stored
		// player position, flattened to y 0.
		GM.Cam.mainCam.GetComponent<PerlinShake>().PlayPerlinShake(blizzard_shakeDuration, blizzard_shakeSpeed, blizzard_shakeMagnitude);
		var tornadoFX = spawnFXatIndex(blizzard_index);
		Vector3 groundPos = thunderTornadoSpawnPos;
		groundPos.y = 0;
		tornadoFX.transform.position = groundPos;
	}

	/// <summary>
	/// Same wave timing and ring layout as spawnExplosionPatternRadius, using the fire tornado
	/// settings.
	/// </summary>
	IEnumerator spawnFireTornado ()
	{
		for (int i = 0; i < fireTornado_WaveCount; i++)
		{
			spawnByRadius (fireTornado_FXIndex, transform.position, fireTornado_Quantity, fireTornado_InitialRadius + i * fireTornado_RadiusGap,
				fireTornado_initialAngle + fireTornado_initialAngleGap * i, 0, fireTornado_bFaceFromInitPos, GetComponent<EnemyView> ());

			float cloneTimeGap = fireTornado_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return 0;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	/// <summary>
	/// Same wave timing and ring layout as spawnExplosionPatternRadius, using the poison globe
	/// settings.
	/// </summary>
	IEnumerator spawnPoisonGlobe ()
	{
		for (int i = 0; i < poisonGlobe_WaveCount; i++)
		{
			spawnByRadius (poisonGlobe_FXIndex, transform.position, poisonGlobe_Quantity, poisonGlobe_InitialRadius + i * poisonGlobe_RadiusGap,
				poisonGlobe_initialAngle + poisonGlobe_initialAngleGap * i, 0, poisonGlobe_bFaceFromInitPos, GetComponent<EnemyView> ());

			float cloneTimeGap = poisonGlobe_WaveTimeGap;
			while (cloneTimeGap > 0)
			{
				yield return 0;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
	}

	/// <summary>
	/// Any index outside 0 to 4 spawns nothing; each spawned effect needs an
	/// ExplosionProjectViewComponent and is thrown with this enemy's EnemyView.
	/// </summary>
	public void spawnConsecutiveAtk(int index)
	{
		switch (index) {
		case 0:
			for (int i = 0; i < windDragonAtk1Index.Length; i++)
				spawnFXatIndex (windDragonAtk1Index[i]).GetComponent<ExplosionProjectViewComponent> ().Throw(GetComponent<EnemyView>());
			break;
		case 1:
			for (int i = 0; i < windDragonAtk2Index.Length; i++)
				spawnFXatIndex (windDragonAtk2Index[i]).GetComponent<ExplosionProjectViewComponent> ().Throw(GetComponent<EnemyView>());
			break;
		case 2:
			for (int i = 0; i < windDragonAtk3Index.Length; i++)
				spawnFXatIndex (windDragonAtk3Index[i]).GetComponent<ExplosionProjectViewComponent> ().Throw(GetComponent<EnemyView>());
			break;
		case 3:
			for (int i = 0; i < windDragonAtk4Index.Length; i++)
				spawnFXatIndex (windDragonAtk4Index[i]).GetComponent<ExplosionProjectViewComponent> ().Throw(GetComponent<EnemyView>());
			break;
		case 4:
			for (int i = 0; i < windDragonAtk5Index.Length; i++)
				spawnFXatIndex (windDragonAtk5Index[i]).GetComponent<ExplosionProjectViewComponent> ().Throw(GetComponent<EnemyView>());
			break;
		default:
			break;
		}
	}

	void OnReachHPToTransforming()
	{
		// Sets the Animator's Transforming trigger.
		GetComponent<Animator>().SetTrigger("Transforming");
	}

    /// <summary>
    /// Stops movement, adds one to the saved kill count for this enemy's master ID, requests the
    /// new enemy, then disables the behaviour tree and deactivates this object. In the callback the
    /// new enemy is kept inactive during Setup, placed at the group's position facing 180 degrees
    /// about y, and then activated.
    /// </summary>
    void OnTransformingToDragon ()
	{
		if(string.IsNullOrEmpty(transformingID))
		{
			transformingID="EBT_9012";
		}
		EnemyView view = GetComponent<EnemyView>();
		view.StopMove(0);
		UserEnemy e = GM.Service<FieldService>().GetUserEnemy(view.Model.Master.Id);
		e.KillCount += 1;
		GM.Service<FieldService>().SaveUserEnemy(e);
		// Assigned only inside the InstanceView callback.
		EnemyView ev = null;
		ResourceRequest res = GM.Objects.InstanceView (transformingID, delegate(GameObject enemyObject) {
			ev = enemyObject.GetComponent<EnemyView>();
			enemyObject.SetActive(false);
			ev.Setup(view.Group, true);
			ev.transform.position = view.Group.transform.position;
			ev.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			ev.gameObject.SetActive(true);
			
			return;
		});

		
		BehaviorTree bt = GetComponent<BehaviorTree>(); 
		
		bt.DisableBehavior ();

		gameObject.SetActive(false);
	}

	public void goSpreadHand()
	{
		bothhandFx = spawnFXatIndex(SpreadBothHand_FXIndex);
	}

	public void detachBothHandFx()
	{
		print("detachBothHandFx");
		// Needs goSpreadHand to have run first; unparenting keeps the effect at its world position
		// instead of following the model.
		bothhandFx.transform.parent = null;

		spawnDragonFormAppearFX ();
	}

	public void spawnDragonFormAppearFX()
    {
		dragonFormAppearFX = spawnFXatIndex(dragonFormAppear_FXIndex);
		// Places the effect at the enemy group's position, detached from this object.
		dragonFormAppearFX.transform.position = GetComponent<EnemyView>().Group.transform.position;
		dragonFormAppearFX.transform.parent = null;

	}

	public void goTeleport()
    {
		spawnFXatIndex(teleport_FXIndex);
	}

	/// <summary>
	/// Called through the teleport completion callback set in Start.
	/// </summary>
	public void doneTeleport()
    {
		spawnFXatIndex(doneTeleport_FXIndex);
	}
}
