using UnityEngine;

public class Sky : MonoBehaviour {

	public float speed;
	Vector3 initPos;
    float minX = -60f;
    // Use this for initialization
    void Start () {
		initPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls along local left at speed units/s under the game time scale.
		transform.Translate(speed * Time.deltaTime * GM.TimeManager.TIMESCALE * Vector3.left, Space.Self);

        // Past x −60 the sky snaps back to its start, so the start x must be above −60.
        if (transform.localPosition.x < minX)
        {
            transform.localPosition = initPos;
        }
	}
}
