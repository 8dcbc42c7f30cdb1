// Stand-in for Steamworks.NET (namespace Steamworks): Steam, the sign-in/ownership service, is not running
// here. Stats and achievements live in this stand-in's own in-memory store and answer only while
// SteamManager.Initialized (which only a test may set); otherwise calls return false as Steam does when
// it is not running. Members the game calls only.
using System.Collections.Generic;

namespace Steamworks
{
    public struct UserStatsStored_t { }
    public struct UserAchievementStored_t { }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> s_Registered = new List<Callback<T>>();
        readonly DispatchDelegate m_Func;

        Callback(DispatchDelegate func) { m_Func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var cb = new Callback<T>(func);
            lock (s_Registered) s_Registered.Add(cb);
            return cb;
        }

        internal static void Dispatch(T param)
        {
            Callback<T>[] all;
            lock (s_Registered) all = s_Registered.ToArray();
            foreach (var cb in all) cb.m_Func(param);
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> s_Achieved = new HashSet<string>();
        static readonly Dictionary<string, int> s_IntStats = new Dictionary<string, int>();
        static int s_Unstored;

        static bool Running { get { return SteamManager.Initialized; } }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Running && s_Achieved.Contains(pchName);
            return Running;
        }

        /// <summary>
        /// Any name is accepted here, while Steam returns false for a name the app does not define.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!Running) return false;
            if (s_Achieved.Add(pchName)) s_Unstored++;
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            // A stat that was never set gives false here, while Steam, once stats are loaded,
            // gives true and the default for a defined stat.
            pData = 0;
            return Running && s_IntStats.TryGetValue(pchName, out pData);
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!Running) return false;
            s_IntStats[pchName] = nData;
            return true;
        }

        public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
        {
            return Running && !s_Achieved.Contains(pchName);
        }

        public static bool StoreStats()
        {
            if (!Running) return false;
            // These callbacks run at once, inside StoreStats, while Steamworks.NET delivers them
            // later, from SteamAPI.RunCallbacks.
            Callback<UserStatsStored_t>.Dispatch(new UserStatsStored_t());
            for (; s_Unstored > 0; s_Unstored--) Callback<UserAchievementStored_t>.Dispatch(new UserAchievementStored_t());
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!Running) return false;
            s_IntStats.Clear();
            if (bAchievementsToo) { s_Achieved.Clear(); s_Unstored = 0; }
            return true;
        }
    }
}
