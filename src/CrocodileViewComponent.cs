/*
 * Handlers that start the crocodile's swim attack, stop it by halting movement and firing the
 * StopAtk trigger, and switch the swim attack hitbox on and off.
 */
using UnityEngine;

public class CrocodileViewComponent : MonoBehaviour {
    EnemyView view;

    /// <summary>
    /// The box starts hidden, is shown only by OnActiveSwimingAttackCollider and is hidden again by
    /// OnEndSwim; each use is skipped when it is unassigned.
    /// </summary>
    [SerializeField]
    private GameObject swimmingAttackBox;
    // Use this for initialization
    void Awake () {
            view = GetComponent<EnemyView>();

        if (swimmingAttackBox != null) swimmingAttackBox.SetActive(false);
    }

    void OnStartSwim()
    {
        view.Attack2();
    }

    void OnEndSwim()
    {
        view.StopMove();
        view.AnimationViewComponent.SetTrigger("StopAtk");
        if (swimmingAttackBox != null) swimmingAttackBox.SetActive(false);
    }

    void OnActiveSwimingAttackCollider()
    {
        if (swimmingAttackBox != null) swimmingAttackBox.SetActive(true);
    }
}
