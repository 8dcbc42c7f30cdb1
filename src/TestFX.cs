/*
 * Spawns a named attack effect at an anchor on demand, and toggles the time manager's pause when E
 * is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestFX : MonoBehaviour {
		[System.Serializable]
		public class WeaponAttackFX
		{
				public string codename;
				public GameObject template;
		}

		public List<WeaponAttackFX> attackFXList;
		public Vector3 offset;
		public Transform anchor;

		public TimeManager timeMag;

		// Use this for initialization
		void Start () {
				
		}
	
		// Update is called once per frame
		void Update () {
				if (Input.GetKeyDown (KeyCode.E)) {
						print ("space e was pressed");

						timeMag.togglePause ();
				}
		}

		public void RunAttackFX (string codename) {
				// Find returns the first entry whose codename matches, or null if none does, so
				// duplicate codenames resolve to the earlier one.
				WeaponAttackFX temp = attackFXList.Find (m => m.codename == codename);
				if (temp == null) {
						Logger.LogError ("Cannot find fx");
						return;
				}
				GameObject cloneFX = GameObject.Instantiate (temp.template);
				cloneFX.SetActive (true);
				// The offset is added in world space and is not turned by the anchor's rotation.
				cloneFX.transform.position = anchor.position + offset;
				cloneFX.transform.rotation = anchor.rotation;
		}
}
