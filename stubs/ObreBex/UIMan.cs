// Stand-in for the UIMan framework's manager (ObreBex.UIMan): loads screen and dialog prefabs through
// Resources from the folders of the UIManConfig asset, keeps one instance per UI type, the screen history
// (ShowScreen, BackScreen, ClearScreenQueue), the stack of dialogs showing and the queue of dialogs waiting
// for their instance to hide, popups, scene loads that end on a screen, the show/hide hooks and Loading;
// its prefab's EventSystem (selection of the lists' buttons).
// A transition (show or hide) is BUSY for one frame, as if the UI's animation took that long.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ObreBex
{
    public class UILoading
    {
        public bool IsShowing { get; private set; }

        /// <summary>
        /// In this stub Show only sets IsShowing: it ignores the cover, icon, progress and tip
        /// arguments and displays nothing, whereas the framework's loading panel shows those parts
        /// on screen.
        /// </summary>
        public void Show(bool showCover = true, bool showIcon = true, bool showProgress = false, bool showTip = false, string tip = "")
        {
            IsShowing = true;
        }

        public void Hide() { IsShowing = false; }
    }

    public class UIMan : SingletonBehaviour<UIMan>
    {
        const string CONFIG_PATH = "UIManConfig";

        class ScreenEntry
        {
            public Type type;
            public object[] args;
        }

        class DialogRequest
        {
            public Type type;
            public UICallback callbacks;
            public object[] args;
        }

        static readonly UILoading s_Loading = new UILoading();
        public static UILoading Loading { get { return s_Loading; } }

        UIManConfig m_Config;
        Transform m_ScreenRoot;
        Transform m_DialogRoot;
        UIManScreen m_CurrentScreen;
        bool m_IsLoadingScene;
        bool m_ProcessingQueue;
        readonly Dictionary<Type, UIManBase> m_Handlers = new Dictionary<Type, UIManBase>();
        readonly List<ScreenEntry> m_ScreenQueue = new List<ScreenEntry>();
        readonly List<UIManDialog> m_ShowingDialogs = new List<UIManDialog>();
        readonly List<DialogRequest> m_DialogQueue = new List<DialogRequest>();
        readonly List<Action<UIManBase, object[]>> m_OnShowUI = new List<Action<UIManBase, object[]>>();
        readonly List<Action<UIManBase, object[]>> m_OnShowUIComplete = new List<Action<UIManBase, object[]>>();
        readonly List<Action<UIManBase>> m_OnHideUI = new List<Action<UIManBase>>();

        public UIManScreen CurrentScreen { get { return m_CurrentScreen != null ? m_CurrentScreen : null; } }
        public UIManDialog TopDialog { get { return m_ShowingDialogs.Count > 0 ? m_ShowingDialogs[m_ShowingDialogs.Count - 1] : null; } }
        public IList<UIManDialog> ShowingDialogs { get { return m_ShowingDialogs.AsReadOnly(); } }
        public bool IsLoadingUnityScene { get { return m_IsLoadingScene; } }
        public bool IsInDialogTransition
        {
            get { return m_Handlers.Values.Any(h => h is UIManDialog && h != null && h.State == UIState.BUSY); }
        }

        void Awake() { Setup(); }

        void Update()
        {
            if (m_DialogQueue.Count > 0) ProcessDialogQueue();
        }

        void Setup()
        {
            if (m_ScreenRoot != null) return;
            m_Config = Resources.Load<UIManConfig>(CONFIG_PATH);
            if (m_Config == null)
            {
                Debug.LogWarning("UIMan: Resources/" + CONFIG_PATH + " not found, default folders used");
                m_Config = ScriptableObject.CreateInstance<UIManConfig>();
                m_Config.screenPrefabFolder = "UI/Screens/";
                m_Config.dialogPrefabFolder = "UI/Dialogs/";
                m_Config.backgroundRootFolder = "UI/Backgrounds/";
                m_Config.animRootFolder = "UI/Animations/";
            }
            if (GetComponent<Canvas>() == null) gameObject.AddComponent<Canvas>();
            m_ScreenRoot = Child("Screens");
            m_DialogRoot = Child("Dialogs");
            Child("Cover").gameObject.AddComponent<Image>().color = Color.clear;
            Child("Black").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("UI/Default"));
            if (UnityEngine.EventSystems.EventSystem.current == null) Child("EventSystem").gameObject.AddComponent<UnityEngine.EventSystems.EventSystem>();
        }

        Transform Child(string childName)
        {
            var t = transform.Find(childName);
            if (t != null) return t;
            var go = new GameObject(childName);
            go.transform.SetParent(transform, false);
            return go.transform;
        }

        UIManBase GetOrCreate(Type type)
        {
            Setup();
            if (m_Handlers.TryGetValue(type, out var ui) && ui != null) return ui;
            bool isScreen = typeof(UIManScreen).IsAssignableFrom(type);
            string path = (isScreen ? m_Config.screenPrefabFolder : m_Config.dialogPrefabFolder) + type.Name;
            var prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("UIMan: no prefab at Resources/" + path);
                return null;
            }
            var go = Instantiate(prefab, isScreen ? m_ScreenRoot : m_DialogRoot);
            go.name = type.Name;
            ui = go.GetComponent(type) as UIManBase;
            if (ui == null)
            {
                Debug.LogError("UIMan: prefab " + path + " has no " + type.Name + " component");
                Destroy(go);
                return null;
            }
            m_Handlers[type] = ui;
            return ui;
        }

        public T GetHandler<T>() where T : UIManBase
        {
            return m_Handlers.TryGetValue(typeof(T), out var ui) && ui != null ? (T)ui : null;
        }

        #region Screens

        public void ShowScreen<T>(params object[] args) where T : UIManScreen { ShowScreen(typeof(T), args); }
        public void ShowScreen(Type type, params object[] args) { ShowScreenInternal(type, true, args); }

        void ShowScreenInternal(Type type, bool addToQueue, object[] args)
        {
            var screen = GetOrCreate(type) as UIManScreen;
            if (screen == null) return;
            if (m_CurrentScreen != null && m_CurrentScreen != screen) RequestHide(m_CurrentScreen);
            if (addToQueue)
            {
                if (m_ScreenQueue.Count > 0 && m_ScreenQueue[m_ScreenQueue.Count - 1].type == type) m_ScreenQueue[m_ScreenQueue.Count - 1].args = args;
                else m_ScreenQueue.Add(new ScreenEntry { type = type, args = args });
            }
            m_CurrentScreen = screen;
            RequestShow(screen, args, null);
        }

        public void HideScreen<T>() where T : UIManScreen
        {
            if (m_Handlers.TryGetValue(typeof(T), out var ui) && ui != null) RequestHide(ui);
        }

        public void BackScreen()
        {
            if (m_ScreenQueue.Count < 2) return;
            m_ScreenQueue.RemoveAt(m_ScreenQueue.Count - 1);
            var entry = m_ScreenQueue[m_ScreenQueue.Count - 1];
            ShowScreenInternal(entry.type, false, entry.args);
        }

        public void ClearScreenQueue() { m_ScreenQueue.Clear(); }

        #endregion

        #region Dialogs

        public void ShowDialog<T>(params object[] args) where T : UIManDialog { ShowDialog(typeof(T), null, args); }
        public void ShowDialog<T>(UICallback callbacks, params object[] args) where T : UIManDialog { ShowDialog(typeof(T), callbacks, args); }

        public void ShowDialog(Type type, UICallback callbacks, params object[] args)
        {
            if (!(GetOrCreate(type) is UIManDialog)) return;
            m_DialogQueue.Add(new DialogRequest { type = type, callbacks = callbacks, args = args });
            ProcessDialogQueue();
        }

        public void HideDialog<T>() where T : UIManDialog { HideDialog(typeof(T)); }

        public void HideDialog(Type type)
        {
            if (type != null && m_Handlers.TryGetValue(type, out var ui) && ui is UIManDialog && ui != null) RequestHide(ui);
        }

        public bool IsShowingDialog<T>() where T : UIManDialog { return IsShowingDialog(typeof(T)); }

        public bool IsShowingDialog(Type type)
        {
            return m_Handlers.TryGetValue(type, out var ui) && ui is UIManDialog dialog && dialog != null && m_ShowingDialogs.Contains(dialog);
        }

        public void ShowPopup(string title, string message, string button = "OK", Action<object[]> onOK = null, params object[] callbackArgs)
        {
            ShowDialog(typeof(UIPopupDialog), new UICallback(onOK), title, message, button, null, callbackArgs);
        }

        public void ShowPopup(string title, string message, string buttonYes, string buttonNo, Action<object[]> onYes, Action<object[]> onNo = null, params object[] callbackArgs)
        {
            ShowDialog(typeof(UIPopupDialog), new UICallback(onYes, onNo), title, message, buttonYes, buttonNo, callbackArgs);
        }

        void ProcessDialogQueue()
        {
            if (m_ProcessingQueue) return;
            m_ProcessingQueue = true;
            try
            {
                bool progressed = true;
                while (progressed)
                {
                    progressed = false;
                    foreach (var request in m_DialogQueue.ToArray())
                    {
                        if (!m_DialogQueue.Contains(request)) continue;
                        var dialog = GetOrCreate(request.type);
                        if (dialog == null) { m_DialogQueue.Remove(request); continue; }
                        if (dialog.State != UIState.HIDE || dialog.m_Transition != UIManBase.Transition.None) continue;
                        m_DialogQueue.Remove(request);
                        DoShow(dialog, request.args, request.callbacks);
                        progressed = true;
                    }
                }
            }
            finally { m_ProcessingQueue = false; }
        }

        #endregion

        public void DestroyUI<T>() where T : UIManBase
        {
            Type type = typeof(T);
            if (!m_Handlers.TryGetValue(type, out var ui)) return;
            m_Handlers.Remove(type);
            m_DialogQueue.RemoveAll(r => r.type == type);
            m_ScreenQueue.RemoveAll(e => e.type == type);
            if (ui is UIManDialog dialog) m_ShowingDialogs.Remove(dialog);
            if (ReferenceEquals(m_CurrentScreen, ui)) m_CurrentScreen = null;
            if (ui != null) Destroy(ui.gameObject);
        }

        public void LoadUnityScene(string sceneName, Type screen, params object[] args)
        {
            m_IsLoadingScene = true;
            StartCoroutine(LoadSceneRoutine(sceneName, screen, args));
        }

        IEnumerator LoadSceneRoutine(string sceneName, Type screen, object[] args)
        {
            var op = SceneManager.LoadSceneAsync(sceneName);
            while (op != null && !op.isDone) yield return null;
            if (screen != null) ShowScreen(screen, args);
            m_IsLoadingScene = false;
        }

        #region Hooks

        public void RegisterOnShowUI(Action<UIManBase, object[]> callback) { if (callback != null) m_OnShowUI.Add(callback); }
        public void RegisterOnShowUIComplete(Action<UIManBase, object[]> callback) { if (callback != null) m_OnShowUIComplete.Add(callback); }
        public void RegisterOnHideUI(Action<UIManBase> callback) { if (callback != null) m_OnHideUI.Add(callback); }

        static void Raise(List<Action<UIManBase, object[]>> hooks, UIManBase ui, object[] args)
        {
            foreach (var hook in hooks.ToArray())
            {
                if (hook.Target is UnityEngine.Object owner && owner == null) { hooks.Remove(hook); continue; }
                Safe(() => hook(ui, args));
            }
        }

        static void Raise(List<Action<UIManBase>> hooks, UIManBase ui)
        {
            foreach (var hook in hooks.ToArray())
            {
                if (hook.Target is UnityEngine.Object owner && owner == null) { hooks.Remove(hook); continue; }
                Safe(() => hook(ui));
            }
        }

        #endregion

        #region Transitions

        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal void HideUI(UIManBase ui) { RequestHide(ui); }

        /// A show or hide asked for while one is under way sets what follows it; returns whether one was.
        static bool FollowTransition(UIManBase ui, bool show, object[] args)
        {
            if (ui.m_Transition == UIManBase.Transition.Showing) ui.m_HideAfterShow = !show;
            else if (ui.m_Transition == UIManBase.Transition.Hiding) { ui.m_ShowAfterHide = show; if (show) ui.m_PendingArgs = args; }
            else return false;
            return true;
        }

        void RequestShow(UIManBase ui, object[] args, UICallback callbacks)
        {
            if (!FollowTransition(ui, true, args)) DoShow(ui, args, callbacks);
        }

        void RequestHide(UIManBase ui)
        {
            if (ui != null && !FollowTransition(ui, false, null) && ui.State == UIState.SHOW) DoHide(ui);
        }

        void DoShow(UIManBase ui, object[] args, UICallback callbacks)
        {
            ui.m_Callbacks = callbacks;
            ui.m_Transition = UIManBase.Transition.Showing;
            ui.State = UIState.BUSY;
            if (!ui.gameObject.activeSelf) ui.gameObject.SetActive(true);
            ui.transform.SetAsLastSibling();
            if (ui is UIManDialog dialog)
            {
                m_ShowingDialogs.Remove(dialog);
                m_ShowingDialogs.Add(dialog);
            }
            Safe(() => ui.OnShow(args));
            Raise(m_OnShowUI, ui, args);
            StartCoroutine(EndShow(ui, args));
        }

        IEnumerator EndShow(UIManBase ui, object[] args)
        {
            yield return null;
            if (ui == null || ui.m_Transition != UIManBase.Transition.Showing) yield break;
            ui.m_Transition = UIManBase.Transition.None;
            ui.State = UIState.SHOW;
            Safe(ui.OnShowComplete);
            Raise(m_OnShowUIComplete, ui, args);
            if (ui != null && ui.m_HideAfterShow)
            {
                ui.m_HideAfterShow = false;
                RequestHide(ui);
            }
        }

        void DoHide(UIManBase ui)
        {
            ui.m_Transition = UIManBase.Transition.Hiding;
            ui.State = UIState.BUSY;
            if (ui is UIManDialog dialog) m_ShowingDialogs.Remove(dialog);
            Safe(ui.OnHide);
            Raise(m_OnHideUI, ui);
            StartCoroutine(EndHide(ui));
        }

        IEnumerator EndHide(UIManBase ui)
        {
            yield return null;
            if (ui != null && ui.m_Transition == UIManBase.Transition.Hiding)
            {
                ui.m_Transition = UIManBase.Transition.None;
                ui.State = UIState.HIDE;
                Safe(ui.OnHideComplete);
                if (ui != null && ui.State == UIState.HIDE && ui.m_Transition == UIManBase.Transition.None)
                {
                    if (ui.m_ShowAfterHide)
                    {
                        ui.m_ShowAfterHide = false;
                        DoShow(ui, ui.m_PendingArgs, null);
                    }
                    else ui.gameObject.SetActive(false);
                }
            }
            ProcessDialogQueue();
        }

        #endregion
    }
}
