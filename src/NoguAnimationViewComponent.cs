/*
 * Shows or hides a coat object and spawns a mace glow effect that detachMaceGlow can later
 * unparent; detaching needs spawnMaceGlow to have run first.
 */
using UnityEngine;

//Nogu Animation Viewcomponent

public class NoguAnimationViewComponent : FXSpawnerBaseComponent
{
	public GameObject coatObj;
    public void HideCoat(int hide)
    {
        // A value of 1 hides the coat; any other value shows it.
        coatObj.SetActive(hide == 1 ? false : true);
    }

	GameObject maceGlow;
	public void spawnMaceGlow()
	{
		maceGlow = spawnFXatIndex(0);
		maceGlow.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

	public void detachMaceGlow()
	{
		maceGlow.transform.parent = null;
	}
}
