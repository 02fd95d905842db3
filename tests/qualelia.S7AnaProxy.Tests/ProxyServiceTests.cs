/*
 * Drives the proxy's WCF services over net.tcp on loopback. The duplex diagnostic service lists
 * access points, tests connections and scans a bus, and its results come back through callbacks.
 * The data service connects by device number, reads the CPU order number, reads mixed and single
 * blocks, and reports error codes. Each test uses its own port and tears its host down in a
 * finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using qualelia.IoConfiguration;
using qualelia.S7AnaProxy;
using Xunit;

namespace qualelia.S7AnaProxy.Tests
{
    public class ProxyServiceTests
    {
        /// <summary>
        /// Collects the callback messages from the diagnostic service. The list is locked because
        /// callbacks may arrive on threads other than the test's thread.
        /// </summary>
        class Reports : IS7AnaDiagProxyCallback
        {
            public readonly List<string> Lines = new List<string>();
            public void Finished() { lock (Lines) Lines.Add("Finished"); }
            public void Report(qualeliaMessageType level, string message, bool bOverwrite) { lock (Lines) Lines.Add(level + ": " + message); }
        }

        /// <summary>
        /// Client and host build the same binding, with no security and no reliable session, so
        /// that both ends agree.
        /// </summary>
        static NetTcpBinding Binding() { return new NetTcpBinding(SecurityMode.None, false); }

        static CS7PCCPConfig Mpi(int plcNr)
        {
            // Builds an MPI connection setting for the given PLC number; the tests use PLC 2.
            return new CS7PCCPConfig(true, S7CPUType.S7_300_400) { ProtType = 1, PLCNr = plcNr, AccessPoint = "MPI" };
        }

        [Fact]
        public void DiagServiceTestsScansAndListsAccessPoints()
        {
            // CWcfManager opens the diagnostic host first; under Mono the data host on the same port then fails
            CWcfManager.Initialize(9311);
            try
            {
                Reports reports = new Reports();
                var factory = new DuplexChannelFactory<IS7AnaDiagProxy>(new InstanceContext(reports), Binding(), "net.tcp://localhost:9311/S7AnaDiagProxy");
                IS7AnaDiagProxy diag = factory.CreateChannel();
                CS7PCCPAccessPoint[] points = diag.ProxyGetPccpAccessPoints();
                Assert.Equal(new[] { "TCPIP", "MPI", "PROFIBUS" }, points.Select(p => p.Name));
                // Device 0 answers here, while the call with device 999 below produces the error
                // line.
                diag.ProxyTestConnection(0, Mpi(2));
                diag.ProxyScanBus(0, Mpi(2));
                diag.ProxyTestConnection(999, Mpi(2));
                // Results arrive through callbacks after the calls have returned, so the test
                // waits before it joins the lines.
                System.Threading.Thread.Sleep(500);
                string all = string.Join("\n", reports.Lines);
                Assert.Contains("PLC 2 answers: CPU 315-2 PN/DP 2EH14", all);
                Assert.Contains("Station 3: CPU 224 1AG40", all);
                Assert.Contains("Error: AGL_OpenDevice failed with error -1: device unknown", all);
                // Abort drops the duplex channel without a closing handshake with the service.
                factory.Abort();
            }
            finally
            {
                CWcfManager.Uninitialize();
            }
        }

        [Fact]
        public void DataServiceReadsBlocksAndMixedData()
        {
            ServiceHost host = new ServiceHost(typeof(CProxyData));
            host.AddServiceEndpoint(typeof(IS7AnaDataProxy), Binding(), "net.tcp://localhost:9312/S7AnaDataProxy");
            host.Open();
            try
            {
                var factory = new ChannelFactory<IS7AnaDataProxy>(Binding(), "net.tcp://localhost:9312/S7AnaDataProxy");
                IS7AnaDataProxy data = factory.CreateChannel();
                Assert.True(data.Connect(1, "server"));
                ProxyMLFBNumber mlfb = data.ProxyGetMLFB(Mpi(2));
                Assert.True(mlfb.Connected);
                Assert.Equal("CPU 315-2 PN/DP 2EH14", mlfb.MLFB);
                var requests = new[] { new AGLinkRequestBlock(0x84, 2, 4, 1, 0, 0), new AGLinkRequestBlock(0x84, 2, 2, 2, 2, 4) };
                // The 6 matches the six bytes the mixed read returns, which come back in request
                // order.
                Assert.True(data.ProxySetupRequest("module", requests, 6));
                AGLinkData mixed = data.ProxyReadMixedData();
                Assert.Equal(0, mixed.ReadCode);
                Assert.Equal(new byte[] { 16, 17, 18, 19, 34, 35 }, mixed.Data);
                AGLinkData single = data.ProxyReadSingleBlock(new AGLinkRequestBlock(0x84, 2, 2, 1, 8, 0));
                Assert.Equal(new byte[] { 24, 25 }, single.Data);
                AGLinkData missing = data.ProxyReadSingleBlock(new AGLinkRequestBlock(0x84, 2, 2, 9, 0, 0));
                // A block that cannot be read yields ReadCode -10 rather than a fault.
                Assert.Equal(-10, missing.ReadCode);
                data.Disconnect();

                IS7AnaDataProxy unknown = factory.CreateChannel();
                // Connecting to an unknown device still succeeds. The failure shows up in the
                // order-number status and in ReadCode -7.
                Assert.True(unknown.Connect(999, "server"));
                ProxyMLFBNumber none = unknown.ProxyGetMLFB(Mpi(2));
                Assert.False(none.Connected);
                Assert.Equal("AGL_OpenDevice failed with error -1: device unknown", none.Status);
                Assert.Equal(-7, unknown.ProxyReadSingleBlock(new AGLinkRequestBlock(0x84, 2, 2, 1, 0, 0)).ReadCode);
                unknown.Disconnect();
                factory.Close();
            }
            finally
            {
                host.Abort();
            }
        }

        [Fact]
        public void HostThatLeftBeforeAnyRequestFreesTheProxy()
        {
            ServiceHost host = new ServiceHost(typeof(CProxyData));
            host.AddServiceEndpoint(typeof(IS7AnaDataProxy), Binding(), "net.tcp://localhost:9313/S7AnaDataProxy");
            host.Open();
            try
            {
                var factory = new ChannelFactory<IS7AnaDataProxy>(Binding(), "net.tcp://localhost:9313/S7AnaDataProxy");
                // The first client leaves without making any request. The second client,
                // connecting to device 1 under another host name, must still be accepted.
                IS7AnaDataProxy first = factory.CreateChannel();
                Assert.True(first.Connect(1, "hostA"));
                first.Disconnect();

                IS7AnaDataProxy second = factory.CreateChannel();
                Assert.True(second.Connect(1, "hostB"));
                second.Disconnect();
                factory.Close();
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
