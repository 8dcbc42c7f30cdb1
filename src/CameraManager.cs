/*
 * Wraps the scene's ProCamera2D follow camera. SetUp fetches Camera.main and the ProCamera2D
 * instance, adds a CameraShake component to the camera object and makes the player view a follow
 * target, so it must run before any method or property that touches the camera. Zoom and Resume
 * swap the follow target and tween the orthographic size, and Update times the hand-off between
 * them. Shake and LockAtPosition switch following off through Enable.
 */
using UnityEngine;

using Com.LuisPedroFonseca.ProCamera2D;
using UnityStandardAssets.ImageEffects;
using ObreBex;

[Startup(StartupType.PREFAB, typeof(GM))]
public class CameraManager : MonoBehaviour, IManager<CameraManager>
{
    #region Camera Declarations
    public Camera mainCam;
    private BlurOptimized blur;
    #endregion
    #region Zoom variables
    /// <summary>
    /// Target last given to Zoom; Resume removes it, and so does a later Zoom on a player view.
    /// </summary>
    private Transform currentTarget;
    private float originalSize;
    private float resumeTime;
    /// <summary>
    /// Seconds left in the zoom-in phase; -1 means no zoom is pending, which keeps Update from
    /// calling Resume.
    /// </summary>
    private float zoomTime = -1;
    #endregion

    public bool IsFocusDone { get; private set; }

    public bool IsMoving { get; set; }

    private ProCamera2D proCamInstance;

    private CameraShake shaker;

    public bool Blur
    {
        get
        {
            if (blur == null)
            {
                blur = proCamInstance.GetComponent<BlurOptimized>();
            }
            return blur.enabled;
        }
        set
        {
            if (blur == null)
            {
                blur = proCamInstance.GetComponent<BlurOptimized>();
            }
            blur.enabled = value;
        }
    }

    private CameraEffectController camEffectController;

    public CameraEffectController CAM_FX_CONTROLLER
    {
        get
        {
            return camEffectController;
        }
    }

    public bool IsReady { get; set; }

    public CameraManager Init()
    {
        if (IsReady)
        {
            return this;
        }

        IsReady = true;

        return this;
    }
    public void LockAtPosition(float x, float z)
    {
        Enable(false);
        proCamInstance.MoveCameraInstantlyToPosition(new Vector2(x, z));
        IsFocusDone = true;
    }

    public void Enable(bool enable)
    {
        proCamInstance.enabled = enable;
        proCamInstance.FollowHorizontal = enable;
        proCamInstance.FollowVertical = enable;
    }

    void Update()
    {
        // Counts down scaled by the game time scale; once it reaches zero or below, the next frame
        // takes the else branch and resumes if a resume duration was set. Example: Zoom(t, 1, 2)
        // gives zoomTime 1 and resumeTime 1, so after one scaled second Resume tweens back over
        // one second.
        if (zoomTime > 0)
        {
            zoomTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            IsFocusDone = zoomTime <= 0;
        }
        else if (zoomTime != -1 && resumeTime > 0 )
            Resume();
    }

    public void SetUp()
    {
        mainCam = Camera.main;
        proCamInstance = ProCamera2D.Instance;

        shaker = proCamInstance.gameObject.AddComponent<CameraShake>();

        proCamInstance.AddCameraTarget(GM.Player.PlayerView.transform);
        proCamInstance.Reset();

        if (mainCam != null)
        {
            camEffectController = mainCam.GetComponent<CameraEffectController>();
        }
    }

    public void Shake(float amount, float duration)
    {
        if (proCamInstance != null)
        {
            Enable(false);
            // Enable fits Action<bool>; CameraShake calls it with true when the shake ends, which
            // turns following back on.
            shaker.Shake(amount, duration, Enable);
        }
    }

    public void Zoom(Transform target, float amount, float time, bool autoResume = true)
    {
        originalSize = mainCam.orthographicSize;
        IsFocusDone = false;
        // With autoResume the total time is split evenly between zooming in and zooming back;
        // without it resumeTime is -1 and the caller must call Resume.
        if (autoResume)
        {
            zoomTime = time / 2;
            resumeTime = time / 2;
        }
        else
        {
            zoomTime = time;
            resumeTime = -1f;
        }
        
        // A non-player target replaces the player as the follow target; a player target replaces
        // whatever the previous Zoom added.
        if (target.GetComponent<PlayerView>() == null)
        {
            proCamInstance.RemoveCameraTarget(GM.Player.PlayerView.transform);
            proCamInstance.AddCameraTarget( target );
        }
        else
        {
            if (currentTarget != null)
            {
                proCamInstance.RemoveCameraTarget(currentTarget);
            }
            proCamInstance.AddCameraTarget(target);
        }
        currentTarget = target;

        LeanTween.value(this.gameObject, originalSize, originalSize + amount, zoomTime).setOnUpdate(
            (float size) =>
            {
                mainCam.orthographicSize = size;
            }).setIgnoreTimeScale(true);        
    }

    public void Resume(float time = -1)
    {
        // Clearing zoomTime first stops Update from calling Resume again on later frames.
        zoomTime = -1;

        proCamInstance.RemoveCameraTarget(currentTarget, 0.5f);
        proCamInstance.AddCameraTarget(GM.Player.PlayerView.transform, 1f, 1f, 0f, Vector2.zero);

        // After a Zoom without autoResume, the duration passed here is used instead.
        if (resumeTime == -1)
        {
            resumeTime = time;
        }

        LeanTween.value(this.gameObject, mainCam.orthographicSize, originalSize, resumeTime).setOnUpdate(
            (float size) =>
            {
                mainCam.orthographicSize = size;
            }).setIgnoreTimeScale(true);
    }

    public void Reset()
    {
        proCamInstance.Reset();
    }
}
