/*
 * Applies a preset of camera effects when a PlayerView enters this trigger: a color blend, a cloud
 * shadow, and starting or stopping an environment particle effect. The same preset is also applied
 * in Awake and Start when the user info's LastCamTriggerID equals camTriggerID. RunTrigger writes
 * its own id into that user info before applying the effects, so the last trigger entered is the
 * one reapplied on initialization.
 */
using UnityEngine;

public class CameraEffectTrigger : MonoBehaviour
{

	

	[Header ("Camera Amplify Color")]
	public AmplifyColorType activeAmpilfyType;
	public float activeTime = 1.0f;
	public float blendValue = 1.0f;
	[Header ("Cloud Shadow")]
	public float activeCloudValue;
	public float initValue;
	public float gapValue;
	/// <summary>
	/// Level 1 yields initValue, and each level above adds one gapValue (see getCloudVal).
	/// </summary>
	public int cloudDarkLevel;

    [Header ("Active Particle System")]
    public EnvironmentEffName activeParticelEffName = EnvironmentEffName.none;
    public bool activeParticleLoop = false;
    public float activeParticleSpeed = 1.0f;

    [Header ("De-active Particle System")]
    public EnvironmentEffName deActiveParticelEffName = EnvironmentEffName.none;
    public float deActiveParticleTime = 1.0f;

    /// <summary>
    /// Matched against the saved LastCamTriggerID; an empty saved id returns early, so nothing
    /// matches it.
    /// </summary>
    public string camTriggerID = string.Empty;

    void Awake () {

        Logger.Log ("Check UserInfo last camera Trigger OnAwake.");
        var userData = GM.Service<UserInfoService> ().GetUserInfo ();
        if (userData == null || string.IsNullOrEmpty (userData.LastCamTriggerID))
            return;

        if (userData.LastCamTriggerID == camTriggerID) {
            RunTrigger ();
        }

    }
    // Use this for initialization
    void Start () {
        
        Logger.Log ("Check UserInfo last camera Trigger OnStart.");
        var userData = GM.Service<UserInfoService> ().GetUserInfo ();
        if (userData == null || string.IsNullOrEmpty (userData.LastCamTriggerID))
            return;

        // Awake has already made the same check, so a matching trigger applies its effects twice
        // during initialization.
        if (userData.LastCamTriggerID == camTriggerID) {
            RunTrigger ();
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter (Collider other) {
        if (other.gameObject.GetComponent<PlayerView> () != null) {
            RunTrigger ();
        }

    }

    float getCloudVal () {
        // For example initValue 0.2, gapValue 0.1 and level 3 give 0.2 + 0.1 * 2 = 0.4.
        return initValue + (gapValue * (cloudDarkLevel - 1));
    }

    void RunTrigger () {
        CameraEffectController camCtrl = null;
        // Prefers the controller registered on GM.Cam and falls back to a scene search; with
        // neither, nothing is saved or applied.
        if (GM.Cam.CAM_FX_CONTROLLER != null) {
            camCtrl = GM.Cam.CAM_FX_CONTROLLER;
        } else
            camCtrl = GameObject.FindObjectOfType<CameraEffectController> ();

        if (camCtrl == null)
            return;

        // save last trigger id
        if (GM.Service<UserInfoService> ().GetUserInfo () != null)
            GM.Service<UserInfoService> ().GetUserInfo ().LastCamTriggerID = camTriggerID;

        //change color
        camCtrl.ActiveAmplifyColor (activeAmpilfyType, activeTime, blendValue);

        //cloud shadow
        camCtrl.CloudActive (activeCloudValue, getCloudVal (), 2f);

        //active particle effect
        if (activeParticelEffName != EnvironmentEffName.none)
            camCtrl.playParticleEffect (activeParticelEffName, true, activeParticleSpeed);

        //deactive particle effect
        if (deActiveParticelEffName != EnvironmentEffName.none)
            camCtrl.stopParticleEffect (deActiveParticelEffName, deActiveParticleTime);

    }
}
