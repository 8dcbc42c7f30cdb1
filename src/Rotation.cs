using UnityEngine;

public class Rotation : MonoBehaviour
{
	public GameObject target;
	/// <summary>
	/// Degrees per second around the target's vertical axis; 15 takes 24 seconds per full turn at a
	/// TIMESCALE of 1.
	/// </summary>
	public float angle = 15f;

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		transform.RotateAround(target.transform.position, Vector3.up, angle * Time.deltaTime * GM.TimeManager.TIMESCALE);
	}
}
