using qualelia.Capture;
using qualelia.Utility;

// The capture module page under the names the main window (ioma(), ioma(module): its server
// connections are closed) and its properties panel (PluginCaptureManager) call.
internal partial class iomyg
{
    /// <summary>Closes the connections to all capture servers (the configuration is closed or replaced).</summary>
    public static void ioma()
    {
        DisconnectAll();
    }

    /// <summary>Closes the connection of the capture module (it was deleted).</summary>
    public static void ioma(iocach module)
    {
        DisconnectModule(module);
    }

    iocach qualelia.Plugins.PluginCaptureManager.profile => CaptureModule;

    ServiceLocator.HostResponse[] qualelia.Plugins.PluginCaptureManager.Search(int timeout) => FindHosts(timeout);

    bool qualelia.Plugins.PluginCaptureManager.Connect(string host, int port) => IsConnectedTo(host, port);

    ICaptureServer qualelia.Plugins.PluginCaptureManager.TryGetServer() => GetCaptureServer();

    void qualelia.Plugins.PluginCaptureManager.SelectRegion() => ShowFullScreenPreview();
}
