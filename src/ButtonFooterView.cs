/*
 * Footer hint that shows a button icon and a text label. It picks the icon sprite from the
 * controller type, the pad brand (PS4 or Xbox) and the pad's button pattern, then widens its
 * layout to fit both icon and text. Start draws the icon once and subscribes to controller and
 * language events, which OnDestroy removes. Each refresh loads the sprite, sets its native size
 * and recomputes the width. SetId stores the message id so that a language change can fetch the
 * label again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFooterView : MonoBehaviour {

	public FooterButtons buttonType;

	public Image buttonImage;

	public Text buttonText;

    private string idText;

    // data 
	private ControllerType lastControllerType;
    private int lastControllerPattern;
    private bool isPS4;
    /// <summary>
    /// Read by UpdatePosition, so it is fetched in Awake, which runs before the first refresh in
    /// Start.
    /// </summary>
    private LayoutElement layout;
    // datapath
    private string imageRoot = "Images/FooterButtons/";
    // ps4 symbol
    private string buttonXPS = "PSBtnX";
    private string buttonOPS = "PSBtnO";
    private string buttonCombat1PS = "PSBtnCombat1";
    private string buttonCombat2PS = "PSBtnCombat2";
    private string buttonTabPS = "buttonTabPS";
    // xbox symbol
    private string buttonXXBOX = "XBOXBtnX";
    private string buttonOXBOX = "XBOXBtnO";
    private string buttonCombat1XBOX = "XBOXBtnCombat1";
    private string buttonCombat2XBOX = "XBOXBtnCombat2";
    private string buttonTabXBOX = "buttonTabXBOX";
    // keyboad symbol
    private string buttonEnter = "buttonEnter";
    private string buttonEscape = "buttonEscape";
    private string buttonCombat1PC = "buttonCombat1PC";
    private string buttonCombat2PC = "buttonCombat2PC";
    private string buttonTabPC = "buttonTabPC";
    private string buttonLRGamepad = "buttonLR";
    private string buttonUDGamepad = "buttonUD";
    private string buttonLRUDGamepad = "buttonLRUD";
    private string buttonLRPC = "buttonLRPC";
    private string buttonUDPC = "buttonUDPC";
    private string buttonLRUDPC = "buttonLRUDPC";

	// Use this for initialization
	void Awake () 
	{
        layout = GetComponent<LayoutElement>();
	}
	
    void Start()
    {
        UpdateButtonImage();
        // All three controller events share one handler, since any of them can change which icon
        // applies.
        GM.Controller.OnChangeGamepadType += UpdateButtonImage;
        GM.Controller.OnChangeControllerType += UpdateButtonImage;
        GM.Controller.OnChangeGamepadPattern += UpdateButtonImage;
        GM.GameConfig.OnChangeLanguage += OnChangeLanguage;
    }

    void OnDestroy()
    {
        // At quit the GM may be destroyed first; reaching its managers would create it again.
        if (!GM.Exists) return;
        GM.Controller.OnChangeGamepadType -= UpdateButtonImage;
        GM.Controller.OnChangeControllerType -= UpdateButtonImage;
        GM.Controller.OnChangeGamepadPattern -= UpdateButtonImage;
        GM.GameConfig.OnChangeLanguage -= OnChangeLanguage;
    }

    void OnChangeLanguage()
    {
        // Uses the id stored by SetId; the width is recomputed since the new text may differ in
        // length.
        buttonText.text = GM.Service<MessageService>().GetCommonMessageValueById(this.idText);
        UpdatePosition();
    }

    void UpdateButtonImage()
    {
        lastControllerType = GM.Controller.CurrentController;
        lastControllerPattern = GM.Controller.GamepadPattern;
        isPS4 = GM.Controller.IsPS4Connect;
        // shapeA and shapeB hold the confirm and cancel icons (Enter and Escape on keyboard); each
        // name stays empty unless a branch below sets it.
        string shapeA = string.Empty;
        string shapeB = string.Empty;
        string combat1 = string.Empty;
        string combat2 = string.Empty;
        string tabLR = string.Empty;
        string LR = string.Empty;
        string UD = string.Empty;
        string LRUD = string.Empty;
        if (lastControllerType == ControllerType.GAMEPAD)
        {
            //to handle PS4 and XOne, PC logic is on the end of the condition
            if (isPS4)
            {
                // ps4
                if (lastControllerPattern == 0) // default pattern: South is O
                {
                    shapeA = buttonOPS;
                    shapeB = buttonXPS;
                }
                else // swap pattern, South is X
                {
                    shapeA = buttonXPS;
                    shapeB = buttonOPS;
                }
                combat1 = buttonCombat1PS;
                combat2 = buttonCombat2PS;
                tabLR = buttonTabPS;
            }
            else
            {
                // xbox
                if (lastControllerPattern == 0) // default pattern: South is O
                {
                    shapeA = buttonOXBOX;
                    shapeB = buttonXXBOX;
                }
                else // swap pattern, South is X
                {
                    shapeA = buttonXXBOX;
                    shapeB = buttonOXBOX;
                }
                combat1 = buttonCombat1XBOX;
                combat2 = buttonCombat2XBOX;
                tabLR = buttonTabXBOX;
            }
            // Direction icons are the same for both pad brands.
            LR = buttonLRGamepad;
            UD = buttonUDGamepad;
            LRUD = buttonLRUDGamepad;
        }
        else if (lastControllerType == ControllerType.KEYBOARD)
        {
            shapeA = buttonEnter;
            shapeB = buttonEscape;
            combat1 = buttonCombat1PC;
            combat2 = buttonCombat2PC;
            tabLR = buttonTabPC;
            LR = buttonLRPC;
            UD = buttonUDPC;
            LRUD = buttonLRUDPC;
        }
        //also handle here the new image data, just here we have to determinating which image should be set 
        //base on buttonType
        string imageName = string.Empty;
        // Maps this footer's role to one resolved name. CIRCLE takes the confirm icon and XXX the
        // cancel icon, so switching the pad pattern swaps what each footer shows. A controller
        // that is neither pad nor keyboard leaves the name empty.
        switch (buttonType)
        {
            case FooterButtons.CIRCLE:
                imageName = shapeA;
                break;
            case FooterButtons.XXX:
                imageName = shapeB;
                break;
            case FooterButtons.SQUARE:
                imageName = combat1;
                break;
            case FooterButtons.TRIANGLE:
                imageName = combat2;
                break;
            case FooterButtons.L1_R1:
                imageName = tabLR;
                break;
            case FooterButtons.LEFT_RIGHT_ARROW:
                imageName = LR;
                break;
            case FooterButtons.UP_DOWN_ARROW:
                imageName = UD;
                break;
            case FooterButtons.FOUR_DIRECTION:
                imageName = LRUD;
                break;
        }
        buttonImage.overrideSprite = ResManager.LoadResource<Sprite>(imageRoot + imageName);
        // The native size must be set before UpdatePosition, which reads the image's preferred
        // width.
        buttonImage.SetNativeSize();
        //and finally update position of all helper
        UpdatePosition();
    }

    public void SetId(string id)
    {
        // Kept so that OnChangeLanguage can look the label up again in the new language.
        this.idText = id;
        this.buttonText.text = GM.Service<MessageService>().GetCommonMessageValueById(id);
    }

    public void UpdatePosition()
    {
        float textWidth = this.buttonText.preferredWidth;
        float imageWidht = this.buttonImage.preferredWidth;
        // Adds a 10-unit gap; for example, text 80 and icon 32 give a width of 122.
        this.layout.preferredWidth = textWidth + imageWidht + 10;
    }
}
