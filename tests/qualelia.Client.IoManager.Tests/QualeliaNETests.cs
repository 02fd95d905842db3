using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class QualeliaNETests
{
    // An NE card's node opens its page; taking the card out of use there reaches the server's I/O
    // configuration with Apply.
    [Fact]
    public void TakingTheCardOutOfUseIsStored()
    {
        iocagx config = ApplyOnPage<iomaqw>(PcInterfaceType.QualeliaNE, page =>
        {
            CheckBox inUse = Find<CheckBox>(page, "ckInUse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        Assert.False(config.iocd.Single(i => i.iokf == PcInterfaceType.QualeliaNE).iogu);
    }

    // When the memory read on the hex tab fails, the view keeps a full zeroed buffer (it was emptied, and each
    // polled answer then threw).
    [Fact]
    public void HexTabKeepsAFullBufferWhenTheReadFails()
    {
        ApplyOnPage<iomaqw>(PcInterfaceType.QualeliaNE, page =>
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            ((iocib)typeof(iomaqw).GetField("currentInterface", flags).GetValue(page)).iocb = new[] { 4096 };
            typeof(iomaqw).GetMethod("SetRegionCount", flags).Invoke(page, new object[] { 1 });
            var tabs = (Crownwood.DotNetMagic.Controls.TabControl)typeof(iomaqw).GetField("mainTab", flags).GetValue(page);
            tabs.SelectedTab = (Crownwood.DotNetMagic.Controls.TabPage)typeof(iomaqw).GetField("tabHex", flags).GetValue(page);
            page.ionl(new qualelia.Client.IoManager.Tests.NoMemoryProvider());
            Assert.Equal(1024, ((HexViewer)typeof(iomaqw).GetField("hexView", flags).GetValue(page)).GetData().Length);
            tabs.SelectedTab = (Crownwood.DotNetMagic.Controls.TabPage)typeof(iomaqw).GetField("tabConfig", flags).GetValue(page);
        });
    }
}
