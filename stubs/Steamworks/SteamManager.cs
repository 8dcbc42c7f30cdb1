// Stand-in for SteamManager (the Steamworks.NET project template's MonoBehaviour that starts Steam):
// Steam is not running here, so Initialized is false. Only a test's own call (SetInitializedForTests,
// internal, seen by Game.Tests) may set it; no setting, start or environment variable does.
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

public class SteamManager : MonoBehaviour
{
    // Steam runs outside the game: its state is kept in a holder that the engine's reload of the scripts'
    // static fields (EngineLoop.Reset) does not reach, so a test sets it before it boots the game.
    sealed class SteamState { public bool initialized; }
    static readonly SteamState s_State = new SteamState();

    public static bool Initialized { get { return s_State.initialized; } }

    internal static void SetInitializedForTests(bool value) { s_State.initialized = value; }
}
