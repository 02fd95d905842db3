using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class HPCiRequestTests
{
    // An HPCi request interface's node opens its page; the address book and the request settings
    // entered there reach the server's I/O configuration with Apply and are read back.
    [Fact]
    public void RequestSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomvs>(PcInterfaceType.HPCiRequest, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            Find<TextBox>(page, "tbPath").Text = @"\\acq\hpci\books";
            Find<NumericUpDown>(page, "spTimeout").Value = 7;
            Find<CheckBox>(page, "ckReconnect").Checked = true;
            Find<CheckBox>(page, "ckAsync3").Checked = true;
        });
        var itf = (iocabm)config.iocd.Single(i => i.iokf == PcInterfaceType.HPCiRequest);
        Assert.Equal(@"\\acq\hpci\books", config.iocat.AddressbookPath);
        Assert.True(itf.iocbv.Enable);
        Assert.Equal(7, itf.iocbv.HPCiTimeout);
        Assert.True(itf.iocbv.EnableCpuReconnectDetection);
        Assert.Equal(new[] { false, false, true, false }, itf.iocbv.UseAsyncMode);
    }
}
