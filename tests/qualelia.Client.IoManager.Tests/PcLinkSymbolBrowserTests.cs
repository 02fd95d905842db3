/*
 * Drives the real main window against an in-process ServerState. The book and configuration are
 * staged on disk and the configuration is applied to the server. A UI timer answers the modal
 * browser, and the result is read back from the file that Apply writes. The finally block restores
 * the server's configuration file and removes both copies of the book, whether the test passes or
 * fails.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The PcLink symbol module "PcLinkSym" (type 107) that the AN-X device "Anx1" of Data/PcLinkSymbol.IoConfig.xml
    // holds, reached as a user does: its node opens the PcLink symbol page; the first analog Symbol cell's button opens
    // the PcLink symbol browser on its host's book pclink0.dbf, fetched from the server's PcLink folder; the symbol
    // chosen there is the signal's symbol in the server's file after Apply, the module still the device's PcLink module.
    public class PcLinkSymbolBrowserTests
    {
        [Fact]
        public void TheAnxDevicesPcLinkModuleOpensThePcLinkPageWhoseSymbolCellTakesABookSymbol()
        {
            string data = Path.Combine(Path.GetDirectoryName(typeof(PcLinkSymbolBrowserTests).Assembly.Location), "Data");
            // The book must be in the server's PcLink folder before the browser opens, since it is
            // fetched from there. Copy overwrites a book left behind by an earlier run.
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%PcLink", true), "pclink0.dbf");
            File.Copy(Path.Combine(data, "pclink0.dbf"), serverBook, true);
            string serverFile = ServerState.IoConfigPath;
            // Null means there was no file to restore, so the finally block deletes the file
            // instead.
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                // The window reads this configuration from the server state, not from the XML
                // file.
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(data, "PcLinkSymbol.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    // Lets the shown window fill its tree before nodes are searched; the later
                    // DoEvents lets the selected node's page appear.
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("PcLinkSym"));
                    Application.DoEvents();
                    var page = Find<PcLinkSymbolModuleControl>(window);
                    Assert.NotNull(page);
                    GridView view = page.iomdd.iomb;
                    view.FocusedRowHandle = 0;
                    view.FocusedColumn = view.Columns["Symbol"];
                    // Only an open editor makes ActiveEditor the Symbol cell's ButtonEdit.
                    view.ShowEditor();
                    var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                    bool picked = false;
                    // The browser opens modally, so PerformClick below blocks until the browser
                    // closes. The timer ticks inside that modal loop; picked stops a later tick
                    // from acting again.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (sender, e) =>
                    {
                        var browser = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal) as PcLinkSymbolBrowser;
                        if (picked || browser == null)
                            return;
                        picked = true;
                        GridView symbols = (GridView)Find<GridControl>(browser).MainView;
                        // If no row is named LINE1_SPEED, FirstOrDefault gives row 0, and the
                        // saved-symbol assertion fails.
                        symbols.FocusedRowHandle = Enumerable.Range(0, symbols.RowCount).FirstOrDefault(i => (symbols.GetRow(i) as CPcLinkSymbol)?.Name == "LINE1_SPEED");
                        Find<Button>(browser, "btOK").PerformClick();
                    };
                    timer.Start();
                    edit.PerformClick(edit.Properties.Buttons[0]);
                    timer.Dispose();
                    Assert.True(picked, "no symbol browser");
                    // CloseEditor commits the picked symbol to the cell's row before Apply.
                    view.CloseEditor();
                    Find<Button>(window, "btApply").PerformClick();
                }
                iocagx saved = iocagx.iocbu(serverFile);
                iocarq module = Assert.IsType<iocarq>(saved.ioccm.Single(m => m.Name == "PcLinkSym"));
                Assert.Equal("pclink0", module.iogf);
                Assert.Equal("LINE1_SPEED", module.Links[0].iocag.Cast<iocarv>().First().Symbol);
                // The device module must still list this module as its only entry.
                Assert.Same(module, saved.ioccm.OfType<iocoi>().Single().iodr.Single());
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
                File.Delete(serverBook);
                // The fetch also leaves a copy in the client's PcLink folder.
                File.Delete(Path.Combine(ClientPath.GetAbsolutePath("PcLink"), "pclink0.dbf"));
            }
        }
    }
}
