/*
 * Runs a PVI module through ApplyOnPage with a CPU address book placed in both the server's and
 * the client's PVI folders. The page delegate opens and closes the symbol browser, then opens the
 * Symbol cell of the second analog row. That cell's blocking dialog is handled by a timer, which
 * records whether the browser came up enabled and picks a symbol. The returned configuration is
 * then checked for that symbol.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Module.Vdaq;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class PviSymbolCellDialogTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(PviSymbolCellDialogTests).Assembly.Location), "Data");

        // On a PVI module's page "Select symbols" opens the PVI browser and its Close hides it; the analog Symbol cell's
        // button then opens that browser as a dialog, which is enabled and takes a variable of the CPU's book
        // (10.0.0.5_11159.adr) for the row: the server's file holds it after Apply.
        [Fact]
        public void TheSymbolCellDialogPicksAfterSelectSymbolsWasClosed()
        {
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%PVI", true), "10.0.0.5_11159.adr");
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), serverBook, true);
            Directory.CreateDirectory(iomaay.ioma.ClientDir);
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), Path.Combine(iomaay.ioma.ClientDir, "10.0.0.5_11159.adr"), true);
            // Stays null if the timer never sees the modal browser, which fails the assert at the
            // end.
            bool? enabled = null;
            iocagx config;
            // The server's copy is removed even when the page run throws; the client's copy stays.
            try
            {
                config = ApplyOnPage<PVIXplorerModuleControl>(PcInterfaceType.PVIXplorer, ModuleType.PVIXplorer, "Furnace CPU", page =>
                {
                    // OnClick is protected, so it is invoked by reflection to raise the link's
                    // click.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                    PVIBrowserForm browser = Application.OpenForms.OfType<PVIBrowserForm>().Single();
                    Find<Button>(browser, "btCancel").PerformClick();
                    GridView view = All(page).OfType<z>().First(grid => grid.ioma).iomb;
                    // Row 1 is the analog signal that setup adds without a symbol.
                    view.FocusedRowHandle = 1;
                    view.FocusedColumn = view.Columns["Symbol"];
                    view.ShowEditor();
                    var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (sender, e) =>
                    {
                        // Acts once, and only while the same browser is shown as a dialog, not
                        // during its earlier modeless showing.
                        if (enabled != null || !browser.Visible || !browser.Modal)
                            return;
                        enabled = browser.Enabled;
                        browser.CommandLine = "Heater.rTemp";
                        // A disabled dialog has no button that closes it, so setting DialogResult
                        // ends it; the false recorded above then fails the test instead of hanging
                        // it.
                        if (browser.Enabled)
                            Find<Button>(browser, "btOK").PerformClick();
                        else
                            browser.DialogResult = DialogResult.Cancel; // nothing on the disabled dialog closes it
                    };
                    timer.Start();
                    // Returns only after the dialog closes, so the timer is disposed afterwards.
                    edit.PerformClick(edit.Properties.Buttons[0]);
                    timer.Dispose();
                    // Commits the cell's new value to the row.
                    view.CloseEditor();
                }, (itf, module) =>
                {
                    var pvi = (iocaxh)module;
                    // The address and port match the name of the book file copied above.
                    pvi.ioca.CpuAddress = "10.0.0.5";
                    pvi.ioca.CpuPort = 11159;
                    module.Links[0].iocag = new iocbap[] { new PviSignal { Symbol = "Heater.rSet", Active = true }, new PviSignal { SignalNr = 1 } };
                    module.Links[0].iocah = new iocbao[] { new PviSignal { Digital = true } };
                });
            }
            finally
            {
                File.Delete(serverBook);
            }
            Assert.True(enabled, "the Symbol cell's dialog did not come up enabled");
            var saved = (iocaxh)config.ioccm.Single(m => m.Name == "Furnace CPU");
            Assert.Equal(new[] { "Heater.rSet", "Heater.rTemp" }, saved.iocj(iocahb.All, true).Select(s => s.Source));
        }
    }
}
