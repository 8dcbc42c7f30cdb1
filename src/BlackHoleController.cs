/*
 * Drives an open or close of the child black-hole effects together with a circle fade.
 * PlayBlackHole starts a LeanTween value between MaxHole and 0. Each step goes to every black hole
 * and to a mapped fade offset. Reaching targetValue runs the callback and resets the state.
 */
using UnityEngine;
using System.Collections;

public class BlackHoleController : MonoBehaviour {

	public _2dxFX_BlackHole[] blackHoles;
	public _2dxFX_CircleFade circleFade;

	bool isRunning = false;

	[Range(0.0f,0.5f)]
	public float _Hole;
	
	System.Action onFinished;
	public float FadeMultiplier = 2;
	float targetValue = -1.0f;
	public float _time = 1.0f;
	float MaxHole = 0.5f;
	// Use this for initialization
	void Start () {
		blackHoles = this.GetComponentsInChildren<_2dxFX_BlackHole> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void PlayBlackHole(bool fadeIn = true,System.Action callback = null){
		// isRunning blocks further calls until callBackAtEndFrame clears it, so overlapping
		// requests are ignored rather than queued.
		if (isRunning)
			return;

		circleFade.gameObject.SetActive (true);
		foreach (var item in blackHoles) {
			item.gameObject.SetActive (true);
		}

		// open
		if (fadeIn) {
			targetValue = 0.0f;
			LeanTween.value (this.gameObject, OnHoleUpdate, MaxHole, 0, _time);
		} else {
			targetValue = 0.5f;
			LeanTween.value (this.gameObject, OnHoleUpdate, 0, MaxHole, _time);
		}

		// A null callback leaves any earlier onFinished in place.
		if (callback != null) {
			onFinished = callback;
		}

		isRunning = true;


	}


	void OnHoleUpdate(float value){
		
		UpdateHoleValue (value);

	}

	void UpdateHoleValue(float value){

		_Hole = value;

		foreach (var item in blackHoles) {
			item._Hole = _Hole;
		}


		// map 0 to MaxHole = -0.2 <-> 1.0
		float v = value / MaxHole;
		float range = 1.2f;
		// For example _Hole 0.25 gives v 0.5 and offset -0.2 + 0.6 = 0.4; 0 gives -0.2 and 0.5
		// gives 1.0.
		circleFade._Offset = -0.2f + (range * v);

		if (_Hole == targetValue) {
			StartCoroutine (callBackAtEndFrame ());
		}

	}

	IEnumerator callBackAtEndFrame(){
		yield return new WaitForEndOfFrame ();

		if (onFinished != null)
			onFinished ();

		// Only the closing run (target 0.5) hides the objects; after opening to 0 they stay
		// active.
		if (targetValue != 0) {
			circleFade.gameObject.SetActive (false);
			foreach (var item in blackHoles) {
				item.gameObject.SetActive (false);
			}
		}

		targetValue = -1.0f;
		isRunning = false;

	}
}
