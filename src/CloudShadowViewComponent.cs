/*
 * Fades a cloud object's material _Alpha and _AlphaClip toward requested values over a given time,
 * each in its own coroutine and LeanTween value tween. A new request cancels that property's
 * running tween by its stored id and waits to end of frame. It then tweens from the material's
 * current value, and completion resets the id to -1.
 */
using UnityEngine;
using System.Collections;

public class CloudShadowViewComponent : MonoBehaviour {

    public GameObject cloudObj;

    float cloudAppearTimer = 1.0f;
    /// <summary>
    /// Hold the running tween's uniqueId, or -1 when none is active.
    /// </summary>
    private int cloudAlphaTweenID = -1;
    private int cloudAlphaClipTweenID = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowCloud (float alpha, float alphaClip, float time) {
        StartCoroutine (PlayCloudAlphaTween (alpha, time));
        StartCoroutine (PlayCloudAlphaClipTween (alphaClip, time));
    }
    
    IEnumerator PlayCloudAlphaTween (float alpha, float time) {
        if (cloudAlphaTweenID >= 0) {
            LeanTween.cancel (cloudAlphaTweenID);
            yield return new WaitForEndOfFrame ();
        }

        // Renderer.material returns this renderer's own material instance, so the changes do not
        // reach the shared material asset.
        var cloudMat = cloudObj.GetComponent<Renderer> ().material;
        float curAlpha = cloudMat.GetFloat ("_Alpha");

        // An equal value starts no tween.
        if (curAlpha == alpha)
            yield break;

        cloudAlphaTweenID = LeanTween.value (gameObject, curAlpha, alpha, time)
            .setOnUpdate (OnCloudAlphaUpdate)
            .setOnComplete (OnCloudAlphaComplete).uniqueId;
    }

    IEnumerator PlayCloudAlphaClipTween (float alphaClip, float time) {
        if (cloudAlphaClipTweenID >= 0) {
            LeanTween.cancel (cloudAlphaClipTweenID);
            yield return new WaitForEndOfFrame ();
        }

        var cloudMat = cloudObj.GetComponent<Renderer> ().material;
        float curAlphaClip = cloudMat.GetFloat ("_AlphaClip");

        if (curAlphaClip == alphaClip)
            yield break;

        cloudAlphaClipTweenID = LeanTween.value (gameObject, curAlphaClip, alphaClip, time)
             .setOnUpdate (OnCloudAlphaClipUpdate)
            .setOnComplete (OnCloudAlphaClipComplete).uniqueId;
    }

    void OnCloudAlphaUpdate (float v) {
        var cloudMat = cloudObj.GetComponent<Renderer> ().material;
        cloudMat.SetFloat ("_Alpha", v);

    }
    void OnCloudAlphaComplete () {
        // Clearing the id tells the next request there is nothing to cancel.
        cloudAlphaTweenID = -1;
    }
    void OnCloudAlphaClipUpdate (float v) {
        var cloudMat = cloudObj.GetComponent<Renderer> ().material;
        cloudMat.SetFloat ("_AlphaClip", v);
    }
    void OnCloudAlphaClipComplete () {
        cloudAlphaClipTweenID = -1;
    }
}
