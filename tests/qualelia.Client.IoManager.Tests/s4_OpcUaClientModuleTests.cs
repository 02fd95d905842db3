using System.IO;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s4_OpcUaClientModuleTests
{
    static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(s4_OpcUaClientModuleTests).Assembly.Location), "Data");

    // An OPC UA client module (Data/OpcUaClientModule.IoConfig.xml) opens its page from the window's tree: the
    // Connection tab shows the module's server, an address typed without a scheme is stored as opc.tcp://,
    // and the connection settings (the logon kind, the timeout, the address book options) stay in the saved configuration.
    [Fact]
    public void ConnectionEditsAreKeptInTheModule()
    {
        iocagx config = iocagx.iocbu(Path.Combine(data, "OpcUaClientModule.IoConfig.xml"));
        iocanq module = Assert.IsType<iocanq>(config.ioccm[0]);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            var page = Assert.IsType<iomann>(window.iomao(module.Links[0]).iopc());
            page.iomax(module.Links[0], module);
            var connection = (iomanh)typeof(iomann).GetField("connectionPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            var address = (TextBox)typeof(iomanh).GetField("tbIPAddress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
            Assert.Equal("opc.tcp://10.0.0.7:4840", address.Text);
            address.Text = "10.0.0.8:4841";
            var logon = (ComboBox)typeof(iomanh).GetField("cbAuthMode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
            logon.SelectedItem = OpcUAAuthenticationMode.Certificate;
            page.iomay();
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
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
