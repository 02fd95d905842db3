using System.Collections.Generic;
using System.Reflection;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;

public class EnipDiagnoseTests
{
    // The EtherNet/IP diagnose page asks the sniffer for the selected device's connections and shows
    // each one under the device, sorted by key; a connection with a path gets the path and both directions.
    [Fact]
    public void PageShowsTheConnectionsTheSnifferReports()
    {
        using (var page = new ENIPDiagnoseControl())
        {
            page.ioma(new iocem { IpAddress = "127.0.0.1" });
            var requests = new List<DiagnoseRequest>();
            int interval = 0;
            page.ioma(null, requests, ref interval);
            Assert.Equal(DiagnoseRequestType.IpEthernetSnifferRequestCode, requests[0].RequestType);
            Assert.Equal(500, interval);

            page.ioma(new object[] { new List<ENIPConnectionInfo>
            {
                new ENIPConnectionInfo { Key = 7, OriginIP = 0x0100007F, TargetIP = 0x0200007F },
                new ENIPConnectionInfo { Key = 3, OriginIP = 0x0100007F, TargetIP = 0x0300007F, ConnectionPath = new byte[] { 0x20, 0x04 } },
            } });

            var tree = (TreeControl)typeof(ENIPDiagnoseControl).GetField("trvDevices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            Node device = tree.Nodes[0];
            Assert.Equal(2, device.Nodes.Count);
            Assert.Equal(3, device.Nodes[0].Nodes.Count);
            Assert.Equal("20 04", device.Nodes[0].Nodes[0].Text);
            Assert.Single(device.Nodes[1].Nodes);
        }
    }
}
