/*
 * Turns an object into a map exit with a trigger sphere sized by the master Radius. On entry it
 * either jumps at once (AutoJump) or shows a prompt that an Interaction press confirms.
 * InternalMapJump pauses time and locks the controller, plays a zoom or black-hole transition, and
 * writes the destination start point into user info. It then calls GM.Run, unlocks and resumes.
 * One specific id stays interactive while inactive and jumps only once all dragon items are owned.
 */
using UnityEngine;
using System.Collections;
using ObreBex;

public class MapJumpView : ObjectView<MapJumpModel>
{
    public GameObject ui;

    // Limit click immediately after jump
    private float limitClick = 1f;

    protected override void Binding(MapJumpModel model)
    {
        base.Binding(model);

        var sphere = gameObject.AddComponent<SphereCollider>();
        sphere.radius = model.Master.Radius;
        sphere.isTrigger = true;

		// Active(false) records the inactive state in saved user data. It does not deactivate the
		// GameObject.
		if (!Model.Master.Active && !model.UserData.isActive)
        {
            Active(false);
        }
    }

    public override void Update()
    {
        base.Update();
        // Immediately after jumpmap (open from menu): Update limit click
        limitClick -= Time.deltaTime;
    }

    void Trigger() {
        // The controller is locked before the coroutine starts, so no input reaches the player
        // during the transition.
        GM.Controller.Locked = true;
        StartCoroutine(InternalMapJump());
    }
	IEnumerator InternalMapJump()
	{
		GM.TimeManager.Pause();
		GM.Cam.CAM_FX_CONTROLLER.DeactiveAllEffects();
		MasterMapJump masterMapJump = GM.Service<FieldService>().GetMapJump(Model.Master.Id);
		if(masterMapJump != null){
			// Entering the house from the map stores the player's x/z position. Leaving it clears
			// the in-house flag.
			if(masterMapJump.WorldMapPlace == "InMap"){
				UIManExt.IsJumpInHouse = true;
				UIManExt.lastPosition = new Vector2(GM.Player.PlayerView.transform.position.x, GM.Player.PlayerView.transform.position.z);
			}
			else if(masterMapJump.WorldMapPlace == "InHouse"){
				UIManExt.IsJumpInHouse = false;
			}
		}
		GM.Player.PlayerView.StopMove();
		GM.Cam.Enable(false);
		SystemSingleton<GM>.Instance.ResetCameraOnloaded = true;
		// The regular jump waits 1.6 s for the zoom, and the special effect waits 1.5 s for the
		// black hole.
		if(!Model.Master.SpecialEffect){
			UIManExt.ZoomIn(UIMan.Instance);
			yield return new WaitForSeconds(1.6f);
		}
		else if(GM.Cam.CAM_FX_CONTROLLER != null){
			GM.Cam.CAM_FX_CONTROLLER.ShowBlackHole(true, null);
			yield return new WaitForSeconds(1.5f);
		}
		UserInfo userinfo = GM.Service<UserInfoService>().GetUserInfo();
		MasterSpawnPoint startPoint = GM.Service<FieldService>().GetStartPointById(Model.Master.StartPoint);
		// The destination start point is saved to user info before Run is called.
		userinfo.LastPositionX = startPoint.PosX;
		userinfo.LastPositionY = startPoint.PosY;
		userinfo.LastPositionZ = startPoint.PosZ;
		userinfo.LastRotation = startPoint.RotY;
		userinfo.LastMapId = startPoint.MapId;
		GM.Player.PlayerView.transform.rotation = Quaternion.Euler(0, startPoint.RotY, 0);
		GM.Player.PlayerView.EventSetRotation();
		SystemSingleton<GM>.Instance.Run();
		
		if(!Model.Master.SpecialEffect){
			// Waits one frame before clearing the circle cover, and 2 s before closing the black
			// hole.
			yield return new WaitForEndOfFrame();
			UIManExt.ClearCircleCover(UIMan.Instance);
		}
		else{
			yield return new WaitForSeconds(2f);
			GM.Cam.CAM_FX_CONTROLLER.ShowBlackHole(false, null);
		}

		if(!string.IsNullOrEmpty(Model.Master.TargetRegionId)){
			GM.Service<HistoryService>().SavePositionVisit(Model.Master.TargetRegionId);
			GM.SteamFeatureManager.checkMapJumpAchievement (Model.Master.StartPoint);
		}
		
		// Control and time come back only after the transition and the region bookkeeping are
		// done.
		GM.Controller.Locked = false;
		GM.TimeManager.Resume();

		OnJump();
	}

