using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using qualelia.DiagnosticPages;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a module of an S7 protocol interface the S7 request module page: its Diagnostics tab lists
// the module's active signals with their S7 operands, and the settings of the module's link edited in its property grid are applied.
public class S7RequestModuleTests
{
    [Fact]
    public void TheRequestsAreListedAndTheModuleSettingsApplied()
    {
        iocagx config = ApplyOnPage<S7RequestModuleControl>(PcInterfaceType.S7_Protocol, ModuleType.Analog, "Press1", page =>
        {
            var diagnostics = Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Title == "Diagnostics");
            DataGridView requests = Find<DataGridView>(diagnostics.Control, "gridRequests");
            Assert.Equal(new[] { "DB1.DBD0", "DB1.DBX4.0" }, requests.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Operand"].Value));
            PropertyGrid grid = Find<PropertyGrid>(page);
            TypeDescriptor.GetProperties(grid.SelectedObject)["Name"].SetValue(grid.SelectedObject, "Press line");
        }, (itf, module) =>
        {
            module.Links[0].iocag = new[] { new iocbap { SignalNr = 0, Name = "Force", Source = "DB1.DBD0" }, new iocbap { SignalNr = 1, Name = "Spare", Active = false } };
            module.Links[0].iocah = new[] { new iocbao { SignalNr = 0, Name = "Closed", Digital = true, Source = "DB1.DBX4.0" } };
        });
        Assert.Equal("Press line", config.ioccm.Single(m => m.Name == "Press1").Links[0].Name);
    }
}
