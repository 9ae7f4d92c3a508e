// Stand-in for Steamworks.NET: Steam is not running here, so Init fails, no callback ever arrives, there is no user and stats calls fail.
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

    /// <summary>Holds the handler; without Steam nothing is ever dispatched to it.</summary>
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);
        private readonly DispatchDelegate func;
        private Callback(DispatchDelegate func) { this.func = func; }
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);
    }

    public static class SteamAPI
    {
        public static bool Init() => false;
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    public static class SteamUtils
    {
        /// <summary>No app: the invalid id 0.</summary>
        public static AppId_t GetAppID() => new AppId_t();
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => "";
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() => false;
        public static bool StoreStats() => false;
        public static bool ResetAllStats(bool bAchievementsToo) => false;
        public static bool GetStat(string pchName, out int pData) { pData = 0; return false; }
        public static bool SetStat(string pchName, int nData) => false;
    }
}
