using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

// The main window's tree gives an MQTT module (ModuleType.Mqtt, made as iocmf) the MQTT module page: its Connection
// tab (the broker settings, MqttLinkControl) shows the module's broker; the address typed there is the module's when
// the tab is left and stays in the saved configuration; the page has its Diagnostics tab last.
public class MqttModuleTests
{
    [Fact]
    public void TheBrokerTypedOnTheConnectionTabIsKeptInTheModule()
    {
        qualelia.Utility.CryptBase64.Install(); // as the client's start does: the broker password is kept encoded
        iocagx config = ApplyOnPage<MqttModuleControl>(PcInterfaceType.Mqtt, ModuleType.Mqtt, "Broker1", page =>
        {
            TabControl tabs = Find<TabControl>(page);
            Assert.IsType<OpcUaClientDiagnoseControl>(tabs.TabPages[tabs.TabPages.Count - 1].Control);
            tabs.SelectedIndex = 1;
            TextBox address = Find<TextBox>(page, "tbIPAddress");
            Assert.Equal("10.0.0.4", address.Text);
            address.Text = "10.0.0.5";
            tabs.SelectedIndex = 0;
        }, (mqtt, module) =>
        {
            ((iocmf)module).ioce.BrokerIpAddress = "10.0.0.4";
            ((iocmf)module).ioce.BrokerPort = 1883;
        });
        iocmf saved = Assert.IsType<iocmf>(config.ioccm.Single(m => m.Name == "Broker1"));
        Assert.Equal("10.0.0.5", saved.ioce.BrokerIpAddress);
        Assert.Equal(1883, saved.ioce.BrokerPort);
    }
    // A read-only MQTT module (a protected configuration): the Connection tab's fields can't be edited and leaving the
    // tab leaves the module's broker as it was.
    [Fact]
    public void TheConnectionTabOfAReadOnlyModuleChangesNothing()
    {
        qualelia.Utility.CryptBase64.Install();
        iocagx config = new iocagx();
        iocmf module = Assert.IsType<iocmf>(config.iocab(ModuleType.Mqtt));
        module.ioce.BrokerIpAddress = "10.0.0.4";
        config.iocz(module);
        module.IsReadOnly = true;
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            Application.DoEvents();
            var page = Assert.IsType<MqttModuleControl>(window.iomao(module.Links[0]).iopc());
            window.Controls.Add(page);
            ((iomid)page).iomax(module.ioce(module.Links[0]), module);
            TabControl tabs = Find<TabControl>(page);
            tabs.SelectedIndex = 1;
            TextBox address = Find<TextBox>(page, "tbIPAddress");
            Assert.True(address.ReadOnly);
            address.Text = "10.0.0.5";
            tabs.SelectedIndex = 0;
            ((iomid)page).iomay();
        }
        Assert.Equal("10.0.0.4", module.ioce.BrokerIpAddress);
    }
}
