/*
 * Shows a panel for picking the weapon of one slot; button i stands for the weapon whose enum
 * value is i + 1. Show records which slot is being edited and marks the two current weapons as
 * MAIN and SUB. OnButtonSelect frees the old button for that slot and passes the new weapon to the
 * controller, which calls SelectWeapon back to mark it. The panel then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AnimationCombineWeaponSelector : MonoBehaviour
{
    public AnimationCombineController controller;
    public AnimationCombineWeaponButton[] weaponButtons;
    public Color[] weaponTextColor;
    public GameObject contentObj;
    public Text titleText;
    /// <summary>
    /// Set by Show and read by OnButtonSelect, so Show has to run before a button is picked.
    /// </summary>
    private bool isSelectedMainWP = false;
    public GameObject coverObj;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Hide()
    {
        this.contentObj.SetActive(false);
        this.coverObj.SetActive(false);
    }

    public void Show(bool isMainWP, WeaponType[] types)
    {
        this.isSelectedMainWP = isMainWP;
        this.coverObj.SetActive(true);
        this.contentObj.SetActive(true);
        this.titleText.text = String.Format("Selecting {0} Weapon", isMainWP ? "Main" : "Sub");
        for (int i = 0; i < this.weaponButtons.Length; i++)
        {
            // The current main and sub weapons are marked and disabled, and every other button is
            // enabled. With values 1 and 2, buttons 0 and 1 are marked.
            if (i == ((int)types[0] - 1))
            {
                this.SelectWeapon(true, types[0]);
            }
            else if (i == ((int)types[1] - 1))
            {
                this.SelectWeapon(false, types[1]);
            }
            else
            {
                this.weaponButtons[i].GetComponent<Button>().interactable = true;
            }
        }
    }

    public void SelectWeapon(bool isMainWP, WeaponType type)
    {
        string content = "MAIN";
        // weaponTextColor[0] colors the main label and weaponTextColor[1] the sub label.
        Color color = this.weaponTextColor[0];
        if (isMainWP == false)
        {
            content = "SUB";
            color = this.weaponTextColor[1];
        }

        var weaponIndex = (int)type - 1;
        this.weaponButtons[weaponIndex].Select(content, color);
    }

    public void OnButtonSelect(int id)
    {
        var type = (WeaponType)(id + 1);
        if (this.isSelectedMainWP)
        {
            // The button of the weapon being replaced becomes clickable again and loses its label.
            var beforeSelectWeaponIndex = (int)this.controller.selectedWPs[0] - 1;
            this.weaponButtons[beforeSelectWeaponIndex].GetComponent<Button>().interactable = true;
            this.weaponButtons[beforeSelectWeaponIndex].GetComponentInChildren<Text>().text = String.Empty;
        }
        else
        {
            var beforeSelectWeaponIndex = (int)this.controller.selectedWPs[1] - 1;
            this.weaponButtons[beforeSelectWeaponIndex].GetComponent<Button>().interactable = true;
            this.weaponButtons[beforeSelectWeaponIndex].GetComponentInChildren<Text>().text = String.Empty;
        }
        this.controller.SelectWP(this.isSelectedMainWP, type);
        this.Hide();
    }
}
