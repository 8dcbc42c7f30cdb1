/*
 * Handles the back action for menus and dialogs each frame and plays a cancel sound when certain
 * menus close. LateUpdate turns a controller press or a Back call into one step. It first hides
 * the top dialog. Then, based on the current screen and what was hidden, it goes back a screen,
 * opens the camp menu or does nothing more. onBack runs on any back request.
 */
using System;
using UnityEngine;
using ObreBex;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UIManager : MonoBehaviour, IManager<UIManager>
{
	#region IManager

	public bool IsReady { get; set; }

	private System.Action onBack;

	public bool AllowBack {
		get {
			return allowBack;
		}
		set {
			allowBack = value;
		}
	}

	public System.Action OnBack {
		get {
			return onBack;
		}
		set {
			onBack = value;
		}
	}

	public UICamp Camp {
		get {
			return UIMan.Instance.GetHandler<UICamp> ();
		}
	}

	void Awake ()
	{
		// The cancel sound comes from UIMan's hide callback, so it plays however a listed menu is
		// closed, not only through the back action.
		UIMan.Instance.RegisterOnHideUI (OnCloseSubMenu);
	}

	public UIManager Init ()
	{
		// Cursor locking and hiding run on every call in play mode, before the IsReady check.
		if (Application.isPlaying) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}

		if (this.IsReady) {
			return this;
		}

		return this;
	}

	#endregion IManager

	bool forceBack;

	public void Back ()
	{
		// The flag is consumed by the next LateUpdate that is not skipped for loading or a dialog
		// transition, so a request made during either waits until it ends.
		forceBack = true;
	}

	void OnCloseSubMenu (UIManBase ui)
	{
		if (ui is UIInventory ||
		    ui is UIHistory ||
		    ui is UITattooCamp ||
		    ui is UISaveGame ||
		    ui is UISystemSetting ||
		    ui is UIWorldMap ||
		    ui is UICommonPopup) {
			GM.Sound.PlayEffect (SoundType.SFX_CANCEL);
		}
	}

	private bool allowBack = true;

	void LateUpdate ()
	{
		if (SystemSingleton<GM>.Instance.Loading) {
			return;
		}

		if (UIMan.Instance.IsInDialogTransition) {
			return;
		}

		bool doBack = GM.Controller.UIActions.Back.WasPressed;
		if (forceBack) {
			doBack = true;
			forceBack = false;
		}

		if (AllowBack && doBack) {
			Type hideUIType = null;
			if (UIMan.Instance.TopDialog != null) {
				hideUIType = UIMan.Instance.TopDialog.UIType;
				UIMan.Instance.HideDialog (hideUIType);
			}
	
			// On the camp screen, hiding UICampMenu or UIStorage goes back a screen. With no
			// dialog hidden outside START, the camp menu opens and IsShow is set so the next press
			// does not reopen it.
			if (UIMan.Instance.CurrentScreen.UIType == typeof(UICamp)) {
				if (hideUIType == typeof(UICampMenu) || hideUIType == typeof(UIStorage)) {
					UIMan.Instance.BackScreen ();
				} else if (!UICampMenu.IsShow && UIMan.Instance.GetActiveScene () != UnityScene.START && hideUIType != typeof(UIPopupDialog) && hideUIType != typeof(UICommonPopup)) {
					UICampMenu.IsShow = true;
					UIMan.Instance.ShowDialog<UICampMenu> ();
				} else if (UIMan.Instance.GetActiveScene () == UnityScene.START) {
					UIMan.Instance.BackScreen ();
					UIMan.Instance.GetHandler<UIMainMenu> ().ReSelect ();
				}
			} else if (UIMan.Instance.CurrentScreen.UIType != typeof(UIBattle) && hideUIType == null) {
				UIMan.Instance.BackScreen ();
			}
		}

		// onBack runs even when AllowBack is false, so listeners still hear back requests that
		// navigation ignores.
		if (doBack && onBack != null) {
			onBack ();
		}
	}
}
