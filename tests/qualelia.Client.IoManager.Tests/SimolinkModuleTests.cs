using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.DiagnosticPages;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class SimolinkModuleTests
    {
        // A SIMOLINK module gets the SIMOLINK page: its link edited on the page's property grid is applied; with only its first
        // link assigned to the interface, the signal tabs show that link's signals and "Show all links" those of every link.
        [Fact]
        public void LinkEditedOnTheSimolinkPageIsAppliedAndAllLinksCanBeShown()
        {
            iocagx config = ApplyOnPage<SimolinkModuleControl>(PcInterfaceType.Anx, ModuleType.Simolink, "Ring", page =>
            {
                var link = Assert.IsType<iocals>(Find<DevExpress.XtraVerticalGrid.PropertyGridControl>(page, "propertyGrid").SelectedObject);
                link.Name = "Receive";

                LinkLabel showAll = Find<LinkLabel>(page, "linkShowAll");
                Assert.True(showAll.Visible);
                DataGridView analog = Find<DataGridView>(page, "analogGrid");
                Assert.Empty(analog.Rows.Cast<DataGridViewRow>());
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(showAll, new object[] { new LinkLabelLinkClickedEventArgs(showAll.Links[0]) });
                Assert.Equal("HideUnmappedLinks", showAll.Text);
                var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page, "tp_main");
                Assert.Equal("tpdg_analogInputs", tabs.SelectedTab.Name);
                Assert.Equal("Speed actual", analog.Rows.Cast<DataGridViewRow>().Single().Cells["Name"].Value);
            }, (itf, module) => module.Links[1].iocag = new[] { new iocbap { Name = "Speed actual" } });
            iocalv applied = config.ioccm.Single(m => m.Name == "Ring");
            Assert.Equal(ModuleType.Simolink, applied.iojn);
            Assert.Equal(2, applied.Links.Length);
            Assert.Equal("Receive", applied.Links[0].Name);
        }
    }
}
