using UnityEngine;

public class Door : MonoBehaviour {
	public Animation animationDoor;
	bool bOpen = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The animation plays only once. Later calls are ignored.
	/// </summary>
	public void Open () {
		if (bOpen) return;

		animationDoor.Play ();
		bOpen = true;
	}
}
