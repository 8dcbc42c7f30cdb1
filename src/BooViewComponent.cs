/*
 * Drives a dodge roll, kneeling and crying for an enemy through its EnemyView. OnDodge starts the
 * roll unless the current animator state is tagged to ignore damage. OnDodgeRotate stops the enemy
 * and stores dodgeTarget, which OnDodgeMove reads to face and tween the enemy there, so the rotate
 * step must come first.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class BooViewComponent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        enemyView = GetComponent<EnemyView>();
    }

    #region PUBLIC METHOD

    public void OnDodge()
    {
        if (enemyView.AnimationViewComponent.CurrentStateinfo.IsTag(AnimatorParameter.IGNORE_DAMAGE_STATE))
        {
            return;
        }

        enemyView.StopMove(0);
        enemyView.AnimationViewComponent.SetTrigger(AnimatorParameter.DODGE_ROLL);
    }

    public void OnDodgeRotate()
    {
        enemyView.StopMove(0);
        dodgeTarget = GetDodgeTarget();
    }

    public void OnDodgeMove()
    {
        var lookTarget = dodgeTarget - transform.position;
        lookTarget.Set(lookTarget.x, 0, lookTarget.z);
        // Turns the flat dodge direction -90° about the vertical, so the enemy faces across its
        // roll instead of along it.
        lookTarget = Quaternion.AngleAxis(-90, Vector3.up) * lookTarget;
        transform.rotation = Quaternion.LookRotation(lookTarget);
        // The tween reaches dodgeTarget over dodgeTime seconds.
        LeanTween.move(gameObject, dodgeTarget, dodgeTime);
    }

    public void KneelDown()
    {
        enemyView.AnimationViewComponent.SetTrigger(AnimatorParameter.KNEEL_DOWN);
        enemyView.AnimationViewComponent.ResetTrigger(AnimatorParameter.DODGE_ROLL);
        enemyView.StopMove(0);
    }

    public void OnCry()
    {
        enemyView.AnimationViewComponent.SetBool("Cry", true);
    }

    public void OnEndCry()
    {
        enemyView.AnimationViewComponent.SetBool("Cry", false);
    }

    public void BooStopMove()
    {
        enemyView.StopMove(0);
    }

    #endregion


    #region PRIVATE METHOD

    private Vector3 GetDodgeTarget()
    {
        // Asks for a point at a radius of 9 × 1.1–1.5, which is 9.9–13.5 units.
        var target = enemyView.Group.GetAroundMCPosition(transform.position, 9 * UnityEngine.Random.Range(1.1f, 1.5f), 45, 90, true);
        // A point within 5 units of the player is rejected and picked again with the 90–150
        // arguments; the second result is kept as it is.
        if (Vector3.Distance(target, GM.Player.PlayerView.transform.position) < 5)
        {
            target = enemyView.Group.GetAroundMCPosition(transform.position, 9 * UnityEngine.Random.Range(1.1f, 1.5f), 90, 150, true);
        }

        return target;
    }

    /// <summary>
    /// 보가 주인공을 바라보는 함수.
    /// </summary>
    private void BooLookAtPlayer()
    {
        var targetPos = GM.Player.PlayerView.GUEST_POSITION;
        var lookPos = targetPos - transform.position;
        transform.rotation = Quaternion.LookRotation(lookPos);
    }

    #endregion

    #region MEMBER VAR

    private EnemyView enemyView;
    private Vector3 dodgeTarget;

    public float dodgeTime = 0.5f;

    #endregion
}
