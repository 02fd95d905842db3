using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Manager.Inspectra;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The spectrum profile editor's File > Export menu: the item that exports the selected profile (tag 0, the click
// handler's "current" choice) reads "Export current profile...", the one that exports all of them (tag 1) "Export profiles...".
public class InspectraEditExpertProfilesFormTests
{
    [Fact]
    public void TheExportItemsAreLabelledWithWhatTheyExport()
    {
        ToolStripItem[] items = null;
        ApplyOnPage<iomaqj>(PcInterfaceType.Virtual, ModuleType.FPGAFilledProfile, "spectrum", page =>
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    InspectraEditExpertProfilesForm opened = Application.OpenForms.OfType<InspectraEditExpertProfilesForm>().FirstOrDefault();
                    if (opened == null)
                        return;
                    timer.Stop();
                    var file = (ToolStripMenuItem)Find<MenuStrip>(opened).Items["menuFile"];
                    items = ((ToolStripMenuItem)file.DropDownItems["menuFileSave"]).DropDownItems.Cast<ToolStripItem>().ToArray();
                    Find<Button>(opened, "buttonCancel").PerformClick();
                };
                timer.Start();
                page.ioma(iomaqh.iomc, null);
            }
        });
        Assert.Equal("Export current profile...", items.Single(i => 0.Equals(i.Tag)).Text);
        Assert.Equal("Export profiles...", items.Single(i => 1.Equals(i.Tag)).Text);
    }
}
