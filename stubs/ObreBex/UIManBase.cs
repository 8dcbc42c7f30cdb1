// Stand-in for the UIMan framework's UI bases (ObreBex): UIManBase and UIManDialog with their one
// UIState (SHOW, HIDE, BUSY), the show/hide calls UIMan makes in order (OnShow, OnShowComplete, OnHide,
// OnHideComplete), HideMe and Callback; and the framework's own popup dialog used by UIMan.ShowPopup.
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex.MVVM;

namespace ObreBex
{
    public enum UIState { SHOW, HIDE, BUSY }

    public enum UIBaseType { SCREEN, DIALOG }

    public class UICallback
    {
        public readonly List<Action<object[]>> Callbacks = new List<Action<object[]>>();

        public UICallback(params Action<object[]>[] callbacks)
        {
            if (callbacks != null) Callbacks.AddRange(callbacks);
        }
    }

    public abstract class UIManBase : ViewModelBehaviour
    {
        internal enum Transition { None, Showing, Hiding }

        UIState m_State = UIState.HIDE;
        internal Transition m_Transition;
        internal UICallback m_Callbacks;
        internal bool m_HideAfterShow;
        internal bool m_ShowAfterHide;
        internal object[] m_PendingArgs;

        public UIState State { get { return m_State; } internal set { m_State = value; } }
        public Type UIType { get { return GetType(); } }

        public CanvasGroup GroupCanvas
        {
            get
            {
                var group = GetComponent<CanvasGroup>();
                return group != null ? group : gameObject.AddComponent<CanvasGroup>();
            }
        }

        public abstract UIBaseType GetUIBaseType();

        public virtual void OnShow(params object[] args) { }
        public virtual void OnShowComplete() { }
        public virtual void OnHide() { }
        public virtual void OnHideComplete() { }

        public void HideMe()
        {
            UIMan.Instance.HideUI(this);
        }

        public void Callback(int eventId = 0, params object[] args)
        {
            var callbacks = m_Callbacks;
            if (State == UIState.SHOW) HideMe();
            if (callbacks == null || eventId < 0 || eventId >= callbacks.Callbacks.Count) return;
            callbacks.Callbacks[eventId]?.Invoke(args);
        }
    }

    public class UIManDialog : UIManBase
    {
        public override UIBaseType GetUIBaseType() { return UIBaseType.DIALOG; }
    }

    public class UIPopupDialog : UIManDialog
    {
        const int ANSWER_YES = 0, ANSWER_NO = 1;

        string m_Title = "", m_Message = "", m_ButtonYes = "", m_ButtonNo = "";
        bool m_IsYesNo;
        int m_Answer = -1;
        object[] m_CallbackArgs;

        [UIManProperty]
        public string Title { get { return m_Title; } set { m_Title = value; OnPropertyChanged(); } }
        [UIManProperty]
        public string Message { get { return m_Message; } set { m_Message = value; OnPropertyChanged(); } }
        [UIManProperty]
        public string ButtonYes { get { return m_ButtonYes; } set { m_ButtonYes = value; OnPropertyChanged(); } }
        [UIManProperty]
        public string ButtonNo { get { return m_ButtonNo; } set { m_ButtonNo = value; OnPropertyChanged(); } }
        [UIManProperty]
        public bool IsYesNo { get { return m_IsYesNo; } set { m_IsYesNo = value; OnPropertyChanged(); } }

        public override void OnShow(params object[] args)
        {
            base.OnShow(args);
            m_Answer = -1;
            Title = Arg(args, 0) as string ?? "";
            Message = Arg(args, 1) as string ?? "";
            ButtonYes = Arg(args, 2) as string ?? "OK";
            ButtonNo = Arg(args, 3) as string;
            IsYesNo = ButtonNo != null;
            m_CallbackArgs = Arg(args, 4) as object[] ?? new object[0];
        }

        static object Arg(object[] args, int i) { return args != null && i < args.Length ? args[i] : null; }

        public void OK() { Answer(ANSWER_YES); }
        public void Yes() { Answer(ANSWER_YES); }
        public void No() { Answer(m_IsYesNo ? ANSWER_NO : ANSWER_YES); }

        void Answer(int answer)
        {
            if (State != UIState.SHOW) return;
            m_Answer = answer;
            HideMe();
        }

        public override void OnHideComplete()
        {
            base.OnHideComplete();
            int answer = m_Answer >= 0 ? m_Answer : (m_IsYesNo ? ANSWER_NO : ANSWER_YES);
            m_Answer = -1;
            Callback(answer, m_CallbackArgs);
        }
    }
}
