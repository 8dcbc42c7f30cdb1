/*
 * Picks a button-prompt sprite, and for some inputs a key label, for one UI input. The choice
 * depends on the current controller type, the gamepad family and the gamepad pattern read from
 * GM.Controller. Start looks up the Image and the child Text, applies the sprite once, then
 * subscribes UpdateButtonImage to four controller change events. OnDestroy removes the same four
 * handlers. The sprite is loaded through ResManager from imageRoot joined with one of the name
 * fields below.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonView : MonoBehaviour {

	public UIInput.InputEnum button;
	public bool autoResize;
	private Image image;
	private Text label;

	/// <summary>
	/// Every sprite name below is appended to this prefix to form the resource path.
	/// </summary>
	private string imageRoot = "Images/Buttons/";
	private string buttonXPS = "buttonXPS";
	private string buttonOPS = "buttonOPS";
	private string buttonCombat1PS = "buttonCombat1PS";
	private string buttonCombat2PS = "buttonCombat2PS";

	private string buttonXXBOX = "buttonXXBOX";
	private string buttonOXBOX = "buttonOXBOX";
	private string buttonCombat1XBOX = "buttonCombat1XBOX";
	private string buttonCombat2XBOX = "buttonCombat2XBOX";

	private string buttonXPC = "buttonXPC";
	private string buttonOPC = "buttonOPC";
	private string buttonBGPC = "buttonBGPC";

	private string buttonD = "buttonD";
	private string buttonTab = "buttonTab";

	/// <summary>
	/// Both fields are refreshed at the start of each UpdateButtonImage call.
	/// </summary>
	private ControllerType lastControllerType;
	private int lastControllerPattern;

	void Start()
	{
		this.image = this.GetComponent<Image> ();
		this.label = this.GetComponentInChildren<Text> ();

		this.UpdateButtonImage ();

		// Subscribing after the first update means the later events only refresh an Image that is
		// already set up.
		GM.Controller.OnChangeKeySetting += this.UpdateButtonImage;
		GM.Controller.OnChangeGamepadType += this.UpdateButtonImage;
		GM.Controller.OnChangeControllerType += this.UpdateButtonImage;
		GM.Controller.OnChangeGamepadPattern += this.UpdateButtonImage;
	}

	void OnDestroy()
	{
		// Removes the same four handlers so that GM.Controller keeps no reference to a destroyed
		// view.
		GM.Controller.OnChangeKeySetting -= this.UpdateButtonImage;
		GM.Controller.OnChangeGamepadType -= this.UpdateButtonImage;
		GM.Controller.OnChangeControllerType -= this.UpdateButtonImage;
		GM.Controller.OnChangeGamepadPattern -= this.UpdateButtonImage;
	}

	private void UpdateButtonImage()
	{
		this.lastControllerType = GM.Controller.CurrentController;
		this.lastControllerPattern = GM.Controller.GamepadPattern;
	
		string labelTxt = string.Empty;

		// CONFIRM BUTTON KEY & BACK BUTTON KEY
		string confirmKey = string.Empty;
		string backKey = string.Empty;

		// COMBAT BUTTON KEY
		string combat1 = string.Empty;
		string combat2 = string.Empty;

		// Any type other than GAMEPAD falls to the PC names. Within each family, pattern 0 maps
		// confirm to the O-named sprite and back to the X-named one, and any other pattern swaps
		// them.
		if (this.lastControllerType == ControllerType.GAMEPAD) {
			if (!GM.Controller.IsPS4Connect) {
				// XBOX BUTTON
				if (this.lastControllerPattern == 0) {
					confirmKey = this.buttonOXBOX;
					backKey = this.buttonXXBOX;
				} else {
					confirmKey = this.buttonXXBOX;
					backKey = this.buttonOXBOX;
				}
				combat1 = this.buttonCombat1XBOX;
				combat2 = this.buttonCombat2XBOX;
			} else {
				// PS4 BUTTON
				if (this.lastControllerPattern == 0) {
					confirmKey = this.buttonOPS;
					backKey = this.buttonXPS;
				} else {
					confirmKey = this.buttonXPS;
					backKey = this.buttonOPS;
				}
				combat1 = this.buttonCombat1PS;
				combat2 = this.buttonCombat2PS;
			}
		} else {
			// PC BUTTON
			if (this.lastControllerPattern == 0) {
				confirmKey = this.buttonOPC;
				backKey = this.buttonXPC;
			} else {
				confirmKey = this.buttonXPC;
				backKey = this.buttonOPC;
			}
			// With no gamepad, both combat slots show the same background sprite; the key text is
			// then carried by the label.
			combat1 = this.buttonBGPC;
			combat2 = this.buttonBGPC;
		}

		// For an input not handled below, targetButton stays empty, so the load path is imageRoot
		// alone.
		string targetButton = string.Empty;
		if (this.button == UIInput.InputEnum.Confirm) {
			targetButton = confirmKey;
		} else if (this.button == UIInput.InputEnum.Back) {
			targetButton = backKey;
		} else if (this.button == UIInput.InputEnum.Square) {
			// COMBAT 1 BUTTON
			if (this.lastControllerType == ControllerType.KEYBOARD) {
				targetButton = this.buttonBGPC;
				labelTxt = GM.Controller.CurrentKeysSetting.WP1Attack;
			} else {
				targetButton = combat1;
				labelTxt = string.Empty;
			}
		} else if (this.button == UIInput.InputEnum.Triangle) {
			// COMBAT 2 BUTTON
			if (this.lastControllerType == ControllerType.KEYBOARD) {
				targetButton = this.buttonBGPC;
				labelTxt = GM.Controller.CurrentKeysSetting.WP2Attack;
			} else {
				targetButton = combat2;
				labelTxt = string.Empty;
			}
		} else if (this.button == UIInput.InputEnum.SwitchPallet) {
			// SWITCH PALLET BUTTON
			if (this.lastControllerType == ControllerType.KEYBOARD) {
				// A binding of exactly "Tab" has its own sprite; any other binding is shown as the
				// background sprite with the key name on it.
				if (GM.Controller.CurrentKeysSetting.ChangeItemPallet == "Tab") {
					targetButton = this.buttonTab;
					labelTxt = string.Empty;
				} else {
					targetButton = this.buttonBGPC;
					labelTxt = GM.Controller.CurrentKeysSetting.ChangeItemPallet;
				}
			} else {
				targetButton = this.buttonD;
				labelTxt = string.Empty;
			}
		} else if (this.button == UIInput.InputEnum.Interact) {
			// INTERACT BUTTON
			if (this.lastControllerType == ControllerType.KEYBOARD) {
				targetButton = this.buttonBGPC;
				labelTxt = GM.Controller.CurrentKeysSetting.Interact;
			} else {
				// On a non-keyboard controller, Interact reuses the confirm sprite and leaves the
				// label empty.
				targetButton = confirmKey;
			}
		}

		if (this.label != null) {
			this.label.text = labelTxt;
		}
		// overrideSprite changes what is drawn without touching image.sprite.
		this.image.overrideSprite = ResManager.LoadResource<Sprite> (this.imageRoot + targetButton);

		if (this.autoResize) {
			this.image.SetNativeSize ();
		}

		if (this.label != null) {
			// The label size follows the text length: "Space" (5 characters) gets size 15, while
			// "Q" or an empty label gets 25.
			if (this.label.text.Length > 3) {
				this.label.fontSize = 15;
			} else {
				this.label.fontSize = 25;
			}
		}
	}
}
