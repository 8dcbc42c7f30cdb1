/*
 * Full-screen video screen that closes either on a mouse click or after a fixed wait. Either way
 * it marks the video as not playing, hides itself and calls GM.Run(null). When hiding completes,
 * the screen destroys itself through UIMan. Subtitle is a bound property that VideoSubtitle sets.
 */
using UnityEngine;
using System.Collections;
using ObreBex;

public class UIVideo : UIManScreen {

    private string _subtitle = string.Empty;
    [UIManProperty]
    public string Subtitle {
        get {
            return _subtitle;
        }
        set {
            _subtitle = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args) {
        base.OnShow(args);
    }

    public override void OnShowComplete() {
        base.OnShowComplete();
        // The coroutine is started by name so that Skip can stop it with
        // StopCoroutine("WaitVideo").
        StartCoroutine("WaitVideo");
    }

    public override void OnHide() {
        base.OnHide();
    }

    public static bool IsPlaying { get; set; }

    void Update() {
        // Input is only handled while the screen is fully shown.
        if (State == UIState.SHOW && Input.GetMouseButtonUp(0)) {
            Skip();
        }
    }

    public void Skip() {
        // Stopping the timer first keeps GM.Run(null) from being called a second time when the
        // 31-second wait ends.
        StopCoroutine("WaitVideo");
        IsPlaying = false;
        HideMe();
        SystemSingleton<GM>.Instance.Run(null);
    }

    public override void OnHideComplete() {
        base.OnHideComplete();
        SingletonBehaviour<UIMan>.Instance.DestroyUI<UIVideo>();
    }

    IEnumerator WaitVideo() {
        yield return new WaitForSeconds(31);
        IsPlaying = false;
        HideMe();
        SystemSingleton<GM>.Instance.Run(null);
    }

}
