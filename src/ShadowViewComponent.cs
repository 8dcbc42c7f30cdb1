/*
 * Keeps a ground shadow following an observed transform at a fixed height. Optionally it shrinks
 * the shadow as the two move apart, and when the observed object is gone it can destroy itself.
 */
using UnityEngine;

public class ShadowViewComponent : MonoBehaviour {
	
	public Transform observeredTransform;
	public bool scaleSize;
	public Vector3 defaultScaleSize;
	public bool bDetachOnSpawn;
	public bool bDestroyWithObserver;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		// Any inspector value of defaultScaleSize is replaced by the scale the object has at
		// start.
		defaultScaleSize = transform.localScale;

		if(bDetachOnSpawn){
			transform.parent = null;
		}
	}
	
	public float multiple = 1f;
	public float maxDistance = 3f;
	Transform myTransform;
	void Update () {
		if(observeredTransform == null)
		{
			if(bDestroyWithObserver){
				Destroy(this.gameObject);
			}

			return;
		}
	
		Vector3 tempPos = observeredTransform.position;
		tempPos.y = 0.01f;
		// Covers a fixed fraction of the gap each frame; for example, multiple 1 with a
		// fixedDeltaTime of 0.02 closes 2% of the gap.
		myTransform.position = Vector3.Lerp(myTransform.position, tempPos, multiple * Time.fixedDeltaTime);

		if(scaleSize){
			float dist = Vector3.Distance(transform.position, observeredTransform.position);
			// At half of maxDistance the shadow is half size, and at maxDistance or beyond it
			// scales to zero.
			float scaleRate = 1f - Mathf.Clamp01(dist/maxDistance);



			float x = defaultScaleSize.x * scaleRate;
			float y = defaultScaleSize.y * scaleRate;
			float z = defaultScaleSize.z *  scaleRate;

			transform.localScale = new Vector3(x,y,z);

		}
	}
}
