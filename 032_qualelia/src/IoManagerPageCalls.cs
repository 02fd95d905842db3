using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Calls of the board pages that the configuration and the server manager hold under other forms:
/// iocagx.iocdk(window) (a method, beside the property iocdk the main window reads: C# picks this
/// extension where it is called as a method) and IPdaServerManager.CreateConfiguration().
/// </summary>
internal static class IoManagerPageCalls
{
    /// <summary>
    /// In restricted multi-station mode, after a board was changed: the station's multi-station modules
    /// are mapped again, as the multi-station page does after a role change; false when they can't be.
    /// </summary>
    public static bool iocdk(this iocagx config, iocame mainForm)
    {
        return new qualelia.Controls.IoMngrConfBlock(config).UpdateAllMultiStationModulesIpAddress(mainForm);
    }

    /// <summary>The configuration whose signals the pages' signal selectors offer: the server's I/O configuration.</summary>
    public static CIoConfig CreateConfiguration(this IPdaServerManager server)
    {
        return server.GetIoManager().IoConfiguration;
    }
}
