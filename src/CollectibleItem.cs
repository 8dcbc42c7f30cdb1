using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ObreBex;

/// <summary>
/// Pooled drop: hops out in arcs, then may be collected, spiralling into the player before it
/// grants its reward and despawns.
/// </summary>
public class CollectibleItem:MonoBehaviour {

	public GameObject core;
	public GameObject coreEffect;

	//coordinate to move away from player the item when it just drop on the ground
	public Vector3 targetPosition;

	//use to calculate some calculation to move the item to random direction
	public int itemPosIndex;

	public string itemID;

	//when the item drop, check if is it auto-collect or just stay on the ground
	public bool autoCollect;
	//keep the position where the items were drop, dont scatter the item if true
	public bool dropAtCurrentPosition;
	//amount of the item dropped
	public int amount;

	const float absorbRange = 1.25f;
	const float collectRange = 10f;
	const float checkRange = 60f;
	const float dragDownThreshold = 50f;

	Vector3 desiredPosition;
	bool collecting = false;
	NavMeshHit navMeshHit;
	bool waitForCollect = false;

	private enum DROP_ITEM_STATE {
		MOVE_OUT,
		CHECK,
		COLLECT,
	}
	float radius = 0.75f;
	float radiusSpeed = 4f;
	float rotationSpeed = 1080f;
	float accelaration = 5f;
	float scaleSpeed = 1.5f;

	bool dropping = true;

	// This method should call each time when spawn the item
	public void StartPlay(bool keepPosition)
	{
		dropAtCurrentPosition = keepPosition;
		// Pooled objects keep the previous run's scale and flags, so they are reset before
		// playing.
		Reset ();
		StartCoroutine(Play());
	}

	// main behaviour when drop item, include 2 phase, move away from player, move forward to check this objects reach which area (inside NavMesh or not)
	public IEnumerator Play()
	{
		collecting = false;
		Vector3 distance = (this.transform.position - GM.Player.PlayerView.transform.position).normalized;
		// Each itemPosIndex turns the direction 30–40 degrees further, so index 3 lands around
		// 90–120 degrees. The length is 0.75–2 units, or 0 when keeping position.
		distance = Quaternion.AngleAxis(Random.Range(30f, 40f) * itemPosIndex, Vector3.up) * distance * (dropAtCurrentPosition ? 0f : Random.Range(0.75f, 2f));
		targetPosition = this.transform.position + distance;
		targetPosition.y = 0f;
		yield return StartCoroutine(ParapoleMovement());

		// Second, shorter hop covers a quarter of the first offset. Gold adds a third hop of a
		// fifth.
		targetPosition = this.transform.position + distance / 4f;
		yield return StartCoroutine(ParapoleMovement());
		MasterItem Item = GM.Service<ItemService>().GetMasterItem(itemID);
		if (Item != null && Item.Gold > 0) {
			targetPosition = this.transform.position + distance / 5f;
			targetPosition.y = 0f;
			yield return StartCoroutine(ParapoleMovement());
		}

		// Collection checks in Update and FixedUpdate wait until the hops finish.
		dropping = false;
		if(autoCollect){
			DoCollect();
		}
	}

	public void DoCollect(){
		if(!waitForCollect)
		{
			// Removes AutoDestruct so the item cannot vanish mid-absorb. waitForCollect makes
			// repeat calls no-ops until Reset.
			Destroy(GetComponent<AutoDestruct>());
			waitForCollect = true;
			StartCoroutine(DelayCollect());
		}
	}
	IEnumerator DelayCollect()
	{
		// A random 0.1–0.2 s delay staggers the pickup of items dropped together.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
		if(!collecting)
		{
			if(coreEffect != null) {
				coreEffect.SetActive(false);
			}
			collecting = true;
		}
	}

	IEnumerator ParapoleMovement()
	{
			yield return null;

			float target_Distance = Vector3.Distance(transform.position, targetPosition);
			float randomAngle = Random.Range(45, 75);
			// Range R = v²·sin(2θ)/g with g = dragDownThreshold, so this holds v². With R = 1 and
			// θ = 45, v² = 50, Vx = Vy = 5, and the flight lasts 0.2 s.
			float projectile_Velocity = target_Distance / (Mathf.Sin(2 * randomAngle * Mathf.Deg2Rad) / dragDownThreshold);

			float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(randomAngle * Mathf.Deg2Rad);
			float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(randomAngle * Mathf.Deg2Rad);

			float flightDuration = target_Distance / Vx;

			// Translate is local, so motion along local z heads toward the target.
			transform.rotation = Quaternion.LookRotation(targetPosition - transform.position);

			float elapse_time = 0;
			while (elapse_time < flightDuration)
			{
					// Vertical speed falls linearly by g per second of scaled time.
					transform.Translate(0, (Vy - (dragDownThreshold * elapse_time)) * Time.deltaTime * GM.TimeManager.TIMESCALE, Vx * Time.deltaTime * GM.TimeManager.TIMESCALE);
					elapse_time += Time.deltaTime * GM.TimeManager.TIMESCALE;
					yield return null;
			}
	}

	void FixedUpdate()
	{
		if(!dropping && !collecting)
		{
			bool sampleable = true;
			// With no NavMesh within 1 unit, or on an area not listed in NavMeshLayer.layers, the
			// item collects itself. On a listed area it waits for the player.
			if (NavMesh.SamplePosition(transform.position, out navMeshHit, 1f, NavMesh.AllAreas))
			{
				foreach (KeyValuePair<string, int> layer in NavMeshLayer.layers)
				{
					int layerMask = 1 << NavMesh.GetAreaFromName(layer.Key);
					if ((layerMask & navMeshHit.mask) != 0) {
						sampleable = false;
					}
				}
			}
			if(sampleable)
			{
				DoCollect();
			}
		}
	}

