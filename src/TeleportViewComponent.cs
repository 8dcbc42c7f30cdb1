/*
 * Drives an enemy's teleport and rush moves using the EnemyView fetched in Start. The On methods
 * stop movement or set animator triggers, and the move methods reposition or tween the object and
 * toggle its navigation agent. teleportDoneDel fires after a teleport move.
 */
using UnityEngine;

public class TeleportViewComponent : MonoBehaviour
{
    public bool RushThrough;
    public float Range = 0.8f;
    public delegate void TeleportDoneDelegate();
    public TeleportDoneDelegate teleportDoneDel;

    private EnemyView view;

    void Start()
    {
        view = GetComponent<EnemyView>();
    }

    private void OnTeleport()
    {
        Logger.Log("OnTeleport");
        view.StopMove(0);
        view.AnimationViewComponent.SetTrigger("Teleport");
    }

    public void OnRushBack()
    {
        // Takes the direction from the enemy to its group's centre, turns it by a random -90 to 89
        // degrees, and places the enemy 55 units past the centre, roughly on the far side.
        transform.position =view.Group.transform.position +  Quaternion.AngleAxis(Random.Range(-90, 90), Vector3.up) * (view.Group.transform.position - transform.position).normalized * 55;
        view.AnimationViewComponent.SetTrigger("RushBack");
    }

    private void RushMoveBack()
    {
        // Tweens back to the group centre over 0.9 s while facing it; the agent turns back on only
        // when the tween completes.
        LeanTween.move(gameObject, view.Group.transform.position, 0.9f).setOnUpdate(ForceLookAtZoneCenter).setOnComplete(() =>
        {
            view.TransformViewComponent.Agent.enabled = true;
        });
}

    private void ForceLookAtZoneCenter(Vector3 vector, object Object)
    {
        transform.LookAt(view.Group.transform.position);
    }

    private void TeleportMove()
    {
        Logger.Log("TeleportMove");
        view.Teleport(Range);
        
        // For ids whose text holds this string, the agent turns back on here, since RushMove turns
        // it off for them.
        if (view.Model.Master.Id.ToString().Contains("9012"))
        {
            view.TransformViewComponent.Agent.enabled = true;
        }
        
        if (teleportDoneDel != null)
        {
            teleportDoneDel();
        }
    }

    void OnRush()
    {
        view.AnimationViewComponent.SetTrigger("Rush");
        view.StopMove(0);
    }
    
    void RushMove()
    {
        if (view.Model.Master.Id.ToString().Contains("9012"))
        {
            view.TransformViewComponent.Agent.enabled = false;
        }
        
        // Aims 55 units along the player direction with a random yaw of -2 to 1 degrees, then
        // flattens y to 0.
        var targetPosition = transform.position + Quaternion.AngleAxis(Random.Range(-2, 2), Vector3.up) * (GM.Player.PlayerView.transform.position - transform.position).normalized * 55;
        targetPosition.Set(targetPosition.x,0,targetPosition.z);
        view.transform.LookAt(targetPosition);
        LeanTween.move(gameObject, targetPosition, 0.5f);
    }

    private void OnTeleportCloseToPlayer()
    {
        transform.position = view.Group.GetAroundMCPosition(transform.position, 3f, 45, 90, true);
        transform.LookAt(GM.Player.PlayerView.transform.position);
    }
}
