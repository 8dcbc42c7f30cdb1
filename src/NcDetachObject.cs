using UnityEngine;

// The NcDetachObject class is Internal class.
// This class are not used directly in script.

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject;	// linked effect object


	/// <summary>
	/// The component goes on parentObj, so speed and activation changes on the parent reach the
	/// linked object.
	/// </summary>
	public static NcDetachObject Create( GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject ncDetachObject = parentObj.AddComponent<NcDetachObject>();
		ncDetachObject.m_LinkGameObject = linkObject;
		return ncDetachObject;
	}


	// Adjust speed TimeScale runtime
	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		// Only runtime speed changes are forwarded to the linked object.
		if (bRuntime)
		{
			NsEffectManager.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
		}
	}


	// SetActive
	public override void OnSetActiveRecursively( bool bActive )
	{
		if (m_LinkGameObject != null)
			NsEffectManager.SetActiveRecursively( m_LinkGameObject, bActive );
	}


}
