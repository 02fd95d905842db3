using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The FobD link page (iomaim) opened from the FobD board's link node 'FobD / In 1': the link has no device, so the
    // page's mirror mode change hands the window no device whose node to rebuild (iomci with null).
    public class e14_FobLinkPagesTests
    {
        static Node LinkNode(iomjp window, string text) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Text == text);

        // The mirror mode chosen on the page is set on the link and kept by Apply; the configuration read back has it.
        [Fact]
        public void FobDLinkPageKeepsItsMirrorMode()
        {
            iocagx applied = WindowPages.ApplyOnPage<iomaim>(config => config.iocad(new PhysId(PcInterfaceType.FobD, 0)), window => LinkNode(window, "FobD / In 1"),
                page => WindowPages.Find<ComboBox>(page, "cbMirrorMode").SelectedIndex = (int)FlexMirrorMode.Slave);
            iocwt link = (iocwt)applied.iocd.Single(i => i.iokf == PcInterfaceType.FobD).iocc.Single();
            Assert.Equal(FlexMirrorMode.Slave, link.MirrorMode);
        }
    }
}
