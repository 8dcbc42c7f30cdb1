/*
 * Runs a combo editor with a main and a sub weapon slot, chosen through a selector panel. Up to
 * three weapon actions can be queued, each shown as an icon under a root. Playback sends each
 * queued action to the player view in order, with a per-weapon delay. The controller and the
 * selector call each other: SelectWP updates the slot, its icon and the selector's button marks.
 * The V key or a UI button starts playback, and the play buttons stay hidden until the sequence
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnimationCombineController : MonoBehaviour
{
    public Image[] selectedWPImage;

    /// <summary>
    /// Index 0 is the main slot and index 1 is the sub slot; every method here uses that mapping.
    /// </summary>
    public WeaponType[] selectedWPs = new WeaponType[] { WeaponType.Katana, WeaponType.TwinAxe };
    /// <summary>
    /// actions and actionsObj are kept in step, so entry i of actionsObj is the icon for entry i of
    /// actions.
    /// </summary>
    public List<WeaponType> actions = new List<WeaponType>();
    public List<GameObject> actionsObj = new List<GameObject>();
    public AnimationCombineWeaponSelector selectingWPObject;
    public GameObject actionObjTemplate;
    public Transform actionsRoot;
    public PlayerView playerView;
    public Sprite[] weaponIcons;
    public GameObject playButtons;

    public float katanaDelayTime = 0.5f;
    public float twinAxeDelayTime = 0.5f;
    public float greatSwordDelayTime = 1;
    public float shieldSwordDelayTime = 0.5f;
    public float daggerDelayTime = 0.5f;

    /// <summary>
    /// Count of queued actions not yet played; it is nonzero while a playback coroutine runs, which
    /// keeps PlayActions from starting a second one.
    /// </summary>
    private int actionCounter = 0;

	// Use this for initialization
	void Start ()
    {
        SelectWP(true, this.selectedWPs[0]);
        SelectWP(false, this.selectedWPs[1]);
    }

    // Update is called once per frame
    void Update ()
    {
	    if (Input.GetKeyDown(KeyCode.V))
        {
            this.PlayActions();
        }
	}

    public void HideSelector()
    {
        this.selectingWPObject.Hide();
    }

    public void ShowSelector(bool isMainWP)
    {
        this.selectingWPObject.Show(isMainWP, this.selectedWPs);
    }

    public void SelectWP(bool isMainWP, WeaponType wp)
    {
        var index = isMainWP
            ? 0
            : 1;
        this.selectedWPs[index] = wp;
        this.selectingWPObject.SelectWeapon(isMainWP, wp);
        // Icons are indexed by enum value minus one, so a weapon whose value is 3 takes
        // weaponIcons[2].
        this.selectedWPImage[index].sprite = this.weaponIcons[(int)wp - 1];
    }

    public void AddAction(bool isMainWP)
    {

        int index = isMainWP ? 0 : 1;

        Logger.Log("Add Action: " + this.selectedWPs[index]);

        // The queue holds at most three actions; further adds do nothing.
        if (this.actions.Count < 3)
        {
            this.actions.Add(this.selectedWPs[index]);
            var actionObj = Object.Instantiate(this.actionObjTemplate);
            // SetParent keeps world scale by default, so the local scale is reset to fit the root.
            actionObj.transform.SetParent(this.actionsRoot);
            actionObj.transform.localScale = Vector3.one;
            actionObj.SetActive(true);
            actionObj.GetComponent<Image>().sprite = this.weaponIcons[(int)this.selectedWPs[index] - 1];
            this.actionsObj.Add(actionObj); 
        }
    }

    public void RemovedAction()
    {
        if (this.actions != null && this.actions.Count > 0)
        {
            // The newest action and its icon are removed together so both lists stay aligned.
            this.actions.RemoveAt(this.actions.Count - 1);
            Destroy(this.actionsObj[this.actionsObj.Count - 1]);
            this.actionsObj.RemoveAt(this.actionsObj.Count - 1);
        }
    }

    public void PlayActions()
    {
        if (this.actionCounter == 0)
        {
            this.playButtons.SetActive(false);
            this.actionCounter = this.actions.Count;
            StartCoroutine(PlayActionsCoroutine());
        }
    }

    private IEnumerator PlayActionsCoroutine()
    {
        if (playerView == null)
            yield return null;

        while (this.actionCounter > 0)
        {
            // Count minus the remaining counter walks the queue front to back: with three actions
            // the indexes are 0, 1, then 2.
            var wp = this.actions[this.actions.Count - this.actionCounter];
            Logger.Log("PlayActionsCoroutine: " + wp);
            // An action plays as attack 1 if it matches the current main weapon, otherwise as
            // attack 2 if it matches the sub weapon. It is compared with the slots at playback
            // time, not when it was queued.
            if (wp == this.selectedWPs[0])
            {
                playerView.nextAction = CharacterAction.ATTACK_1;
                GM.Player.LeftWeapon = wp;
            }
            else if (wp == this.selectedWPs[1])
            {
                playerView.nextAction = CharacterAction.ATTACK_2;
                GM.Player.RightWeapon = wp;
            }
            this.actionCounter--;

            float delayTtme = 0f;

            // Weapon types not listed here keep a delay of zero.
            switch (wp)
            {
                case WeaponType.Katana:
                    delayTtme = this.katanaDelayTime;
                    break;
                case WeaponType.GreatSword:
                    delayTtme = this.greatSwordDelayTime;
                    break;
                case WeaponType.Dagger:
                    delayTtme = this.daggerDelayTime;
                    break;
                case WeaponType.ShieldSword:
                    delayTtme = this.shieldSwordDelayTime;
                    break;
                case WeaponType.TwinAxe:
                    delayTtme = this.twinAxeDelayTime;
                    break;
            }

            yield return new WaitForSeconds(delayTtme);
        }

        // After the last action there is a fixed half-second pause before the play buttons return.
        yield return new WaitForSeconds(0.5f);

        this.playButtons.SetActive(true);
    }
}
