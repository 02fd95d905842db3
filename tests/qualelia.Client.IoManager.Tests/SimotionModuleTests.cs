using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.IoManager.Forms;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Simotion module (ModuleType.Simotion) the Simotion module page; its add symbols
// dialog lists the data points of the module's address book, and the symbols added go to the first free analog
// and digital signals by their type, which the configuration the window applies keeps.
public class SimotionModuleTests
{
    [Fact]
    public void SymbolsAddedInTheDialogGoToTheFreeSignalsOfTheirType()
    {
        string book = Path.Combine(SimotionSymbolStore.Instance.Folder, "Y4PRESS.adr");
        try
        {
            Directory.CreateDirectory(SimotionSymbolStore.Instance.Folder);
            File.WriteAllText(book, "Axis.Position\tREAL\nAxis.Enabled\tBOOL\nAxis.Data\tSTRUCT\n");
            iocagx config = ApplyOnPage<SimotionModuleControl>(PcInterfaceType.Simotion, ModuleType.Simotion, "Press", page =>
            {
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(page).MainView;
                Assert.Equal("SimotionSymbolGridEditor", grid.Columns["Symbol"].ColumnEdit.Name);

                IoModuleAddSymbols dialog = page.GetIoModuleAddSymbols();
                dialog.Multiple = true;
                dialog.Show();
                ListView symbols = Find<ListView>(dialog, "symbols");
                Assert.Equal(new[] { "Axis.Position", "Axis.Enabled" }, symbols.Items.Cast<ListViewItem>().Select(i => i.Text));
                foreach (ListViewItem item in symbols.Items)
                    item.Selected = true;
                Find<Button>(dialog, "btAdd").PerformClick();
                dialog.Close();
            }, (simotion, module) =>
            {
                var press = (IoModuleSimotion)module;
                press.AdbName = "Y4PRESS";
                press.NrAnalogSignals = 2;
                press.NrDigitalSignals = 1;
            });
            var saved = config.ioccm.OfType<IoModuleSimotion>().Single();
            Assert.Equal("Y4PRESS", saved.AdbName);
            Assert.Equal(new[] { "Axis.Position", "" }, saved.Links[0].iocag.Cast<IoConfigRow>().Select(s => s.Symbol));
            Assert.Equal("Axis.Enabled", Assert.IsType<IoConfigRow>(saved.Links[0].iocah.Single()).Symbol);
        }
        finally
        {
            File.Delete(book);
        }
    }
}
