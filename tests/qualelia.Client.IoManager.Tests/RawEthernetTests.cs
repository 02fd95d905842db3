using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class RawEthernetTests
{
    // A raw Ethernet interface's node opens its page; a link switched on with its partner address on the
    // link's tab reaches the server's I/O configuration with Apply and is read back.
    [Fact]
    public void LinkSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomuz>(PcInterfaceType.RE, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            Find<TextBox>(page, "tbAddress").Text = "00-11-22-33-44-55";
        });
        var itf = (iocaxq)config.iocd.Single(i => i.iokf == PcInterfaceType.RE);
        Assert.True((bool)itf.ioca(0));
        Assert.Equal("00-11-22-33-44-55", (string)itf.ioca(0));
    }
}
