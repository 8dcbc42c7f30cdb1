/*
 * Lunges an enemy toward the player with a short tween and stops its rigidbody force on request;
 * Start deactivates the object if either required component is missing.
 */
using UnityEngine;

public class TurtleFlyComponent : MonoBehaviour
{
    private RigidBodyViewComponent rigidView;
    private EnemyView enemyView;

    private void Start()
    {
        enemyView = GetComponent<EnemyView>();
        rigidView = GetComponent<RigidBodyViewComponent>();

        if (enemyView == null)
        {
            Logger.LogError(name + " doesn't has EnemyView");
            gameObject.SetActive(false);
        }

        if (rigidView == null)
        {
            Logger.LogError(name + " doesn't has RigidBodyViewComponent");
            gameObject.SetActive(false);
        }
    }


    public void OnFly()
    {
        // The offset is AttackRange long toward the player and turned by a random -30 to 29
        // degrees about local up; the tween scales it by 0.7 to 1.2.
        var direction = Quaternion.AngleAxis(Random.Range(-30, 30), transform.up) * (GM.Player.PlayerView.transform.position - transform.position).normalized * enemyView.Model.Master.AttackRange;
        LeanTween.move(gameObject, transform.position + direction * Random.Range(.7f, 1.2f), 0.6f);
        Logger.Log("Turtle Fly");
        
    }

    public void OnStopFly()
    {
        rigidView.StopForce();
    }
}
