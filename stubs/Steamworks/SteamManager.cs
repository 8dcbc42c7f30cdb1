// Stand-in for SteamManager (the Steamworks.NET project template's MonoBehaviour that starts Steam):
// Steam is not running here, so Initialized is false. Only a test's own call (SetInitializedForTests,
// internal, seen by Game.Tests) may set it; no setting, start or environment variable does.
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

public class SteamManager : MonoBehaviour
{
    static bool s_Initialized;

    public static bool Initialized { get { return s_Initialized; } }

    internal static void SetInitializedForTests(bool value) { s_Initialized = value; }
}
