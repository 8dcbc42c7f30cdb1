using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	/// <summary>
	/// Destroy is deferred to the end of the current frame.
	/// </summary>
	void Awake()
	{
		// This object is not meant to exist at runtime, so it destroys itself.
		Object.Destroy( gameObject );
	}

	void OnEnable()
	{
	}
}
