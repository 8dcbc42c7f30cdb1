// The host example: it does Unity's part for the game's scripts and no more. It loads the Start scene,
// whose one object carries StartGame (or the scene its argument names: Debug holds the DebugHelper with the
// DebugProfile asset), runs the frame loop, and reads commands from stdin, each a thing
// Unity would do; after each it prints the screen and dialogs showing, the player, the enemies within 25 m (object
// id, clone, where, HP, in combat, the attacks their Animator is told to play) and the new log lines.
//   key <KeyCode>             press a key for one frame (e.g. key Return)
//   hold <KeyCode> / release <KeyCode>
//   click <Handler> [args]    invoke the public handler a prefab's button names, on the top dialog or the
//                             current screen (or any live screen or dialog that has it), with its arguments;
//                             Handler#n: on the n-th live part of them that has it (a list row's module)
//   touch <id> [<other>]      the physics' part: the player's collider (or the other object's) enters the trigger
//   leave <id> [<other>]      of the object of that ObjectID, master id or name (and stays in it each physics
//                             step), or leaves it
//   state <CharacterAction>   the Animator's part: the player's animator enters the state of that action (its
//                             state machine behaviour's OnStateEnter), e.g. state KATANA_1
//   anim [<id>:]<Event> [arg] the Animator's part: an animation event on the player, or on the object of that id
//                             or name, its argument of the receiver's type (e.g. anim AtkEvent ATK_0601, anim WeaponShow 4,
//                             anim TeleportManager:PlayerJumpUp)
//   frames <N>                run N frames
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ObreBex;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    static readonly List<string> s_Log = new List<string>();

    /// A fresh engine with the scenes of the build list, the Start scene loaded and `frames` frames run.
    public static void Boot(string persistentDataPath = null, int frames = 10, string firstScene = "Start")
    {
        EngineLoop.Reset(persistentDataPath);
        Application.logMessageReceived += (message, stack, type) => s_Log.Add(type + ": " + message + (type == LogType.Exception ? "\n" + stack : ""));
        // The build list: the menu scenes first; GM.Run takes a build index above 1 for a gameplay scene.
        SceneManager.AddToBuild("Start", () => new GameObject("StartGame").AddComponent<StartGame>());
        SceneManager.AddToBuild("Debug", () => new GameObject("DebugHelper").AddComponent<DebugHelper>().profile = Resources.Load<DebugProfile>("DebugProfile"));
        // The Game scene's main camera with its ProCamera2D rig: the map objects measure their distance to it
        // (BaseObjectView.IsEnableCamera) and hits place effects toward it.
        SceneManager.AddToBuild("Game", () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
        });
        SceneManager.LoadScene(firstScene);
        EngineLoop.Frames(frames);
    }

    public static List<string> TakeLog()
    {
        var lines = s_Log.ToList();
        s_Log.Clear();
        return lines;
    }

    public static string Showing()
    {
        var man = UnityEngine.Object.FindObjectOfType<UIMan>();
        if (man == null) return "screen: (none)";
        string screen = man.CurrentScreen == null ? "(none)" : man.CurrentScreen.GetType().Name;
        var dialogs = man.ShowingDialogs.Select(d => d.GetType().Name).ToArray();
        string line = "screen: " + screen + " | dialogs: [" + string.Join(", ", dialogs) + "]";
        if (UnityEngine.Object.FindObjectOfType<GM>() != null && GM.Player.PlayerView != null && GM.Player.PlayerModel != null)
        {
            var info = GM.Service<UserInfoService>().GetUserInfo();
            line += " | " + info.LastMapId + " at " + GM.Player.PlayerView.transform.position + ", HP " + GM.Player.PlayerModel.Hp + ", gold " + info.Gold + ", " + info.Level;
            line += string.Concat(UnityEngine.Object.FindObjectsOfType<EnemyView>().Where(e => e.Model != null && !e.IS_DEAD
                && Vector3.Distance(e.transform.position, GM.Player.PlayerView.transform.position) < 25f).Select(Enemy));
        }
        return line;
    }

    /// The attacks an enemy's Animator is told to play (0 for Attack, 1 for Attack2 ... 6 for Attack7).
    public static int[] Attacks(EnemyView e)
    {
        var attacks = new[] { AnimatorParameter.ATTACK, AnimatorParameter.ATTACK2, AnimatorParameter.ATTACK3, AnimatorParameter.ATTACK4,
            AnimatorParameter.ATTACK5, AnimatorParameter.ATTACK6, AnimatorParameter.ATTACK7 };
        return Enumerable.Range(0, attacks.Length).Where(i => e.AnimationViewComponent.GetBool(attacks[i])).ToArray();
    }

    /// An enemy near the player: its object id (and whether it is a clone), where it is, its HP, whether it fights
    /// and the attacks its Animator is told to play.
    static string Enemy(EnemyView e)
    {
        var playing = Attacks(e);
        bool clone = e.BehaviorTree.GetVariable("IsClone") is BehaviorDesigner.Runtime.SharedBool isClone && isClone.Value;
        return string.Format(CultureInfo.InvariantCulture, "\n  {0} ({1}{2}) at ({3:0.0}, {4:0.0}), HP {5}{6}{7}", e.Model.MasterID, e.ObjectID, clone ? ", clone" : "",
            e.transform.position.x, e.transform.position.z, e.Model.Hp, e.InCombat != null && e.InCombat.Value ? ", in combat" : "",
            playing.Length > 0 ? ", attacks " + string.Join(" ", playing) : "");
    }

    /// The live screens and dialogs, top dialog first, then the current screen, then the rest.
    static IEnumerable<UIManBase> Targets()
    {
        var man = UnityEngine.Object.FindObjectOfType<UIMan>();
        var list = new List<UIManBase>();
        if (man != null)
        {
            list.AddRange(man.ShowingDialogs.Reverse());
            if (man.CurrentScreen != null) list.Add(man.CurrentScreen);
        }
        list.AddRange(UnityEngine.Object.FindObjectsOfType<UIManBase>().Where(b => !list.Contains(b)));
        return list;
    }

    /// Invokes a public handler by name, as a prefab's button would: on a live screen or dialog, else on the
    /// n-th live part under them that has it (a list row's module; "Handler#n", n from 0).
    public static object Click(string handler, params string[] args)
    {
        int n = 0;
        if (handler.Contains("#")) { n = int.Parse(handler.Substring(handler.IndexOf('#') + 1)); handler = handler.Substring(0, handler.IndexOf('#')); }
        var targets = Targets().ToList();
        var parts = targets.SelectMany(t => t.GetComponentsInChildren<MonoBehaviour>()).Where(m => !(m is UIManBase));
        foreach (var target in n == 0 ? targets.Cast<MonoBehaviour>().Concat(parts) : parts)
        {
            var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == handler && m.GetParameters().Length == args.Length);
            if (method == null || (n > 0 && n-- > 0)) continue;
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            return method.Invoke(target, values);
        }
        throw new ArgumentException("No live screen, dialog or part of them has a public handler " + handler + " with " + args.Length + " arguments");
    }

    /// The live map object of that ObjectID, master id or name.
    static GameObject Find(string id)
    {
        var view = UnityEngine.Object.FindObjectsOfType<BaseObjectView>().FirstOrDefault(v => v.ObjectID == id || (v.Model != null && v.Model.MasterID == id));
        return view != null ? view.gameObject : GameObject.Find(id) ?? throw new ArgumentException("No live object " + id);
    }

    /// What the physics engine sends while a trigger and another collider (the player's, unless named) meet:
    /// Enter, Stay each physics step (until the trigger's collider is disabled), Exit; both sides get the other's collider.
    public static void Touch(string id, string phase = "Enter", string otherId = null)
    {
        var target = Find(id);
        var other = otherId == null ? GM.Player.PlayerView.gameObject : Find(otherId);
        if (phase == "Enter") Contacts.Touching.Add((target, other));
        if (phase == "Exit") Contacts.Touching.Remove((target, other));
        Contacts.Send(target, other, phase);
    }

    /// The physics step of the host: OnTriggerStay for the triggers and colliders that meet.
    class Contacts : MonoBehaviour
    {
        public static readonly List<(GameObject target, GameObject other)> Touching = new List<(GameObject, GameObject)>();
        static Contacts s_Runner;

        public static void Send(GameObject target, GameObject other, string phase)
        {
            if (s_Runner == null) { s_Runner = new GameObject("[Contacts]").AddComponent<Contacts>(); DontDestroyOnLoad(s_Runner.gameObject); }
            target.SendMessage("OnTrigger" + phase, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnTrigger" + phase, target.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        }

        void FixedUpdate()
        {
            Touching.RemoveAll(t => t.target == null || !t.target.activeInHierarchy || t.other == null || !t.other.activeInHierarchy
                || t.target.GetComponent<Collider>() is Collider c && !c.enabled);
            foreach (var (target, other) in Touching.ToArray()) Send(target, other, "Stay");
        }
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(string)) return text;
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    public static void Run(string line)
    {
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        switch (parts[0])
        {
            case "key": Input.PressKey(Enum.Parse<KeyCode>(parts[1], true)); EngineLoop.Frame(); break;
            case "hold": Input.SetKey(Enum.Parse<KeyCode>(parts[1], true), true); EngineLoop.Frame(); break;
            case "release": Input.SetKey(Enum.Parse<KeyCode>(parts[1], true), false); EngineLoop.Frame(); break;
            case "click": Click(parts[1], parts.Skip(2).ToArray()); EngineLoop.Frame(); break;
            case "touch": Touch(parts[1], "Enter", parts.Length > 2 ? parts[2] : null); EngineLoop.Frame(); break;
            case "leave": Touch(parts[1], "Exit", parts.Length > 2 ? parts[2] : null); EngineLoop.Frame(); break;
            case "state":
                var state = ScriptableObject.CreateInstance<ActionStateMachine>();
                state.characterType = CharacterType.PLAYER;
                state.characterAction = Enum.Parse<CharacterAction>(parts[1], true);
                state.OnStateEnter(GM.Player.PlayerView.AnimationViewComponent.Animator, default(AnimatorStateInfo), 0);
                EngineLoop.Frame();
                break;
            case "anim":
                var target = parts[1].Contains(":") ? Find(parts[1].Substring(0, parts[1].IndexOf(':'))) : GM.Player.PlayerView.gameObject;
                string message = parts[1].Substring(parts[1].IndexOf(':') + 1);
                // The event's argument takes the type of its receiver's parameter (a string, an int or a float).
                var receiver = target.GetComponents<MonoBehaviour>().SelectMany(m => m.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == 1);
                target.SendMessage(message, parts.Length > 2 ? Convert(parts[2], receiver?.GetParameters()[0].ParameterType ?? typeof(string)) : null);
                EngineLoop.Frame();
                break;
            case "frames": EngineLoop.Frames(int.Parse(parts[1])); break;
            default: Console.WriteLine("unknown command: " + parts[0]); break;
        }
    }

    public static int Main(string[] args)
    {
        Boot(null, 30, args.Length > 0 ? args[0] : "Start");
        Print();
        string line;
        while (!Application.IsQuitRequested && (line = Console.In.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e)); }
            Print();
        }
        if (Application.IsQuitRequested) Console.WriteLine("Application.Quit: the game ended");
        return 0;
    }

    static void Print()
    {
        foreach (var l in TakeLog()) Console.WriteLine("  log " + l);
        Console.WriteLine(Showing());
    }
}
