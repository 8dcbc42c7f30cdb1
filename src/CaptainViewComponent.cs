/*
 * Handlers that drive the captain's props, particles and animator parameters through a throw and a
 * kneel sequence. OnPreThrow shows the held rock and dust and sets isInPreThrow, which makes
 * Update turn the captain toward the player while no game event is running. OnThrow clears that
 * flag, hides the held props and launches a separate rock clone built by getRockClone. OnEndThrow
 * and OnCaptainKneelDown show the bottle again, and OnCaptainKneelDown also hides the rock.
 */
using UnityEngine;

public class CaptainViewComponent : FXSpawnerBaseComponent {

    EnemyView enemyView;
    public GameObject attachedRock;
    public GameObject attachedBottle;
    public GameObject rockTemplate;
    Vector3 targetPosition;

    public Transform throwAnchor;
    public GameObject dustParticle;
    
    // Use this for initialization
    void Start () {
	    enemyView = GetComponent<EnemyView>();
        // The held rock stays hidden until OnPreThrow shows it.
        attachedRock.SetActive(false);
	}

    bool isInPreThrow = false;
    // Update is called once per frame
    void Update () {
        if (isInPreThrow && !GM.GameEvent.Controller.IsRunning)
        {
            LookAtPlayer();
        }
    }

    public void OnDrinkBeer()
    {
        // Sets the animator's EventID to 900; OnEndEvent puts it back to 0.
        enemyView.AnimationViewComponent.SetInt("EventID", 900);
        enemyView.StopMove(0f);
    }

    public void OnKneelDown()
    {
        // The trigger is set only when the kneel state is not already playing; otherwise it is
        // reset so that a trigger still pending cannot replay the kneel once the state ends.
        if (!enemyView.AnimationViewComponent.CurrentStateinfo.IsTag(AnimatorParameter.KNEEL_DOWN))
        {
            enemyView.AnimationViewComponent.SetTrigger(AnimatorParameter.KNEEL_DOWN);
            enemyView.StopMove(0f);
        }
        else
        {
            enemyView.AnimationViewComponent.ResetTrigger(AnimatorParameter.KNEEL_DOWN);
        }

    }

    public void OnEndEvent()
    {

        enemyView.AnimationViewComponent.SetInt("EventID", 0);
        enemyView.StopMove(0f);
    }

    public void LookAtPlayer()
    {
        Vector3 target = GM.Player.PlayerView.GUEST_POSITION;
        Vector3 posTarget = target - transform.position;
        // The direction is not flattened, so a height difference from GUEST_POSITION also pitches
        // the captain.
        transform.rotation = Quaternion.LookRotation(posTarget);
    }




    public void HideBottle()
    {
        attachedBottle.SetActive(false);
    }

    public void spawnEnergyGather()
    {
        spawnFXatIndex(0);
    }

    public void OnPreThrow()
    {
        attachedRock.SetActive(true);
        isInPreThrow = true;
        dustParticle.SetActive(true);
    }

    public void OnThrow()
    {
        isInPreThrow = false;
        attachedRock.SetActive(false);
        dustParticle.SetActive(false);



        // Instantiate
        GameObject cloneRock = getRockClone();
        cloneRock.GetComponent<CaptainRock>().OnThrow();

    }

    public GameObject getRockClone()
    {
        GameObject cloneRock = GM.Effect.CloneEffect(rockTemplate, throwAnchor.position, throwAnchor.forward, true);
        // Parenting to the captain first lets the template's local position be applied relative to
        // the captain; detaching afterwards leaves the clone free in world space.
        cloneRock.transform.parent = transform;
        cloneRock.transform.localPosition = rockTemplate.transform.localPosition;
        cloneRock.transform.forward = rockTemplate.transform.forward;
        cloneRock.transform.parent = null;

        cloneRock.SetActive(true);
        // Gives the captain's EnemyView to any ExplosionProjectViewComponent found on the clone or
        // among its children.
        if (cloneRock.GetComponent<ExplosionProjectViewComponent>() != null)
        {
            cloneRock.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }

        if (cloneRock.GetComponentInChildren<ExplosionProjectViewComponent>() != null)
        {
            cloneRock.GetComponentInChildren<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }

        return cloneRock;
    }

    public void OnEndThrow() {
        attachedBottle.SetActive(true);
    }

    public void OnCaptainKneelDown()
    {
        attachedBottle.SetActive(true);
        attachedRock.SetActive(false);
        enemyView.StopMove(0f);
    }
}
