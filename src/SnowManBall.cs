/*
 * Thrown snowball that starts hidden and inactive. Throw shows the mesh, marks it active and
 * passes the throwing enemy to any explosion component found on this object or its children.
 */
using UnityEngine;

public class SnowManBall : MonoBehaviour {

	public bool active = false;

	public GameObject ballMesh;

	// Use this for initialization
	void Start () {
		active = false;
		ballMesh.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Throw (EnemyView enemyView)
	{
		active = true;
		ballMesh.SetActive (true);
		if (GetComponent<ExplosionProjectViewComponent> () != null) {
			GetComponent<ExplosionProjectViewComponent> ().Throw (enemyView);
		}

		if (GetComponentInChildren<ExplosionProjectViewComponent> () != null) {
			GetComponentInChildren<ExplosionProjectViewComponent> ().Throw (enemyView);
		}
	}
}
