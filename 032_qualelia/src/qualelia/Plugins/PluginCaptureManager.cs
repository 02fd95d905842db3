using qualelia.Capture;
using qualelia.Utility;

namespace qualelia.Plugins
{
    /// <summary>
    /// The capture module's page (iomyg) as its properties panel uses it: the module shown (profile), the
    /// search for capture servers (timeout in seconds), the connection to a server (Connect(host, port)
    /// tells whether it is already the one connected), the connected server, and the selection of the
    /// screen region on a preview.
    /// </summary>
    internal interface PluginCaptureManager
    {
        iocach profile { get; }

        ServiceLocator.HostResponse[] Search(int timeout);

        bool Connect(string host, int port);

        ICaptureServer Connect(iocach module, string host, int port);

        void Disconnect();

        ICaptureServer TryGetServer();

        void SelectRegion();
    }
}
