using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {

	public Material matNormal;
	public Material matHilight;

	private Renderer _renderer;

	public GameObject particle;


	// Use this for initialization
	void Start () {
		_renderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Must not be called before Start has cached the renderer.
	/// </summary>
	public void SwitchMaterial(bool hilight){
		if(hilight)
			_renderer.material = matHilight;
		else
			_renderer.material = matNormal;
	}
}
