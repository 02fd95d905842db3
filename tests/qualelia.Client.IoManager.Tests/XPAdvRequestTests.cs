using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class XPAdvRequestTests
{
    // An X-Pact advanced request interface's node opens its page; the request settings and the multicast
    // address entered there reach the server's I/O configuration with Apply and are read back.
    [Fact]
    public void RequestSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomto>(PcInterfaceType.XPAdvRequest, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            Find<NumericUpDown>(page, "spTimeout").Value = 12;
            Find<CheckBox>(page, "ckAsyncMode").Checked = true;
            Find<TextBox>(page, "tbMulticast").Text = "239.1.2.3";
            Find<NumericUpDown>(page, "spMulticast").Value = 4711;
        });
        var itf = (iocblo)config.iocd.Single(i => i.iokf == PcInterfaceType.XPAdvRequest);
        Assert.True(itf.iocbv.Enable);
        Assert.Equal(12, itf.iocbv.Timeout);
        Assert.True(itf.iocbv.AsyncMode);
        Assert.Equal("239.1.2.3", itf.iocbv.MulticastAddress.ToString());
        Assert.Equal(4711, itf.iocbv.MulticastPortNr);
    }
}
