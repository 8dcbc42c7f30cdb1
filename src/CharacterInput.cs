/*
 * Defines the player's gameplay actions as an InControl action set, with Move combining the four
 * direction actions into one two-axis control. Also builds a set with default bindings and rules
 * for rebinding.
 */
using UnityEngine;
using InControl;
using ObreBex;

public class CharacterInput : PlayerActionSet
{
    public PlayerAction   Attack1;
    public PlayerAction   Attack2;
    public PlayerAction   Interaction;
    public PlayerAction   SwitchPallet;
    public PlayerAction   Roll;
    
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Speed;
    public PlayerTwoAxisAction Move;
    public PlayerAction Shield;

    public PlayerAction ShowMenu;
    public PlayerAction UIBack;
    
    public PlayerAction UseItem1;
    public PlayerAction UseItem2;
    public PlayerAction UseItem3;
    
    public PlayerAction OpenMap;

    /// <summary>
    /// Each CreatePlayerAction name is the string that identifies the action within this set.
    /// </summary>
    public CharacterInput()
    {
        Attack1     = CreatePlayerAction("Attack1");
        Attack2     = CreatePlayerAction("Attack2");
        Interaction = CreatePlayerAction("Interaction");
        SwitchPallet = CreatePlayerAction("SwitchPallet");
        Roll        = CreatePlayerAction("Roll");
     
        
        Left   = CreatePlayerAction("Move Left");
        Right  = CreatePlayerAction("Move Right");
        Up     = CreatePlayerAction("Move Up");
        Down   = CreatePlayerAction("Move Down");
        Speed = CreatePlayerAction("Boost Speed");
        // The argument order is negative x, positive x, negative y, positive y.
        Move   = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
        Shield = CreatePlayerAction("Shield");

        ShowMenu = CreatePlayerAction("Show Menu");
        UIBack = CreatePlayerAction("UI Back");
        
        UseItem1 = CreatePlayerAction("Use Item 1");
        
        UseItem2 = CreatePlayerAction("Use Item 2");
        
        UseItem3 = CreatePlayerAction("Use Item 3");
        
        OpenMap = CreatePlayerAction("Open Map");
    }
    
    
    /// <summary>
    /// Only Speed, SwitchPallet, Shield, ShowMenu and UIBack get default bindings here; the attack,
    /// roll, interaction, direction, item and map actions start unbound.
    /// </summary>
    public static CharacterInput CreateWithDefaultBindings()
    {
        CharacterInput playerActions = new CharacterInput();

        // Keyboard Inputs
        playerActions.Speed.AddDefaultBinding(Key.LeftShift);
        playerActions.SwitchPallet.AddDefaultBinding(InputControlType.DPadDown);
        playerActions.SwitchPallet.AddDefaultBinding(Key.Tab);
        playerActions.Shield.AddDefaultBinding(Key.Q);
        
        playerActions.ShowMenu.AddDefaultBinding(InputControlType.Start);
        playerActions.ShowMenu.AddDefaultBinding(InputControlType.Options);
        playerActions.ShowMenu.AddDefaultBinding(InputControlType.Menu);
        // Escape is a default for both ShowMenu and UIBack, so one key press reports both actions.
        playerActions.ShowMenu.AddDefaultBinding(Key.Escape);
        
        playerActions.UIBack.AddDefaultBinding(InputControlType.Action2);
        playerActions.UIBack.AddDefaultBinding(Key.Escape);
        

        playerActions.ListenOptions.IncludeUnknownControllers = true;
        // Listening for a new binding accepts up to four bindings per action.
        playerActions.ListenOptions.MaxAllowedBindings = 4;

        // While listening for a rebind, pressing Escape stops the listen and rejects the key, so
        // Escape cancels rebinding rather than being bound.
        playerActions.ListenOptions.OnBindingFound = (action, binding) => {
            if (binding == new KeyBindingSource(Key.Escape)) {
                action.StopListeningForBinding();
                return false;
            }
            return true;
        };

        // Binding-added and binding-rejected events are only logged.
        playerActions.ListenOptions.OnBindingAdded += (action, binding) => {
            Debug.Log( "Binding added... " + binding.DeviceName + ": " + binding.Name );
        };

        playerActions.ListenOptions.OnBindingRejected += (action, binding, reason) => {
            Debug.Log( "Binding rejected... " + reason );
        };

        return playerActions;
    }
}
