/*
 * Bridges Lua event scripts to the game: each name in LUA_CALL_FUNC is bound by reflection to the
 * public method of the same name on this component, so scripts can lock input, show dialogue, move
 * characters and the camera, run shops and save. DoEvent starts a Unity coroutine that loads the
 * event file, runs the coroutine module and calls its DoCoroutine function over and over. The
 * number each call returns says whether to wait for a time, wait on a state, or stop. A script
 * stores the state to wait on through SetWaitState. CheckWaitForState then compares that state
 * with flags kept by the UI, camera, map, object and loading systems until the awaited action
 * ends. The Lua state, the registration flag and the pending module name are shared by all of
 * these steps, and only Reset rebuilds them.
 */
#define LOGGER
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

using NLua;
using NLua.Exceptions;
using ObreBex;
using System.Reflection;
using System.Linq;

public class GameEventController : MonoBehaviour
{
	/// <summary>
	/// Folder under Application.streamingAssetsPath that GetLuaFilePath places before any
	/// subfolder, so it keeps both its leading and trailing slash.
	/// </summary>
	public const string LUA_ROOT_DIR = "/event/";
	/// <summary>
	/// Subfolder chosen by GetLuaFilePath when the file name contains MQ_LUA_KEY. The keys are
	/// checked in the order MQ, SQ, LUA, so a name holding more than one goes to the first match.
	/// </summary>
	public const string MQ_LUA_DIR = "MQ/";
	public const string SQ_LUA_DIR = "SQ/";

	public const string MQ_LUA_KEY = "MQ";
	public const string SQ_LUA_KEY = "SQ";

	/// <summary>
	/// Used only for names that contain OBJ_LUA_KEY and neither MQ_LUA_KEY nor SQ_LUA_KEY.
	/// </summary>
	public const string OBJ_LUA_DIR = "OBJ/";
	public const string OBJ_LUA_KEY = "LUA";

	public const string EMOTION_IMG_FOLDER = "Images/Emotions/";
	public const string WORLD_SPACE_CANVAS_RES = "UI/WorldSpaceCanvas";
	public const string WORLD_SPACE_CANVAS_NAME = "WorldSpaceCanvas";
	/// <summary>
	/// Path InternalHideEmo searches under a character. It is HEAD_TRANS_NAME plus EMO_OBJ_NAME,
	/// which is the name SetEmotion gives the icon it places under the head, so the three constants
	/// must stay in step.
	/// </summary>
	public const string EMO_TRANS_NAME = "HeadMark/Emo";
	public const string EMO_OBJ_NAME = "Emo";
	public const string HEAD_TRANS_NAME = "HeadMark";
	public const string DISAPPEARANCE_FX_NAME = "Effects/CharacterDisappear";

	/// <summary>
	/// GetLuaFilePath first makes sure a name ends with this extension and then swaps it for .luac,
	/// so scripts are read in their compiled form.
	/// </summary>
	private const string LUA_FILE_EXT = ".lua";
	/// <summary>
	/// Script that defines DO_COROUTINE_FUNC for DoEventCoroutine, resolved through GetLuaFilePath;
	/// the Test variant is loaded only by DoEventCrTest.
	/// </summary>
	private const string COROUTINE_MOFULE = "CoroutineModule";
	private const string COROUTINE_MOFULE_TEST = "CoroutineModuleTest";
	private const string DO_COROUTINE_FUNC = "DoCoroutine";

	/// <summary>
	/// Lua passes these as plain integers by position, starting with WAIT_NONE = 0 and TALK = 1, so
	/// inserting or reordering members changes what every script's SetWaitState call asks for.
	/// </summary>
	public enum CoroutineState
	{
		WAIT_NONE,
		TALK,
		TALK_DONE,
		MOVING_CHARACTER,
		FADING_SCENARIO,
		LOAD_SCENE,
		CAMERA_FOCUS,
		PLAY_VIDEO,
		TUTORIAL,
		ISSHOPPING,
		LOAD_MAP,
		NAME_ENTRY,
		LOAD_OBJECT,
		MOVE_CAMERA,
		CUTSCENE_SUBTITLE,
		LOAD_GAME
	}

	/// <summary>
	/// One Lua state per component. Functions are registered into it once, and Reset closes it and
	/// creates a new one.
	/// </summary>
	private NLua.Lua lua = new Lua();
	/// <summary>
	/// Track id saved by PlayBGM before it switches music, so RevertBGM can restore it.
	/// </summary>
	private string currentBGM;
	/// <summary>
	/// Volume remembered by SetMusicVolume when a new target is given, and faded back to when a
	/// later call passes -1 or less.
	/// </summary>
	private float musicVolume;

	/// <summary>
	/// When true, the end of an event coroutine also calls GM.GameEvent.EndEvent.
	/// </summary>
	private bool _eventObject = false;
	public bool EventObject
	{
		get { return _eventObject; }
		set { _eventObject = value; }
	}

	/// <summary>
	/// True from the first step of an event coroutine until it finishes; SkipEvent and Reset also
	/// clear it.
	/// </summary>
	private bool _isRunning;
	public bool IsRunning
	{
		get { return _isRunning; }
	}

	/// <summary>
	/// Guards RegisterFunctions so that each Lua state gets its bindings only once.
	/// </summary>
	private bool isRegistered = false;
	/// <summary>
	/// Script name for the next run. DoEvent or DoEventTest set it, and the coroutine resolves it
	/// through GetLuaFilePath.
	/// </summary>
	private string _eventFile;
	/// <summary>
	/// Set by IncludeModule from Lua and consumed by the next CheckWaitForState, which runs the
	/// file and clears the field.
	/// </summary>
	private string _moduleFile;

	/// <summary>
	/// Written by scripts through SetWaitState. It is reset to WAIT_NONE when CheckWaitForState
	/// finds nothing left to wait for, by SkipEvent, and at the end of each event coroutine.
	/// </summary>
	public CoroutineState coroutineState;


	/// <summary>
	/// Each Is* property is true only while coroutineState equals one member; CheckWaitForState
	/// pairs each one with the flag of the system being waited on.
	/// </summary>
	public bool IsWaitingForTalk
	{
		get { return coroutineState == CoroutineState.TALK; }
	}

	public bool IsWaitingForHideTalkMsg
	{
		get { return coroutineState == CoroutineState.TALK_DONE; }
	}

	public bool IsMovingCharacter
	{
		get { return coroutineState == CoroutineState.MOVING_CHARACTER; }
	}

	public bool IsWaitingForLoadScene
	{
		get { return coroutineState == CoroutineState.LOAD_SCENE; }
	}

	public bool IsWaitingCameraFocus
	{
		get { return coroutineState == CoroutineState.CAMERA_FOCUS; }
	}

	public bool IsPlayingVideo
	{
		get { return coroutineState == CoroutineState.PLAY_VIDEO; }
	}

	public bool IsShowingTutorialDialog
	{
		get { return coroutineState == CoroutineState.TUTORIAL; }
	}

	public bool IsFadingScenario
	{
		get { return coroutineState == CoroutineState.FADING_SCENARIO; }
	}

	public bool IsShopping
	{
		get { return coroutineState == CoroutineState.ISSHOPPING; }
	}

	public bool IsLoadingMap
	{
		get { return coroutineState == CoroutineState.LOAD_MAP; }
	}

	public bool IsWaitNameEntry
	{
		get { return coroutineState == CoroutineState.NAME_ENTRY; }
	}

	public bool IsWaitLoadObject
	{
		get { return coroutineState == CoroutineState.LOAD_OBJECT; }
	}

	public bool IsWaitMoveCamera
	{
		get { return coroutineState == CoroutineState.MOVE_CAMERA; }
	}

	public bool IsWaitingCutScene
	{
		get { return coroutineState == CoroutineState.CUTSCENE_SUBTITLE; }
	}

	public bool IsWaitingLoadGame
	{
		get { return coroutineState == CoroutineState.LOAD_GAME; }
	}

