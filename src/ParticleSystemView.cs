/*
 * Drives a set of particle systems as one effect that is registered with the game's time manager.
 * RepSimulate starts or restarts the systems, and Stop turns looping off and starts a countdown
 * scaled by the manager's time scale. Once every system has passed its duration, Update hides or
 * destroys the main object. Registration happens in Start and is undone either on destroy or just
 * before that destroy.
 */
using UnityEngine;

public class ParticleSystemView : BaseObjectView {

    public float Speed = 1;
	
    public bool disableOnly = false;
    public ParticleSystem[] effectSystems;
    public GameObject mainObj;
    public bool mainCharOwner = false;
    
    /// <summary>
    /// A value of -1 means no stop countdown is pending; a positive value is the time left before
    /// the systems are deactivated.
    /// </summary>
    private float stopTime = -1;
    private bool isPlaying = false;

	// Use this for initialization
	void Start () {
		// A null or empty array is filled from this object and its children, so effects need no
		// manual setup in the inspector.
		if (effectSystems == null) {
			effectSystems = GetComponentsInChildren<ParticleSystem>();
		} else if (effectSystems.Length == 0) {
			effectSystems = GetComponentsInChildren<ParticleSystem>();
		}
        Logger.Log("ParticleSystemView.transform.Name: "+transform.name);
        //Đăng ký nhân vật sử dụng skill này với hệ thống
        GM.TimeManager.Registry(this, false, mainCharOwner);
	}
	
	// Update is called once per frame
	void Update () {
		if (stopTime > 0) {
			// The countdown uses scaled time: after Stop(1) with TIMESCALE at 0.5, the systems are
			// deactivated after about 2 real seconds.
			stopTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			if (stopTime <= 0) {
				foreach(ParticleSystem part in effectSystems){
					part.gameObject.SetActive(false);
				}
			}
		}
        // An empty effectSystems array leaves allStopped true, so the main object is hidden or
        // destroyed on the first frame.
        bool allStopped = true;
        foreach (ParticleSystem part in effectSystems)
        {
            if (part.time < part.main.duration)
            {
                allStopped = false;
            }
        }
        if (allStopped && mainObj != null)
        {
            // With disableOnly the object is only deactivated and stays registered, so it can be
            // shown again; otherwise it is unregistered first and then destroyed.
            if (disableOnly)
            {
                mainObj.SetActive(false);
            }
            else
            {
                GM.TimeManager.UnRegister(this);
                Destroy(mainObj);
            }
        }

    }

    public void setSpeed(float toSpeed) {
        // Returns early when the speed is unchanged, so the particle systems are not touched
        // again.
        if (Speed == toSpeed)
            return;

        Speed = toSpeed;
        foreach (ParticleSystem part in effectSystems) {
            part.playbackSpeed =  toSpeed;
        }
        
    }

    void OnDestroy()
    {
        // Unregisters only when GM.Exists reports true, so no time manager is looked up once GM is
        // gone.
        if (GM.Exists) GM.TimeManager.UnRegister(this);
    }


    public void RepSimulate(bool loop = false, float speed = 1)
    {
        // While the effect is marked as playing, further calls are ignored until Stop clears the
        // flag.
        if (isPlaying)
            return;
        foreach (ParticleSystem part in effectSystems)
        {
            part.gameObject.SetActive(true);
            part.loop = loop;
            part.playbackSpeed = speed;
        }
        // Cancels any countdown left by an earlier Stop, so the systems are not hidden partway
        // through the new run.
        stopTime = -1;
        isPlaying = true;
    }

    public void Stop(float fadeTime = 1f)
    {
        foreach (ParticleSystem part in effectSystems)
        {
            // Turning looping off lets each system finish its current cycle, after which the
            // duration check in Update can treat it as stopped.
            part.loop = false;
        }
        stopTime = fadeTime;
        isPlaying = false;
    }
}
