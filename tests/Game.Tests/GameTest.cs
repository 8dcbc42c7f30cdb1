using System;
using System.IO;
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

    public virtual void Dispose()
    {
        UnityEngine.EngineLoop.Reset(DataPath);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
