/*
 * Spawns rings of thunder-strike effects around the boss, one ring per step of a coroutine, each
 * ring wider than the last.
 */
using UnityEngine;
using System.Collections;

public class LastBossDragonSkillController : EnemyAttackEffectViewComponent {
	public GameObject eff_ThunderStrike;
	public float thunderAreaRadius = 2f;
	public int strikeTime = 3;
	public int[] strikeNums = new int[] {3, 9, 15};
	public float thuderStrikeWaitDuration = 0.5f;
	public float offset = 0.1f;

	public void PlayFinalRoar() {
		StartCoroutine (DoThunderStrike ());
	}

	IEnumerator DoThunderStrike() {
		for (int i = 0; i < strikeTime; i++) {
			// With thunderAreaRadius 2 and strikeTime 3, the rings sit at about 0.67, 1.33 and 2
			// units.
			float radius = thunderAreaRadius / strikeTime * (i + 1);

			// strikeNums needs at least strikeTime entries; the defaults give 3, 9 and 15 strikes.
			for (int j = 0; j < strikeNums[i]; j++) {
				Vector3 distance = MY_TRANSF.forward * radius;
				// A random whole-degree yaw from 0 to 359 places each strike on the ring.
				distance = Quaternion.Euler(0, Random.Range(0, 360), 0) * distance;
				Vector3 spawnPosition = MY_TRANSF.position + distance;

				GameObject obj = GameObject.Instantiate (eff_ThunderStrike);
				obj.transform.position = spawnPosition;
				obj.transform.localScale = Vector3.one;
				obj.transform.eulerAngles = eff_ThunderStrike.transform.localEulerAngles;
				obj.SetActive (true);
			}

			yield return new WaitForSeconds (thuderStrikeWaitDuration);
		}
	}
}
