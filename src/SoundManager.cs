/*
 * Plays background music and sound effects through two main AudioSources, plus a pool of extra
 * sources for looping or 3D effects. Music requests are queued and resolved once per frame in
 * LateUpdate. If the current track was requested it keeps playing; otherwise the first request is
 * loaded and played either at once or by a fade-out followed by ChangeMusic's fade-in. Each volume
 * is a per-sound level from the SoundService row multiplied by the user's level from settings.
 * Init applies the saved volume and mute settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObreBex;


[Startup (StartupType.PREFAB, typeof(GM), "")]
public class SoundManager : MonoBehaviour, IManager<SoundManager>
{
	/// <summary>
	/// One pending music request in the per-frame queue.
	/// </summary>
	class MusicInfo
	{
		public string id;
		public bool crossFade = true;
		public float fadeLength = 1;

		public MusicInfo (string id, bool crossFade, float fadeLength)
		{
			this.id = id;
			this.crossFade = crossFade;
			this.fadeLength = fadeLength;
		}
	}

	public AudioSource effectSource;
	public AudioSource musicSource;
	public bool muteMusic = false;
	public bool muteEffect = false;

	[SerializeField]
	AudioClip targetMusic;
	SoundType currentMusic = SoundType.NULL;
	string currentMusicId = null;

	[SerializeField, Range (0, 1)]
	float musicVolume = 1f;
	[SerializeField, Range (0, 1)]
	float effectVolume = 1f;
	/// <summary>
	/// User levels from settings. The audible volume is track level × user level, e.g. 0.8 × 0.5 =
	/// 0.4.
	/// </summary>
	float maxMusicVolume = 1;
	float maxEffectVolume = 1;
	[SerializeField]
	float fadeTime = 0;
	[SerializeField]
	float currentFadeTime = -1;
	public string musicFolder = "Music/";
	public string effectFolder = "SoundEffect/";

	List<AudioSource> sfxSources = new List<AudioSource> ();
	List<MusicInfo> lstMusicInfo = new List<MusicInfo> ();

	public bool IsReady {
		get;
		set;
	}

	public string CurrentMusicId{ get { return currentMusicId; } }

	#region IManager implementation
	public SoundManager Init ()
	{
		if (IsReady) {
			return this;
		}

		GameSettingData data = new GameSettingData (PlayerPrefs.GetString (GlobalDefine.GAME_SETTING));
		UpdateMusicVolume (data.BGMVolume);
		UpdateEffectVolume (data.SEVolume);

		// An AllSound value of 1 mutes both channels. A zero fade length is passed.
		bool mute = data.AllSound == 1;

		MuteEffect (mute, 0);
		MuteMusic (mute, 0);
		return this;
	}
	#endregion

	public void UpdateMusicVolume (float volume)
	{
		maxMusicVolume = volume;
		musicSource.volume = musicVolume * volume;
	}

	public void UpdateEffectVolume (float volume)
	{
		maxEffectVolume = volume;
		effectSource.volume = effectVolume * volume;
		// Pooled sources get the same volume as the shared effect source; destroyed entries
		// compare equal to null and are skipped.
		foreach (var item in sfxSources) {
			if (item != null)
				item.volume = effectSource.volume;
		}
	}

	public void PlayMusic (AudioClip clip)
	{
		musicSource.volume = musicVolume * maxMusicVolume;
		musicSource.clip = clip;
		
		musicSource.Play ();
	}

	public void PlayMusic (SoundType type, bool crossFade = true, float fadeLenght = 1)
	{
		AddMusicToList (type.ToString (), crossFade, fadeLenght);
	}

	void LateUpdate ()
	{
		CheckAndPlayMusicEveryFrame ();
	}

	void CheckAndPlayMusicEveryFrame ()
	{
		// While paused, requests are dropped rather than held for later.
		if (GM.TimeManager.Paused) {
			lstMusicInfo.Clear ();
			return;
		}

		bool checkCanPlayOtherMusic = false;
		// If the playing track is among this frame's requests, nothing changes, so asking for it
		// again never restarts it, even when other ids are queued.
		foreach (var item in lstMusicInfo) {
			if (item.id == CurrentMusicId) {
				checkCanPlayOtherMusic = true;
				break;
			}
		}

		if (!checkCanPlayOtherMusic) {
			if (lstMusicInfo.Count > 0) {
				// Only the first request of the frame is used; the others are discarded by the
				// Clear below.
				MusicInfo info = lstMusicInfo [0];
				MasterSound sound = GetSound (info.id, false);
				musicVolume = sound.Volume;
				currentMusicId = info.id;
				currentMusic = SoundType.NULL;

				AudioClip newClip = ResManager.LoadResource<AudioClip> (musicFolder + sound.File);
				if (!info.crossFade) {
					PlayMusic (newClip);
				} else {
					targetMusic = newClip;
					fadeTime = info.fadeLength;
					// A cross-fade spends half the length fading out and half fading in, e.g. 0.5
					// s + 0.5 s for a length of 1.
					StopMusic (fadeTime / 2, ChangeMusic);
				}
			}
		}

		lstMusicInfo.Clear ();
	}

	public void PlayMusic (string id, bool crossFade = true, float fadeLenght = 1)
	{
		AddMusicToList (id, crossFade, fadeLenght);


	}

	/// <summary>
	/// Skips the queue, discards pending requests and switches at once, without checking whether
	/// the id is already playing.
	/// </summary>
	public void InstantPlayMusic (string id, bool crossFade = false, float fadeLenght = 1)
	{
		lstMusicInfo.Clear ();

		MasterSound sound = GetSound (id, false);
		musicVolume = sound.Volume;
		currentMusicId = id;
		currentMusic = SoundType.NULL;

		AudioClip newClip = ResManager.LoadResource<AudioClip> (musicFolder + sound.File);
		if (!crossFade) {
			PlayMusic (newClip);
		} else {
			targetMusic = newClip;
			fadeTime = fadeLenght;
			StopMusic (fadeTime / 2, ChangeMusic);
		}
	}

	void AddMusicToList (string id, bool crossFade = true, float fadeLenght = 1)
	{
		// A duplicate id in the same frame is ignored, and the first request's fade settings are
		// kept.
		foreach (var item in lstMusicInfo) {
			if (item.id == id) {
				return;
			}
		}

		MusicInfo info = new MusicInfo (id, crossFade, fadeLenght);
		lstMusicInfo.Add (info);
	}

	void ChangeMusic (object arg)
	{
		PlayMusic (targetMusic);
		musicSource.volume = 0f;
		// Fades in from silence to track × user volume. Ignoring the time scale lets it run while
		// the game is paused.
		LeanTween.value (gameObject, 0f, musicVolume * maxMusicVolume, fadeTime / 2).setOnUpdate (OnUpdateMusicVolume).setIgnoreTimeScale (true);
	}

	public void PlayEffect (AudioClip clip, MasterSound setting, SoundPointView point = null, bool force2D = false)
	{
		MasterSFX sfx = setting as MasterSFX;
		effectVolume = setting.Volume;
		// Looping or 3D effects need their own source. Other effects go through PlayOneShot on the
		// shared source.
		if (sfx.ThreeD || sfx.Loop) {
			AudioSource sorce = null;
			if (sfx.ThreeD && !force2D) {
				// 3D effects use the sound point's own AudioSource with linear rolloff. Full
				// volume lasts to SizeX, then fades to silence at 1.5 × SizeX, e.g. 10 to 15.
				sorce = point.gameObject.GetComponent<AudioSource> ();
				sorce.spatialBlend = 1;
				sorce.rolloffMode = AudioRolloffMode.Linear;
				sorce.minDistance = point.Model.Master.SizeX;
				sorce.maxDistance = point.Model.Master.SizeX * 1.5f;
			} else {
				// A finished component on the manager object is reused, otherwise a new one is added.
				sorce = GetFreeSfxSource ();
			}
			sorce.mute = muteEffect;
			sorce.volume = effectVolume * maxEffectVolume;
			sorce.loop = sfx.Loop;
			sorce.clip = clip;
			sorce.Play ();
			// Tracking the source lets later mute, volume and stop calls reach it.
			if (!sfxSources.Contains (sorce))
				sfxSources.Add (sorce);
		} else {
			effectSource.volume = effectVolume * maxEffectVolume;
			effectSource.PlayOneShot (clip);
		}

	}

	AudioSource GetFreeSfxSource ()
	{
		// Destroyed sources are pruned. Only sources on this object are reused, so a sound point's
		// 3D source is never taken over.
		sfxSources.RemoveAll (s => s == null);
		foreach (var item in sfxSources) {
			if (item.gameObject == gameObject && !item.isPlaying) {
				return item;
			}
		}
		return gameObject.AddComponent<AudioSource> ();
	}

	public AudioClip GetAudioClip (SoundType type)
	{
		MasterSound sound = GetSound (type, true);
		return ResManager.LoadResource<AudioClip> (effectFolder + sound.File);
	}

	public void PlayEffectCached (AudioClip clip, SoundType type, SoundPointView point = null, bool force2D = false)
	{
		if (clip != null) {
			MasterSound sound = GetSound (type, true);
			PlayEffect (clip, sound, point, force2D);
		}
	}

	public void PlayEffect (SoundType type, SoundPointView point = null, bool force2D = false)
	{
		Logger.Log ("player effect sound " + type.ToString ());
		MasterSound sound = GetSound (type, true);
		AudioClip clip = ResManager.LoadResource<AudioClip> (effectFolder + sound.File);
		PlayEffect (clip, sound, point, force2D);
	}

	public void PlayEffect (string id, SoundPointView point = null, bool force2D = false)
	{
		MasterSound sound = GetSound (id, true);
		AudioClip clip = ResManager.LoadResource<AudioClip> (effectFolder + sound.File);
		PlayEffect (clip, sound, point, force2D);
	}

	public void StopMusic (float fadeLenght = 1, Action<object> onComplete = null)
	{
		// Only the volume is tweened. onComplete runs when it reaches zero, which is how the
		// cross-fade swaps clips.
		LeanTween.value (gameObject, musicSource.volume, 0, fadeLenght).setOnUpdate (OnUpdateMusicVolume).setOnComplete (onComplete).setIgnoreTimeScale (true);
	}

	public void StopEffect (float fadeLenght = 0.25f, Action<object> onComplete = null)
	{
		// The shared source fades out and is stopped by OnUpdateEffectVolume at zero. Pooled
		// sources below stop at once.
		LeanTween.value (gameObject, effectSource.volume, 0, fadeLenght).setOnUpdate (OnUpdateEffectVolume).setOnComplete (onComplete).setIgnoreTimeScale (true);

		foreach (var item in sfxSources) {
			if (item != null) {
				item.Stop ();
			}
		}
	}

	public void StopEffect (string id)
	{
		SoundType type = JsonParser.ParseEnum<SoundType> (id);
		StopEffect (type);
	}

	public void StopEffect (SoundType type)
	{
		MasterSound sound = GetSound (type, true);
		if (sound != null) {
			AudioClip clip = ResManager.LoadResource<AudioClip> (effectFolder + sound.File);
			
			foreach (var item in sfxSources) {
				// Sources are matched by comparing their clip with the one loaded for this type.
				if (item != null && item.clip == clip) {
					item.loop = false;
					item.Stop ();
				}
			}
		}
	}

	private void OnUpdateMusicVolume (float volume)
	{
		musicSource.volume = volume;
	}

	private void OnUpdateEffectVolume (float volume)
	{
		effectSource.volume = volume;
		// The volume stays at zero until the next PlayEffect sets it again.
		if (volume <= 0) {
			effectSource.Stop ();
		}
	}

	/// <summary>
	/// Re-requesting the current track goes through the queue, and since its id is current,
	/// LateUpdate leaves it playing instead of restarting it.
	/// </summary>
	public void MuteMusic (bool mute, float fadeLength = 1)
	{
		muteMusic = mute;
		musicSource.mute = mute;
		if (currentMusic != SoundType.NULL) {
			PlayMusic (currentMusic);
		} else if (!string.IsNullOrEmpty (currentMusicId)) {
			PlayMusic (currentMusicId);
		}
	}

	void SetMuteMusic (object arg)
	{
		musicSource.mute = true;
		musicSource.Stop ();
	}

	public void MuteEffect (bool mute, float fadeLength = 1)
	{
		muteEffect = mute;
		effectSource.mute = mute;

		foreach (var item in sfxSources) {
			if (item != null) {
				item.mute = mute;
			}
		}
	}

	void SetMuteEffect (object arg)
	{
		effectSource.mute = true;
		effectSource.Stop ();
	}

	/// <summary>
	/// isSfx selects the effect table or the background-music table in SoundService.
	/// </summary>
	public MasterSound GetSound (string id, bool isSfx)
	{
		if (isSfx) {
			return GM.Service<SoundService> ().GetSFXById (id);
		} else {
			return GM.Service<SoundService> ().GetBGMById (id);
		}
	}

	public MasterSound GetSound (SoundType type, bool isSfx)
	{
		return GetSound (type.ToString (), isSfx);
	}

	public void Preload (SoundType type)
	{
		MasterSound sound = GetSound (type, false);
		// Only music rows are preloaded: NULL and effect types have none, and nothing is loaded.
		if (sound == null)
			return;
		// Preloading also sets musicVolume to the track's level.
		musicVolume = sound.Volume;

		AudioClip newClip = ResManager.LoadResource<AudioClip> (musicFolder + sound.File);
	}
}
