/*
 * Runs a wandering ambient animal that wakes when the player comes within 20 units and walks short
 * random hops around its spawn point. It flees and hides when the player gets inside RunAwayRange,
 * then comes back after DisappearDuration. Coroutines pick each step by setting targetMove, speed,
 * rotation and MoveCompleteAction. Update alone moves the transform and, on arrival, runs that
 * one-shot callback, which schedules the next step. The shared Hiding flag keeps pending wander
 * steps from running while the animal is away. Flying animals flee by air and fly back, while
 * ground animals play Hide and Appear in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalViewComponent : MonoBehaviour
{
    public bool FlyingAnimal;
    /// <summary>
    /// Its enabled flag hides the body while the animal is away or reset out of range; Invisible
    /// and Visible toggle its GameObject instead.
    /// </summary>
    [SerializeField]
    private SkinnedMeshRenderer mesh
        ;

    public float Radius = 5;
    Vector3 originPos;
    public float walkSpeed = 5;
    public float runSpeed = 5;
    public float RunAwayRange = 7;

    public float DisappearDuration = 15;
    Animator _animator;

    /// <summary>
    /// True from Disappear until IdleAction or a new RandomMove clears it; while true, a RandomMove
    /// waking from its delay exits and the far-range reset in Update is skipped.
    /// </summary>
    bool Hiding = false;
    float speed;
    /// <summary>
    /// Destination that Update steers toward; null means standing still.
    /// </summary>
    Vector3? targetMove;
    /// <summary>
    /// Seconds Update waits after spawn before doing anything.
    /// </summary>
    float delayStart = 5;
    /// <summary>
    /// Set when the player first comes within 20 units so wandering starts once; cleared by the
    /// reset beyond 35 units.
    /// </summary>
    bool activated;


    /// <summary>
    /// Callback that Update runs once on arrival; each one assigned here sets itself back to null
    /// when run.
    /// </summary>
    private Action MoveCompleteAction;

    public bool EatAnim = true;
    public bool MoveAnim = true;
    void Start()
    {
        _animator = GetComponent<Animator>();
        if (_animator == null)
        {
            _animator = GetComponentInChildren<Animator>();
        }

        if (_animator == null)
        {
            // Every later trigger call needs an Animator, so an animal without one is removed.
            DestroyImmediate(gameObject);
        }

        originPos = transform.position;

    }

    private System.Collections.IEnumerator RandomMove(float delay)
    {
        Hiding = false;
        StopCoroutine(nameof(Appear));

        if (MoveAnim == false)
        {
            StartCoroutine(IdleAction());
            yield break;
        }
       
        yield return new WaitForSeconds(delay);

        // Disappear may have run during the wait.
        if (Hiding)
        {
            yield break;
        }

        var rndPos = UnityEngine.Random.insideUnitCircle * Radius;
        var target = new Vector3(rndPos.x, 0, rndPos.y) + originPos;
        var offset = target - transform.position;
        // Caps each hop at 1.5–2.5 units toward the random point: a point 4 units away gives a hop
        // of, say, 2 units toward it, while a point 1 unit away stays at 1 unit.
        offset = Vector3.ClampMagnitude(offset, UnityEngine.Random.Range(1.5f, 2.5f));

        _animator.SetTrigger("Walk");

        StopCoroutine(nameof(Eat));

        targetMove = transform.position + offset;
        // Update moves along transform.forward rather than toward targetMove, so facing must be
        // set whenever a target is assigned.
        transform.rotation = Quaternion.LookRotation(targetMove.Value - transform.position, Vector3.up);
        speed = walkSpeed;
        MoveCompleteAction = () =>
        {
            _animator.SetTrigger("Idle");
            if (MoveAnim)
            {
                // Started by name because StopCoroutine with a string stops only coroutines
                // started by name.
                StartCoroutine(nameof(RandomMove), UnityEngine.Random.Range(5f, 10f));
            }
            else
            {
                StartCoroutine(IdleAction());
            }
            if (EatAnim)
            {
                StartCoroutine(nameof(Eat), UnityEngine.Random.Range(2f, 4f));
            }
                
            targetMove = null;
            MoveCompleteAction = null;
        };
    }

    /// <summary>
    /// Fires the Eat trigger after eatDelay, then re-arms itself every 2–4 s until stopped by name.
    /// </summary>
    IEnumerator Eat(float eatDelay)
    {
        if (EatAnim == false)
        {
            yield break;
        }
        yield return new WaitForSeconds(eatDelay);

        _animator.SetTrigger("Eat");

        StartCoroutine(nameof(Eat), UnityEngine.Random.Range(2f, 4f));
        
    }


    void Disappear()
    {
        Hiding = true;
        StopCoroutine(nameof(Appear));
        StopCoroutine(nameof(RandomMove));
        _animator.ResetTrigger("Walk");

        if (EatAnim)
        {
            _animator.ResetTrigger("Eat");
            StopCoroutine(nameof(Eat));
        }
           

        if (FlyingAnimal)
        {
            

            // Picks a horizontal direction and a point 55 units out from the current position, set
            // to world height 20; the pitched LookRotation makes forward climb toward it.
            var circlePoint = UnityEngine.Random.insideUnitCircle;
            Vector3 rndPos = new Vector3(circlePoint.x, 0, circlePoint.y);
            rndPos.Normalize();
            rndPos *= 55;
            rndPos += transform.position;
            rndPos.Set(rndPos.x, 20, rndPos.z);

            _animator.SetTrigger("Hide");
            targetMove = rndPos;
            transform.rotation = Quaternion.LookRotation(targetMove.Value - transform.position, Vector3.up);
            speed = runSpeed;
            MoveCompleteAction = () =>
            {
                mesh.enabled = false;
                targetMove = null;

                StartCoroutine(AppearCountDown());
                MoveCompleteAction = null;
            };
        }
        else
        {
            // Ground animals stay in place: the shadow is hidden, movement is cleared and the
            // countdown starts.
            var shadow = GetComponentInChildren<ShadowViewComponent>();
            if (shadow)
            {
                shadow.gameObject.SetActive(false);
            }

            targetMove = null;
            MoveCompleteAction = null;
            _animator.SetTrigger("Hide");
            _animator.ResetTrigger("Idle");
            StartCoroutine(AppearCountDown());
        }

    }

    private void Update()
    {
        if (delayStart>0)
        {
            delayStart -= Time.deltaTime;
            return;
        }

        if (GM.Player == null || GM.Player.PlayerView == null)
        {
            return;
        }
        float distance = Vector3.Distance(transform.position, GM.Player.PlayerView.transform.position);

        // Wake-up, showing the mesh and fleeing all need the player within 20 units.
        if (distance < 20)
        {
            if (activated == false)
            {
                if (MoveAnim)
                {
                    StartCoroutine(RandomMove(UnityEngine.Random.Range(0, 0.5f)));
                }
                else
                {
                    StartCoroutine(IdleAction());
                }
                activated = true;
            }
            if (mesh.enabled == false)
            {
                mesh.enabled = true;
            }

            if (distance < RunAwayRange && Hiding == false)
            {
                Disappear();
            }
        }


        if (targetMove != null)
        {
            float moveDistance = Vector3.Distance(transform.position, targetMove.Value);


            if (FlyingAnimal && Hiding)
            {
                // A fleeing flyer that is returning to its spawn turns away again if the player is
                // within 2.5 × RunAwayRange (17.5 with the default 7). It levels its heading, aims
                // 55 ahead and 15 up, and hides again on arrival.
                if (targetMove != null && targetMove == originPos && distance< RunAwayRange*2.5f)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    targetMove = transform.position + transform.forward * 55 + Vector3.up * 15;
                    transform.rotation = Quaternion.LookRotation(targetMove.Value - transform.position, Vector3.up);
                    MoveCompleteAction = () =>
                    {
                        mesh.enabled = false;
                        targetMove = null;

                        StartCoroutine(AppearCountDown());
                        MoveCompleteAction = null;
                    };
                }
            }

            // Within 0.2 units it snaps onto the target and runs the callback; with no callback
            // set, the animal simply stays there.
            if (moveDistance > 0.2f)
            {
                transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward, speed * Time.deltaTime);
            }
            else if (MoveCompleteAction != null)
            {
                transform.position = targetMove.Value;
                MoveCompleteAction();
            }
        }

        // Beyond 35 units an awake, non-hiding animal is sent back to its spawn and hidden until
        // the player comes within 20 again.
        if (distance > 35 && Hiding == false && activated)
        {
            activated = false;
            StopCoroutine(nameof(Eat));
            StopCoroutine(nameof(RandomMove));
            targetMove = null;
            transform.position = originPos;
            mesh.enabled = false;

        }
    }

    IEnumerator AppearCountDown()
    {
        yield return new WaitForSeconds(DisappearDuration);

        // Flyers fly back to originPos with the mesh shown, then resume wandering at once or idle.
        if (FlyingAnimal)
        {
            _animator.SetTrigger("Hide");
            targetMove = originPos;
            transform.rotation = Quaternion.LookRotation(targetMove.Value - transform.position, Vector3.up);
            speed = runSpeed;
            mesh.enabled = true;
            MoveCompleteAction = () =>
            {
                targetMove = null;
                _animator.SetTrigger("Idle");
                if (MoveAnim)
                {
                    StartCoroutine(nameof(RandomMove), 0);
                }
                else
                {
                    StartCoroutine(IdleAction());
                }
                MoveCompleteAction = null;
            };
        }
        else
        {
            // Ground animals stay hidden while the player is within RunAwayRange, rechecking every
            // DisappearDuration/2 (7.5 s with the default 15).
            while (Vector3.Distance(transform.position, GM.Player.PlayerView.transform.position) < RunAwayRange)
            {
                yield return new WaitForSeconds(DisappearDuration/2);
            }
            StartCoroutine(nameof(Appear));
        }

    }


    /// <summary>
    /// Plays the appear animation and restores the shadow, then resumes wandering after 2.9 s in
    /// all or idles.
    /// </summary>
    IEnumerator Appear()
    {
        _animator.SetTrigger("Appear");

        var shadow = GetComponentInChildren<ShadowViewComponent>();
        if (shadow)
        {
            shadow.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(2);

        if (MoveAnim)
        {
            StartCoroutine(nameof(RandomMove), 0.9f);
        }
        else
        {
            StartCoroutine(IdleAction());
        }

    }

    /// <summary>
    /// Waits 0.4–1 s and then clears Hiding, which makes the animal able to flee again.
    /// </summary>
    IEnumerator IdleAction()
    {
        float rndIdleTime = UnityEngine.Random.Range(0.4f, 1);

        yield return new WaitForSeconds(rndIdleTime);

        Hiding = false;

        _animator.SetTrigger("Idle");
    }

    private void Invisible()
    {

        mesh.gameObject.SetActive(false);
        Hiding = true;
    }
    private void Visible()
    {

        mesh.gameObject.SetActive(true);
        Hiding = false;
    }
}
