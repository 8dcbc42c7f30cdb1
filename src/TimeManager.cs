/*
 * Drives short slow-motion effects by scaling the playback speed of registered animators and
 * particle views each frame. Objects join through Registry into three groups: the main character's
 * animation, particles belonging to the main character, and everything else. Play picks a
 * TimeData, and Update samples its speed curve along a timeline until the data's time runs out.
 * Update then resets every speed to 1. Pause and Resume freeze all groups, while a dead player
 * stops only the other animators. Init also asks Windows to keep the display on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using System.Runtime.InteropServices;

[Startup(StartupType.PREFAB, typeof(GM))]
public class TimeManager : MonoBehaviour, IManager<TimeManager>
{
	public float TIMESCALE {
		get { return m_speed; }
	}
	public bool Paused {
		get { return m_paused; }
	}

	#region PRIVATE_VARIABLES

	/// <summary>
	/// Current playback multiplier pushed to every registered target: 1 is normal speed and Pause
	/// sets it to 0.
	/// </summary>
	private float m_speed = 1f;
	/// <summary>
	/// Speed held across a pause so Resume can restore it.
	/// </summary>
	private float m_previousSpeed;
	private bool m_paused;
	/// <summary>
	/// Seconds elapsed in the current effect. Starting at 9999 makes Update's check m_timeLine &lt;
	/// time fail until Play sets it to 0.
	/// </summary>
	private float m_timeLine = 9999f;
	private List<Animator> m_listAnimator = new List<Animator>();
	private TimeData m_currentData;
	/// <summary>
	/// The active effect and its kind. Update clears them back to null and NONE when the timeline
	/// ends, and SLOW_OTHERS_ONLY leaves the main character group untouched.
	/// </summary>
	private TimeScaleType m_currentType;

	private AnimationViewComponent m_MainCharAnimation;

	#endregion

	#region PUBLIC_VARIABLES

	public List<ParticleSystemView> m_listParticlesView = new List<ParticleSystemView>();
	public List<ParticleSystemView> m_listMaincharParticlesView = new List<ParticleSystemView>();

	/// <summary>
	/// Indexed in Play's HIT case by the player's last weapon action value minus one.
	/// </summary>
	public TimeData[] m_hitDatas = new TimeData[5];
	public TimeData m_bossDiedTimeData = new TimeData();
	public TimeData m_slowOthersTimeData = new TimeData();

	#endregion


	[FlagsAttribute]
	public enum EXECUTION_STATE : uint
	{
		ES_AWAYMODE_REQUIRED = 0x00000040,
		ES_CONTINUOUS = 0x80000000,
		ES_DISPLAY_REQUIRED = 0x00000002,
		ES_SYSTEM_REQUIRED = 0x00000001
	}

	#region IManager

	public bool IsReady { get; set; }

	/// <summary>
	/// The IsReady guard makes repeat calls return at once, so KeepMonitorActive runs only on the
	/// first call.
	/// </summary>
	public TimeManager Init ()
	{
		if (this.IsReady) {
			return this;
		}
		this.IsReady = true;
		KeepMonitorActive ();

		return this;
	}

	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// Puts an object into one group. isMainChar replaces any earlier AnimationViewComponent and
	/// wins over isMCBelong. isMCBelong adds only the particle view. Any other object adds its
	/// Animator and particle view. Contains checks keep entries unique, and missing components are
	/// skipped.
	/// </summary>
	public void Registry (BaseObjectView objView, bool isMainChar = false, bool isMCBelong = false)
	{
		if (isMainChar) {
			m_MainCharAnimation = objView.GetComponent<AnimationViewComponent> ();
		} else if (isMCBelong) {
			ParticleSystemView par = objView.GetComponent<ParticleSystemView> ();
			if (par != null && !m_listMaincharParticlesView.Contains (par)) {
				m_listMaincharParticlesView.Add (par);
			}
		} else {
			Animator animator = objView.GetComponent<Animator> ();
			if (animator != null && !m_listAnimator.Contains (animator)) {
				m_listAnimator.Add (animator);
			}
		
			ParticleSystemView particle = objView.GetComponent<ParticleSystemView> ();
			if (particle != null && !m_listParticlesView.Contains (particle)) {
				m_listParticlesView.Add (particle);
			}
		}
	}

	public void togglePause ()
	{
		if (m_paused) {
			this.Resume ();
		} else {
			this.Pause ();
		}
	}

	#endregion

	#region UNITY_CORE_METHODS

	private void Update ()
	{
		// While the player is dead only the other animators are frozen. The timeline does not
		// advance, and particles and the main character keep their last speed.
		if (GM.Player.isDie) {
			foreach (Animator animator in m_listAnimator) {
				if (animator != null) {
					animator.speed = 0f;
				}
			}

			return;
		}

		// Paused frames zero every group on every frame, so targets registered during the pause
		// also stop, and the timeline stays where it was.
		if (m_paused) {
			foreach (Animator animator in m_listAnimator) {
				if (animator != null) {
					animator.speed = 0f;
				}
			}

			for (int i = 0; i < m_listParticlesView.Count; i++) {
				if (m_listParticlesView [i] != null) {
					m_listParticlesView [i].setSpeed (0f);
				}
			}

			if (m_MainCharAnimation != null) {
				m_MainCharAnimation.SetSpeed (0f);
			}

			for (int i = 0; i < m_listMaincharParticlesView.Count; i++) {
				if (m_listMaincharParticlesView [i] != null) {
					m_listMaincharParticlesView [i].setSpeed (0f);
				}
			}

			return;
		}

		// Destroyed entries compare equal to null. They are gathered here and removed after the
		// loops so the index-based loops are not shifted mid-iteration.
		List<Animator> removeAnimator = null;
		List<ParticleSystemView> removeParticle = null;

		// Example: with time 0.5 and a timeline of 0.25, the curve is sampled at 0.5. Once the
		// timeline is clamped to 0.5 this check fails, and the next frame takes the reset branch.
		if (m_currentData != null && m_timeLine < m_currentData.time) {
			m_speed = m_currentData.speedCurve.Evaluate (m_timeLine / m_currentData.time);

			// The timeline advances by frame time scaled by GM.TimeManager's TIMESCALE rather than
			// by real time alone.
			m_timeLine += Time.deltaTime * GM.TimeManager.TIMESCALE;
			m_timeLine = m_timeLine > m_currentData.time ? m_currentData.time : m_timeLine;

			// Main Char Animation
			if (m_currentType != TimeScaleType.SLOW_OTHERS_ONLY) {
				// Skipped for SLOW_OTHERS_ONLY, so the main character and its particles keep their
				// speed while everything else slows.
				m_MainCharAnimation.SetSpeed (m_speed);

				for (int i = 0; i < m_listMaincharParticlesView.Count; i++) {
					if (m_listMaincharParticlesView [i] != null) {
						m_listMaincharParticlesView [i].setSpeed (m_speed);
					} else {
						if (removeParticle == null) {
							removeParticle = new List<ParticleSystemView> ();
						}

						removeParticle.Add (m_listMaincharParticlesView [i]);
					}
				}
			}

			for (int i = 0; i < m_listParticlesView.Count; i++) {
				if (m_listParticlesView [i] != null) {
					m_listParticlesView [i].setSpeed (m_speed);
				} else {
					if (removeParticle == null) {
						removeParticle = new List<ParticleSystemView> ();
					}

					removeParticle.Add (m_listParticlesView [i]);
				}
			}

			for (int i = 0; i < m_listAnimator.Count; i++) {
				if (m_listAnimator [i] != null) {
					m_listAnimator [i].speed = m_speed;
				} else {
					if (removeAnimator == null) {
						removeAnimator = new List<Animator> ();
					}

					removeAnimator.Add (m_listAnimator [i]);
				}
			}
		} else {
			// Reached when no effect is active or its timeline has hit the end. Clearing
			// m_currentData here is what makes IsTimeScaleFinish return true.
			m_speed = 1f;
			m_currentData = null;
			m_currentType = TimeScaleType.NONE;

			if (m_MainCharAnimation != null) {
				m_MainCharAnimation.SetSpeed (m_speed);
			}

			for (int i = 0; i < m_listAnimator.Count; i++) {
				if (m_listAnimator [i] != null) {
					m_listAnimator [i].speed = m_speed;
				} else {
					if (removeAnimator == null) {
						removeAnimator = new List<Animator> ();
					}

					removeAnimator.Add (m_listAnimator [i]);
				}
			}

			for (int i = 0; i < m_listParticlesView.Count; i++) {
				if (m_listParticlesView [i] != null) {
					m_listParticlesView [i].setSpeed (m_speed);
				} else {
					if (removeParticle == null) {
						removeParticle = new List<ParticleSystemView> ();
					}

					removeParticle.Add (m_listParticlesView [i]);
				}

			}

			for (int i = 0; i < m_listMaincharParticlesView.Count; i++) {
				if (m_listMaincharParticlesView [i] != null) {
					m_listMaincharParticlesView [i].setSpeed (m_speed);
				} else {
					if (removeParticle == null) {
						removeParticle = new List<ParticleSystemView> ();
					}

					removeParticle.Add (m_listMaincharParticlesView [i]);
				}
			}
		}

		if (removeAnimator != null) {
			foreach (Animator r in removeAnimator) {
				m_listAnimator.Remove (r);
			}
		}

		// The collected entries may come from either particle list, so each is checked against
		// both.
		if (removeParticle != null) {
			foreach (ParticleSystemView r in removeParticle) {
				if (m_listMaincharParticlesView.Contains (r)) {
					m_listMaincharParticlesView.Remove (r);
				}

				if (m_listParticlesView.Contains (r)) {
					m_listParticlesView.Remove (r);
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Drops every registered animator and particle view but keeps the main character animation and
	/// any running effect.
	/// </summary>
	public void RestartCheckPoint ()
	{
		m_listAnimator.Clear ();
		m_listParticlesView.Clear ();
		m_listMaincharParticlesView.Clear ();
	}


	/// <summary>
	/// Removes the object's Animator and particle view from whichever lists hold them; the main
	/// character animation reference is left as it is.
	/// </summary>
	public void UnRegister (BaseObjectView objView)
	{
		Animator animator = objView.GetComponent<Animator> ();
		if (animator != null && m_listAnimator.Contains (animator)) {
			m_listAnimator.Remove (animator);
		}

		ParticleSystemView particle = objView.GetComponent<ParticleSystemView> ();
		if (particle != null && m_listParticlesView.Contains(particle)) {
			m_listParticlesView.Remove (particle);
		}

		ParticleSystemView particle1 = objView.GetComponent<ParticleSystemView> ();
		if (particle1 != null && m_listMaincharParticlesView.Contains(particle1)) {
			m_listMaincharParticlesView.Remove (particle1);
		}
	}

	/// <summary>
	/// The timeline restarts at 0 before the type check, so Play during SLOW_OTHERS_ONLY replays
	/// that effect from the start instead of switching. For HIT with no last weapon action,
	/// m_currentData keeps its previous value; if that was null, the next Update sets the type back
	/// to NONE.
	/// </summary>
	public void Play (TimeScaleType type)
	{
		m_timeLine = 0f;

		if (m_currentType == TimeScaleType.SLOW_OTHERS_ONLY) {
			return;
		}

		m_currentType = type;

		switch (type) {
		case TimeScaleType.HIT:
			if (GM.Player.LastWeaponAction != WeaponType.None) {
				// Weapon action values start at 1 after None, so value 1 maps to
				// m_hitDatas[0]; a value above 5 would run past the array.
				m_currentData = m_hitDatas [(int)GM.Player.LastWeaponAction - 1];
			}
			break;
		case TimeScaleType.BOSS_DIED:
			m_currentData = m_bossDiedTimeData;
			break;
		case TimeScaleType.SLOW_OTHERS_ONLY:
			m_currentData = m_slowOthersTimeData;
			break;
		}
	}

	public void Pause ()
	{
		// The guard keeps a second Pause from overwriting m_previousSpeed with the 0 set here.
		if (!this.m_paused) {
			m_paused = true;
			m_previousSpeed = m_speed;
			m_speed = 0f;
		}
	}

	public void Resume ()
	{
		if (m_paused) {
			this.m_paused = false;
			this.m_speed = this.m_previousSpeed;
		}
	}

	/// <summary>
	/// True once Update's reset branch has cleared the data, that is, after the effect ran its full
	/// time or when none was set.
	/// </summary>
	public bool IsTimeScaleFinish ()
	{
		return m_currentData == null;
	}

	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

	[DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
	private static extern int SystemParametersInfo( int uAction, int uParam, string lpvParam, int fuWinIni );
	private const int SPI_SETSCREENSAVETIMEOUT = 15;

	public void KeepMonitorActive()
	{
		// On Windows, ES_CONTINUOUS with ES_DISPLAY_REQUIRED asks the system to keep the display
		// on until the thread's execution state is changed again; other platforms return early.
		if (!OperatingSystem.IsWindows ()) {
			return;
		}
		SetThreadExecutionState( EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_DISPLAY_REQUIRED );
	}
}

[System.Serializable]
public class TimeData
{
	public float time;
	public WeaponType weapon;
	public AnimationCurve speedCurve;

	public TimeData ()
	{
	}

	public TimeData (float time, AnimationCurve speedCurve)
	{
		this.time = time;
		// Builds a new curve from the given keys so later edits to the caller's curve do not
		// change this data.
		this.speedCurve = new AnimationCurve (speedCurve.keys);
	}
}
