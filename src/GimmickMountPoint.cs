/*
 * Offers a mount interaction inside a trigger zone. The prompt UI appears when the player enters
 * without already climbing and hides on exit. An Interaction press while inside hands this point
 * to the player's Mount, subject to a one-second cooldown.
 */
using UnityEngine;
using DG.Tweening;
using ObreBex;

public class GimmickMountPoint : MonoBehaviour
{
    public GameObject ui;
    public int mountDirection;
    public Transform mountPoint;
    public Transform target;
    public Transform detachTarget;
    public float climbDuration = 3f;

    /// <summary>
    /// Seconds left before another Interaction press is accepted. Update lowers it every frame and
    /// a successful mount resets it to 1, so repeated presses within a second are ignored.
    /// </summary>
    private float limitClick = 1;

    void Update()
    {
        limitClick -= Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER) && GM.Player.PlayerView.ActionState != PlayerActionState.CLIMB)
            ui.SetActive(true);
    }

    void OnTriggerStay(Collider other)
    {
        if (SystemSingleton<GM>.Instance.Loading || (SingletonBehaviour<UIMan>.Instance.CurrentScreen != null
            && SingletonBehaviour<UIMan>.Instance.CurrentScreen.UIType != typeof(UIBattle)))
        {
            // If on other screen, default is battle screen
            return;
        }
        if (limitClick < 0 && other.CompareTag(Tags.PLAYER) && !GM.Controller.Locked)
        {
            if(GM.Controller.PlayerActions.Interaction.WasPressed){
                GM.Player.PlayerView.Mount (this);
                limitClick = 1;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER))
            ui.SetActive(false);
    }
}
