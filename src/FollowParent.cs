using UnityEngine;

public class FollowParent : MonoBehaviour {

	Vector3 distance;
	Transform parent;

	// Use this for initialization
	void Start () {
		parent = transform.parent;
		// Detaching keeps only the parent's position offset; its rotation and scale no longer
		// apply. A parent must exist at Start.
		transform.parent = null;
		distance = parent.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = parent.position + distance;
	}
}
