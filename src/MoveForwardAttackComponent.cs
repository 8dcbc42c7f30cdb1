using UnityEngine;


/// <summary>
/// Tweens the enemy forward by moveDistance over attackDuration, and ends early if it hits a Tree
/// or MapCollider layer.
/// </summary>
public class MoveForwardAttackComponent : MonoBehaviour
{
    public bool isActive = false;
    public float moveDistance = 0;
    EnemyView enemyView;
    public ParticleSystem[] effect;

    private Vector3 targetAttack;

   void Start()
    {
        enemyView = GetComponent<EnemyView>();
    }

    public float attackDuration = 1f;
    public void MoveForwardAttack()
    {
        isActive = true;
        targetAttack = transform.position + transform.forward * moveDistance;
        LeanTween.move(this.gameObject, targetAttack, attackDuration).setOnComplete(StopAttack);
        foreach (var eff in effect)
        {
            eff.Play();
        }
    }

    
    /// <summary>
    /// The isActive guard lets the tween completion and a collision both call this, while the stop
    /// runs only once. A collision cancels the tween before calling this, so movement ends there.
    /// </summary>
    void StopAttack()
    {
        if (isActive)
        {
            isActive = false;
            enemyView.StopAttack();
            enemyView.AnimationViewComponent.SetTrigger("StopAtk");
            foreach (var eff in effect)
            {
                eff.Stop();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Tree") ||
            other.gameObject.layer == LayerMask.NameToLayer("MapCollider"))
        {
            if (isActive)
            {
                LeanTween.cancel(this.gameObject);
            }
            StopAttack();
        }
    }
}
