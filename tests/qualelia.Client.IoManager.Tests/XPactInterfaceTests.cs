using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class XPactInterfaceTests
{
    // An X-Pact database interface's node opens its page; the databases, the user, "ignore disconnected"
    // and the extra language entered there reach the server with Apply and are read back.
    [Fact]
    public void DatabaseSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomty>(PcInterfaceType.XPact, page =>
        {
            Find<TextBox>(page, "tbHardware").Text = @"\\acq\xpact\hardware.mdb";
            Find<TextBox>(page, "tbProject").Text = @"\\acq\xpact\project.mdb";
            Find<TextBox>(page, "tbUser").Text = "operator";
            Find<CheckBox>(page, "ckIgnoreErrors").Checked = true;
            Find<ComboBox>(page, "cbExtraLanguage").SelectedIndex = 2;
        });
        var itf = (iocbko)config.iocd.Single(i => i.iokf == PcInterfaceType.XPact);
        Assert.Equal(@"\\acq\xpact\hardware.mdb", itf.ioca.HardwareDb);
        Assert.Equal(@"\\acq\xpact\project.mdb", itf.ioca.ProjectDb);
        Assert.Equal("operator", itf.ioca.UserName);
        Assert.True(itf.ioca.IgnoreDisconnected);
        Assert.Equal("GERMAN", itf.ioca.ExtraLanguage);
    }
}
