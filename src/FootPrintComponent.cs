/*
 * Plays the player's footstep sound. The sound manager and clip are cached in Start so each step
 * skips the lookup. It can also report whether the player's current nav layer is the one named
 * FootPrint.
 */
using UnityEngine;

public class FootPrintComponent : MonoBehaviour {

	private const string NavLayerAllowedFootPrint = "FootPrint";

	public Transform rightFootAnchor;
	public Transform leftFootAnchor;
	public GameObject footPrintPrefab;

	private Transform myTransf;
	private PlayerView playerView;
	private AudioClip _cachedFootStepClip;
	private SoundManager _cachedSoundManager;
 
	void Start () {
		
		myTransf = transform;
		playerView = GetComponent<PlayerView>();
		_cachedSoundManager = GM.Sound;
		_cachedFootStepClip = _cachedSoundManager.GetAudioClip(SoundType.SFX_PLAYER_FOOTSTEP);
	}

	public void FootSprint(int footIndex){
		_cachedSoundManager.PlayEffectCached(_cachedFootStepClip, SoundType.SFX_PLAYER_FOOTSTEP, null, false);
	}

	private bool IsNeedToPrintFootStep()
	{
		// Missing view components count as no footprint.
		if(playerView == null || playerView.TransformViewComponent == null)
		{
			return false;
		}

		if(playerView.TransformViewComponent.GET_NAV_LAYER.CompareTo(NavLayerAllowedFootPrint) == 0)
		{
			return true;
		}

		return false;

	}
}
