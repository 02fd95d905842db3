/*
 * These tests set symbols on a TCnet symbol module's page and check what the saved configuration
 * holds. A shared SymbolScanCache entry, keyed by one fixed D-server, stands in for the result of
 * a scan. Found replaces the symbols in that entry, and Setup gives the module the same D-server
 * and a few signals. The page tests run through ApplyOnPage, which opens the page, runs the given
 * actions, applies, and returns the saved configuration. The last test builds its own window to
 * check that the page is disposed after the window closes.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // A TCnet symbol module (ModuleType.TCNetSym) opens the TCnet symbol module page: its "Select symbols" link opens
    // the symbol picker on the symbols its D-server's scan found, the symbols added there go to the first free input
    // and output signals, and Apply keeps them and the D-server in the configuration.
    public class TCNetSymTests
    {
        /// <summary>
        /// Setup copies this address, port and ID onto the module, so the module names the same
        /// D-server whose cache entry Found fills.
        /// </summary>
        static readonly TCNetInterfaceSettings dserver = new TCNetInterfaceSettings { IPAdress = "10.0.0.7", Port = 5000, DserverID = 3 };

        static void Found(params IOSymbolItem[] symbols)
        {
            // The cache is one shared instance, so it is cleared first; otherwise symbols left by
            // another test would show up in the list.
            SymbolScanCache.Instance[dserver].Clear();
            SymbolScanCache.Instance[dserver].AddRange(symbols);
        }

        /// <summary>
        /// Makes 3 analog and 1 digital signal and takes the first analog one with ST1.Speed, so
        /// the first free input is index 1.
        /// </summary>
        static void Setup(iocarg itf, iocalv module)
        {
            var sym = (TCNetSymModule)module;
            sym.Settings.IPAdress = dserver.IPAdress;
            sym.Settings.Port = dserver.Port;
            sym.Settings.DserverID = dserver.DserverID;
            sym.NrAnalogSignals = 3;
            sym.NrDigitalSignals = 1;
            sym.Links[0].iocag[0].Source = "ST1.Speed";
        }

        [Fact]
        public void TheSymbolsAddedInThePickerGoToTheFreeSignals()
        {
            iocagx saved = ApplyOnPage<TCNetSymModuleControl>(PcInterfaceType.TCNet, ModuleType.TCNetSym, "Line1", page =>
            {
                // The symbols are put in the cache before the link is clicked, so the picker lists
                // them when it opens.
                Found(new IOSymbolItem { Name = "ST1.Temp", DataType = DataType.dtInt16 },
                      new IOSymbolItem { Name = "ST1.SetPoint", DataType = DataType.dtInt16, IsOutput = true });
                // LinkLabel has no public PerformClick, so its protected OnClick is called through
                // reflection.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                SymbolProposalForm picker = page.GetSymbolProposalForm();
                Assert.True(picker.Visible);
                ListView symbols = Find<ListView>(picker, "symbols");
                // The list keeps the order the symbols were added to the cache.
                Assert.Equal(new[] { "ST1.Temp", "ST1.SetPoint" }, symbols.Items.Cast<ListViewItem>().Select(i => i.Text));
                foreach (ListViewItem item in symbols.Items)
                    item.Selected = true;
                Find<Button>(picker, "btOK").PerformClick();
                // The picker is not modal, so it is closed here before the page actions end.
                picker.Close();
            }, Setup);

            var line = Assert.IsType<TCNetSymModule>(saved.ioccm.Single(m => m.Name == "Line1"));
            Assert.Equal("10.0.0.7", line.Settings.IPAdress);
            Assert.Equal(5000, line.Settings.Port);
            Assert.Equal(3, line.Settings.DserverID);
            // ST1.Speed keeps index 0, ST1.Temp fills the free index 1 and index 2 stays empty.
            // The output ST1.SetPoint becomes the only signal of the second link, as the last
            // assertion checks.
            Assert.Equal(new[] { "ST1.Speed", "ST1.Temp", "" }, line.Links[0].iocag.Select(s => s.Source ?? ""));
            Assert.Equal(DataType.dtInt16, line.Links[0].iocag[1].iogt);
            Assert.Equal("ST1.SetPoint", line.Links[1].iocag.Single().Source);
        }

        // The button of a Symbol cell opens the picker for that signal, once; the symbol taken there is the signal's.
        [Fact]
        public void TheSymbolCellTakesTheSymbolPicked()
        {
            iocagx saved = ApplyOnPage<TCNetSymModuleControl>(PcInterfaceType.TCNet, ModuleType.TCNetSym, "Line1", page =>
            {
                Found(new IOSymbolItem { Name = "ST1.Level", DataType = DataType.dtInt32 });
                page.Controls.OfType<Crownwood.DotNetMagic.Controls.TabControl>().First().SelectedIndex = 1; // Inputs
                // The input grid is the one with three data rows, which matches the three analog
                // signals Setup makes.
                GridView view = All(page).OfType<z>().First(g => g.GridView.DataRowCount == 3).GridView;
                // Row 2 is the third signal, which is still free, so the symbol must not land on
                // ST1.Speed.
                view.FocusedRowHandle = 2;
                view.FocusedColumn = view.Columns["Symbol"];
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                int shown = 0;
                // Counts only the times the picker becomes visible, so closing it does not add to
                // the count.
                page.GetSymbolProposalForm().VisibleChanged += (sender, e) => shown += ((Form)sender).Visible ? 1 : 0;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var picker = Application.OpenForms.OfType<SymbolProposalForm>().FirstOrDefault(f => f.Visible);
                    if (picker == null)
                        return;
                    Find<ListView>(picker, "symbols").Items[0].Selected = true;
                    Find<Button>(picker, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                edit.PerformClick(edit.Properties.Buttons[0]);
                timer.Dispose();
                Assert.Equal(1, shown); // once per click
            }, Setup);

            var line = Assert.IsType<TCNetSymModule>(saved.ioccm.Single(m => m.Name == "Line1"));
            // Only row 2 takes ST1.Level and its Int32 type; row 1 stays empty.
            Assert.Equal(new[] { "ST1.Speed", "", "ST1.Level" }, line.Links[0].iocag.Select(s => s.Source ?? ""));
            Assert.Equal(DataType.dtInt32, line.Links[0].iocag[2].iogt);
        }

        // A closed window disposes its pages later (when the next window opens), when no window is open any more.
        [Fact]
        public void TheWindowClosedWithThePageShownIsDisposed()
        {
            string serverFile = qualelia.Server.Host.ServerState.IoConfigPath;
            // ReadAllBytes throws if there is no server file, so this test needs one to exist
            // already.
            byte[] before = System.IO.File.ReadAllBytes(serverFile);
            TCNetSymModuleControl page;
            try
            {
                var state = new qualelia.Server.Host.ServerState();
                iocagx config = state.IoDocument;
                iocalv module = config.iocab(ModuleType.TCNetSym);
                module.Name = "Line1";
                (config.iocd.FirstOrDefault(i => i.iokf == PcInterfaceType.TCNet) ?? config.iocad(new PhysId(PcInterfaceType.TCNet, 0))).iocac(module.Links[0]);
                config.iocz(module);
                state.ApplyIoConfig(config, "test");
                // The window is not in a using block, because it is closed and disposed explicitly
                // while the page is still shown.
                var window = new iomjp(new qualelia.Server.Host.ServerManager(state, null, null), "127.0.0.1", null, null);
                window.Show();
                Application.DoEvents();
                var tree = Find<Crownwood.DotNetMagic.Controls.TreeControl>(window);
                tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("Line1"));
                Application.DoEvents();
                // The page is taken before the window closes, so that its IsDisposed can be read
                // afterwards.
                page = Find<TCNetSymModuleControl>(window);
                window.Close();
                window.Dispose();
            }
            finally
            {
                System.IO.File.WriteAllBytes(serverFile, before);
            }
            // The check runs after the server's file has been put back, so a failure here still
            // leaves the file restored.
            Assert.True(page.IsDisposed);
        }
    }
}
