using System;
using System.IO;
using ObreBex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test gets a fresh engine and its own persistentDataPath, then boots from the Start scene as the host does.
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected void Boot(int frames = 10)
    {
        Host.Boot(DataPath, frames);
    }

    /// A new game from the title, as its button does; returns once the game runs. The opening event that a
    /// new game starts is skipped, as the game's skip does, unless the test is about it.
    protected void NewGame(bool skipOpening = true)
    {
        Boot();
        Host.Click("NewGame");
        for (int i = 0; i < 300 && SystemSingleton<GM>.Instance.Loading; i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
        if (skipOpening && GM.GameEvent.Controller.IsRunning) GM.GameEvent.Controller.SkipEvent();
        for (int i = 0; i < 60 && skipOpening && !(UIMan.Instance.CurrentScreen is UIBattle && UIMan.Instance.CurrentScreen.State == UIState.SHOW); i++) EngineLoop.Frame();
    }

    /// Presses a key for a frame, then runs `frames` frames; `times` over.
    protected static void Press(KeyCode key, int frames = 1, int times = 1)
    {
        for (int i = 0; i < times; i++) { Input.PressKey(key); EngineLoop.Frames(frames); }
    }

    /// Fails on an exception or error logged since the last look at the log.
    protected static void NoErrors()
    {
        Assert.DoesNotContain(Host.TakeLog(), l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    public virtual void Dispose()
    {
        SteamManager.SetInitializedForTests(false);
        UnityEngine.EngineLoop.Reset(DataPath);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
