using qualelia.Manager;
using qualelia.Utility;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>
    /// The camera server logins saved in the user's settings (section "CaptureCAMUsers", one entry per
    /// server name in lower case: user name and password).
    /// </summary>
    internal static class UsersCache
    {
        public static UserCacheEntry GetUser(string serverName)
        {
            string[] login = Profiler.ReadProfileMultiString("CaptureCAMUsers", serverName);
            if (login == null || login.Length < 2 || string.IsNullOrEmpty(login[0]))
                return null;
            return new UserCacheEntry(login[0], login[1], true);
        }
    }
}
