/*
 * Drives an NPC in the scene from its NpcModel. Binding tunes the behaviour tree, adds a
 * reaction-range trigger sphere, and restores the saved active state and position. Each frame
 * while the battle screen is up, Update compares the player's distance with ReactionRange. It
 * shows emotions, starts the NPC's Lua script (or a shop tutorial first) on the interaction press,
 * and fires ACTION or ENTER events once. The trigger callbacks record that the NPC was met and
 * block player attacks while the player is inside the sphere.
 */
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using ObreBex;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AnimationViewComponent))]
[RequireComponent(typeof(TransformViewComponent))]
[RequireComponent(typeof(NavMeshAgent))]
public class NpcView : ObjectView<NpcModel>
{
    public GameObject notifyObj;

    public GameObject[] effectObjs;

    /// <summary>
    /// Set by SetupBehaviour; stays null when the GameObject has no BehaviorTree component.
    /// </summary>
    private BehaviorTree behaviorTree;

    public string[] listSEs;

    public BehaviorTree BehaviorTree
    {
        get { return this.behaviorTree; }
    }

    /// <summary>
    /// Tunes the tree's shared variables; if the component is absent nothing changes. The casts
    /// expect both variables to be SharedFloat. Talk range is 1.5 times the reaction range, so
    /// ReactionRange 4 gives 6.
    /// </summary>
    public void SetupBehaviour()
    {
        behaviorTree = GetComponent<BehaviorTree>();

        if (behaviorTree != null)
        {
            SharedFloat sensitive = (SharedFloat) this.behaviorTree.GetVariable(NPCParameter.SENSITIVE);
            SharedFloat talkRange = (SharedFloat) this.behaviorTree.GetVariable(NPCParameter.TALK_RANGE);

            sensitive.Value = 1f;
            talkRange.Value = Model.Master.ReactionRange * 1.5f;
        }
    }

    /// <summary>
    /// SetupBehaviour and AddCollider read Model.Master, so they run after base.Binding. OnView may
    /// deactivate the object, which happens after the trigger sphere has been added.
    /// </summary>
    protected override void Binding(NpcModel model)
    {
        base.Binding(model);
        name = Model.MasterID;
        SetupBehaviour();
        AddCollider();
        OnView();
        GM.TimeManager.Registry(this, false, false);
    }

    private void OnView()
    {
        // Inactive NPCs stay hidden after binding, matching the state persisted by Active.
        gameObject.SetActive(Model.UserData.isActive);

        if (Model.UserData.hasChanged)
        {
            // Warp places the NavMeshAgent directly at the saved position rather than pathing
            // there.
            TransformViewComponent.Agent.Warp(Model.LastPosition);
            transform.rotation = Quaternion.Euler(Model.LastRotation);
        }
    }

    private void AddCollider()
    {
        // The sphere's radius matches the distance threshold used in Update, so the trigger
        // callbacks below fire at roughly the same range.
        SphereCollider reactionArea = gameObject.AddComponent<SphereCollider>();
        reactionArea.center = Vector3.zero;
        reactionArea.radius = Model.Master.ReactionRange;
        reactionArea.isTrigger = true;
    }

    /// <summary>
    /// Saving the flag lets OnView restore this state on the next binding.
    /// </summary>
    public void Active(bool active)
    {
        gameObject.SetActive(active);
        Model.UserData.isActive = active;
        Model.UserData.Save();
    }

