using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The FobF and FobD link pages (iomja, iomaim) opened from the link nodes 'FobF / In 1' and 'FobD / In 1'.
    public class FobLinkPagesTests
    {
        static Node LinkNode(iomjp window, string text) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Text == text);

        static Rectangle OnScreen(Control c) => c.Parent.RectangleToScreen(c.Bounds);

        // The FobF link page's Info tab shows the whole processor panel (FobProcControl, in its group box) and link panel
        // (FobLinkInfoControl): every field of each lies inside its panel, and the panels inside the tab control.
        [Fact]
        public void FobFLinkPageInfoTabShowsBothPanelsWhole()
        {
            WindowPages.ApplyOnPage<iomja>(config => { }, window => LinkNode(window, "FobF / In 1"), page =>
            {
                Control tabs = WindowPages.Find<Control>(page, "tabControl1");
                foreach (string name in new[] { "pnlProcInfo", "pnlLinkInfo" })
                {
                    Panel panel = WindowPages.Find<Panel>(page, name);
                    Rectangle shown = Rectangle.Intersect(OnScreen(panel), OnScreen(tabs));
                    if (panel.Parent is GroupBox box)
                        shown.Intersect(OnScreen(box));
                    Control content = panel.Controls.Cast<Control>().Single();
                    Assert.All(WindowPages.All(content).Where(c => c.Visible), c => Assert.True(shown.Contains(OnScreen(c)), name + ": " + c.Name));
                }
            });
        }

        // The FobD link has no device, so the page's mirror mode change hands the window no device whose node to rebuild
        // (iomci with null); the mirror mode chosen on the page is set on the link and kept by Apply; the configuration read back has it.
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
