// The game's prefab parts: the prefab assets are not here, so Resources gives blank placeholders; where the
// game's code needs the child objects or components a prefab would hold, they are given here (one part per
// area of the game, in Prefabs.<Area>.cs), when the engine starts.
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    /// Fills the placeholder assets (Resources keeps them for the run) before the game instantiates them.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Fill()
    {
        var player = Resources.Load<GameObject>("Character/Player/cp_PlayerView/cp_PlayerView").GetComponent<PlayerView>();
        Components(player, typeof(TransformViewComponent), typeof(AnimationViewComponent), typeof(RigidBodyViewComponent), typeof(AnimEventViewComponent), typeof(CharacterViewComponent));
        player.katanaModels = Children(player, "katana", 4);
        player.taikenModels = Children(player, "taiken", 4);
        player.kunaiModels = Children(player, "kunai", 4);
        player.powerKunaiModels = Children(player, "powerKunai", 4);
        player.leftAxeModels = Children(player, "leftAxe", 4);
        player.rightAxeModels = Children(player, "rightAxe", 4);
        player.leftShieldModels = Children(player, "leftShield", 4);
        player.rightShieldModels = Children(player, "rightShield", 4);
        // The speed blend over the ground timer (0 to 1 in a second held, falling twice as fast when let go): a walk
        // up to 0.25, a run at 1, at rest at 0.
        player.curve_groundSpeedUp = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        player.curve_groundSpeedDown = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        var box = Resources.Load<GameObject>("BOX");
        if (box.GetComponent<CollectibleItem>() == null) box.AddComponent<CollectibleItem>();
        FillSaves(); FillCamp(); FillShop(); FillField(); FillAI(); FillStory(); FillSettings();
    }

    static partial void FillSaves();
    static partial void FillCamp();
    static partial void FillShop();
    static partial void FillField();
    static partial void FillAI();
    static partial void FillStory();
    static partial void FillSettings();

    /// The view components a character prefab holds, listed in its view's ViewComponents.
    static void Components(BaseObjectView view, params System.Type[] types)
    {
        foreach (var t in types) if (view.GetComponent(t) == null) view.gameObject.AddComponent(t);
        view.ViewComponents = view.GetComponents<BaseViewComponent>().ToList();
    }

    /// A named child part of a prefab with its component (a Transform: the child itself).
    static T Part<T>(Component owner, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(owner.transform, false);
        return typeof(T) == typeof(Transform) ? (T)(Component)child.transform : child.AddComponent<T>();
    }

    /// The placeholder prefab at a path, given the game component its name does not spell out.
    static T View<T>(string path) where T : Component
    {
        var go = Resources.Load<GameObject>(path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// The prefab of a screen or dialog (UI/Dialogs/ unless named) with its component.
    static T UIPrefab<T>(string folder = "UI/Dialogs/") where T : Component
    {
        return View<T>(folder + typeof(T).Name);
    }

    /// A selectable row or tab: a Button with its ButtonMapper; a row (confirm) takes Confirm when focused, clicking it.
    static ButtonMapper Mapper(Component parent, string name, bool confirm = false)
    {
        var mapper = Part<ButtonMapper>(parent, name);
        mapper.normalObjs = mapper.highlightObjs = new GameObject[0];
        if (confirm) { mapper.button = UIInput.InputEnum.Confirm; mapper.acceptOnFocus = true; }
        return mapper;
    }

    /// The button's persistent call: its click calls the target's method with the argument (none for null).
    static void PersistentCall(Component button, MonoBehaviour target, string method, object argument)
    {
        var call = button.gameObject.AddComponent<UnityEngine.Events.ArgumentCall>();
        call.target = target;
        call.method = method;
        call.argument = argument;
        button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(call.Call);
    }

    /// A footer's hint buttons, one of each kind, unless it has them already. Hidden ones wait until their
    /// screen shows the hints it names (ShowFooterButton/ShowFooter), so a hint it never names never starts
    /// (nor listens to language changes without a label id).
    static void FooterHints(Footer footer, bool hidden = false)
    {
        if (footer.footerButtons.Length > 0) return;
        footer.footerButtons = System.Enum.GetValues(typeof(FooterButtons)).Cast<FooterButtons>().Select(type =>
        {
            var hint = Part<UnityEngine.UI.LayoutElement>(footer, type.ToString()).gameObject.AddComponent<ButtonFooterView>();
            hint.buttonType = type;
            hint.buttonImage = Part<UnityEngine.UI.Image>(hint, "icon");
            hint.buttonText = Part<UnityEngine.UI.Text>(hint, "label");
            if (hidden) hint.gameObject.SetActive(false);
            return hint;
        }).ToArray();
    }

    /// Blank child objects under a prefab, e.g. one per weapon level.
    static GameObject[] Children(Component owner, string name, int count)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            var child = new GameObject(name + i);
            child.transform.SetParent(owner.transform, false);
            return child;
        }).ToArray();
    }
}