    void OnTriggerEnter(Collider other)
    {
		if (GM.GameEvent.Fighting || GM.GameEvent.Controller.IsRunning){
			return;
		}
		// Inactive jumps ignore the player, except the special id, which stays live so its locked
		// message can appear.
		if(!Model.Master.Active && !Model.UserData.isActive && !Model.Master.Id.Equals("MJP_0107")){
			return;
		}
        if (other.CompareTag(Tags.PLAYER)) {
			if(Model.Master.AutoJump){
				Trigger ();
			}
			else{
            	ui.SetActive(true);
			}

			if(!string.IsNullOrEmpty(Model.Master.TargetRegionId)){
				SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>().JumpTargetRegion = GM.Service<MessageService>().GetCommonMessageValueById(Model.Master.TargetRegionId);
			}
        }
    }

    void OnTriggerExit(Collider other)
    {
		if (GM.GameEvent.Fighting || GM.GameEvent.Controller.IsRunning){
			return;
		}
		if(!Model.Master.Active && !Model.UserData.isActive && !Model.Master.Id.Equals("MJP_0107")){
			return;
		}
        if (other.CompareTag(Tags.PLAYER)) {
            ui.SetActive(false);

			SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>().JumpTargetRegion = string.Empty;
        }
    }

    void OnTriggerStay(Collider other)
    {
		if(GM.GameEvent.Fighting || GM.GameEvent.Controller.IsRunning || UIManExt.IsWaitingForCloseDialogue){
			return;
		}
		if(!Model.Master.Active && !Model.UserData.isActive && !Model.Master.Id.Equals("MJP_0107")){
			return;
		}
        if (GM.Controller.PlayerActions.Interaction.WasPressed){
            // Only allow click to jump if Controller is not Lock && UICamp is hide
			if(!GM.Controller.Locked && !GM.Controller.IsFocusUI){
				if (null == GM.UI.Camp || GM.UI.Camp.State == UIState.HIDE){
					if(!Model.Master.AutoJump && other.CompareTag(Tags.PLAYER)){
						// A plain jump happens whenever the master is active or the id is not the
						// special one. Only the inactive special id falls through to the
						// dragon-item check.
						if (Model.Master.Active || !Model.Master.Id.Equals("MJP_0107")){
							ui.SetActive (false);
							Trigger ();
						}
						else if (limitClick < 0) {
							if (GM.Service<ItemService>().IsOwnedAllDragonItem()){
								ui.SetActive (false);
								Trigger ();
							}
							else {
								// Setting the wait flag blocks OnTriggerStay until the dialogue
								// closes.
								UIManExt.IsWaitingForCloseDialogue = true;
								GM.GameEvent.Controller.TalkCommon("...", LocalizeKey.TXT_DRAGON_TEMPLE_LOCKED_MSG);
							}
							limitClick = 1;
						}
					}
				}
			}
        }
    }

    /// <summary>
    /// Clears the region label that OnTriggerEnter set.
    /// </summary>
    void OnJump() {
        UIBattle uibattle = UIMan.Instance.GetHandler<UIBattle>();
        if (uibattle != null)
        {
            uibattle.JumpTargetRegion = string.Empty;
        }
    }

    /// <summary>
    /// Persists the flag immediately; the trigger callbacks read it together with the master Active
    /// flag.
    /// </summary>
    public void Active(bool active)
    {
        Model.UserData.isActive = active;
        Model.UserData.Save();
    }

 }
