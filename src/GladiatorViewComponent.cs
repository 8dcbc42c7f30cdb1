using UnityEngine;

/// <summary>
/// Enemy view that drives the first weapon trail and the attack effects on a swing.
/// </summary>
public class GladiatorViewComponent : FXSpawnerBaseComponent
{
	public EnemyAttackEffectViewComponent atkEffViewComp;
	
	public WeaponTrailController[] weapTrail;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Swing(int id)
	{
		// Only the first trail is used; the id argument does not affect behaviour.
		weapTrail[0].Swing();

		atkEffViewComp.OnPreAttackEffect();
		atkEffViewComp.OnAttackEffect();
	}
	
	public void StopSmoothly()
	{
		weapTrail[0].StopSmoothly();
	}
}
