using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds no fields or logic, so attaching it has no effect.
/// </summary>
public class SpriteToMesh : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

}
