using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.ProcessData;
using qualeliaIoConfig;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class DTBoxRequestTests
{
    // A DTBox request interface's node opens its page; the driver switched on, the response to changed
    // resources and the agent range chosen there reach the server's configuration with Apply.
    [Fact]
    public void DriverSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<DTBoxReqInterfaceControl>(PcInterfaceType.DTBoxReq, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            ComboBox mode = Find<ComboBox>(page, "cbResChangeDetMode");
            mode.SelectedIndex = 2;
            Find<NumericUpDown>(page, "numMinAgentId").Value = 1;
            Find<NumericUpDown>(page, "numMaxAgentId").Value = 3;
            Find<CheckBox>(page, "ckAllowInaccessibleSymbols").Checked = true;
        });
        var itf = (DriverConfiguration)config.iocd.Single(i => i.iokf == PcInterfaceType.DTBoxReq);
        Assert.True(itf.DTBoxEnabled);
        Assert.Equal(ExpectedResChangeResponse.ReloadAdb, itf.DTBoxExpectedResChangeResponse);
        Assert.Equal(1, itf.DTBoxConnMaxAgentIdx);
        Assert.Equal(3, itf.DTBoxConnCount);
        Assert.True(itf.DTBoxAllowInaccessibleSymbols);
        Assert.False(itf.DTBoxAllowInaccessibleAgents);
    }

    // Stored agents outside the page's range (0..3) are shown clamped, and written back as shown.
    [Fact]
    public void AgentsOutsideTheRangeAreClamped()
    {
        var itf = new DriverConfiguration(new iocagx(), new PhysId(PcInterfaceType.DTBoxReq, 0), 1, 0) { DTBoxConnMaxAgentIdx = 7, DTBoxConnCount = 1 };
        using (var page = new DTBoxReqInterfaceControl())
        {
            ((iomid)page).iomax(itf, null);
            ((iomid)page).iomay();
        }
        Assert.Equal(3, itf.DTBoxConnMaxAgentIdx);
        Assert.Equal(1, itf.DTBoxConnCount);
    }
}
