/*
 * Tests the multicast server search on one machine. A Responder announces a table of properties,
 * and the test class itself receives the answers through IServiceDiscovered. ServiceDiscovered can
 * be called from another thread, so it adds each answer under a lock before setting the event the
 * test waits on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using qualelia.Utility;
using Xunit;

namespace qualelia.Tests
{
    public class ServerDiscoveryTests : IServiceDiscovered
    {
        readonly List<ServiceLocator.HostResponse> found = new List<ServiceLocator.HostResponse>();
        readonly ManualResetEvent gotOne = new ManualResetEvent(false);

        public void ServiceDiscovered(ServiceLocator.HostResponse host)
        {
            lock (found)
                found.Add(host);
            gotOne.Set();
        }

        [Fact]
        public void SearchOnLoopbackFindsTheAnnouncedServer()
        {
            // a server announces itself in the server group (on its own port, so no real server interferes)
            int port = PdaMulticastGroupSettings.ServerPort + 37;
            // These entries come back in the answer's EndpointProperties, and the port number
            // keeps its int type.
            Hashtable props = new Hashtable { { "HostName", "teststation" }, { "Version", "8.1.0" }, { "MinimumClientVersion", 6030000 }, { "MS_PortNr", 9180 }, { "MS_Mode", 1 } };
            using (new ServiceLocator.Responder(PdaMulticastGroupSettings.ServerGuid, PdaMulticastGroupSettings.GroupAddress, port, props))
            {
                IAsyncResult search = ServiceLocator.StartLocateService(PdaMulticastGroupSettings.ServerGuid,
                    PdaMulticastGroupSettings.GroupAddress, port, this, false, true, 1);
                // This is false if nothing answers within 5000 ms, and found[0] is only read after
                // this wait.
                bool answered = gotOne.WaitOne(5000);
                ServiceLocator.StopLocateService(search);

                Assert.True(answered, "no answer to the multicast search");
                ServiceLocator.HostResponse host = found[0];
                Assert.Equal("teststation", host.EndpointProperties["HostName"]);
                Assert.Equal(9180, (int)host.EndpointProperties["MS_PortNr"]);
                // The answer may come from the loopback address or from any IPv4 address of this
                // machine.
                Assert.True(IPAddress.IsLoopback(host.IPAddress) || host.IPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                // Once StopLocateService has been called, the search reports itself completed.
                Assert.True(search.IsCompleted);
            }
        }
    }
}
