/*
 * Starts every assigned weapon trail together or fades them all out over 0.25 s; disabling the
 * object deactivates them all.
 */
using UnityEngine;

public class WeaponTrailController : MonoBehaviour {
	public XftWeapon.XWeaponTrail[] weaponTrails;

	void OnEnable(){
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Swing() {
		foreach( XftWeapon.XWeaponTrail trail in weaponTrails)
		{
			trail.Activate();
		}
	}

	public void StopSmoothly() {
		foreach( XftWeapon.XWeaponTrail trail in weaponTrails)
		{
			trail.StopSmoothly(0.25f);
		}
	}
	/// <summary>
	/// Disabling the object deactivates every trail, so none stays running while the object is off.
	/// </summary>
	void OnDisable(){
		foreach( XftWeapon.XWeaponTrail trail in weaponTrails)
		{
			trail.Deactivate();
		}
	}
}
