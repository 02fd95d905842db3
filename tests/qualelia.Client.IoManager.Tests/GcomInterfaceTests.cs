using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// A GCOM interface's node opens the GCOM interface page (a tab per link); the second link switched on with its
// network id, master id, message grouping and a network adapter of the server reaches the server with Apply (the
// adapter by its NDIS name), the other links stay off.
public class GcomInterfaceTests
{
    [Fact]
    public void TheSettingsOfALinkTabAreApplied()
    {
        iocagx config = ApplyOnPage<GcomInterfaceControl>(PcInterfaceType.Gcom, page =>
        {
            GcomLinkTab link2 = All(page).OfType<GcomLinkTab>().ElementAt(1);
            Find<CheckBox>(link2, "ckActive").Checked = true;
            Find<NumericUpDown>(link2, "spNetId").Value = 12;
            Find<NumericUpDown>(link2, "spMasterId").Value = 3;
            Find<TextBox>(link2, "tbMsgGrouping").Text = "1-4";
            Find<ComboBox>(link2, "cbItf").SelectedIndex = 0;
        });
        var itf = Assert.IsType<iocaaa>(config.iocd.Single(i => i.iokf == PcInterfaceType.Gcom));
        Assert.False((bool)itf.ioca(0));
        Assert.True((bool)itf.ioca(1));
        Assert.Equal(12, (int)itf.iocb(1));
        Assert.Equal(3, (int)itf.iocc(1));
        Assert.Equal("1-4", (string)itf.iocb(1));
        Assert.Equal(NetworkInterface.GetAllNetworkInterfaces()[0].Id, (string)itf.ioca(1));
    }
}
