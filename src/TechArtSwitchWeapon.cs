/*
 * Debug key bindings. M and N cycle the player's left and right weapon types through the values 1
 * to 5, and C cycles a model index from 0 to 3. Page Up and Page Down play the boss-died time
 * scale, while semicolon and comma toggle camera effects. OnGUI prints the left weapon's category
 * and model name.
 */
using UnityEngine;

public class TechArtSwitchWeapon : MonoBehaviour {

	public PlayerManager playerMan;
	/// <summary>
	/// Cast straight to WeaponType, so the values 1 to 5 must be valid WeaponType values.
	/// </summary>
	private int weaponIndex;
	private int weaponIndex2;
	private int currentWeaponModel;
 
	public GameObject[] katanaModels;
	public GameObject[] greatSwordModels;
	public GameObject[] leftAxeModels;
	public GameObject[] rightAxeModels;
	public GameObject[] leftShieldModels;
	public GameObject[] rightShieldModels;
	public GameObject[] KunaiModels;
	private string[] weaponCategory = {"Katana", "GreatSword", "Dagger", "TwinAxe", "ShieldSword"};

	private CameraEffectController camFXController;
	private bool activeCover;
	private bool amplify;

	// Use this for initialization
	void Start () {
		weaponIndex = 1;
		weaponIndex2 = 2;
		currentWeaponModel = 0;

		SwitchWeapon();
		SwitchWeapon2();

		// Found once in Start; the semicolon and comma toggles assume a CameraEffectController
		// exists in the scene.
		camFXController = Object.FindObjectOfType<CameraEffectController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.M)) {
			weaponIndex++;

			if(weaponIndex> 5) 
			{
				weaponIndex = 1;
			}

			SwitchWeapon();
			// Changing the left weapon resets the model shown back to the first one.
			currentWeaponModel = 0;
		}

		if (Input.GetKeyDown (KeyCode.N)) {
			weaponIndex2++; 

			if(weaponIndex2> 5) 
			{
				weaponIndex2 = 1;
			}

			SwitchWeapon2();
		}

		if (Input.GetKeyDown (KeyCode.C)) {
			currentWeaponModel++;

			// Each model array needs at least four entries for the lookup in OnGUI.
			if(currentWeaponModel> 3) 
			{
				currentWeaponModel = 0;
			}

			ChangeMainWeapon();


		}

		if (Input.GetKeyDown (KeyCode.PageUp)) {
			StartSlowMotion(true);
		}
		else if (Input.GetKeyDown (KeyCode.PageDown)) {
			StartSlowMotion(false);
		}

		if(Input.GetKeyDown(KeyCode.Semicolon)){
			activeCover = !activeCover;

			camFXController.ActiveCameraCover(activeCover, 0.5f);
		}

		if(Input.GetKeyDown(KeyCode.Comma)){
			amplify = !amplify;

			camFXController.ActiveAmplifyColor((AmplifyColorType)(amplify ? 0 : 2), 1, 1);

		}
	}

	private void StartSlowMotion(bool allowed)
	{
		GM.TimeManager.Play(TimeScaleType.BOSS_DIED);
	}

	private void SwitchWeapon(){
		if(!playerMan)
			playerMan = GM.Player;
		 
		WeaponType weaponType = (WeaponType)weaponIndex;
		 

		playerMan.LeftWeapon = weaponType;

	}

	private void SwitchWeapon2(){
		if(!playerMan)
			playerMan = GM.Player;
		
		WeaponType weaponType = (WeaponType)weaponIndex2;
		 

		playerMan.RightWeapon = weaponType;

	}

	private void ChangeMainWeapon(){
	}

	void OnGUI(){



		// The category is read by weaponIndex minus one; for example, index 3 gives Dagger.
		string message = weaponCategory[weaponIndex - 1] + " : ";

		switch(playerMan.LeftWeapon){
		case WeaponType.Katana:
			message += katanaModels[currentWeaponModel].name;
			break;
		case WeaponType.GreatSword:
			message += greatSwordModels[currentWeaponModel].name;
			break;
		case WeaponType.TwinAxe:
			message += leftAxeModels[currentWeaponModel].name;
			break;
		case WeaponType.ShieldSword:
			message += leftShieldModels[currentWeaponModel].name;
			break;
		case WeaponType.Dagger:
			message += KunaiModels[currentWeaponModel].name;
			break;
		}


		// The label sits 60 pixels above the bottom edge of the screen.
		GUI.Label(new Rect (10, Screen.height - 10 - 50, 300, 50), message);

	}
}