	#region LUA Call Function
	/// <summary>
	/// RegisterFunctions looks up each entry by name with Type.GetMethod, so it must match exactly
	/// one public, non-overloaded method of this class. Lua scripts call the functions under these
	/// same names.
	/// </summary>
	private string[] LUA_CALL_FUNC = new string[] {
		//system & others
		"DebugLog",
		"ErrorLog",
		"IncludeModule",
		"SetWaitState",

		"ScenarioFadeIn",
		"ScenarioFadeOut",
		"LockInput", "UnlockInput",
		"MoveCharacter",
		"Talk", "TalkCommon", "CloseTalkDialog",

		//Deprecated
		"LoadObject",
		"SetMotion",

		"PlayVideo",
		"SetEventProgression",
		"PlayBGM",
		"PlaySFX",

		//Event
		"GetEventProgression",

		"SetCharacterRotation",
		"SetCharacterPosition",

		//Emotion
		"SetEmotion", "HideEmotion",

		//effect
		"ShowEffect", "HideEffect",

		"Disappear",
		"LockCamera", "UnlockCamera",
		"StopMove",
		"ShakeCamera",
		"RotateCharacter",

		//other effect
		"WhiteOut", "BlackOut", "FadeIn",
		"StopMotion",

		//Shop
		"BlackSmith_Sthengthen",
		 "BlackSmith_Cancel",

		"Inn_BuyNormalTicket",
		"Inn_BuyVipTicket",
		"Inn_CheckStampCard",

		"Shop_Quit",
		"ShowNPCShopMsg",
		"ShowShopButtonMenu",
		 "RecoverPlayer",
		"BuyItem",
		"SellItem",
		"Shop_Cancel",
		"RePurchase",
		"BuyInk",
		"BackMenuShop",
		"ShowShopChildMenu",
		"AllowBackUIHandle",

		//save
		"SaveGame",
		"ContinueGame",
		"ShowShopTicketInfo",
		"ShowTattooEditDialog",
		"ShowShopUI",
		"EraseAllLine",
		"CloseMsg",

		//map
		"LoadMap",

		//loading
		"ShowLoading",
		"HideLoading",

		//enemy
		"SpawnEnemy",
		"ActiveSafeZone",
		"HideEnemyGroup",

		//LookAt
		"LookAt",

		//cut scene
		"ShowCutScene",
		"ShowCutSceneWithFrame",
		"HideCutScene",

		//entryname
		"ShowNameEntry",

		//fight
		"StartFight",

		//loot item
		"LootItem",

		//active gimmick
		"ActiveGimmick",

		//subtitle
		"SetSubtitle",

		//Camera
		"MoveCamera",
		"LockCameraAtCurrentPosition",

		//active npc
		"ActiveNPC",

		//save point
		"SaveCheckPoint",

		"UnlockWeapon",
		"ZoomCutScene",
		"FadeInCutScene",

		"DoAnim",
		//Tutorial show
		"ShowTutorialBasicControl",
		"ShowTutorialBasicCombat",
		"ShowTutorialWeaponChange",
		"ShowTutorialStore",
		"RevertBGM",

		//CutSceneSpine
		"ShowCutSceneSpine",

		//storage
		"OpenStorage",

		// New Event 21/9
		"ActiveEffect",
		"ShowFXAcquireWP",

		//MapJump
		"ActiveMapJump",

		//DieEffect
		"ShowDieEffect",

		//Region eName
		"ShowRegionName",

		//credit
		"ShowCredit",
		"PauseCredit",
		"ResumeCredit",

		//playeffect
		"ShowPassEnergyFX",

		//MusicStop
		"StopBGM",
		"SetMusicVolume",
		"StopSFX",
		"TurnOffCamEffect",
		"MoveCamToTarget",
		"SaveNPCPoint",
		"ClearPlayerBadStatus",
		"LookAtPosition",
		"UnlockBGM"
	};
	#endregion

	#region LUA Functions
	public void DebugLog(string log)
	{
		// The ~Lua: prefix sets script output apart from engine log lines.
		Logger.Log("~Lua: " + log);
	}

	public void ErrorLog(string log)
	{
		Logger.LogError("~Lua: " + log);
	}

	public void IncludeModule(string fileName)
	{
		// Only records the name. The file runs later in CheckWaitForState, after the current Lua
		// step has returned, together with the message and sound tables.
		_moduleFile = fileName;
	}

	/// <summary>
	/// Lua passes plain integers, which are cast to CoroutineState and replace the current state. The Is* properties
	/// compare for an exact value, so a script is expected to set one state per wait. Null or empty
	/// input leaves the state unchanged.
	/// </summary>
	public void SetWaitState(params int[] state)
	{
		if (state == null || state.Length <= 0) return;

		// Each element overwrites the state, so only the last value counts; for example,
		// SetWaitState(1, 3) leaves MOVING_CHARACTER.
		for (int i = 0; i < state.Length; i++)
		{
			coroutineState = (CoroutineState)state[i];
		}
	}

	public void LockInput()
	{
		Logger.Log(this, "Event", "Lock Input");

		GM.Controller.Locked = true;
	}

	public void UnlockInput()
	{
		Logger.Log(this, "Event", "Un Lock Input");

		GM.Controller.Locked = false;
	}

	/// <summary>
	/// Opens the dialogue box and returns at once; waiting for the player to read it happens only
	/// through the TALK state.
	/// </summary>
	public void Talk(string messageId)
	{
		MessageInfo messageInfo;
		// The running event's data decides whether the sub-quest or the main-quest message table
		// is read.
		if (GM.GameEvent.CurrentEventData.IsSubQuest)
		{
			messageInfo = new MessageInfo(new EventMessageData(GM.Service<MessageService>().GetSubEventMessageById(messageId)).SubEventMsg, GM.GameConfig.Language);
		}
		else
		{
			messageInfo = new MessageInfo(new EventMessageData(GM.Service<MessageService>().GetMainEventMessageById(messageId)).MainEventMsg, GM.GameConfig.Language);
		}

		// A message without a display name shows its NPC id instead.
		if (string.IsNullOrEmpty(messageInfo.Name))
		{
			messageInfo.Name = messageInfo.NPC_Id;
		}

		// For the player id, the name comes from the saved user profile and overrides both values
		// above.
		if (messageInfo.NPC_Id == GlobalDefine.PLAYER_ID)
		{
			messageInfo.Name = GM.Service<UserInfoService>().GetUserInfo().Name;
		}

		messageInfo.Message = FormatMessage(messageInfo.Message);

		ObreBex.SingletonBehaviour<UIMan>.Instance.ShowDialogue(
			messageInfo.Name,
			messageInfo.Message,
			messageInfo.Image,
			false);
	}

	/// <summary>
	/// Replaces each {key} placeholder. The player id becomes the user's name, or the common text
	/// for that id when the name is empty. Any other key becomes its common message text, or the
	/// bare key when no text exists. For example, "Hi {X}" with no common text for X gives "Hi X".
	/// </summary>
	private string FormatMessage(string message)
	{
		// The lazy quantifier makes "{a} and {b}" yield two matches instead of one spanning both.
		string temp = @"\{(.*?)\}";
		Regex reg = new Regex(temp);
		foreach (Match match in reg.Matches(message))
		{
			// Strips the braces, so "{abc}" gives "abc".
			string key = match.Value.Substring(1, match.Value.Length - 2);
			if (key == GlobalDefine.PLAYER_ID)
			{
				string name = GM.Service<UserInfoService>().GetUserInfo().Name;
				if (string.IsNullOrEmpty(name))
				{
					name = GM.Service<MessageService>().GetCommonMessageValueById(GlobalDefine.PLAYER_ID);
				}

				// Replace changes every copy of the placeholder at once, so a key that appears
				// twice is fully resolved on its first match, and the later match finds nothing
				// left to change.
				message = message.Replace(match.Value, name);
			}
			else
			{
				string name = GM.Service<MessageService>().GetCommonMessageValueById(key);
				if (string.IsNullOrEmpty(name))
				{
					name = key;
				}

				message = message.Replace(match.Value, name);
			}
		}

		return message;
	}

