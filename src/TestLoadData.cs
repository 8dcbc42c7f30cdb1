using UnityEngine;

public class TestLoadData : MonoBehaviour {

	/// <summary>
	/// Holds a style set in the Inspector; none of the callbacks do any work.
	/// </summary>
	public GUIStyle style;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI () {
		
	}
}
