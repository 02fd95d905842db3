/*
 * Sets a tag through the Symbol cell of a Logix signal grid and checks that Apply writes it to the
 * server's configuration file. The cell's button opens the tag browser as a modal dialog, which
 * blocks the click call, so a WinForms timer, whose ticks still run inside the dialog's loop, sets
 * the tag and presses OK. The server file and the copied books are restored or deleted afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class SymbolCellEditorsTests
{
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(SymbolCellEditorsTests).Assembly.Location), "Data");

    // The Logix module's page, opened from the window's tree, gives its grids' Symbol cells the tag browser button
    // (iomafj): pressed on the second analog signal, it opens the browser as a dialog, and the tag chosen there is
    // the signal's symbol, which Apply sends to the server.
    [Fact]
    public void TheLogixSymbolCellOpensTheTagBrowser()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        string books = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Logix");
        Directory.CreateDirectory(books);
        File.Copy(Path.Combine(Data, "PLC1.adr"), Path.Combine(books, "PLC1.adr"), true);
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "Sym2Modules.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.Nodes[0].Nodes[2].Nodes[0];
                Application.DoEvents();
                GridView view = Find<qualelia.iomafi>(window).iomdd.iomb;
                // Row handle 1 is the second analog signal; the first is left alone as a control
                // case.
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns["Symbol"];
                // Opens the cell's editor in place so that its button can be pressed.
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var browser = Application.OpenForms.OfType<LogixXplorerSymbolBrowser>().FirstOrDefault(f => f.Visible && f.Modal);
                    // Ticks that come before the dialog is shown, or after the tag is already set,
                    // do nothing, so OK is pressed only once.
                    if (browser == null || browser.TagName == "GLOBAL.LineSpeed")
                        return;
                    browser.TagName = "GLOBAL.LineSpeed";
                    Find<Button>(browser, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                // This call returns only after the modal dialog has closed.
                edit.PerformClick(edit.Properties.Buttons[0]);
                timer.Dispose();
                Find<Button>(window, "btApply").PerformClick();
            }
            // Reads the module back from the server's file, so the check covers what Apply saved
            // and not just the page's state.
            iocalv saved = iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "PLC1");
            // The first signal must still have no source, which shows the tag reached only the
            // focused row.
            Assert.Equal(new[] { "", "GLOBAL.LineSpeed" }, saved.iocj(iocahb.All, true).Select(s => s.Source ?? ""));
        }
        finally
        {
            File.Delete(Path.Combine(books, "PLC1.adr"));
            File.Delete(Path.Combine(ClientPath.GetAbsolutePath("Logix"), "PLC1.adr"));
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
