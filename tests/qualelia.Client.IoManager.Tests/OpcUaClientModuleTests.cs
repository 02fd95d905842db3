using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Opc.Ua;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class OpcUaClientModuleTests
{
    static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(OpcUaClientModuleTests).Assembly.Location), "Data");

    // An OPC UA client module (Data/OpcUaClientModule.IoConfig.xml) opens its page from the window's tree: the
    // Connection tab shows the module's server, an address typed without a scheme is stored as opc.tcp://;
    // tags picked in the address space browser go to the module's free signals (a Boolean to a digital one),
    // and the connection settings and the signals' tags stay in the saved configuration.
    [Fact]
    public void ConnectionEditsAndPickedTagsAreKeptInTheModule()
    {
        iocagx config = iocagx.iocbu(Path.Combine(data, "OpcUaClientModule.IoConfig.xml"));
        iocanq module = Assert.IsType<iocanq>(config.ioccm[0]);
        var temp = new OpcUATag { Name = "Temp", NodeId = new NodeId(1001u, 2), Type = new OpcUAType(new OpcUATypeId(new NodeId(11u)), "Double") };
        var run = new OpcUATag { Name = "Run", NodeId = new NodeId(1002u, 2), Type = new OpcUAType(new OpcUATypeId(new NodeId(1u)), "Boolean") };
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            var page = Assert.IsType<iomann>(window.iomao(module.Links[0]).iopc());
            page.iomax(module.Links[0], module);
            var connection = (iomanh)typeof(iomann).GetField("connectionPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            var address = (TextBox)Field(connection, "tbIPAddress");
            Assert.Equal("opc.tcp://10.0.0.7:4840", address.Text);
            address.Text = "10.0.0.8:4841";
            ((ComboBox)Field(connection, "cbAuthMode")).SelectedItem = OpcUAAuthenticationMode.Certificate;
            page.iomay();
            page.iorg(new List<OpcUATag> { run, temp });
        }
        Assert.Equal("opc.tcp://10.0.0.8:4841", module.iocb.EndpointURI);

        string copy = Path.GetTempFileName();
        try
        {
            config.iocbo(copy, true);
            iocanq saved = Assert.IsType<iocanq>(iocagx.iocbu(copy).ioccm[0]);
            Assert.Equal("opc.tcp://10.0.0.8:4841", saved.iocb.EndpointURI);
            Assert.Equal(OpcUAAuthenticationMode.Certificate, saved.iocc.AuthenticationMode);
            Assert.Equal(5000, saved.ioca);
            Assert.Equal("4", saved.iocd["MaxDepth"]);
            iocanh analog = Assert.IsType<iocanh>(Assert.Single(saved.Links[0].iocag));
            iocanh digital = Assert.IsType<iocanh>(Assert.Single(saved.Links[0].iocah));
            Assert.Equal(temp.GetFullNodeId(), analog.DisplayName);
            Assert.Equal(run.GetFullNodeId(), digital.DisplayName);
            Assert.Equal("Run", digital.Name);
        }
        finally
        {
            File.Delete(copy);
        }
    }

    static object Field(object owner, string name) =>
        owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
}
