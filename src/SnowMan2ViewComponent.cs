/*
 * Second-phase snowman that holds a second snowball alongside the base one and adds a breath slam.
 * preThrow creates both balls and registers each in projectileList so cancelProjectile can destroy
 * any that are still held. breathSlamStart clones an effect at each anchor and starts the base
 * class's falling icicles.
 */
using UnityEngine;

//Snow Man Phase #2 Viewcomponent

public class SnowMan2ViewComponent : SnowManViewComponent
{
    public GameObject snowballTemplate2;
    public Transform holdAnchor2;
    protected GameObject snowball2;

    public GameObject breathSlamTemplate;
    public Transform[] breathSlamAnchor;

    // Update is called once per frame
    void Update()
    {
        if (isInPreThrow)
        {
            _LookAtPlayer();
        }
    }

    public override void preThrow()
    {
        base.preThrow();
        snowball2 = GM.Effect.CloneEffect(snowballTemplate2, holdAnchor2.position, holdAnchor2.forward);

        snowball2.transform.parent = holdAnchor2;
        snowball2.transform.localScale = Vector3.one;
        projectileList.Add(snowball2);
    }

    public void throwBall2()
    {
        // Removing the ball first keeps cancelProjectile from destroying a ball that has already
        // been thrown; preThrow must run before this.
        projectileList.Remove(snowball2);
        snowball2.transform.parent = null;
        snowball2.transform.forward = (throwAimTarget.position - snowball2.transform.position).normalized;
        // The ball aims at throwAimTarget unless the player is within closeExplodeRadius, in which
        // case it aims straight at the player. Unlike throwBall, this method leaves isInPreThrow
        // set.
        if ((GM.Player.PlayerView.transform.position - snowball2.transform.position).magnitude < closeExplodeRadius)
        {
            snowball2.transform.forward = (GM.Player.PlayerView.transform.position - snowball2.transform.position).normalized;
        }
        snowball2.GetComponent<SnowManBall>().Throw(GetComponent<EnemyView>());
        snowball2 = null;
    }

    public void breathSlamStart()
    {
        foreach (Transform t in breathSlamAnchor)
        {
            GameObject g = GM.Effect.CloneEffect(breathSlamTemplate, t.position, t.forward);
        }

        StartCoroutine(spawnFallingStar());
    }

    void OnStopProtect()
    {
        GetComponent<Animator>().SetTrigger("StopProtect");
    }

    void OnJumpMove()
    {
        transform.LookAt(GM.Player.PlayerView.transform.position);
        // Turns toward the player's current position, then LeanTween moves this object there over
        // 0.8 seconds.
        LeanTween.move(gameObject, GM.Player.PlayerView.transform.position, 0.8f);
    }
}
