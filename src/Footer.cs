/*
 * Shows and hides a fixed set of footer button views by FooterButtons type, and refreshes a
 * button's position whenever it is shown or its id changes. Lookups walk footerButtons in order
 * and take the first view whose buttonType matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class Footer : MonoBehaviour {
    public ButtonFooterView[] footerButtons;

	public Footer()
	{
	}
    
    /// <summary>
    /// Returns null when no view has this type.
    /// </summary>
    private ButtonFooterView GetButtonFooter(FooterButtons type) {
        for (int i = 0; i < footerButtons.Length; i++) {
            if(footerButtons[i].buttonType == type) {
                return footerButtons[i];
            }
        }
        return null;
    }

    public void HideAllFooter() {
        for (int i = 0; i < footerButtons.Length; i++) {
            footerButtons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every view is touched: those in the list are shown and repositioned, and all others are
    /// hidden, so the list is the complete visible set.
    /// </summary>
    public void ShowFooter(List<FooterButtons> lstButtons) {
        for (int i = 0; i < footerButtons.Length; i++) {
            if(lstButtons.Contains(footerButtons[i].buttonType)) {
                footerButtons[i].gameObject.SetActive(true);
                footerButtons[i].UpdatePosition();
            }
            else {
                footerButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowFooterButton(FooterButtons button, string id) {
        ButtonFooterView btn = GetButtonFooter(button);
        btn.SetId(id);
        btn.gameObject.SetActive(true);
        btn.UpdatePosition();
    }

    /// <summary>
    /// Unlike ShowFooterButton, this leaves the button's active state as it is.
    /// </summary>
    public void UpdateButtonFooterText(FooterButtons button, string id) {
        ButtonFooterView btn = GetButtonFooter(button);
        btn.SetId(id);
        btn.UpdatePosition();
    }
}
