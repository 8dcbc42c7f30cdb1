/*
 * Plays the weapon-acquire sequence: a start call spawns homing holders that carry weapon clones,
 * and a holder reaching the player calls activateRotateWeap. That shows a ring of weapon anchors
 * and an effect under the rotate root. While the root is active, Update advances a scaled timer,
 * fades material alpha and hides the root after rotateDuration. weapIndex is shared state that
 * sets how many anchors and which effect appear. The all-five variant sets bRelease5Time so
 * arriving holders skip the ring, then shows it itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class WeaponAcquireControl : MonoBehaviour {
		public float rotateDuration = 5f;
		public Transform retrieveAnchor;
		public GameObject[] weaponAnchorList;
		public GameObject weapRotateRoot;
		public GameObject weapStartRoot;
		public GameObject[] weaponCloneList;

		public List<Material> rotateWeapMaterialList = new List<Material>();
		public Material[] weaponMaterialList;
		public Renderer[] rotateWeaponList;
		public GameObject[] fxByWeaponList;
		/// <summary>
		/// Start alpha for materials not sharing the shader of weaponMaterialList[0]; materials
		/// sharing it start from 1.
		/// </summary>
		public float weapMatStartAlpha = 0.39215687f;

		float timer = 0;
		public float lerpMul = 0;
		public MyEaseType colorLerpEase;

		public int testIndex = 0;
		public GameObject homingTemplate;
		public float release5TimeDelay = 0.2f;
		public float release5FxDelay = 1f;
		public float[] flyUpTargetOffsetList;
		public float maxTurnTimeReduction = 0.2f;
		public float floatingTimeReduction = 0.03f;
		/// <summary>
		/// Number of anchors shown in the ring, 1 to 5; it stays 1 until a start call sets it.
		/// </summary>
		int weapIndex = 1;

		/// <summary>
		/// True during the all-five sequence, making activateRotateWeap return early; a single
		/// start call clears it.
		/// </summary>
		bool bRelease5Time = false;

		void Start () {
				foreach (var oneRenderer in rotateWeaponList) {
						// Every material of every renderer in rotateWeaponList is gathered here,
						// because the fade and reset methods write alpha only into this list.
						foreach (var oneMat in oneRenderer.materials) {
								rotateWeapMaterialList.Add (oneMat);
						}
				}
				weapStartRoot.SetActive (false);
				for (int i = 0; i < weaponAnchorList.Length; i++) {
						weaponAnchorList [i].SetActive (false);
				}
		}

		void Update () {
				if (weapRotateRoot.activeSelf) {
						timer += Time.deltaTime * GM.TimeManager.TIMESCALE;
						weaponAlphaLerp ();
						if (timer > rotateDuration) {
								weapRotateRoot.SetActive (false);
						}
				}
		}

		public void startEventAcquireWeapon (int index, Transform anchor) {
				bRelease5Time = false;

				// Only 1 to 5 are accepted; weaponCloneList is read at index - 1, so it needs at
				// least five entries.
				if (index < 1 || index > 5) {
						Logger.LogWarning ("startEventAcquireWeapon OutOfRange");
						return;
				}

				weapIndex = index;

				GameObject holder = GameObject.Instantiate (homingTemplate);
				holder.SetActive (true);
				GameObject weap = GameObject.Instantiate (weaponCloneList [index - 1]);
				holder.transform.position = anchor.position;
				holder.transform.forward = Vector3.up;
				weap.transform.position = anchor.position;
				weap.transform.parent = holder.transform;
				holder.transform.localScale = Vector3.one * weapRotateRoot.transform.localScale.x;

				resetWeaponAlpha ();
		}

		public void startEventAcquireWeaponAll5 (Transform anchor) {
				bRelease5Time = true;
				StartCoroutine (_startEventAcquireWeaponAll5 (anchor));
		}

		IEnumerator _startEventAcquireWeaponAll5 (Transform anchor) {
				resetWeaponAlpha ();
				for (int i = 1; i < 6; i++) {
						weapIndex = i;

						GameObject holder = GameObject.Instantiate (homingTemplate);
						holder.SetActive (true);
						GameObject weap = GameObject.Instantiate (weaponCloneList [i - 1]);
						holder.transform.position = anchor.position;
						holder.transform.forward = Vector3.up;
						weap.transform.position = anchor.position;
						weap.transform.parent = holder.transform;
						holder.transform.localScale = Vector3.one * weapRotateRoot.transform.localScale.x;
						// Each weapon gets its own sideways fly-up offset and shorter turn and
						// float times; with the defaults the fifth holder loses 0.2 × 4 = 0.8 from
						// maxTurnTime and 0.03 × 4 = 0.12 from floatingDuration.
						holder.GetComponent<WeaponAcquireHoming> ().flyUpTargetOffset = flyUpTargetOffsetList [i - 1] * transform.right;
						holder.GetComponent<WeaponAcquireHoming> ().maxTurnTime -= maxTurnTimeReduction * (i - 1);
						holder.GetComponent<WeaponAcquireHoming> ().floatingDuration -= floatingTimeReduction * (i - 1);

						// Holders leave one at a time, release5TimeDelay apart; after the loop
						// weapIndex is 5, which activateAcquireWeaponAll5Fx then uses.
						yield return new WaitForSeconds (release5TimeDelay);
				}

				yield return new WaitForSeconds (release5FxDelay);
				activateAcquireWeaponAll5Fx ();
		}

		public void reset () {
				for (int i = 0; i < weaponAnchorList.Length; i++) {
						weaponAnchorList [i].SetActive (false);
				}
				for (int i = 0; i < fxByWeaponList.Length; i++) {
						fxByWeaponList [i].SetActive (false);
				}
		}

		public void activateRotateWeap () {
				if (bRelease5Time) {
						return;
				}

				reset ();
				timer = 0;
				weapRotateRoot.SetActive (true);
				weapRotateRoot.GetComponent<ltMotionTween> ().ReActivateLerp ();
				for (int i = 0; i < weapIndex; i++) {
						weaponAnchorList [i].SetActive (true);
						// Anchors are spread evenly around the y axis: with weapIndex 3 they face
						// 0, 120 and 240 degrees.
						weaponAnchorList [i].transform.rotation = Quaternion.Euler (new Vector3 (0, i * (360f / weapIndex), 0));
				}
				// One effect per weapon count, picked by weapIndex - 1.
				fxByWeaponList [weapIndex - 1].SetActive (true);
		}

		public void activateAcquireWeaponAll5Fx () {
				reset ();
				timer = 0;
				weapRotateRoot.SetActive (true);
				weapRotateRoot.GetComponent<ltMotionTween> ().ReActivateLerp ();
				for (int i = 0; i < weapIndex; i++) {
						weaponAnchorList [i].SetActive (true);
						weaponAnchorList [i].transform.rotation = Quaternion.Euler (new Vector3 (0, i * (360f / weapIndex), 0));
				}
				// Index 5 is the sixth entry, beyond any index activateRotateWeap can pick, so
				// fxByWeaponList needs six entries.
				fxByWeaponList [5].SetActive (true);
		}

		public void weaponAlphaLerp () {
				// The clamped timer gives progress 0 to 1 over rotateDuration; lerpMul is one
				// minus the eased progress and scales the alpha set below.
				lerpMul = 1 - (MyEase.easeTween (colorLerpEase, Mathf.Clamp (timer, 0, rotateDuration) / rotateDuration, 0, 1, 1f));

				for (int i = 0; i < rotateWeapMaterialList.Count; i++) {
						if (rotateWeapMaterialList [i].shader == weaponMaterialList [0].shader) {
								var tempColor = rotateWeapMaterialList [i].GetColor ("_TintColor");
								tempColor.a = lerpMul;
								rotateWeapMaterialList [i].SetColor ("_TintColor", tempColor);
						} else {
								var tempColor = rotateWeapMaterialList [i].GetColor ("_TintColor");
								tempColor.a = weapMatStartAlpha * lerpMul;
								rotateWeapMaterialList [i].SetColor ("_TintColor", tempColor);
						}
				}

		}

		public void resetWeaponAlpha () {
				for (int i = 0; i < rotateWeapMaterialList.Count; i++) {
						// Restores the same two start alphas that weaponAlphaLerp produces when
						// lerpMul is 1.
						if (rotateWeapMaterialList [i].shader == weaponMaterialList [0].shader) {
								var tempColor = rotateWeapMaterialList [i].GetColor ("_TintColor");
								tempColor.a = 1;
								rotateWeapMaterialList [i].SetColor ("_TintColor", tempColor);
						} else {
								var tempColor = rotateWeapMaterialList [i].GetColor ("_TintColor");
								tempColor.a = weapMatStartAlpha;
								rotateWeapMaterialList [i].SetColor ("_TintColor", tempColor);
						}
				}
		}
}
