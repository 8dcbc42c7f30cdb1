/*
 * Registers its game object with the map under its scene's name on Start. It parents added
 * children under itself and draws its bounds as a blue wire box when selected.
 */
using UnityEngine;

public class MapTile : MonoBehaviour {

	public Vector3 position = Vector3.zero;

	public Vector3 size = new Vector3(10, 1, 10);

	[HideInInspector]
    public int TileDataSaveIndex = 0;

	// Use this for initialization
	void Start () {
		AddToStreamer();
	}

	void AddToStreamer()
	{
	    GM.Map.AddSceneGO(this.gameObject.scene.name, gameObject);
	}

	public void AddChild(Transform child)
	{
		child.transform.SetParent(this.transform);
	}

	void OnDrawGizmosSelected() {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(position, size);
	}
}
