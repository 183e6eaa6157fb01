// Stands in for Steamworks.NET (SteamUserStats, SteamApps, AppId_t) and its SteamManager helper script.
// No Steam client runs here: SteamManager is never initialized, no DLC is owned and achievement calls fail.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() => false;
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = false; return false; }
        public static bool SetAchievement(string pchName) => false;
        public static bool StoreStats() => false;
    }

    public static class SteamApps
    {
        public static int GetDLCCount() => 0;

        public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
        {
            pAppID = default(AppId_t); pbAvailable = false; pchName = "";
            return false;
        }

        public static bool BIsDlcInstalled(AppId_t appID) => false;
    }
}

public class SteamManager : UnityEngine.MonoBehaviour
{
    /// <summary>True once SteamAPI.Init succeeds; there is no Steam client to connect to here.</summary>
    public static bool Initialized => false;
}
