/*
 * Steers a spawned weapon holder to the player in three timed phases: a slow turn toward a raised
 * point, a bobbing hover, then a fast direct flight; on arrival it calls activateRotateWeap on
 * control and destroys itself.
 */
using UnityEngine;

public class WeaponAcquireHoming : MonoBehaviour
{
    public float rocketTurnSpeed = 3f;
    public float rocketSpeed = 45f;
    public float maxTurnTime = 2f;
    public float maxTurnTimeRocketSpeed = 80f;
    public WeaponAcquireControl control;

    internal Transform target = null;
    public Vector3 targetOffset;
    public Vector3 flyUpTargetOffset;
    public float randomOffset = 0;
    public float reachMaxTurnspeedTime = 0;
    public float reachMaxSpeed = 0;

    float timerSinceLaunch_Contor = 0;
    float objectLifeTimerValue;

    public float floatingDuration = 0;
    public float floatingMagnitude = 0;
    public float floatingTimeMul = 0;

    Vector3 targetPos
    {
        // Until maxTurnTime passes, the aim point is shifted by flyUpTargetOffset, so early flight
        // heads beside or above the player.
        get { return target.position + targetOffset + (timerSinceLaunch_Contor < (maxTurnTime) ? flyUpTargetOffset : Vector3.zero); }
    }

    float rocketTurnSpeedControlRatio
    {
        get
        {
            if (reachMaxTurnspeedTime == 0)
            {
                return 1;
            }
            // Ramps turn speed from 0 to full over reachMaxTurnspeedTime, and zero means full at
            // once; the speed ratio below works alike, e.g. reachMaxSpeed 0.5 gives half speed at
            // 0.25 seconds.
            return Mathf.Clamp(timerSinceLaunch_Contor / reachMaxTurnspeedTime, 0, 1);
        }
    }

    float rocketSpeedControlRatio
    {
        get
        {
            if (reachMaxSpeed == 0)
            {
                return 1;
            }
            return Mathf.Clamp(timerSinceLaunch_Contor / reachMaxSpeed, 0, 1);
        }
    }

    Vector3 floatingstart;

    bool bFloating = true;

    void Start()
    {
        timerSinceLaunch_Contor = 0;
        objectLifeTimerValue = 10;
    }

    void Update()
    {
        // The launch timer uses unscaled Time.deltaTime while motion is multiplied by TIMESCALE,
        // so phase lengths follow real time.
        timerSinceLaunch_Contor += Time.deltaTime;
        target = GM.Player.PlayerView.transform;
        if (target != null)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            if ((transform.position - targetPos).magnitude < 1)
            {
                control.activateRotateWeap();
                Destroy(gameObject);
            }
            Vector3 direction = (targetPos - transform.position);
            direction.Normalize();

			if (timerSinceLaunch_Contor > maxTurnTime) {
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (direction), Mathf.Clamp (rocketTurnSpeedControlRatio * rocketTurnSpeed * 3f * Time.deltaTime * GM.TimeManager.TIMESCALE, 0, 1));
			} else {
				// Updated on every frame of the turn phase, so the hover starts where that phase
				// left the holder.
				floatingstart = transform.position;
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (direction), Mathf.Clamp (rocketTurnSpeedControlRatio * rocketTurnSpeed * Time.deltaTime * GM.TimeManager.TIMESCALE, 0, 1));
			}
			if (timerSinceLaunch_Contor > maxTurnTime + floatingDuration) {
				transform.rotation = Quaternion.LookRotation (direction);
			}

			if (timerSinceLaunch_Contor > maxTurnTime && timerSinceLaunch_Contor < maxTurnTime + floatingDuration) {
				Vector3 pos = floatingstart;
				// During the hover x and z stay fixed and y swings by floatingMagnitude around the
				// start height.
				pos.y = floatingstart.y + Mathf.Cos (timerSinceLaunch_Contor * floatingTimeMul) * floatingMagnitude;
				transform.position = pos;
			} else {
				// After the hover each step is capped at the distance left to the player so the
				// holder cannot overshoot; before it, 9999 leaves the step uncapped.
				float currentMaxDistance = timerSinceLaunch_Contor > maxTurnTime + floatingDuration ? ((target.transform.position - transform.position).magnitude) : 9999f;
				transform.Translate (Vector3.forward * Mathf.Min ((timerSinceLaunch_Contor > maxTurnTime ? maxTurnTimeRocketSpeed : rocketSpeed) * Time.deltaTime * GM.TimeManager.TIMESCALE * rocketSpeedControlRatio, currentMaxDistance));
			}
        }
    }
}
