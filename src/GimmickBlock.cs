/*
 * Stops the player on contact when no dialogue is pending. It locks the controller, halts
 * movement, marks a dialogue as awaited and shows a block message chosen by whether event progress
 * is below 11.
 */
using UnityEngine;

public class GimmickBlock : MonoBehaviour
{
	public static bool waitUnlock = false;
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.CompareTag(Tags.PLAYER) && !UIManExt.IsWaitingForCloseDialogue){
			waitUnlock = true;
			GM.Controller.Locked = true;
			GM.Player.PlayerView.StopMove();
			UIManExt.IsWaitingForCloseDialogue = true;
			string name = GM.Service<UserInfoService>().GetUserInfo().Name;
			if(GM.GameEvent.EventProgression < 11)
				GM.GameEvent.Controller.TalkCommon (name, LocalizeKey.ZONE1_BLOCK_MSG);
			else
				GM.GameEvent.Controller.TalkCommon (name, LocalizeKey.ZONE1_BLOCK_MSG_2);
		}
	}
}
