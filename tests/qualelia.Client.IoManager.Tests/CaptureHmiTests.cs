using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class CaptureHmiTests
{
    // An HMI data interface's node opens its page (on the TCP/IP interface page); the data port and the
    // inaccessible channels option set there reach the server's I/O configuration with Apply.
    [Fact]
    public void PortAndOptionAreStored()
    {
        iocagx config = ApplyOnPage<iomyf>(PcInterfaceType.QualeliaCaptureHmi, page =>
        {
            Find<NumericUpDown>(page, "spPortNr").Value = 4180;
            Find<CheckBox>(page, "ckAllowInaccessible").Checked = true;
        });
        var hmi = (iocacg)config.iocd.Single(i => i.iokf == PcInterfaceType.QualeliaCaptureHmi);
        Assert.Equal(4180, hmi.ioca);
        Assert.True(hmi.iocbw);
    }
}
