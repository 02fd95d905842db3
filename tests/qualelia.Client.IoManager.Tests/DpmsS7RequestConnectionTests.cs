using System;
using System.Linq;
using System.Windows.Forms;
using IOManagement;
using qualelia.IoConfiguration;
using qualelia.Client;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

// The DP master's S7 request module page iomald, shown in the I/O manager window for the DP master's S7 request module (iocsn)
// of the selected node as the window's panel shows a module node's page (the node's link and its module): its Connection tab holds the S7 connection
// panel iomalg; what is changed there is written into the module's connection settings when the page is applied; a
// redundant module gets a second connection tab whose name is the module's second connection name.
public class DpmsS7RequestConnectionTests
{
    static void OnPage(Action<iocsn> setup, Action<iomald, iocsn> edit)
    {
        ApplyOnPage<DpmsS7RequestModuleControl>(PcInterfaceType.Profibus, ModuleType.DpmsS7Request, "DpS7Req1", shown =>
        {
            var module = Assert.IsType<iocsn>(Find<PropertyGrid>(shown, "propGrid").SelectedObject);
            using (var page = new iomald())
            {
                page.Dock = DockStyle.Fill;
                shown.Parent.Controls.Add(page);
                page.BringToFront();
                setup(module);
                page.iomax(module.ioce(module.Links[0]), module);
                Application.DoEvents();
                edit(page, module);
                shown.Parent.Controls.Remove(page);
            }
        });
    }

    static TabPage Tab(iomald page, string title) =>
        Find<TabControl>(page).TabPages.Cast<TabPage>().SingleOrDefault(t => t.Title == title);

    [Fact]
    public void TheDataBlockAndTimeoutSetOnTheConnectionTabAreTheModulesAfterApply()
    {
        OnPage(module => { }, (page, module) =>
        {
            TabPage connection = Tab(page, "Connection");
            Assert.IsType<iomalg>(connection.Control);
            Find<TabControl>(page).SelectedTab = connection;
            Find<NumericUpDown>(connection.Control, "spDbNr").Value = 42;
            Find<NumericUpDown>(connection.Control, "spTimeout").Value = 7;

            page.iomay();

            Assert.Equal(42, module.iohd[0].DBNr);
            Assert.Equal(42, module.iohd[1].DBNr);
            Assert.Equal(7000, module.iohd[0].GetPCCPParams().Timeout);
            Assert.Equal(5000, module.iohd[1].GetPCCPParams().Timeout);
        });
    }

    [Fact]
    public void TheSecondConnectionOfARedundantModuleIsNamedOnItsOwnTab()
    {
        OnPage(module => { module.IsRedundant = true; module.iohe[0] = "Left"; module.iohe[1] = "Right"; }, (page, module) =>
        {
            TabPage first = Tab(page, "Left"), second = Tab(page, "Right");
            Assert.NotNull(first);
            Assert.NotNull(second);
            Assert.Equal("Left", Find<TextBox>(first.Control, "tbConnName").Text);
            Assert.Equal("Right", Find<TextBox>(second.Control, "tbConnName").Text);

            Find<TabControl>(page).SelectedTab = second;
            Find<TextBox>(second.Control, "tbConnName").Text = "Standby";
            Find<NumericUpDown>(second.Control, "spTimeout").Value = 9;
            page.iomay();

            Assert.Equal("Standby", second.Title);
            Assert.Equal(new[] { "Left", "Standby" }, module.iohe);
            Assert.Equal(9000, module.iohd[1].GetPCCPParams().Timeout);
            Assert.Equal(5000, module.iohd[0].GetPCCPParams().Timeout);
        });
    }
}
