/*
 * When the event fires, clones a particle object under this transform at the particle's position
 * and destroys the clone one second later.
 */
using UnityEngine;

public class ImageClonedViewComponent : MonoBehaviour {
	public GameObject particleObj;
	Transform MyTransform;
	public float trailTimeAlive = 1.0f;
	// Use this for initialization
	void Start () {
		MyTransform = transform;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClonedImageEvt(){
		CloneTrail();
	}

	void CloneTrail(){

		GameObject newObj = GameObject.Instantiate(particleObj);
		// Parenting keeps the clone moving with this object.
		newObj.transform.SetParent(MyTransform);
		newObj.transform.position = particleObj.transform.position;
		newObj.SetActive(true);
		Destroy(newObj,1f);
	}

	void CloneMesh(Mesh m){

	}
}
