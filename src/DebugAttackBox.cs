using UnityEngine;

public class DebugAttackBox : MonoBehaviour {

	public GameObject AtkBox;
	public GameObject AtkCircle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns a new root-level copy of the circle or box prefab. The caller owns it and must
	/// destroy it.
	/// </summary>
	public GameObject InitAttack(Transform t,bool isCircle = false){
	
		GameObject g = null;
		if (isCircle) {
			g = Instantiate (AtkCircle);
		} else {
			g = Instantiate (AtkBox);
		}

		return g;

	}
}