	void Update()
	{
		// check if the player is nearly collect the item?
		if (GM.Player.PlayerView != null && !dropping && !collecting)
		{
			// These are squared distances: 10 is about 3.16 units, and absorbRange 1.25 is about
			// 1.12 units.
			if ((transform.position - GM.Player.PlayerView.transform.position).sqrMagnitude <= collectRange)
			{
				DoCollect();
			}
		}

		// absorb the item until collect
		if(collecting)
		{
			// Orbit and pull-in speeds keep accelerating, so the spiral always closes.
			radiusSpeed += accelaration * Time.deltaTime * GM.TimeManager.TIMESCALE;
			rotationSpeed += accelaration * Time.deltaTime * GM.TimeManager.TIMESCALE;
			transform.RotateAround(GM.Player.PlayerView.transform.position, Vector3.up, rotationSpeed * Time.deltaTime * GM.TimeManager.TIMESCALE);
			// The ring radius of 0.75 lies inside the absorb distance, so reaching it completes
			// the pickup.
			desiredPosition = (transform.position - GM.Player.PlayerView.transform.position).normalized * radius + GM.Player.PlayerView.transform.position;

			transform.position = Vector3.MoveTowards (transform.position, desiredPosition, Time.deltaTime * GM.TimeManager.TIMESCALE * radiusSpeed);
			// Shrinks 1.5 per second of scaled time, reaching zero from scale 1 after about 0.67
			// s.
			float scale = transform.localScale.x - Time.deltaTime * GM.TimeManager.TIMESCALE * scaleSpeed;
			transform.localScale = new Vector3(scale, scale, scale);

			// it enough close to the player, start add the item
			if ((transform.position - GM.Player.PlayerView.transform.position).sqrMagnitude <= absorbRange) {

				StartCoroutine(DespawnObjectView()); // remove the item from scene
				MasterItem Item = GM.Service<ItemService>().GetMasterItem(itemID);
				if (Item != null && GM.Service<ItemService>().IsAutoConsumeItem(itemID)) {
					GM.Player.UseItem (itemID); // auto-consume item (no need to plug into slot)
				} else {
					 // got an item, check if its material.... add this to the backpack
					ReceiveItemResult result = new ReceiveItemResult ();
					// A zero amount grants nothing and shows no popup, but the cutscene check and
					// sound still run.
					if (amount > 0) {
							if (Item != null && amount > 0) {
								result = GM.Service<ItemService>().ReceiveItem(itemID, amount);
							}
							else if (itemID.StartsWith ("INK_")) {
									GM.Service<TattooService> ().BuyInk (itemID);
									result = new ReceiveItemResult () {
											code = BusinessResultCode.RECEIVE_ITEM_SUCCESSFUL,
											amount = amount,
											storageAmount = 0
									};
							} else {
									result = GM.Service<MaterialService> ().ReceiveMaterial (itemID, amount);
							}
					}
					// Experience items show no pickup popup. A full inventory adds a second popup
					// with the stored amount.
					if (Item == null || Item.EXP <= 0) {
							if (amount > 0)
									UIMan.Instance.GetHandler<UIBattle> ().ReceiveItem (itemID, result.amount, false);
							if (result.code == BusinessResultCode.RECEIVE_ITEM_INVENTORY_FULL) {
									UIMan.Instance.GetHandler<UIBattle> ().ReceiveItem (itemID, result.storageAmount, true);
							} else if (result.code == BusinessResultCode.RECEIVE_ITEM_UNSUCCESSFUL) {
									Logger.LogError ("full");
							}
					}
				}

				bool dragonCutscene = false;
				int count = 0;
				// Runs after granting, so the item just picked up counts toward owning every
				// dragon item.
				for (int i = 0; i < GlobalDefine.DRAGON_ITEMS.Length; i++) {
					if(itemID == GlobalDefine.DRAGON_ITEMS[i]) {
						dragonCutscene = true;
					}
					if (GM.Service<ItemService> ().GetUserItem (GlobalDefine.DRAGON_ITEMS [i]) != null) {
						count++;
					}
				}
				if(dragonCutscene && count == GlobalDefine.DRAGON_ITEMS.Length) {
					UIMan.Instance.ShowDialog<UIDragonCutscene>(new object[0]);
					GM.Storage.SaveGame(0);
				}

				// Reset sets dropping and clears collecting, so this branch cannot run again
				// before the end-of-frame despawn.
				Reset ();

            	if (Item != null) {
            		// play sfx specific for this collectable item
					if(Item.Gold > 0) {
						GM.Sound.PlayEffect(SoundType.SFX_COIN, null, false);
					} else if(Item.EXP > 0) {
						GM.Sound.PlayEffect(SoundType.SFX_GOKEN_SE_EXPGET_1, null, false);
					} else {
						GM.Sound.PlayEffect(SoundType.SFX_ITEMGET, null, false);
					}
            	}
			}
		}
	}

	// wait until this frame end and remove the item (to avoid method called in object that was removed, while it still executed)
	IEnumerator DespawnObjectView()
	{
		yield return new WaitForEndOfFrame();
		GM.ObjectPoolingManager.DespawnObject(this.gameObject, false);
	}

	/// <summary>
	/// Restores the speeds and scale that the absorb phase changes.
	/// </summary>
	public void Reset(){
		waitForCollect = false;
		autoCollect = false;
		radius = 0.75f;
		radiusSpeed = 4f;
		rotationSpeed = 1080f;
		accelaration = 5f;
		scaleSpeed = 1.5f;

		collecting = false;
		dropping = true;
		this.transform.localScale = Vector3.one;
	}
}
