/*
 * When called, clears the forward data on this object's AnimEventViewComponent, if it has one.
 */
using UnityEngine;

public class ChargeAttackStopWhenHitComponent : MonoBehaviour {

	public void StopWhenChargeHit(){ 
		
		var animCmp = this.GetComponent<AnimEventViewComponent>();
		if (animCmp != null) {
			animCmp.ClearForwardData ();
		}
	}
}
