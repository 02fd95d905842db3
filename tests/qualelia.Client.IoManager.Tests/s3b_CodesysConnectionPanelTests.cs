using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class s3b_CodesysConnectionPanelTests
{
    // The Codesys V2 connection panel stores the edited connection before it has its host test it: the host runs
    // the test command and the connection holds the new address, port and Elau target id.
    [Fact]
    public void TestButtonStoresTheEditsAndHasTheHostRunTheTest()
    {
        var host = new Host();
        var config = new CCodesysConfig { Address = "10.0.0.1", Port = 1200 };
        using (var form = new Form())
        {
            var panel = new ConfigStandardV2(host);
            form.Controls.Add(panel);
            form.Show();
            panel.LoadData(config);
            Find<ComboBox>(panel, "cbDriverType").SelectedIndex = 1;
            Find<TextBox>(panel, "tbAddress").Text = "10.0.0.9";
            Find<NumericUpDown>(panel, "spPort").Value = 1217;
            Find<TextBox>(panel, "tbTargetId").Text = "7";
            Find<Button>(panel, "btTest").PerformClick();
        }
        Assert.Equal(DiagCommandType.CODESYS_TEST, host.Commands.Single());
        Assert.Equal("10.0.0.9", config.Address);
        Assert.Equal(1217, config.Port);
        Assert.Equal(CodesysDriverType.Elau, config.DriverType);
        Assert.Equal(7, config.TargetId);
    }

    // The V3 panel's Scan has the host scan the network; the address found becomes the connection's address.
    [Fact]
    public void ScannedAddressBecomesTheConnectionsAddress()
    {
        var host = new Host();
        var config = new CCodesysConfig { IsV2 = false };
        using (var form = new Form())
        {
            var panel = new ConfigStandardV3(host);
            form.Controls.Add(panel);
            form.Show();
            panel.LoadData(config);
            Find<Button>(panel, "btScan").PerformClick();
            Assert.Equal(DiagCommandType.CODESYS_SCAN, host.Commands.Single());
            panel.SetScanResult(new[] { "192.168.0.7" });
            panel.DiagFinished();
            panel.SaveData();
        }
        Assert.Equal("192.168.0.7", config.Address);
    }

    // The owner of the Codesys connection panels: runs the command a panel asks for.
    class Host : iomyn
    {
        public readonly List<DiagCommandType> Commands = new List<DiagCommandType>();
        public void iora(DiagCommandType command, object argument) => Commands.Add(command);
        public void iomc() { }
    }

    static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];
}
