/*
 * Shows tutorial dialogs and saves a checkpoint after each one. Most entry points ask ShopService
 * whether a tutorial key is already complete and do nothing if it is; the blacksmith and tattoo
 * shop entries show their dialog on every call. After a dialog opens, SaveCheckPoint stores the
 * player's position and writes save slot 0, but only when no game event is running and no fight is
 * in progress.
 */
using System;
using UniRx;
using UnityEngine;
using ObreBex;

[Startup(StartupType.PREFAB, typeof(GM))]
public class TutorialManager : MonoBehaviour, IManager<TutorialManager>
{
	#region IManager

	public bool IsReady { get; set; }

	public TutorialManager Init ()
	{
		// Repeat calls return at once after the first sets IsReady.
		if (this.IsReady) {
			return this;
		}
		this.IsReady = true;
		return this;
	}

	#endregion IManager

	public System.Action OnTutorialHide { get; set; }

	/// <summary>
	/// When a game event or fight blocks the save, the dialog already shown stays open and no
	/// checkpoint is written.
	/// </summary>
	void SaveCheckPoint ()
	{
		if (!GM.GameEvent.Controller.IsRunning && !GM.GameEvent.Fighting) {
			GM.Service<UserInfoService> ().SetLastPosition (GM.Player.PlayerView.transform.position);
			GM.Storage.SaveGame (0);
		}
	}

	public void TutCombat ()
	{
		// The key checked here is a string, not the dialog type, so each tutorial's key must match
		// what ShopService records as complete.
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_BASIC_COMBAT")) {
			UIMan.Instance.ShowDialog<UICustomTutorial> ();
			SaveCheckPoint ();		
		}
	}

	public void TutBlackSmith ()
	{
		UIMan.Instance.ShowDialog<UITutorial> ("TUT_0001");
		SaveCheckPoint ();
	}

	public void TutTatooShop ()
	{
		UIMan.Instance.ShowDialog<UITutorial> ("TUT_0002");
		SaveCheckPoint ();
	}

	public void TutorialTeleport ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_TELEPORT")) {
			// The dialog receives the enum member's name as text, so renaming a TutorialType
			// member changes what is passed.
			UIMan.Instance.ShowDialog<UITutorialBasic> (TutorialType.Teleport.ToString ());
			SaveCheckPoint ();
		}
	}

	public void TutorialGimmick ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_GIMMICK")) {
			UIMan.Instance.ShowDialog<UITutorialBasic> (TutorialType.Gimmick.ToString ());
			SaveCheckPoint ();
		}
	}

	public void TutorialStoreBlackSmithInn ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_STORE")) {
			UIMan.Instance.ShowDialog<UITutorialBasic> (TutorialType.StoreBlackSmithInn.ToString ());
			SaveCheckPoint ();
		}
	}

	public void TutorialBadStatus ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_BAD_STATUS")) {
			UIMan.Instance.ShowDialog<UITutorialBasic> (TutorialType.BadStatus.ToString ());
			SaveCheckPoint ();
		}
	}

	public void TutorialChangeWeapon ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_CHANGE_WEAPON")) {
			UIMan.Instance.ShowDialog<UITutorialChangeWeapon> ();
			SaveCheckPoint ();
		}
	}

	public void TutorialBasicControl ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_BASIC_CONTROL")) {
			UIMan.Instance.ShowDialog<UITutBasicControl> ();
			SaveCheckPoint ();
		}
	}

	public void TutorialItem ()
	{
		if (!GM.Service<ShopService> ().TutorialComplete ("TUT_ITEM")) {
			UIMan.Instance.ShowDialog<UITutorialItem> ();
			SaveCheckPoint ();
		}
	}

	public enum TutorialTitleLocalize
	{
		TXT_TUT_TALK_PAGE,
		TXT_TUT_BASIC_CONTROL_PAGE,
		TXT_TUT_TATTOO_PAGE,
		TXT_TUT_BLACKSMITH_PAGE,
		TXT_TUT_CAMPTOP_PAGE,
		TXT_TUT_STORE_PAGE,
		TXT_TUT_GIMMICK_PAGE,
		TXT_TUT_POTION_PAGE,
	}
}
