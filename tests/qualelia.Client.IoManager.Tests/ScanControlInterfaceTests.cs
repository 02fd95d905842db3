using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class ScanControlInterfaceTests
{
    // A ScanControl interface's node opens its page; "allow inaccessible" set there reaches the server
    // with Apply and is read back with the configuration, "clear" left off stays off.
    [Fact]
    public void ScanControlInterfaceOptionsAreApplied()
    {
        iocagx config = ApplyOnPage<qualelia.Client.IoManager.UCScanControlInterface>(PcInterfaceType.ScanControl, page =>
        {
            Find<CheckBox>(page, "ckAllowInaccessible").Checked = true;
        });
        var itf = (ScanControlInterfaceData)config.iocd.Single(i => i.iokf == PcInterfaceType.ScanControl);
        Assert.True(itf.AllowInaccessible);
        Assert.False(itf.Clear);
    }
}
