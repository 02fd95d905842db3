using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Controls;
using qualelia.Diagnostics;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class EnipConnectionPanelTests
{
    // An EtherNet/IP device's node gets the device page (iomara) with the sniffer diagnostics; there a connection's
    // node shows the connection panel: it asks for the connection's details, shows its forward open, and its button
    // puts a sniffer module for that connection on the device's interface, which the configuration keeps.
    [Fact]
    public void ConnectionPanelShowsTheForwardOpenAndMakesASnifferModule()
    {
        iocagx config = new iocagx();
        iocarg itf = config.iocad(new PhysId(PcInterfaceType.EthernetIP, 0));
        var device = (iocem)config.iocab(ModuleType.ENIPDevice);
        device.IpAddress = "127.0.0.1";
        itf.iocac(device.Links[0]);
        config.iocz(device);
        using (var page = new ENIPDiagnoseControl())
        {
            page.ioma(device);
            var conn = new ENIPConnectionInfo { Key = 3, OriginIP = 0x0100007F, TargetIP = 0x0200007F, ConnectionPath = new byte[] { 0x20, 0x04 } };
            page.ioma(new object[] { new List<ENIPConnectionInfo> { conn } });
            // The tree is a private field, so it is read by reflection; its first node is the
            // device and the connection node sits under it.
            var tree = (TreeControl)typeof(ENIPDiagnoseControl).GetField("trvDevices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            var panel = Find<ENIPDiagTcpControl>(page);

            var requests = new List<DiagnoseRequest>();
            int interval = 0;
            page.ioma(null, requests, ref interval);
            // Index 1 is checked because the first collected request is the device's connection
            // list request; the details request carries the selected connection's Key, 3.
            Assert.Equal(DiagnoseRequestType.ENIPConnDetails, requests[1].RequestType);
            Assert.Equal(3UL, requests[1].Extra);

            var manager = new ENIPConnectionManagerInfo { ConnSerialNum = 42, TransportTrigger = 0x01, NetConnPara_O2T = 0x4020, NetConnPara_T2O = 0x2010 };
            // By the EtherNet/IP network connection parameters, bits 13–14 hold the connection
            // type and the low bits the size: 0x4020 gives type 2 and 32 bytes, 0x2010 gives type
            // 1.
            page.ioma(new object[] { new List<ENIPConnectionInfo> { conn }, new ENIPConnectionDetails { ConnectionManager = manager, ShortInfo = conn } });
            Assert.Equal("42", Find<TextBox>(panel, "tbConnSerial").Text);
            Assert.Equal("Point to point (2)", Find<TextBox>(panel, "tbOConnType").Text);
            Assert.Equal("Multicast (1)", Find<TextBox>(panel, "tbTConnType").Text);
            Assert.Equal("32 bytes", Find<TextBox>(panel, "tbOSize").Text);

            Button create = Find<Button>(panel, "btCreateMod");
            create.PerformClick();
            Assert.False(create.Enabled);
            // the connection selected again finds its sniffer among the device's modules: no second one
            tree.SelectedNode = tree.Nodes[0];
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Assert.False(create.Enabled);
        }
        // The sniffer is looked up in the configuration that iocagx.ioccd rebuilds from
        // config.ioccc(), so it must survive that step and not just sit in config.
        var sniffer = Assert.IsType<ENIPSnifferInfo>(iocagx.ioccd(config.ioccc()).ioccm.Single(m => m is ENIPSnifferInfo));
        Assert.Equal("127.0.0.1", sniffer.OriginatorIPAddress);
        Assert.Equal("127.0.0.2", sniffer.TargetIPAddress);
        Assert.Equal(new byte[] { 0x20, 0x04 }, sniffer.ConnectionPath);
        Assert.Equal(6, sniffer.HeaderSizeO2T);
        Assert.Same(itf, config.ioccm.OfType<ENIPSnifferInfo>().Single().Links[0].ioch?.iocax);
        using (iomjp window = new iomjp())
            Assert.IsType<iomara>(window.iomao(device.Links[0]).iopc());
    }
}