    public override void Update()
    {
        base.Update();

        // Per-frame interaction only runs while the NPC is active, the camp screen is not shown,
        // and the battle screen is the current UI screen; otherwise nothing below is evaluated.
        if (!Model.UserData.isActive || (GM.UI.Camp != null && GM.UI.Camp.State == UIState.SHOW) ||
            UIMan.Instance.CurrentScreen.UIType != typeof(UIBattle))
        {
            return;
        }

        // An off-camera NPC is handed to the object manager's check list and deactivated. The rest
        // of this frame's Update still runs.
        if (!IsEnableCamera() && Model.UserData.isActive)
        {
            GM.Objects.AddNPCToCheck(this);
            gameObject.SetActive(false);
        }

        if (GM.Player.PlayerView != null)
        {
            
                float distance = Vector3.Distance(GM.Player.PlayerView.transform.position, transform.position);

                if (Model.TriggerType == EventTriggerType.NULL && !GM.GameEvent.Controller.IsRunning)
                {
                    if (distance <= Model.Master.ReactionRange)
                    {
                        // Shows the "Talk" emotion only when no emotion is shown and the NPC's Lua
                        // controller is idle.
                        if (this.CurrentEmo == null && this.LuaController != null && !this.LuaController.IsRunning)
                        {
                            GM.GameEvent.Controller.SetEmotion(Model.Master.Id, "Talk");
                            
                        }

                        if (!GM.GameEvent.Controller.IsRunning && Model.TriggerType == EventTriggerType.NULL && GM.Controller.PlayerActions.Interaction.WasPressed)
                        {
                            GM.GameEvent.Controller.HideEmotion(Model.Master.Id);
                            
                             // These three IDs can show a shop tutorial before their event; every
                             // other NPC that no event holds (NULL) starts its own script straight away.
                             if (Model.Master.Id != "NPC_0601" && Model.Master.Id != "NPC_0602" && Model.Master.Id != "NPC_2602")
                             {
                                 DoLuaEvent();
                             }
                             else
                             {
                                 // The handler is subscribed before the tutorial starts.
                                 // OnHideTutorial then runs the Lua event once the tutorial is
                                 // hidden.
                                 if (Model.Master.Id == "NPC_0602" || Model.Master.Id == "NPC_2602")
                                 {
                                    if(!GM.Service<ShopService>().TutorialComplete("TUT_TATTOO_SHOP"))
                                    {
                                        GM.Tutorial.OnTutorialHide += OnHideTutorial;
                                        GM.Tutorial.TutTatooShop();
                                    }
                                    else
                                    {
                                        DoLuaEvent();
                                    }
                                }
                                 if (Model.Master.Id == "NPC_0601")
                                 {
                                     if (!GM.Service<ShopService>().TutorialComplete("TUT_BLACK_SMITH"))
                                     {
                                         GM.Tutorial.OnTutorialHide += OnHideTutorial;
                                         GM.Tutorial.TutBlackSmith();
                                     }
                                     else
                                     {
                                         DoLuaEvent();
                                     }
                                 }
                             }
                        }
                    }
                    else if(CurrentEmo != null)
                    {
                        // Leaving the reaction range clears any emotion still shown.
                        GM.GameEvent.Controller.HideEmotion(Model.Master.Id);
                    }
                }
        }

        // The ACTION and ENTER branches below both read the player's transform.
        if (GM.Player.PlayerView == null)
        {
            return;
        }

        // ACTION needs the player in range plus an interaction press, while ENTER fires on
        // proximity alone. Both show "Question" until then.
        if (Model.TriggerType == EventTriggerType.ACTION)
        {
            if (this.CurrentEmo == null)
            {
                GM.GameEvent.Controller.SetEmotion(Model.Master.Id, "Question");
            }

            float distance = (GM.Player.PlayerView.transform.position - transform.position).magnitude;

            bool isNear = distance <= Model.Master.ReactionRange;

            if (!isNear)
            {
                return;
            }
            
            // While the player is in range the NPC keeps turning to face them every frame.
            transform.LookAt(GM.Player.PlayerView.transform, Vector3.up);
            
            if (GM.Controller.PlayerActions.Interaction.WasPressed )
            {
                GM.Player.PlayerView.transform.LookAt(transform, Vector3.up);
                // The trigger type is set to NULL before Trigger() runs, so the event fires once
                // and later frames take the NULL branch, the NPC's own script.
                Model.TriggerType = EventTriggerType.NULL;
                Trigger();
                GM.GameEvent.Controller.HideEmotion(Model.Master.Id);
            }
        }
        else if (Model.TriggerType == EventTriggerType.ENTER)
        {
            if (this.CurrentEmo == null)
            {
                GM.GameEvent.Controller.SetEmotion(Model.Master.Id, "Question");
            }

            float distance = (GM.Player.PlayerView.transform.position - transform.position).magnitude;
            bool isNear = distance <= Model.Master.ReactionRange;

            if (isNear)
            {
                transform.LookAt(GM.Player.PlayerView.transform, Vector3.up);
                GM.Player.PlayerView.transform.LookAt(transform, Vector3.up);
                // As in the ACTION branch, the reset comes before Trigger so the event fires only
                // once.
                Model.TriggerType = EventTriggerType.NULL;
                Trigger();
                GM.GameEvent.Controller.HideEmotion(Model.Master.Id);
            }
        }
    }

    /// <summary>
    /// The completion callback is passed through Execute when TransformViewComponent reports the
    /// move finished.
    /// </summary>
    public void MoveTo(Vector3 destination, System.Action onMoveCompleted = null)
    {
        this.AnimationViewComponent.SetFloat(AnimatorParameter.SPEED, AnimSpeedParameter.WALK);

        this.TransformViewComponent.Move(AnimSpeedParameter.RUN,
           destination.x, destination.z,
           () => onMoveCompleted.Execute());
    }

    /// <summary>
    /// Picks a random point on the XZ plane within ReactionRange of initPos, keeping initPos.y.
    /// With range 5 and a unit-circle sample of (0.2, -0.6), the offset is (1, 0, -3). The debug
    /// lines show in the scene view for 2 seconds.
    /// </summary>
    public Vector3 GetPatrolPosition(Vector3 initPos)
    {
        Vector2 randomPos = Random.insideUnitCircle * Model.Master.ReactionRange;
        Debug.DrawLine(initPos, initPos + new Vector3(randomPos.x, 0, randomPos.y), Color.red, 2f);
        Debug.DrawLine(initPos, transform.position, Color.black, 2f);
        
        return initPos + new Vector3(randomPos.x, 0, randomPos.y);
    }

    public void PlaySE(int index)
    {
        // An index at or past the array length plays nothing.
        if (listSEs != null && listSEs.Length > index)
        {
            GM.Sound.PlayEffect(listSEs[index], null, false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Records the NPC in the player's history each time the player enters the sphere. Movement
        // is halted only when no game event is running.
        if (other.CompareTag(Tags.PLAYER))
        {
            Logger.Log("npc id " + Model.Master.Id);
            GM.Service<HistoryService>().AddUserNpc(Model.Master.Id.ToString());
            
            if (!GM.GameEvent.Controller.IsRunning)
            {
                this.StopMove();
            }
        }
    }
    
    
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER))
        {
            // Runs on every physics step while the player is inside; OnTriggerExit restores
            // attacking.
            GM.Player.AllowAttack = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER))
        {
            GM.Player.AllowAttack = true;
        }
    }

    private void OnHideTutorial()
    {
        // Unsubscribing first makes the handler one-shot, so a later tutorial hide does not rerun
        // this NPC's script.
        GM.Tutorial.OnTutorialHide -= OnHideTutorial;
        DoLuaEvent();
    }
}
