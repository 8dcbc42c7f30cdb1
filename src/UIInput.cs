/*
 * Defines the menu and UI actions as an InControl action set, with Direction built from the four
 * arrow actions. A factory gives each action except Null its keyboard or gamepad defaults and sets
 * the rebinding rules. InputEnum names UI inputs for other code.
 */
using InControl;
using UnityEngine;
using ObreBex;

public class UIInput : PlayerActionSet {

    /// <summary>
    /// Null is created but never bound by CreateWithDefaultBindings.
    /// </summary>
    public PlayerAction Null;
    public PlayerAction Confirm, Back;
    public PlayerAction Left, Right, Up, Down;
    public PlayerTwoAxisAction Direction;
    public PlayerAction Tab, TabLeft, TabRight;
    public PlayerAction Undo;
    public PlayerAction Triangle, Square;
    public PlayerAction Cheat;
    
    public UIInput() {
        Null                 = CreatePlayerAction( "Null" );
        Confirm              = CreatePlayerAction( "Confirm" );
        Back                 = CreatePlayerAction( "Back" );
        Left                 = CreatePlayerAction( "Left" );
        Right                = CreatePlayerAction( "Right" );
        Up                   = CreatePlayerAction( "Up" );
        Down                 = CreatePlayerAction( "Down" );
        Tab                  = CreatePlayerAction( "Tab" );
        TabLeft              = CreatePlayerAction( "TabLeft" );
        TabRight             = CreatePlayerAction( "TabRight" );
        Undo                 = CreatePlayerAction( "Undo" );
        Triangle             = CreatePlayerAction( "Triangle" );
        Square               = CreatePlayerAction( "Square" );
        Cheat                = CreatePlayerAction( "Cheat" );
        
        // Built last because it needs the four direction actions; the order is negative x,
        // positive x, negative y, positive y.
        Direction            = CreateTwoAxisPlayerAction( Left, Right, Down, Up );
        UpdateTick = 1000;
    }
    
    public static UIInput CreateWithDefaultBindings()
    {
        UIInput playerActions = new UIInput();

        playerActions.Confirm.AddDefaultBinding(InputControlType.Action2);
        playerActions.Confirm.AddDefaultBinding(Key.Return);
        playerActions.Back.AddDefaultBinding(InputControlType.Action1);
        // Escape is a default binding for Back, while OnBindingFound below makes it cancel
        // listening for a new binding.
        playerActions.Back.AddDefaultBinding(Key.Escape);
        // Gamepad Action3 is a default for both Undo and Square, so one button press reports both.
        playerActions.Undo.AddDefaultBinding(InputControlType.Action3);
        playerActions.Undo.AddDefaultBinding(Key.R);
        playerActions.Triangle.AddDefaultBinding (InputControlType.Action4);
        playerActions.Triangle.AddDefaultBinding (Key.Y);
        playerActions.Square.AddDefaultBinding(InputControlType.Action3);
        playerActions.Square.AddDefaultBinding(Key.PageUp);

        // Each direction gets an arrow key here and a D-pad direction below, so Direction responds
        // to either.
        playerActions.Up.AddDefaultBinding( Key.UpArrow );
        playerActions.Down.AddDefaultBinding( Key.DownArrow );
        playerActions.Left.AddDefaultBinding( Key.LeftArrow );
        playerActions.Right.AddDefaultBinding( Key.RightArrow );
        playerActions.Cheat.AddDefaultBinding( Key.C);

        playerActions.Left.AddDefaultBinding( InputControlType.DPadLeft );
        playerActions.Right.AddDefaultBinding( InputControlType.DPadRight );
        playerActions.Up.AddDefaultBinding( InputControlType.DPadUp );
        playerActions.Down.AddDefaultBinding( InputControlType.DPadDown );

        playerActions.ListenOptions.IncludeUnknownControllers = true;
        // Rebinding allows up to four bindings per action and accepts controllers that InControl
        // does not recognise.
        playerActions.ListenOptions.MaxAllowedBindings = 4;

        // Tab is bound to the keyboard only, and TabLeft and TabRight to the bumpers only.
        playerActions.Tab.AddDefaultBinding( Key.Tab );
        playerActions.TabLeft.AddDefaultBinding( InputControlType.LeftBumper );
        playerActions.TabRight.AddDefaultBinding( InputControlType.RightBumper );

        // Escape pressed while listening stops the listen and is rejected, so rebinding can never
        // bind it.
        playerActions.ListenOptions.OnBindingFound = (action, binding) => {
            if (binding == new KeyBindingSource(Key.Escape)) {
                action.StopListeningForBinding();
                return false;
            }
            return true;
        };

        playerActions.ListenOptions.OnBindingAdded += (action, binding) => {
            Logger.Log( "Binding added... " + binding.DeviceName + ": " + binding.Name);
        };

        playerActions.ListenOptions.OnBindingRejected += (action, binding, reason) => {
            Logger.Log( "Binding rejected... " + reason);
        };
        
        return playerActions;
    }

    /// <summary>
    /// Has no Tab or Cheat entry, and ChangePallet, SwitchPallet and Interact have no matching
    /// action in this class.
    /// </summary>
    public enum InputEnum
    {
        Null,
        Confirm,
        Back,
        Left,
        Right,
        Up,
        Down,
        TabLeft,
        TabRight,
        Undo,
        Triangle,
        Square,
        ChangePallet,
        SwitchPallet,
        Interact,
    }
}
