using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The FOB-TDC interface's pages: its link page (iomjg made for TDC, opened from 'FobTDC / In 1') and its board page
    // (iomji, opened from the interface node).
    public class FobTdcPagesTests
    {
        static Node Node(iomjp window, string text) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Text == text);

        // The link page reads its layout and texts (it threw MissingManifestResourceException before): its labels name
        // FOB-TDC stations; the own station name typed on it is kept on the link by Apply.
        [Fact]
        public void TdcLinkPageOpensAndKeepsTheOwnName()
        {
            iocagx applied = WindowPages.ApplyOnPage<belveRio.iomjg>(config => config.iocad(new PhysId(PcInterfaceType.FobTDC, 0)),
                window => Node(window, "FobTDC / In 1"), page =>
                {
                    Assert.Equal("FOB-TDC name:", WindowPages.Find<Label>(page, "lbFobSD1").Text);
                    WindowPages.Find<TextBox>(page, "tbOwnName").Text = "TDC01";
                });
            ioczp link = (ioczp)applied.iocd.Single(i => i.iokf == PcInterfaceType.FobTDC).iocc.First();
            Assert.Equal("TDC01", link.iocb);
        }

        // On interface 0 without an FOB-TDC-M module the page shows the link's detection options; the BGT restart checked
        // on a FobSD link is kept by Apply, the other options stay off.
        [Fact]
        public void SdLinkPageKeepsTheBgtRestartOption()
        {
            iocagx applied = WindowPages.ApplyOnPage<belveRio.iomjg>(config => config.iocad(new PhysId(PcInterfaceType.FobSD, 0)),
                window => Node(window, "FobSD / In 1"), page =>
                {
                    Assert.Equal("FOB-SD name:", WindowPages.Find<Label>(page, "lbFobSD1").Text);
                    WindowPages.Find<CheckBox>(page, "ckBgtRestart").Checked = true;
                });
            ioczp link = (ioczp)applied.iocd.Single(i => i.iokf == PcInterfaceType.FobSD).iocc.First();
            Assert.True(link.iocf);
            Assert.False(link.ioce || link.iocg);
        }

        // A hex tab whose memory read fails keeps the page's full zeroed buffer (it was left with an empty view).
        [Fact]
        public void TdcLinkHexTabKeepsItsFullBufferWhenTheReadFails()
        {
            WindowPages.ApplyOnPage<belveRio.iomjg>(config => config.iocad(new PhysId(PcInterfaceType.FobTDC, 0)),
                window => Node(window, "FobTDC / In 1"), page =>
                {
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var tabs = (Crownwood.DotNetMagic.Controls.TabControl)typeof(belveRio.iomjg).GetField("tabControl1", flags).GetValue(page);
                    tabs.SelectedTab = (Crownwood.DotNetMagic.Controls.TabPage)typeof(belveRio.iomjg).GetField("tabHex", flags).GetValue(page);
                    typeof(belveRio.iomjg).GetMethod("ReadStaticDiagnosis", flags).Invoke(page, new object[] { new NoMemoryProvider() });
                    Assert.Equal(0x20000, ((HexViewer)typeof(belveRio.iomjg).GetField("l_diagView", flags).GetValue(page)).GetData().Length);
                });
        }

        // The FobTDC interface node opens the FOB-TDC board page (it showed an empty page); the interrupt mode chosen on it
        // is kept on the board by Apply.
        [Fact]
        public void TdcInterfaceOpensItsBoardPageAndKeepsTheInterruptMode()
        {
            iocagx applied = WindowPages.ApplyOnPage<jallaNex.iomji>(PcInterfaceType.FobTDC,
                page => WindowPages.Find<ComboBox>(page, "cbIntMode").SelectedIndex = 1);
            Assert.Equal(iocaha.ioen, ((iocarl)applied.iocd.Single(i => i.iokf == PcInterfaceType.FobTDC)).ioif);
        }
    }
}
