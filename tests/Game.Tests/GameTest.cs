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

    /// A new game from the title, as its button does; returns once the game runs.
    protected void NewGame()
    {
        Boot();
        Host.Click("NewGame");
        for (int i = 0; i < 300 && (SystemSingleton<GM>.Instance.Loading || !(UIMan.Instance.CurrentScreen is UIBattle)); i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
    }

    public virtual void Dispose()
    {
        UnityEngine.EngineLoop.Reset(DataPath);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
