/*
 * Serializable pair of a scene name and its position, listed in map data.
 */
using UnityEngine;

[System.Serializable]
public class MapTileData {

	public Vector3 position;
	public string sceneName;

	public MapTileData(string sceneName, Vector3 position)
	{
		this.position = position;
		this.sceneName = sceneName;
	}
}
