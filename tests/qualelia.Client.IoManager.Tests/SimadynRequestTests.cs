using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class SimadynRequestTests
{
    // A Simadyn request interface's node opens its page; the address book, timeout and detection options
    // entered there reach the server's I/O configuration with Apply and are read back.
    [Fact]
    public void ConnectionSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomut>(PcInterfaceType.SimadynRequest, page =>
        {
            Find<TextBox>(page, "tbPath").Text = @"\\acq\simadyn\books";
            Find<NumericUpDown>(page, "spTimeout").Value = 75;
            Find<CheckBox>(page, "ckLinkReconnect").Checked = true;
            Find<CheckBox>(page, "ckUseAlternativeChannel").Checked = true;
        });
        var itf = (iocbcj)config.iocd.Single(i => i.iokf == PcInterfaceType.SimadynRequest);
        Assert.Equal(@"\\acq\simadyn\books", itf.ioca.AddressbookPath);
        Assert.Equal(75, itf.ioca.Timeout);
        Assert.True(itf.ioca.EnableLinkReconnectDetection);
        Assert.True(itf.ioca.UseAlternativeChannel);
        Assert.False(itf.ioca.EnableBgtRestartDetection);
    }

    // A TDC request interface's node opens the TDC variant of the page (TDC captions and address books);
    // its options are stored in the interface the same way.
    [Fact]
    public void TdcVariantSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomut>(PcInterfaceType.TDCRequest, page =>
        {
            Assert.True(page.ioma);
            Find<NumericUpDown>(page, "spTimeout").Value = 20;
            Find<CheckBox>(page, "ckBgtRestart").Checked = true;
        });
        var itf = (iocbcj)config.iocd.Single(i => i.iokf == PcInterfaceType.TDCRequest);
        Assert.Equal(20, itf.ioca.Timeout);
        Assert.True(itf.ioca.EnableBgtRestartDetection);
    }
}
