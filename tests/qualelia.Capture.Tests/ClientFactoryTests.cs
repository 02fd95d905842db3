/*
 * Checks that the duplex client factory and the diagnostics and PTZ clients build their endpoints
 * from a server name passed in, without connecting.
 */
using System;
using CaptureCAM.Collection.DuplexInterfaces.Management;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Capture.Tests
{
    public class ClientFactoryTests
    {
        class SessionCallback : ICCConfigSessionCallback
        {
            public void SessionClosed(string reason) { }
        }

        [Fact]
        public void FactoryBuildsClientsForTheConfiguredServer()
        {
            // the server address comes from the settings (here a camera server name), never from the code
            string serverFromSettings = "camserver-test";

            // The factory returns a Guid that keys the stored client. After ClearClient, the same
            // key gives null.
            Guid id = DuplexClientFactory.InitCCConfigSessionClient(serverFromSettings, new SessionCallback());
            qualeliaDuplexClient client = DuplexClientFactory.GetClient(id);
            Assert.NotNull(client);
            Assert.Equal(serverFromSettings, client.Host);
            DuplexClientFactory.ClearClient(id);
            Assert.Null(DuplexClientFactory.GetClient(id));

            var diag = new CCDiagnosticsClient(serverFromSettings);
            // The server name goes into a net.tcp address on port 14809, with the service name as
            // the path.
            Assert.Equal(new Uri("net.tcp://camserver-test:14809/CCDiagnostics"), diag.Endpoint.Address.Uri);
            diag.ChannelFactory.Abort(); // no channel: the host is not resolved
            var ptz = new CCPTZClient(serverFromSettings);
            Assert.Equal(new Uri("net.tcp://camserver-test:14809/CCPTZ"), ptz.Endpoint.Address.Uri);
            ptz.ChannelFactory.Abort();
        }
    }
}
