using UnityEngine;

// Sample script for an effect component.
public class EffectScriptSample : NcEffectBehaviour
{
	/// <summary>
	/// Unity calls these message methods by name, so empty bodies are harmless.
	/// </summary>
	void Awake()
	{
	}
	
	void Start() 
	{
		// Called only once in the program life cycle after the object generation.
	}

	void Update()
	{
		// Called once per frame.
	}

	void FixedUpdate()
	{
	}
		
	public void LateUpdate()
	{
		// Called after all Update calls.
	}

	void OnDrawGizmos()
	{
		// Draw object helper (editor only).
	}
}
