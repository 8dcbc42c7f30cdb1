/*
 * Drives the camera's screen effects by tweening them with LeanTween: vignette intensity for a
 * dark cover, and the Amplify Color blend amount with a lookup and mask texture chosen per
 * AmplifyColorType. It also plays and stops on-camera particle views, which Start collects from
 * children and keys by their object names. It forwards black hole and cloud requests to their
 * controllers. Each tween's LeanTween id is kept in a field, so a new request cancels the running
 * one and starts again from the current value. DeactiveAllEffects resets particles, colour blend
 * and clouds at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CameraEffectController : MonoBehaviour
{
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignetteComponent;
    public float minVignettingValue = 0f;
    /// <summary>
    /// Target intensity when the cover is switched on; switching it off tweens to 0f.
    /// </summary>
    public float maxVignettingValue = .4f;

    public AmplifyColorEffect amplifyColorComponent;
    /// <summary>
    /// Indexed by the enum value minus one for every type above NONE, so blendTexs and blendMask
    /// must list the types in enum order with matching lengths.
    /// </summary>
    public Texture[] blendTexs;
    public Texture[] blendMask;

    public BlackHoleController blackHoleController;
    public CloudShadowViewComponent cloudView;

    #region Black Cover
    /// <summary>
    /// -1 means no cover tween is running; OnBlackCoverComplete puts it back.
    /// </summary>
    int blackCoverTweenID = -1;
    void Start()
    {
        ParticleSystemView[] pViews = GetComponentsInChildren<ParticleSystemView>();
        if (pViews != null && pViews.Length > 0)
        {
            foreach (ParticleSystemView pView in pViews)
            {
                // Enum.Parse throws if a child's object name is not an EnvironmentEffName member;
                // if two children share a name, the first one found is kept.
                EnvironmentEffName pName = (EnvironmentEffName)System.Enum.Parse(typeof(EnvironmentEffName), pView.transform.name);
                if (!OnCamParticleDict.ContainsKey(pName))
                {
                    OnCamParticleDict.Add(pName, pView);
                }
            }
        }
        // Replaces any inspector value with the first child BlackHoleController, or null;
        // ShowBlackHole checks for null.
        blackHoleController = GetComponentInChildren<BlackHoleController>();
    }

    public void ActiveCameraCover(bool active, float time = 1.0f)
    {
        if (active)
            StartCoroutine(StartBlackCoverTween(maxVignettingValue, time));
        else
            StartCoroutine(StartBlackCoverTween(0f, time));
    }
    /// <summary>
    /// Cancels the running tween and waits for the end of the frame before starting the next one.
    /// The new tween starts from the current intensity, so a reversal continues smoothly. Example:
    /// cover halfway at 0.2 toward 0.4, then ActiveCameraCover(false, 1) tweens 0.2 to 0 over a
    /// full second.
    /// </summary>
    IEnumerator StartBlackCoverTween(float value, float time)
    {
        if (blackCoverTweenID >= 0)
        {
            LeanTween.cancel(blackCoverTweenID);
            yield return new WaitForEndOfFrame();
        }
        // uniqueId is stored so that the next call can cancel this tween.
        blackCoverTweenID = LeanTween.value(gameObject, vignetteComponent.intensity, value, time)
        .setOnUpdate(OnBlackCoverEffectUpdate).setOnComplete(OnBlackCoverComplete).uniqueId;
    }
    void OnBlackCoverEffectUpdate(float f)
    {
        vignetteComponent.intensity = f;
    }

    void OnBlackCoverComplete()
    {
        blackCoverTweenID = -1;
    }
    #endregion

    #region Color effect
    int amplifyColorTweenID = -1;
    /// <summary>
    /// Last requested type, kept unshifted, so a repeat request with the same blend can be skipped.
    /// </summary>
    private AmplifyColorType curBlendType = AmplifyColorType.NONE;
    public void ActiveAmplifyColor(AmplifyColorType type, float time,float blendValue = 1f)
    {
        if (type != AmplifyColorType.NONE )
        {
            // A call with the same type and a BlendAmount already equal to blendValue does
            // nothing. If a tween is still moving toward that value, the amount differs, so the
            // tween restarts from where it is.
            if (curBlendType != type || amplifyColorComponent.BlendAmount != blendValue)
            {
                curBlendType = type;
                // NONE has no textures, so each value after it uses the slot one below its
                // number; curBlendType keeps the unshifted value.
                if (type > AmplifyColorType.NONE)
                    type--;
                
                amplifyColorComponent.LutBlendTexture = blendTexs[(int)type];
                amplifyColorComponent.MaskTexture = blendMask[(int)type];
            
                StartCoroutine(StartAmplifyTween(blendValue, time));
            }
        }
        else if (type == AmplifyColorType.NONE)
        {
            curBlendType = type;
            StartCoroutine(StartAmplifyTween(0f, time));
        }

    }
    /// <summary>
    /// Same cancel, wait and restart pattern as the cover tween, starting from the current
    /// BlendAmount.
    /// </summary>
    IEnumerator StartAmplifyTween(float value, float time)
    {
        if (amplifyColorTweenID >= 0)
        {
            LeanTween.cancel(amplifyColorTweenID);
            yield return new WaitForEndOfFrame();
        }
        amplifyColorTweenID = LeanTween.value(gameObject, amplifyColorComponent.BlendAmount, value, time)
        .setOnUpdate(OnAmplifyColorUpdate).setOnComplete(OnAmplifyColorComplete).uniqueId;

    }
    void OnAmplifyColorUpdate(float t)
    {
        amplifyColorComponent.BlendAmount = t;
    }
    void OnAmplifyColorComplete()
    {
        amplifyColorTweenID = -1;
        // The mask is cleared only when the finished tween left the blend at zero, as after a NONE
        // request.
        if (amplifyColorComponent.BlendAmount == 0)
            amplifyColorComponent.MaskTexture = null;
    }
    #endregion

    #region Particle Effect
    /// <summary>
    /// Filled once in Start; play and stop requests for names not in it are ignored.
    /// </summary>
    Dictionary<EnvironmentEffName, ParticleSystemView> OnCamParticleDict = new Dictionary<EnvironmentEffName, ParticleSystemView>();
    public void playParticleEffect(EnvironmentEffName eff_Name, bool loop = false, float speed = 1.0f)
    {
        if (!OnCamParticleDict.ContainsKey(eff_Name))
            return;
        OnCamParticleDict[eff_Name].RepSimulate(loop, speed);
    }
    public void stopParticleEffect(EnvironmentEffName eff_Name, float time = 1f)
    {
        if (!OnCamParticleDict.ContainsKey(eff_Name))
            return;
        OnCamParticleDict[eff_Name].Stop(time);
    }
    public void ShowBlackHole(bool fadeIn = true, System.Action callback = null)
    {
        if (blackHoleController != null)
        {
            blackHoleController.PlayBlackHole(fadeIn, callback);
        }
    }
    #endregion
    /// <summary>
    /// Particles stop with a 0.5 fade, the colour blend is set to 0 directly rather than tweened,
    /// clouds fade to 0 over 2 seconds, and the user's LastCamTriggerID is cleared when a user
    /// exists.
    /// </summary>
    public void DeactiveAllEffects()
    {
        foreach (var pPair in OnCamParticleDict)
        {
            pPair.Value.Stop(.5f);
        }
        amplifyColorComponent.BlendAmount = 0.0f;
        CloudActive(0, 0, 2f);
        UserInfo user = GM.Service<UserInfoService>().GetUserInfo();
        if (user != null)
            user.LastCamTriggerID = string.Empty;
    }
    public void CloudActive(float alpha,float alphaClip,float time)
    {
        cloudView.ShowCloud(alpha, alphaClip, time);
    }
}
