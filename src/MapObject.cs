/*
 * Tags a map piece with its kind, sprite renderer, layer name and flags for grounding, static
 * loading and pooling.
 */
using UnityEngine;

[SelectionBase]
[ExecuteInEditMode]
public class MapObject : MonoBehaviour {

	public enum MapObjectType
	{
		Ground,
		Object,
        UnderGround,
        CameraCollider,
	}

	public MapObjectType type = MapObjectType.Ground;

	public SpriteRenderer spriteRenderer;

    public string ptsLayerName;

    public bool IsOnGround = true;

	public bool isStaticLoaded = false;

    public bool usePooling = true;
}
