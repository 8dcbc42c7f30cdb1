/*
 * Throws this object in two ballistic arcs, first to targetDrop and then to targetDrop2. After
 * that it spirals in toward targetObject, gaining speed while it orbits. All motion is scaled by
 * GM.TimeManager.TIMESCALE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropSpere : MonoBehaviour
{
	public Transform targetObject;
	public Transform targetDrop;
	public Transform targetDrop2;

	float distance;
	float speed;
	bool beAbsobsing = false;
	// Use this for initialization
	IEnumerator Start()
	{
		distance = Vector3.Distance(transform.position, targetObject.position);
		speed = 0f;

		yield return StartCoroutine(CannonballMovement());

		// Start waits for the first arc to finish before swapping targets, so the second arc
		// begins where the first one ended.
		targetDrop = targetDrop2;

		yield return StartCoroutine(CannonballMovement());

		beAbsobsing = true;
	}

	IEnumerator CannonballMovement()
	{
		yield return null;
		//目標物と自機の距離
		float target_Distance = Vector3.Distance(transform.position, targetDrop.position);
		//np.p.sin(2 * rad_angle) / 9.8を使い飛距離から速度を割り出す
		float projectile_Velocity = target_Distance / (Mathf.Sin(Mathf.PI / 2f) / 10f);
		//ベクトルのx軸成分を出す
		// (π/4=45度)なので、cos45度だと root2 / 2が出る。それにベクトルを乗算して、水平方向の速度を求める
		float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(45 * Mathf.PI / 180);
		//ベクトルのy軸成分を出す
		float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(45 * Mathf.PI / 180);
		//目標物までの飛行時間 = 距離／速度(※速度にはベクトルも含まれているので垂直方向の速度を求めることもここでできる)
		float flightDuration = target_Distance / Vx;

		//砲弾を飛ばすという点で、その砲弾の矢印を目標の方に向けるように設置
		transform.rotation = Quaternion.LookRotation(targetDrop.position - transform.position);

		float elapse_time = 0;

		// The loop runs for flightDuration = d / Vx. With gravity 10 in the step below and Vy
		// equal to Vx at 45 degrees, the height returns to zero at the end. Example: d = 5 gives a
		// velocity term of 50, sqrt 7.07, Vx = Vy = 5, and a duration of 1 second (5·1 − 5·1² =
		// 0).
		while (elapse_time < flightDuration)
		{
			// Moves in local space after LookRotation: z is toward the target and y loses 10
			// units/s of speed per scaled second.
			transform.Translate(0, (Vy - (10 * elapse_time)) * Time.deltaTime * GM.TimeManager.TIMESCALE, Vx * Time.deltaTime * GM.TimeManager.TIMESCALE);

			elapse_time += Time.deltaTime * GM.TimeManager.TIMESCALE;

			yield return null;
		}

	}

	// Update is called once per frame
	void Update()
	{
		if (beAbsobsing)
		{
			// Speed grows by 4 per scaled second; each frame the object steps toward targetObject
			// and also orbits it at 10 degrees/s around world up.
			speed += 4.0f * Time.deltaTime * GM.TimeManager.TIMESCALE;
			transform.LookAt(targetObject);
			transform.Translate(transform.forward * Time.deltaTime * GM.TimeManager.TIMESCALE * speed, Space.World);


			transform.RotateAround(targetObject.position, Vector3.up, 10.0f * Time.deltaTime * GM.TimeManager.TIMESCALE);
		}
	}

	void OnTriggerEnter()
	{

	}

}
