using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The node of a MicroSigma UDP interface opens the MicroSigma UDP interface page: the controller's address, the UDP
// ports, configuration and diagnose ports and the timeout typed there are kept in the applied configuration.
public class MicroSigmaUdpInterfaceTests
{
    [Fact]
    public void TheControllerAndPortsTypedOnThePageAreApplied()
    {
        iocagx config = ApplyOnPage<MicroSigmaUdpInterfaceControl>(PcInterfaceType.MicroSigmaUdp, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            Find<TextBox>(page, "tbIP").Text = "192.168.10.20";
            Find<TextBox>(page, "tbPortList").Text = "5000-5003";
            Find<TextBox>(page, "tbConfigPort").Text = "4000";
            Find<TextBox>(page, "tbDiagPort").Text = "4001";
            Find<NumericUpDown>(page, "spTimeout").Value = 3;
        });
        iocdu itf = config.iocd.OfType<iocdu>().Single();
        Assert.Equal("192.168.10.20", itf.Settings.MicroSigmaControllerIP);
        Assert.Equal("5000-5003", itf.Settings.UDPPortList);
        Assert.Equal(4000, itf.Settings.ConfigurationPort);
        Assert.Equal(4001, itf.Settings.DiagnoseUdpPort);
        Assert.Equal(3000, itf.Settings.Timeout);
    }

    // An emptied port box keeps the port stored before; the other settings are applied.
    [Fact]
    public void AnEmptiedPortBoxKeepsThePortStoredBefore()
    {
        int before = -1;
        iocagx config = ApplyOnPage<MicroSigmaUdpInterfaceControl>(PcInterfaceType.MicroSigmaUdp, page =>
        {
            before = page.Configuration.Settings.DiagnoseUdpPort;
            Find<TextBox>(page, "tbConfigPort").Text = "4000";
            Find<TextBox>(page, "tbDiagPort").Text = "";
        });
        iocdu itf = config.iocd.OfType<iocdu>().Single();
        Assert.Equal(4000, itf.Settings.ConfigurationPort);
        Assert.Equal(before, itf.Settings.DiagnoseUdpPort);
    }
}
