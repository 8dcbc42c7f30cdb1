/*
 * Drives a charging attack. MammutAttack records the start point and turns on the hit collider and
 * looping dust. FixedUpdate then pushes the object forward until it has covered moveDistance, used
 * up its time budget or touched a blocking layer. MammutStop ends the charge, tells EnemyView to
 * stop and winds down the dust.
 */
using UnityEngine;

public class MammutAttackComponent : MonoBehaviour {

	public float moveSpeed = 1f;
	public float moveDistance;
	public GameObject dustEffect;
	public GameObject colliderObj;
	public bool isActive;

	private EnemyView enemyView;
	private Transform myTransf;
	private Vector3 startAttackPos;
	private float timeMove;

	void Start () {
		enemyView = GetComponent<EnemyView> ();
		myTransf = transform;
	}

	void FixedUpdate(){
		if (isActive) {
			// True while the charge should continue; false once the distance is covered or the
			// time budget is spent.
			bool isFinishMove = Vector3.Distance (myTransf.position, startAttackPos) < moveDistance && timeMove > 0;
			if (isFinishMove) {
				myTransf.Translate (Vector3.forward * moveSpeed * Time.fixedDeltaTime);
				timeMove -= Time.fixedDeltaTime;
			} else {
				MammutStop ();
			}
 		}
 	}

	void CalTimeMove() {
		// Time budget for the charge; for example, moveDistance 5 at moveSpeed 2 gives 2.5 s.
		timeMove = moveDistance / moveSpeed;
	}

	public void MammutAttack(){
		isActive = true;
		startAttackPos = myTransf.position;
		CalTimeMove ();
		if(colliderObj != null)
		{
			colliderObj.SetActive (true);
		}
		if(dustEffect)
		{
			dustEffect.SetActive (true);
			ParticleSystem[] parSys = dustEffect.GetComponentsInChildren<ParticleSystem>();

			foreach (ParticleSystem item in parSys) {
				item.loop = true;
			}
		}
	}

	void MammutStop (){
		// The guard means the stop runs only once, even when both a trigger hit and FixedUpdate
		// call it.
		if(isActive) {
			isActive = false;
			enemyView.StopAttack ();
			enemyView.AnimationViewComponent.SetTrigger("StopAtk");
			if (colliderObj != null) {
				colliderObj.SetActive (false);
			}
			if (dustEffect) {
				ParticleSystem[] parSys = dustEffect.GetComponentsInChildren<ParticleSystem> ();

				foreach (ParticleSystem item in parSys) {
					item.Stop ();
				}

				// Stopped particles finish playing out before the dust object is switched off 0.25
				// s later.
				Invoke ("DeActive", 0.25f);
			}
		}
	}

	void DeActive() {
		dustEffect.SetActive (false);
	}

	void OnTriggerEnter(Collider other){
		int layer = other.gameObject.layer;

		if(layer == LayerMask.NameToLayer("Tree")
		   || layer == LayerMask.NameToLayer("MapCollider")
		   || layer == LayerMask.NameToLayer("PlayerVsBackGround"))
		{
			MammutStop();
		}
	}
}
