using qualelia;

/// <summary>
/// A server connection's rights as the reflective memory page asks them (manager.HasRight(right)): the
/// rights of the user logged on to that server (IPdaServerManager4.GetLoggedOnUser), none without one.
/// </summary>
internal static class ServerManagerRights
{
    public static bool HasRight(this IPdaServerManager manager, PdaServerRightsFlag right)
    {
        cytaRioUser user = (manager as IPdaServerManager4)?.GetLoggedOnUser();
        return user != null && user.HasRight(right);
    }
}
