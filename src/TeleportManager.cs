/*
 * Runs a player teleport driven by an Animator. Arrive and ComeBack fire animator triggers, and
 * the animation calls the public methods here back as events. The player is marked Traveling with
 * its nav agent off, parented to this object's first child so it rides the animation, and its
 * local offset there is saved and reapplied when landing. PlayerJumpDown and UnlockInput detach
 * the player and restore movement. IsTeleporting is true from Arrive until UnlockInput.
 */
using UnityEngine;
using System.Collections;
using ObreBex;

[Startup(StartupType.PREFAB, typeof(GM))]
public class TeleportManager : MonoBehaviour, IManager<TeleportManager> {
    public TeleportManager() { }

    public bool IsReady { get; set; }
    public bool IsTeleporting = false;

    /// <summary>
    /// The object waits here while idle; Setup moves it onto the player.
    /// </summary>
    public Vector3 defaultPosition = new Vector3(999f, 999f, 999f);


    Animator animator;

    public TeleportManager Init() {
        if (IsReady) {
            return this;
        }

        IsReady = true;
        animator = GetComponent<Animator>();
        SetDefaultState();
        return this;
    }

    /// <summary>
    /// Teleport
    /// </summary>
    public void Arrive() {
        // Setup is also called directly, so the object moves to the player in the same frame as
        // the trigger.
        animator.SetTrigger("Arrive");
        Setup();
        GM.Cam.LockAtPosition(GM.Player.PlayerView.transform.position.x, GM.Player.PlayerView.transform.position.z);
        GM.Sound.PlayEffect(SoundType.SFX_TELEPORT_RIDE);
        IsTeleporting = true;
    }

    /// <summary>
    /// Animmation Event "Arrive"
    /// </summary>
    public void Setup() {
        GM.Player.currentTeleSate = PlayerManager.TeleState.Traveling;
        GM.Player.PlayerView.TransformViewComponent.transform.localEulerAngles = new Vector3(0, 180, 0);
        GM.Player.PlayerView.TransformViewComponent.Agent.enabled = false;
        transform.position = GM.Player.PlayerView.transform.position;
    }

    /// <summary>
    /// Animation Event "JumpUp"
    /// </summary>
    public void PlayerJumpUp() {
        GM.Player.PlayerView.JumpUpCloud();
    }

    /// <summary>
    /// Animation Event "DIve"	
    /// </summary>
    public void GetOffset() {
        // Setting parent keeps the world position, so localPosition then holds the player's offset
        // from the first child.
        GM.Player.PlayerView.transform.parent = transform.GetChild(0);
        Offset = GM.Player.PlayerView.transform.localPosition;
    }

    public void Complete() {
        SystemSingleton<GM>.Instance.Run();
    }

    /// <summary>
    /// Animation Event "TeleportGround"
    /// </summary>
    public void PlayerReadyDown() {
        GM.Player.PlayerView.transform.parent = transform.GetChild(0);
        // Reapplies the offset saved by GetOffset so the player lands at the same spot on the
        // moving child.
        GM.Player.PlayerView.transform.localPosition = Offset;
    }

    /// <summary>
    /// Teleport Back
    /// </summary>
    public void ComeBack(bool diffMap = false) {
        animator.SetTrigger("ComeBack");
    }


    System.Collections.IEnumerator _ComeBack() {
        yield return new WaitForSeconds(2.0f);
        animator.SetTrigger("ComeBack");
    }

    /// <summary>
    /// Animmation Event "ComeBackGround"
    /// </summary>
    public void PlayerJumpDown() {
        // A null parent returns the player to the scene root at its current world position; the
        // agent is turned back on so navigation resumes.
        GM.Player.PlayerView.gameObject.transform.parent = null;
        GM.Player.PlayerView.TransformViewComponent.Agent.enabled = true;
        GM.Player.PlayerView.JumpDownCloud();
    }

    /// <summary>
    /// Unlock Movements
    /// </summary>
    public void UnlockInput() {
        GM.Player.currentTeleSate = PlayerManager.TeleState.Available;
        GM.Cam.Enable(true);
        IsTeleporting = false;
    }

    public void SetDefaultState() {
        transform.position = defaultPosition;
    }

    bool bLocalLoading = false;
    public void StartLocalLoading() {
        bLocalLoading = true;
        ObreBex.UIMan.Loading.Show(true, true, false, false, string.Empty);
    }

    public void EndLocalLoading() {
        bLocalLoading = false;
        ObreBex.UIMan.Loading.Hide();
    }

    public void PlayLeaveSFX() {
        GM.Sound.PlayEffect(SoundType.SFX_TELEPORT_GETOFF);
    }

    private Vector3 Offset;
}