	public void CloseMsg()
	{
		ObreBex.UIMan.Instance.HideDialog<DialogueBox>();
	}

	//dropping priority
	public void TalkCommon(string talker, string messageID, Action OnTalkComplete = null)
	{
		string talkName = GM.Service<MessageService>().GetCommonMessageValueById(talker);

		if (string.IsNullOrEmpty(talkName))
		{
			talkName = talker;
		}

		string message = FormatMessage(GM.Service<MessageService>().GetCommonMessageValueById(messageID));

		ObreBex.SingletonBehaviour<UIMan>.Instance.ShowDialogue(
			talkName,
			message,
			string.Empty,
			false,
			OnTalkComplete);
	}

	public void CloseTalkDialog()
	{
		ObreBex.UIMan.Instance.GetHandler<DialogueBox>().Skip();
	}

	//[Deprecated]
	public void LoadObject(string id)
	{
		try
		{
			// Errors are logged and not rethrown to the Lua caller.
			GM.Objects.InstanceView(id);
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	public void ScenarioFadeIn()
	{
		// The battle HUD is swapped for the scenario screen only in the game scene; input is
		// locked in every scene.
		if (UIMan.Instance.GetActiveScene() == UnityScene.GAME)
		{
			UIMan.Instance.HideScreen<UIBattle>();
			UIMan.Instance.ShowScreen<UIScenario>();
		}

		GM.Controller.Locked = true;
	}

	public void ScenarioFadeOut()
	{
		// The battle HUD comes back only in the game scene, while input is unlocked in every
		// scene.
		if (UIMan.Instance.GetActiveScene() == UnityScene.GAME)
		{
			UIMan.Instance.ShowScreen<UIBattle>();
		}

		GM.Controller.Locked = false;
	}

	public void SetMotion(string id, string anim, bool loop)
	{
		try
		{
			BaseObjectView cv = GM.Objects.GetCharacter(id);
			if (cv != null)
			{
				// Plays the event animation on every AnimationViewComponent the view owns, not
				// only the first.
				cv.ViewComponents.ForEach(vs =>
				{
					AnimationViewComponent avs = vs as AnimationViewComponent;
					if (avs != null)
					{
						avs.PlayEventAnim(anim, loop);
					}
				});
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	public void PlayVideo(string videoId)
	{
		// The static flag is raised before the screen opens, so a PLAY_VIDEO wait holds from the
		// first frame until the flag turns false.
		UIVideo.IsPlaying = true;
		ObreBex.UIMan.Instance.ShowScreen<UIVideo>(new object[] { videoId });
	}

	public void SetCharacterPosition(string characterId, float x, float z)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);
		if (cv != null)
		{
			// Warp places the NavMesh agent directly. Only x and z come from the script, and y is
			// passed as 0.
			cv.TransformViewComponent.Agent.Warp(new Vector3(x, 0, z));
		}

		// An NPC's new spot, together with its current yaw, is written to its user data.
		if (cv is NpcView)
		{
			SaveNPC(cv, x, z, cv.transform.rotation.eulerAngles.y);
		}
	}

	public void SetCharacterRotation(string characterId, float angle)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);
		if (cv != null)
		{
			// The player also gets EventSetRotation after its transform turns; other characters
			// get only the transform change.
			if (cv is PlayerView)
			{
				cv.transform.rotation = Quaternion.Euler(0, angle, 0);
				if (cv is PlayerView) ((PlayerView)cv).EventSetRotation();
			}
			else
			{
				cv.transform.rotation = Quaternion.Euler(0, angle, 0);
			}
		}

		if (cv is NpcView)
		{
			SaveNPC(cv, cv.transform.position.x, cv.transform.position.z, angle);
		}
	}

	/// <summary>
	/// Stores the position with y set to 0 and the rotation as yaw only, then saves the NPC's user
	/// data. Callers pass only NpcView instances.
	/// </summary>
	private void SaveNPC(BaseObjectView v, float x, float z, float rot)
	{
		NpcView npcView = v as NpcView;
		npcView.Model.LastPosition = new Vector3(x, 0, z);
		npcView.Model.LastRotation = new Vector3(0, rot, 0);

		npcView.Model.UserData.Save();
	}

	/// <summary>
	/// Writes saved NPC data by id with hasChanged set, without needing the NPC to be loaded.
	/// </summary>
	public void SaveNPCPoint(string id, float x, float z, float rot)
	{
		var data = new UserNPCData()
		{
			Id = id,
			hasChanged = true,
			lastPosX = x,
			lastPosZ = z,
			lastRotY = rot
		};
		data.Save();   
	}

	/// <summary>
	/// Hands the move to the view together with a completion callback. The agent's
	/// avoidancePriority is raised by 20 for the move (in Unity a higher number means lower
	/// priority) and lowered by 20 in the callback. An NPC's arrival point is saved when the move
	/// completes.
	/// </summary>
	public void MoveCharacter(string characterId, float speed, float x, float z)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);

		// A player view has its current movement stopped before the scripted move starts.
		if (cv is PlayerView)
		{
			(cv as PlayerView).StopMove();
		}

