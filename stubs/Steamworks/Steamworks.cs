// Stand-in for Steamworks.NET: Steam is not running (Init fails, there is no user and stats calls fail) unless the host starts it with SteamAPI.Start; then the stats are kept in memory and their results reach the registered callbacks through RunCallbacks.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

    public struct AppId_t
    {
        public uint m_AppId;
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID that) => that.m_GameID;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    /// <summary>Holds the handler; RunCallbacks dispatches each posted result of its type to it.</summary>
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);
        private static readonly List<Callback<T>> registered = new List<Callback<T>>();
        private readonly DispatchDelegate func;
        private Callback(DispatchDelegate func) { this.func = func; }
        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            registered.Add(callback);
            SteamAPI.Unregister += () => registered.Remove(callback);
            return callback;
        }

        internal static void Post(T param, Action before = null)
        {
            SteamAPI.pending.Enqueue(() =>
            {
                before?.Invoke();
                foreach (Callback<T> callback in registered.ToArray()) callback.func(param);
            });
        }
    }

    public static class SteamAPI
    {
        internal static bool running;
        internal static uint appId;
        internal static readonly Queue<Action> pending = new Queue<Action>();
        internal static event Action Unregister;

        /// <summary>The host's call: Steam runs for the app until Shutdown, with no stats stored yet.</summary>
        public static void Start(uint appId)
        {
            running = true;
            SteamAPI.appId = appId;
            SteamUserStats.stats.Clear();
            SteamUserStats.received = false;
        }

        public static bool Init() => running;
        public static void RunCallbacks() { while (running && pending.Count > 0) pending.Dequeue()(); }
        public static void Shutdown()
        {
            running = false;
            pending.Clear();
            Unregister?.Invoke();
            Unregister = null;
        }
    }

    public static class SteamUtils
    {
        /// <summary>The started app's id; without Steam the invalid id 0.</summary>
        public static AppId_t GetAppID() => new AppId_t { m_AppId = SteamAPI.running ? SteamAPI.appId : 0 };
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => "";
    }

    /// <summary>Stats are readable and writable once the requested stats have arrived; a stat never set reads 0.</summary>
    public static class SteamUserStats
    {
        internal static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        internal static bool received;

        /// <summary>The host's view of the stats that Steam keeps, by name.</summary>
        public static IReadOnlyDictionary<string, int> Kept => stats;

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.running) return false;
            Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = SteamAPI.appId, m_eResult = EResult.k_EResultOK }, () => received = true);
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamAPI.running || !received) return false;
            Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = SteamAPI.appId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamAPI.running || !received) return false;
            stats.Clear();
            return true;
        }

        /// <summary>A failed read leaves the caller's variable as it was, as the native call does.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            if (!SteamAPI.running || !received) { Unsafe.SkipInit(out pData); return false; }
            pData = stats.TryGetValue(pchName, out int value) ? value : 0;
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamAPI.running || !received) return false;
            stats[pchName] = nData;
            return true;
        }
    }
}