		if (cv is NpcView)
		{
			if (cv.TransformViewComponent.Agent.avoidancePriority < 60)
			{
				cv.TransformViewComponent.Agent.avoidancePriority += 20;
			}
			cv.Move(speed, x, z, delegate
			{
				SaveNPC(cv, x, z, cv.transform.rotation.eulerAngles.y);
				cv.TransformViewComponent.Agent.avoidancePriority -= 20;
			});
		}
		else
		{
			cv.TransformViewComponent.Agent.avoidancePriority += 20;

			if (!cv.TransformViewComponent.Agent.enabled)
			{
				cv.TransformViewComponent.Agent.enabled = true;
			}

			cv.Move(speed, x, z, delegate
			{
				cv.TransformViewComponent.Agent.avoidancePriority -= 20;
			});
		}
	}

	public void SetEventProgression(int progress)
	{
		GM.GameEvent.EventProgression = progress;
	}

	public int GetEventProgression()
	{
		return GM.GameEvent.EventProgression;
	}

	public void PlayBGM(string bgmId)
	{
		// LockBGM marks the music as held by the event, and the track that was playing is kept for
		// RevertBGM. A second PlayBGM overwrites the saved id with the first event track.
		GM.GameEvent.LockBGM = true;
		currentBGM = GM.Sound.CurrentMusicId;

		GM.Sound.InstantPlayMusic(bgmId);
	}

	public void StopBGM()
	{
		GM.GameEvent.LockBGM = false;
		GM.Sound.StopMusic();
	}

	public void UnlockBGM()
	{
		GM.GameEvent.LockBGM = false;
	}

	/// <summary>
	/// A volume above -1 remembers the current volume and tweens to the new value; -1 or less
	/// tweens back to the remembered one. For example, at 0.8, SetMusicVolume(0.2, 1) fades to 0.2
	/// over one second, and SetMusicVolume(-1, 1) then fades back to 0.8.
	/// </summary>
	public void SetMusicVolume(float volume, float fadeTime)
	{
		float targetValue = 0;
		if (volume > -1)
		{
			musicVolume = GM.Sound.musicSource.volume;
			targetValue = volume;
		}
		else
		{
			targetValue = musicVolume;
		}

		// Every tween update is pushed through UpdateMusicVolume, starting from the source's
		// present volume.
		LeanTween.value(gameObject, GM.Sound.musicSource.volume, targetValue, fadeTime).setOnUpdate((float vol) =>
		{
			GM.Sound.UpdateMusicVolume(vol);
		});
	}

	public void RevertBGM()
	{
		GM.GameEvent.LockBGM = false;

		// The lock is released even when PlayBGM never saved a track, but then nothing is
		// replayed.
		if (!string.IsNullOrEmpty(currentBGM))
			GM.Sound.InstantPlayMusic(currentBGM);
	}

	public void PlaySFX(string sfxId)
	{
        GM.Sound.PlayEffect(sfxId, null, true);
	}

	public void StopSFX(string id)
	{
		GM.Sound.StopEffect(id);
	}

	/// <summary>
	/// Replaces any emotion already shown, then instantiates the icon under the head mark. Every
	/// emotion except "Talk" plays the matching sound, so "Angry" plays SFX_EMO_ANGRY.
	/// </summary>
	public void SetEmotion(string characterId, string emotion)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);

		if (!string.IsNullOrEmpty(cv.CurrentEmo))
		{
			InternalHideEmo(characterId);
		}

		Transform trans = cv.transform.FindChild(HEAD_TRANS_NAME);
		if (trans != null)
		{
			// The emotion name is used as both folder and file name, so "Happy" loads
			// EMO_CONVERSATION_ICON + "Happy/Happy".
			GameObject emoFab = ResourceFactory.Load<GameObject>(GlobalDefine.EMO_CONVERSATION_ICON + emotion + "/" + emotion);
			emoFab = GameObject.Instantiate(emoFab);
			// worldPositionStays is true here, but local position, scale and rotation are reset
			// just below, so the icon sits exactly on the head mark.
			emoFab.transform.SetParent(trans, true);
			emoFab.transform.localPosition = Vector3.zero;
			emoFab.transform.localScale = new Vector3(1f, 1f, 1f);
			emoFab.transform.localRotation = Quaternion.identity;
			emoFab.name = EMO_OBJ_NAME;

			// CurrentEmo is set only when the head mark exists, so a failed show leaves it cleared
			// by the hide above.
			cv.CurrentEmo = emotion;

			if (emotion != "Talk")
			{
				GM.Sound.PlayEffect("SFX_EMO_" + emotion.ToUpper(), null, false);
			}
		}
		else
		{
			Logger.Log("Cannot show the Emotion UI because the head bone of model could not be found!");
		}
	}

	public void StopMotion(string characterId)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);
		cv.AnimationViewComponent.StopAnimEvent();
		cv.AnimationViewComponent.PlayEventAnim("Null", false);
	}

	/// <summary>
	/// Clears CurrentEmo first, then destroys the child at EMO_TRANS_NAME if one exists. Unity
	/// delays the actual destruction until the end of the frame.
	/// </summary>
	private void InternalHideEmo(string characterId)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);

		cv.CurrentEmo = null;

		Transform trans = cv.transform.Find(EMO_TRANS_NAME);

		if (trans != null)
		{
			GameObject.Destroy(trans.gameObject);
		}
	}

	public void HideEmotion(string characterId)
	{
		InternalHideEmo(characterId);
	}

	/// <summary>
	/// An id containing GlobalDefine.GIMMICK is looked up among gimmick views, and any other id
	/// among characters. The effect name is parsed to EffName and spawned at the target's position,
	/// facing its forward direction.
	/// </summary>
	public void ShowEffect(string id, string targetId)
	{
		BaseObjectView target = null;
		//child can be a GimmickView
		if (targetId.IndexOf(GlobalDefine.GIMMICK) > -1)
		{
			target = GM.Objects.GetView<GimmickView>(targetId);
		}
		else
		{
			target = GM.Objects.GetCharacter(targetId);
		}

		GM.Effect.CloneEffect(id.ParseEnum<EffName>(), target.transform.position, target.transform.forward, true);
	}

	public void ShowDieEffect(string enemyId)
	{
		EnemyView target = GM.Objects.GetCharacter(enemyId) as EnemyView;
		if (target != null)
		{
			target.CharacterEffect("EnemyDie");
			target.DoDestroy();
			GM.Sound.PlayEffect(SoundType.SFX_GOBLIN_DIE, null, false);
		}
	}

	public void ShowFXAcquireWP(int index, string objectId)
	{
		BaseObjectView target = null;
		if (objectId.IndexOf(GlobalDefine.GIMMICK) > -1)
		{
			target = GM.Objects.GetView<GimmickView>(objectId);
		}
		else
		{
			target = GM.Objects.GetCharacter(objectId);
		}
		if (target != null)
		{
			// Indexes up to 5 play the acquire sequence for that single weapon; any larger index
			// plays the all-five sequence.
			if (index <= 5)
			{
				GM.Player.PlayerView.GetComponentInChildren<WeaponAcquireControl>().startEventAcquireWeapon(index, target.transform);
			}
			else
			{
				GM.Player.PlayerView.GetComponentInChildren<WeaponAcquireControl>().startEventAcquireWeaponAll5(target.transform);
			}
		}
	}

	public void ShowPassEnergyFX(string objectId)
	{
		BaseObjectView target = GM.Objects.GetCharacter(objectId);
		GM.Player.PlayerView.GetComponentInChildren<EnergyPassControl>().ReleaseEnergy(target.transform);
	}

	public void ActiveEffect(string npcId, int index, bool active)
	{
		NpcView target = GM.Objects.GetCharacter(npcId) as NpcView;
		if (target != null)
		{
			// index selects an entry in the NPC's effectObjs; an id that is not an NPC does
			// nothing.
			target.effectObjs[index].SetActive(active);
		}
	}

	public void HideEffect(string id)
	{
		GM.Effect.Stop(id.ParseEnum<EffName>(), false, true);
	}

	public void Disappear(string characterId)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);

		if (cv != null)
		{
			// Deactivates the game object instead of destroying it, so the view stays registered
			// with GM.Objects.
			cv.gameObject.SetActive(false);
		}
	}

	public void LockCamera(float x, float z)
	{
		GM.Cam.LockAtPosition(x, z);
	}

	public void LockCameraAtCurrentPosition()
	{
		// Locks the camera at its own current x and z, freezing it where it stands.
		GM.Cam.LockAtPosition(GM.Cam.mainCam.transform.position.x, GM.Cam.mainCam.transform.position.z);
	}

	public void UnlockCamera()
	{
		GM.Cam.Enable(true);
		GM.Cam.Reset();
	}

	public void MoveCamera(float x, float z, float time)
	{
		// IsMoving stays true until the tween completes, which is the flag a MOVE_CAMERA wait
		// watches. The camera keeps its height.
		GM.Cam.IsMoving = true;

		LeanTween.move(GM.Cam.mainCam.gameObject, new Vector3(x, GM.Cam.mainCam.transform.position.y, z), time).setOnComplete(() =>
		{
			GM.Cam.IsMoving = false;
		});
	}

	public void StopMove(string characterId)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);
		if (cv != null)
		{
			cv.StopMove();
		}
	}

	public void ShakeCamera(float amount, float duration)
	{
		GM.Cam.Shake(amount, duration);
	}

	public void RotateCharacter(string characterId, float angle, float time)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(characterId);
		// angle is an absolute yaw in degrees, reached over time seconds.
		cv.StopMove();

		LeanTween.rotateY(cv.gameObject, angle, time);
	}

	public void BlackOut(float time)
	{
		SingletonBehaviour<UIMan>.Instance.BlackOut(time);
	}

	public void WhiteOut(float time)
	{
		SingletonBehaviour<UIMan>.Instance.WhiteOut(time);
	}

	public void FadeIn(float time)
	{
		SingletonBehaviour<UIMan>.Instance.FadeIn(time);
	}

	/// <summary>
	/// Sets the start point, turns the player to that spawn point's stored yaw when the spawn point
	/// exists, applies the rotation through EventSetRotation, then calls GM.Storage.SaveGame with
	/// 0.
	/// </summary>
	public void SaveGame(string startPointId)
	{
		GM.Service<UserInfoService>().SetStartPoint(startPointId);
		MasterSpawnPoint msp = GM.Service<FieldService>().GetSpawnPointById(startPointId);
		if (msp != null)
		{
			GM.Player.PlayerView.transform.rotation = Quaternion.Euler(0, msp.RotY, 0);
		}

		GM.Player.PlayerView.EventSetRotation();

		GM.Storage.SaveGame(0);
	}

	public void SaveCheckPoint()
	{
		// Only records the player's position and raises SaveCheckPoint; no storage write happens
		// here.
		GM.Service<UserInfoService>().SetLastPosition(GM.Player.PlayerView.transform.position);
		GM.GameEvent.SaveCheckPoint = true;
	}

	public void ContinueGame()
	{
		// Keeps the player's x and z as a 2D position, clears the battle UI's jump target, then
		// runs GM.
		UIManExt.lastPosition = new Vector2(GM.Player.PlayerView.transform.position.x, GM.Player.PlayerView.transform.position.z);

		UIBattle uiBattle = ObreBex.UIMan.Instance.GetHandler<UIBattle>();
		if (uiBattle != null)
		{
			uiBattle.JumpTargetRegion = string.Empty;
		}

		SystemSingleton<GM>.Instance.Run();
	}

	public void LoadMap(string id)
	{
		// The id names a character whose transform is passed to the map loader; an unknown id
		// loads nothing.
		BaseObjectView cv = GM.Objects.GetCharacter(id);
		if (cv != null)
		{
			GM.Map.LoadMap(cv.transform, false);
		}
	}

	public void ShowLoading()
	{
		UIMan.Loading.Show();
	}

	public void HideLoading()
	{
		UIMan.Loading.Hide();
	}

	public void SpawnEnemy(string groupId)
	{
		EnemyGroupView egv = GM.Objects.GetView<EnemyGroupView>(groupId);
		egv.SpawnEnemy();
	}

	public void ActiveSafeZone(string id, bool active, bool now)
	{
		// With now set, the change starts as a coroutine on this component; otherwise the
		// enumerator is added to GM.GameEvent.ScheduledTask instead of being started.
		if (now)
		{
			StartCoroutine(InternalActiveSafeZone(id, active));
		}
		else
		{
			GM.GameEvent.ScheduledTask.Add(InternalActiveSafeZone(id, active));
		}
	}

	private IEnumerator InternalActiveSafeZone(string id, bool active)
	{
		// The lookup runs one frame after the enumerator first advances, not on the call itself.
		yield return null;

		SafeZoneView szv = GM.Objects.GetView<SafeZoneView>(id);
		szv.Model.Active = active;
	}

	public void HideEnemyGroup(string id, bool hide, bool now)
	{
		if (now)
		{
			StartCoroutine(InternalHideEnemyGroup(id, hide));
		}
		else
		{
			GM.GameEvent.ScheduledTask.Add(InternalHideEnemyGroup(id, hide));
		}
	}

	private IEnumerator InternalHideEnemyGroup(string id, bool hide)
	{
		yield return null;

		EnemyGroupView egv = GM.Objects.GetView<EnemyGroupView>(id);
		if (egv != null)
		{
			egv.Hide(hide);
		}
	}

	public void LookAt(string id, string targetId)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(id);
		BaseObjectView tv = GM.Objects.GetCharacter(targetId);

		// Both ids must be characters. The transform turns toward the target in 3D, and the player
		// additionally gets its own LookAt and EventSetRotation.
		if (cv != null && tv != null)
		{
			cv.transform.LookAt(tv.transform);
			if (cv is PlayerView)
			{
				GM.Player.PlayerView.LookAt(tv.transform.position);
				if (cv is PlayerView) ((PlayerView)cv).EventSetRotation();
			}
		}
	}

	public void LookAtPosition(string id, float x, float z)
	{
		BaseObjectView cv = GM.Objects.GetCharacter(id);
		var targetPosition = new Vector3(x, 0, z);
		if (cv != null)
		{
			cv.transform.LookAt(targetPosition);
			if (cv is PlayerView)
			{
				GM.Player.PlayerView.LookAt(targetPosition);
				if (cv is PlayerView) ((PlayerView)cv).EventSetRotation();
			}
		}
	}

	public void MoveCamToTarget(string targetId, float time)
	{
		// Works like MoveCamera, using the target's x and z; an unknown id leaves the camera and
		// IsMoving untouched.
		BaseObjectView cv = GM.Objects.GetCharacter(targetId);		
		if (cv != null)
		{
			Vector3 temp = cv.transform.position;
			GM.Cam.IsMoving = true;

			LeanTween.move(GM.Cam.mainCam.gameObject, new Vector3(temp.x, GM.Cam.mainCam.transform.position.y, temp.z), time).setOnComplete(() =>
			{
				GM.Cam.IsMoving = false;
			});
		}
	}

	public void ShowCutSceneSpine(string image)
	{
        UICutScene handler = ObreBex.UIMan.Instance.GetHandler<UICutScene>();
		// If the cut-scene dialog is already showing, only its image changes. Otherwise it opens
		// with the image, false for the frame flag, and a third argument, true, that ShowCutScene
		// does not pass.
		if (handler != null && handler.State == UIState.SHOW)
		{
			handler.SetImage(image, false);
		}
		else
		{
            ObreBex.UIMan.Instance.ShowDialog<UICutScene>(new object[] { image, false, true });
		}
	}


	public void ShowCutScene(string image)
	{
		UICutScene handler = ObreBex.UIMan.Instance.GetHandler<UICutScene>();
		if (handler != null && handler.State == UIState.SHOW)
		{
			handler.SetImage(image, false);
		}
		else
		{
			ObreBex.UIMan.Instance.ShowDialog<UICutScene>(new object[] { image, false });
		}
	}

	public void ShowCutSceneWithFrame(string image)
	{
		UICutScene handler = ObreBex.UIMan.Instance.GetHandler<UICutScene>();
		if (handler != null && handler.State == UIState.SHOW)
		{
			handler.SetImage(image, true);
		}
		else
		{
			// Same as ShowCutScene, except the frame flag is true in both the update and the open
			// path.
			ObreBex.UIMan.Instance.ShowDialog<UICutScene>(new object[] { image, true });
		}

	}

	public void FadeInCutScene(float time)
	{
		UICutScene handler = ObreBex.UIMan.Instance.GetHandler<UICutScene>();
		handler.FadeIn(time);
	}

	//indirect function, not for developer
	public void HideCutScene()
	{
		ObreBex.UIMan.Instance.HideDialog<UICutScene>();
	}

	public void SetSubtitle(string message)
	{
		// The wait flag goes up at once, before the dialog may exist, so a CUTSCENE_SUBTITLE wait
		// holds from this frame on.
		UICutScene.IsWaitingSubtitle = true;
		StartCoroutine(DelaySetSubtitle(message));
	}

	/// <summary>
	/// Polls once per frame until the cut-scene handler exists, yielding at least once, then
	/// resolves the id as common text and expands its placeholders.
	/// </summary>
	IEnumerator DelaySetSubtitle(string message)
	{
		UICutScene cutScene = null;
		do
		{
			cutScene = ObreBex.UIMan.Instance.GetHandler<UICutScene>();
			yield return null;
		} while (cutScene == null);

		message = FormatMessage(GM.Service<MessageService>().GetCommonMessageValueById(message));
		cutScene.SetupSubtitle(message);
	}

	public void ZoomCutScene(float x, float y, float size, float time)
	{
		ObreBex.UIMan.Instance.GetHandler<UICutScene>().Zoom(x, y, size, time);
	}

	public void ShowNameEntry()
	{
		// Raised before the dialog opens, so a NAME_ENTRY wait holds until UINameEntry.Waiting
		// turns false.
		UINameEntry.Waiting = true;
		ObreBex.UIMan.Instance.ShowDialog<UINameEntry>();
	}

	public void StartFight(string id)
	{
		// DoEvent clears this flag again when the next event starts.
		GM.GameEvent.Fighting = true;
		EnemyGroupView egv = GM.Objects.GetView<EnemyGroupView>(id);
		egv.Fight();
	}

	public void LootItem(string gimmickId)
	{
		GimmickView gv = GM.Objects.GetView<GimmickView>(gimmickId);
		if (gv != null)
		{
			gv.Destroy();
		}
		else
		{
			// With no loaded gimmick, every spawn point for that gimmick id gets saved data
			// marking it looted, opened and visible.
			List<MasterSpawnPoint> listSpawnPoint = GM.Service<FieldService>().GetSpawnPointByGimmickId(gimmickId);
			foreach (MasterSpawnPoint msp in listSpawnPoint)
			{
				var data = new UserGimmickData()
				{
					Id = msp.Id,
					isLooted = true,
					isOpened = true,
					visible = true
				};
				data.Save();
			}
		}
	}

	public void DoAnim(string gimmickId, string anim)
	{
		GimmickView gv = GM.Objects.GetView<GimmickView>(gimmickId);
		if (gv != null)
		{
			gv.AnimationViewComponent.SetTrigger(anim);
		}
	}

	public void ActiveGimmick(string id, bool active)
	{
		GimmickView gv = GM.Objects.GetView<GimmickView>(id);
		if (gv != null)
		{
			gv.Active(active);
		}
	}

	public void ActiveNPC(string id, bool active)
	{
		NpcView npc = GM.Objects.GetView<NpcView>(id);
		if (npc != null)
		{
			npc.Active(active);
		}
	}

	public void ActiveMapJump(string id, bool active)
	{
		MapJumpView mapJump = GM.Objects.GetView<MapJumpView>(id);
		if (mapJump != null)
		{
			mapJump.Active(active);
		}
	}

	public void UnlockWeapon(string id)
	{
		GM.Service<WeaponService>().AddUserWeapon(id);
	}

	public void OpenStorage()
	{
		SingletonBehaviour<UIMan>.Instance.ShowScreen<UICamp>(new object[] { CampUIType.STORAGE });
		UIStorage.IsShow = true;
	}

	public void ShowRegionName(string regionId)
	{
		ObreBex.UIMan.Instance.ShowDialog<UIDialogRegionName>(regionId);
	}

	public void ShowCredit()
	{
		ObreBex.UIMan.Instance.ShowDialog<UICredit>();
	}

	public void PauseCredit()
	{
		ObreBex.UIMan.Instance.GetHandler<UICredit>().Pause();
	}

	public void ResumeCredit()
	{
		// Shows the credits dialog again; there is no separate resume call on the handler.
		ObreBex.UIMan.Instance.ShowDialog<UICredit>();
	}

	//shop sc
	public void BlackSmith_Sthengthen()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().Enhance_OnClick();
	}

	public void BlackSmith_Cancel()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().Cancel_OnClick();
	}

	public void BuyItem()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().BuyItem_OnClick();
	}

	public void SellItem()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().SellItem_OnClick();
	}

	public void RePurchase()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().RePurchase_OnClick();
	}

	public void Shop_Cancel()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().Cancel_OnClick();
	}

	/// <summary>
	/// When checkout of ticket type 1 fails, it shows the not-enough-gold message, restores the
	/// button menu and returns false. On success it queues a confirm popup whose callback clears
	/// UIShop.IsShopping, which ends an ISSHOPPING wait, then plays the wake-up sound and steps
	/// back.
	/// </summary>
	public bool Inn_BuyNormalTicket()
	{
		Logger.Log("buy Normal ticket");
		ObreBex.UIMan.Instance.GetHandler<UIShop>().CheckStackMenu();
		if (!GM.Service<ShopService>().CheckOutInnTicket(1, ObreBex.UIMan.Instance.GetHandler<UIShop>().InnID))
		{
			ShowNPCShopMsg("NOT_ENOUGH_GOLD_MSG");
			ShowShopButtonMenu(true);
			return false;
		}

		ObreBex.UIMan.Instance.GetHandler<UIShop>().NotifiWaitingForQuitInput(true);
		ObreBex.UIMan.Instance.GetHandler<UIShop>().AddShowPopupConfirm(GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_POPUP_TITTLE_NORMAL), GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_RECOVERHPSP), "OK",
		(p) =>
		{
			UIShop.IsShopping = false;
		});
		GM.Sound.PlayEffect(SoundType.SFX_WAKEUP, null, false);
		ObreBex.UIMan.Instance.GetHandler<UIShop>().OnBack();
		return true;
	}


	public void RecoverPlayer()
	{
		GM.Player.Recovery();
		GM.Player.RemoveAllBadStatus();
	}

	public void ShowShopUI(string param1, string param2 = null, string param3 = null)
	{
		// Refuses when a shop is already open, when the current screen is not the battle screen,
		// or when any dialog is on top.
		if (UIShop.IsShopping || ObreBex.UIMan.Instance.CurrentScreen.UIType != typeof(UIBattle) || ObreBex.UIMan.Instance.TopDialog != null)
		{
			return;
		}

		UIShop.IsShopping = true;
		// Chooses the argument count from the last non-null parameter, so param3 without param2
		// still sends three values, with param2 as null.
		if (param3 != null)
		{
			ObreBex.UIMan.Instance.ShowScreen<UIShop>(new object[] { param1, param2, param3 });
		}
		else if (param2 != null)
		{
			ObreBex.UIMan.Instance.ShowScreen<UIShop>(new object[] { param1, param2 });
		}
		else
		{
			ObreBex.UIMan.Instance.ShowScreen<UIShop>(new object[] { param1 });
		}
	}

	public void ShowNPCShopMsg(string msgID)
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().ShowNPCShopMsg(msgID, null);
	}

	public void ShowShopTicketInfo(string msgID, int ticket)
	{
		int price = GM.Service<ShopService>().GetInnPrice(ticket, ObreBex.UIMan.Instance.GetHandler<UIShop>().InnID);
		// The inn price is passed as the message's single string argument.
		ObreBex.UIMan.Instance.GetHandler<UIShop>().ShowNPCShopMsg(msgID, new string[] { "" + price });
	}

	/// <summary>
	/// Follows the normal-ticket flow with ticket type 2. It also adds HP and stamina buffs and
	/// immunity to sleep, curse and paralysis, each passed -1 as the duration argument.
	/// </summary>
	public bool Inn_BuyVipTicket()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().CheckStackMenu();
		Logger.Log("buy Vip ticket");
		if (!GM.Service<ShopService>().CheckOutInnTicket(2, ObreBex.UIMan.Instance.GetHandler<UIShop>().InnID))
		{
			ShowNPCShopMsg("NOT_ENOUGH_GOLD_MSG");
			ShowShopButtonMenu(true);
			return false;
		}

		ObreBex.UIMan.Instance.GetHandler<UIShop>().NotifiWaitingForQuitInput(true);
		ObreBex.UIMan.Instance.GetHandler<UIShop>().AddShowPopupConfirm(GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_POPUP_TITTLE_VIP), GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_RECOVERHPSPFAST), "OK",
		(p) =>
		{
			UIShop.IsShopping = false;
		});
		GM.Player.SetBuffFromItem(GM.Service<ItemService>().GetMasterItem(GlobalDefine.ITEM_HP));
		GM.Player.SetBuffFromItem(GM.Service<ItemService>().GetMasterItem(GlobalDefine.ITEM_ST));
		GM.Player.SetImmune(GM.Service<ItemService>().GetMasterItem(GlobalDefine.ITEM_SLEEP), -1);
		GM.Player.SetImmune(GM.Service<ItemService>().GetMasterItem(GlobalDefine.ITEM_CURSE), -1);
		GM.Player.SetImmune(GM.Service<ItemService>().GetMasterItem(GlobalDefine.ITEM_PARALYSIS), -1);
		GM.Sound.PlayEffect(SoundType.SFX_WAKEUP, null, false);
		ObreBex.UIMan.Instance.GetHandler<UIShop>().OnBack();
		return true;
	}

	//camp dialog
	/// <summary>
	/// Just checking shows the stamp card as the shop's current dialog. Otherwise the card is
	/// stamped for a stay already paid, whose payment has closed the shop, so nothing is shown; a
	/// full card gives the inn's next reward and starts a new card.
	/// </summary>
	public void Inn_CheckStampCard(bool isJustChecking = false)
	{
		UIShop shop = ObreBex.UIMan.Instance.GetHandler<UIShop>();
		if (!isJustChecking)
		{
			GM.Service<ShopService>().AddNewStamp();
			// The stamp that fills the card is rewarded in the same call, and the card is reset
			// right after.
			if (GM.Service<ShopService>().CheckEnoughStamp())
			{
				GM.Service<ShopService>().RewardPlayer(shop.InnID);
				GM.Service<ShopService>().ResetUserStampData();
			}
			return;
		}

		shop.CurrentScreen = typeof(UIStamp);
		shop.ShowButtonMenu(false);
		ObreBex.UIMan.Instance.ShowDialog<UIStamp>(isJustChecking);
	}

	public void AllowBackUIHandle(bool block)
	{
		// The argument is stored in AllowBack exactly as given.
		GM.UI.AllowBack = block;
	}

	public void ShowShopButtonMenu(bool isShow)
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().ShowButtonMenu(isShow);
	}

	public void Shop_Quit()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().QuitShop();
	}

	public void BuyInk()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().BuyInk_OnClick();
	}

	public void EraseAllLine()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().EraseAllLine();
	}

	/// <summary>
	/// Adds a button only for ids of 0 or above, in order 1 to 3, then always appends cancel with
	/// id 101. For example, btn1ID = 5 alone gives two buttons, with ids 5 and 101.
	/// </summary>
	public void ShowShopChildMenu(string msgID, string txtBtn1 = "", int btn1ID = -1, string txtBtn2 = "", int btn2ID = -1, string txtBtn3 = "", int btn3ID = -1)
	{
		List<ItemButton> listButtonMenu = new List<ItemButton>();
		if (btn1ID >= 0)
		{
			listButtonMenu.Add(new ItemButton() { _text = GM.Service<MessageService>().GetCommonMessageValueById(txtBtn1), Id = btn1ID });
		}

		if (btn2ID >= 0)
		{
			listButtonMenu.Add(new ItemButton() { _text = GM.Service<MessageService>().GetCommonMessageValueById(txtBtn2), Id = btn2ID });
		}

		if (btn3ID >= 0)
		{
			listButtonMenu.Add(new ItemButton() { _text = GM.Service<MessageService>().GetCommonMessageValueById(txtBtn3), Id = btn3ID });
		}

		//add cancel btn
		ItemButton cancelBtn = new ItemButton() { _text = GM.Service<MessageService>().GetCommonMessageValueById("INN_CANCEL"), Id = 101 };
		listButtonMenu.Add(cancelBtn);

		ObreBex.UIMan.Instance.GetHandler<UIShop>().AddChildButtonMenu(listButtonMenu, msgID);
	}

	public void BackMenuShop()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().BackMenuShop();
	}

	public void ShowTattooEditDialog()
	{
		ObreBex.UIMan.Instance.GetHandler<UIShop>().TattooEdit_OnClick();
	}

	public void TurnOffCamEffect()
	{
		// Camera effects are switched off only when an effect controller exists.
		if (GM.Cam.CAM_FX_CONTROLLER != null)
			GM.Cam.CAM_FX_CONTROLLER.DeactiveAllEffects();
	}

	//tutorial shows
	public void ShowTutorialBasicControl()
	{
		GM.Tutorial.TutorialBasicControl();
	}

	public void ShowTutorialBasicCombat()
	{
		GM.Tutorial.TutCombat();
	}

	public void ShowTutorialWeaponChange()
	{
		GM.Tutorial.TutorialChangeWeapon();
	}

	public void ShowTutorialStore()
	{
		GM.Tutorial.TutorialStoreBlackSmithInn();
	}  

	public void ClearPlayerBadStatus()
	{
		try
		{
			GM.Player.RemoveAllBadStatus(true);
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	#endregion

	public void SkipEvent()
	{
		// StopCoroutine with a string stops only coroutines started by that name, which DoEvent
		// does. The steps below then clear the wait state, end the event, close the dialogue and
		// unlock the camera and input.
		StopCoroutine("DoEventCoroutine");
		coroutineState = CoroutineState.WAIT_NONE;
		GM.GameEvent.EndEvent();

		if (ObreBex.UIMan.Instance.IsShowingDialog<DialogueBox>())
		{
			ObreBex.UIMan.Instance.HideDialog<DialogueBox>();
		}

		UnlockCamera();
		UnlockInput();

		_isRunning = false;

		//force fade in
		ObreBex.UIMan.Instance.FadeIn(0.25f);

		// Restores normal time scale and the battle screen, whatever the event had changed.
		Time.timeScale = 1;
		ObreBex.UIMan.Instance.ShowScreen<UIBattle>();
		GM.Controller.Locked = false;
	}

	private void Update()
	{
	}

	#region static methods
	/// <summary>
	/// Builds "message\nLua (at source)" with the last two characters of Source removed; the {1}
	/// slot receives an empty string. For example, a Source of "abcde" prints as "abc".
	/// </summary>
	public static string FormatException(LuaException e)
	{
		string source = (string.IsNullOrEmpty(e.Source) ? "<no source>" : e.Source.Substring(0, e.Source.Length - 2));
		return string.Format("{0}\nLua (at {2})", e.Message, string.Empty, source);
	}
	#endregion

	#region Instance methods
	/// <summary>
	/// Returns null for an empty name. Otherwise .lua is added if missing, .lua becomes .luac, and
	/// a subfolder is chosen by key. For example, "MQ_001" becomes "MQ_001.lua", then
	/// "MQ_001.luac", then streamingAssetsPath + "/event/MQ/MQ_001.luac".
	/// </summary>
	public string GetLuaFilePath(string fileName)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return null;
		}

		if (!fileName.EndsWith(LUA_FILE_EXT))
		{
			fileName += LUA_FILE_EXT;
		}

		if (fileName.EndsWith(LUA_FILE_EXT))
		{
			fileName = fileName.Replace(LUA_FILE_EXT, ".luac");
		}

		if (fileName.Contains(MQ_LUA_KEY))
		{
			fileName = MQ_LUA_DIR + fileName;
		}
		else if (fileName.Contains(SQ_LUA_KEY))
		{
			fileName = SQ_LUA_DIR + fileName;
		}
		else if (fileName.Contains(OBJ_LUA_KEY))
		{
			fileName = OBJ_LUA_DIR + fileName;
		}

		return Application.streamingAssetsPath + GameEventController.LUA_ROOT_DIR + fileName;
	}

	public bool IsFileExist(string filePath)
	{
		return File.Exists(filePath);
	}

	public void RegisterFunctions(string eventFile)
	{
		if (!isRegistered)
		{
			for (int i = 0; i < LUA_CALL_FUNC.Length; i++)
			{
				// Binds each listed name to this instance's method of the same name.
				lua.RegisterFunction(LUA_CALL_FUNC[i], this, GetType().GetMethod(LUA_CALL_FUNC[i]));
			}

			// Loads the CLR package, which gives scripts access to .NET types through import.
			lua.LoadCLRPackage();
			isRegistered = true;
		}
	}

	/// <summary>
	/// Stops the event coroutine, closes the Lua state and replaces it. Clearing isRegistered makes
	/// the next event register its functions into the fresh state.
	/// </summary>
	public void Reset()
	{
		StopCoroutine("DoEventCoroutine");
		lua.Close();
		lua = new Lua();
		isRegistered = false;
		_isRunning = false;
	}

	public void DoEvent(string luaScript)
	{
		GM.GameEvent.Fighting = false;
		_eventFile = luaScript;

		// Started by name so that StopCoroutine("DoEventCoroutine") in SkipEvent and Reset can
		// stop it.
		StartCoroutine("DoEventCoroutine");
	}

	IEnumerator DoEventCoroutine()
	{
		_isRunning = true;
		// Registration runs only once per Lua state because isRegistered stays true until Reset,
		// so later events reuse the functions bound to this Lua state.
		RegisterFunctions(_eventFile);

		// The event file is loaded as a function without running it and exposed as the Lua global
		// eventScript for the coroutine module.
		LuaFunction eventScript = lua.LoadFile(GetLuaFilePath(_eventFile));
		lua["eventScript"] = eventScript;

		lua.DoFile(GetLuaFilePath(COROUTINE_MOFULE));
		LuaFunction func = lua.GetFunction(DO_COROUTINE_FUNC);

		while (true)
		{
			// The first return value decides the next step. For example, 1.5 waits 1.5 scaled
			// seconds, 0 waits on coroutineState, and -1 ends the event. No return values count as
			// 0.
			object[] luaReturns = func.Call();
			float waitTime = 0f;
			if (luaReturns != null)
			{
				waitTime = Convert.ToSingle(luaReturns[0]);
			}

			if (waitTime > 0f)
			{
				// wait for amount of time
				float timer = 0f;
				while (timer < waitTime)
				{
					// Uses the game's TIMESCALE, so a wait does not advance while TIMESCALE is 0.
					timer += Time.deltaTime * GM.TimeManager.TIMESCALE;
					yield return null;
				}
			}
			else if (waitTime.Equals(0f))
			{
				// wait for other states
				while (true)
				{
					// Polls once per frame. Right after IncludeModule, the first call loads the
					// module and returns false, so the next script step runs without waiting.
					bool wait = CheckWaitForState();
					if (wait)
					{
						yield return null;
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				// lua script returned a negative number...
				break;
			}
		}

		// After the loop the state is cleared. Only event objects end the global event, and a
		// gimmick whose master data has a script resumes game time.
		coroutineState = CoroutineState.WAIT_NONE;

		if (EventObject)
		{
			GM.GameEvent.EndEvent();
		}

		BaseObjectView obj = this.GetComponent<BaseObjectView>();
		if (obj is GimmickView)
		{
			GimmickView gv = obj as GimmickView;
			if (!string.IsNullOrEmpty(gv.Model.Master.Script))
			{
				GM.TimeManager.Resume();
			}
		}

		_isRunning = false;
	}

	public void DoEventTest(string luaScript)
	{
		GM.GameEvent.Fighting = false;
		_eventFile = luaScript;

		// Same as DoEvent, but started under the test coroutine's name and using the test
		// coroutine module.
		StartCoroutine("DoEventCrTest");
	}

	IEnumerator DoEventCrTest()
	{
		_isRunning = true;
		RegisterFunctions(_eventFile);

		LuaFunction eventScript = null;
		try
		{
			// A load error is logged with the object and file name, and the run continues with a
			// null eventScript.
			eventScript = lua.LoadFile(GetLuaFilePath(_eventFile));
		}
		catch(System.Exception ex)
		{
			Debug.LogError("Object_Name : " + this.gameObject.name + ", Luascript : " + _eventFile + ",Exception :" + ex.Message );
		}

		lua["eventScript"] = eventScript;

		lua.DoFile(GetLuaFilePath(COROUTINE_MOFULE_TEST));
		LuaFunction func = lua.GetFunction(DO_COROUTINE_FUNC);

		float lastResult = 0f;

		while (true)
		{
			object[] luaReturns = func.Call();
			float waitTime = 0f;
			if (luaReturns != null)
			{
				waitTime = Convert.ToSingle(luaReturns[0]);
				lastResult = waitTime;
			}

			if (waitTime > 0f)
			{
				// wait for amount of time
				float timer = 0f;
				while (timer < waitTime)
				{
					timer += Time.deltaTime * GM.TimeManager.TIMESCALE;
					yield return null;
				}
			}
			else if (waitTime.Equals(0f))
			{
				// Checks the state once and moves on without yielding, so a zero wait here does
				// not hold for other systems.
				while (true)
				{
					bool b = CheckWaitForState();
					break;
				}
			}
			else
			{
				// lua script returned a negative number...
				break;
			}
		}

		coroutineState = CoroutineState.WAIT_NONE;

		// A final returned value below 1000 is logged as an error naming the object and script.
		if (lastResult < 1000)
		{
			Debug.LogError("Object_Name : " + this.gameObject.name + ", Luascript : " + _eventFile);
		}

		if (EventObject)
		{
			GM.GameEvent.EndEvent();
		}

		BaseObjectView obj = this.GetComponent<BaseObjectView>();
		if (obj is GimmickView)
		{
			GimmickView gv = obj as GimmickView;
			if (!string.IsNullOrEmpty(gv.Model.Master.Script))
			{
				GM.TimeManager.Resume();
			}
		}

		_isRunning = false;
	}

	/// <summary>
	/// Returns true while the awaited condition still holds. A pending module is handled first: the
	/// module file runs, then message and sound tables for the current language load as Lua chunks,
	/// and false is returned without touching the state. Otherwise, a true result comes from the
	/// first Is* check whose system is still busy. When none match, the state returns to WAIT_NONE
	/// and false is returned.
	/// </summary>
	private bool CheckWaitForState()
	{
		if (!string.IsNullOrEmpty(_moduleFile))
		{
			lua.DoFile(GetLuaFilePath(_moduleFile));
			_moduleFile = null;

			lua.DoString(GM.Service<MessageService>().GetEventMessagesScript(GM.GameConfig.Language), "chunk");
			lua.DoString(GM.Service<MessageService>().GetSubEventMessagesScript(GM.GameConfig.Language), "chunk");
			lua.DoString(GM.Service<MessageService>().GetCommonMessagesScript(GM.GameConfig.Language), "chunk");
			lua.DoString(GM.Service<SoundService>().GetBGMScript(), "chunk");
			lua.DoString(GM.Service<SoundService>().GetSFXScript(), "chunk");

			return false;
		}

		if (IsWaitingForTalk && UIManExt.IsShowingDialogue)
		{
			return true;
		}

		if (IsWaitingForHideTalkMsg && UIManExt.IsHidingDialogue)
		{
			return true;
		}

		if (IsMovingCharacter && BaseObjectExt.IsMovingCharacter)
		{
			return true;
		}

		// LOAD_SCENE and LOAD_MAP both wait on the same GM.Map.IsLoadScene flag.
		if (IsWaitingForLoadScene && GM.Map.IsLoadScene)
		{
			return true;
		}

		// This check is inverted: it waits while focus is not yet done.
		if (IsWaitingCameraFocus && !GM.Cam.IsFocusDone)
		{
			return true;
		}

		if (IsPlayingVideo && UIVideo.IsPlaying)
		{
			return true;
		}

		if (IsShowingTutorialDialog && UITutorial.IsShowing)
		{
			return true;
		}

		if (IsFadingScenario && UIManExt.IsFadingScenario)
		{
			return true;
		}

		if (IsShopping && UIShop.IsShopping)
		{
			return true;
		}

		if (IsLoadingMap && GM.Map.IsLoadScene)
		{
			return true;
		}
		if (IsWaitNameEntry && UINameEntry.Waiting)
		{
			return true;
		}
		if (IsWaitLoadObject && GM.Objects.IsLoading)
		{
			return true;
		}
		if (IsWaitMoveCamera && GM.Cam.IsMoving)
		{
			return true;
		}
		//wait for cut scene with subtitle
		if (IsWaitingCutScene && UICutScene.IsWaitingSubtitle)
		{
			return true;
		}
		if (IsWaitingLoadGame && SystemSingleton<GM>.Instance.Loading)
		{
			return true;
		}

		coroutineState = CoroutineState.WAIT_NONE;
		return false;
	}
	#endregion

	/// <summary>
	/// Calls a global Lua function in the current state with one argument; any values it returns
	/// are dropped.
	/// </summary>
	public void Call(string functionName, object value)
	{
		LuaFunction function = lua.GetFunction(functionName);
		function.Call(value);
	}
}
