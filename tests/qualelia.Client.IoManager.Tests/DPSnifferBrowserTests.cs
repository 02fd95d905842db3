using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The DP sniffer browser (nothing in the window opens it: no module kind is a DP sniffer module) browses the
    // Profibus slaves of an S7 CPU's address book as the address book generator writes them: the DP master system
    // "(1) ...", its slaves "(address) name" and their slots "(slot) name" with the signals (English operands I/Q).
    public class DPSnifferBrowserTests
    {
        const string System1 = "(1) DP master system (1)";

        static readonly string Book = string.Join("\r\n",
            "Author:\tS7 addressbook generator v1.0.0",
            "Project:\tC:\\Plant\\Press.s7p",
            "Program:\tS7 Program(1)",
            "Cpu:\tCPU 315-2 DP",
            "NrBlocks:\t2",
            "",
            "Inputs\t1\t0",
            "\tStart\tI 0.0\tBOOL\tI\tStart button",
            System1 + "\t0\t2",
            "\t(3) ET200M\t0\t2",
            "\t\t(4) DI16xDC24V\t2\t0",
            "\t\t\tValveOpen\tI 0.1\tBOOL\tI\tValve open",
            "\t\t\tValveClosed\tI 0.2\tBOOL\tI\tValve closed",
            "\t\t(6) AI4x12Bit\t1\t0",
            "\t\t\tPressure\tIW 256\tWORD\tI\tPress pressure",
            "\t(5) Drive\t0\t0",
            "");

        class Callbacks : DPSnifferBrowserCallbacks
        {
            public readonly List<string> Added = new List<string>();
            public int Bus = -1;

            public bool AddSignals(List<DPSnifferBrowser.Module> signals, int busNr, bool useComment)
            {
                Added.AddRange(signals.Select(s => s.SymbolicAddress));
                Bus = busNr;
                return signals.Count > 0;
            }

            public void OnUpdateTreeAndGrid()
            {
            }
        }

        // Opens the main window on the stand-in server whose S7 folder holds the book Press.adr, and the browser for
        // the sniffer config; hands both to `check`.
        static void WithBrowser(IoDpSnifferConfig config, Callbacks callbacks, System.Action<iomjp, DPSnifferBrowser> check)
        {
            string root = Path.Combine(Path.GetTempPath(), "e4-" + System.Guid.NewGuid().ToString("N"));
            string serverBooks = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "S7");
            string oldRoot = ClientPath.GetAbsolutePath("");
            FieldInfo instance = typeof(S7AdbClientBase).GetField("ms_instance", BindingFlags.NonPublic | BindingFlags.Static);
            Directory.CreateDirectory(root);
            Directory.CreateDirectory(serverBooks);
            File.WriteAllText(Path.Combine(serverBooks, "Press.adr"), Book, Encoding.GetEncoding(1252));
            try
            {
                ClientPath.SetRootPath(root);
                instance.SetValue(null, null);
                using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    using (var browser = new DPSnifferBrowser(callbacks))
                    {
                        browser.Show(window);
                        browser.Init(config);
                        Application.DoEvents();
                        check(window, browser);
                        browser.Close();
                    }
                    window.Close();
                }
            }
            finally
            {
                ClientPath.SetRootPath(oldRoot);
                instance.SetValue(null, null);
                File.Delete(Path.Combine(serverBooks, "Press.adr"));
                Directory.Delete(root, true);
            }
        }

        static IoDpSnifferConfig Config(string station) =>
            new IoDpSnifferConfig { CpuType = "Press", SelectedStation = station, BusNr = 1, Connection = new DpmsModule { IpAddress = "10.0.0.5" } };

        static GridView View(DPSnifferBrowser browser) => (GridView)Find<GridControl>(browser, "grid").MainView;

        static List<string> Column(GridView view, string field) =>
            Enumerable.Range(0, view.DataRowCount).Select(r => view.GetRowCellValue(r, field) as string).ToList();

        // The browser opened for the CPU's book and its DP system lists the system's slaves (the book's other folders
        // are no DP systems), shows the first slave's signals with German addresses (E/A), and hands the chosen signals to
        // its owner with the bus chosen.
        [Fact]
        public void BrowserListsTheSlavesOfTheDpSystemAndAddsTheChosenSignals()
        {
            var callbacks = new Callbacks();
            WithBrowser(Config(System1), callbacks, (window, browser) =>
            {
                ComboBox systems = Find<ComboBox>(browser, "cbSystem");
                Assert.Equal(new[] { System1 }, systems.Items.Cast<object>().Select(i => i.ToString()));
                TreeControl tree = Find<TreeControl>(browser, "tree");
                Assert.Equal(new[] { "(3) ET200M", "(5) Drive" }, tree.Nodes.Cast<Node>().Select(n => n.Text));
                Assert.Same(tree.Nodes[0], tree.SelectedNode);

                GridView view = View(browser);
                Assert.Equal(new[] { "ValveOpen", "ValveClosed", "Pressure" }, Column(view, "Name"));
                Assert.Equal(new[] { "E 0.1", "E 0.2", "EW 256" }, Column(view, "Address"));
                Assert.Equal(new[] { "(4) DI16xDC24V", "(4) DI16xDC24V", "(6) AI4x12Bit" }, Column(view, "Slot"));

                // the grid is grouped by slot: Add waits for a signal row in focus
                view.FocusedRowHandle = 0;
                view.ClearSelection();
                view.SelectRow(0);
                view.SelectRow(2);
                Find<Button>(browser, "btAdd").PerformClick();
                Assert.Equal(new[] { "ValveOpen", "Pressure" }, callbacks.Added);
                Assert.Equal(1, callbacks.Bus);
            });
        }

        // A slave without signals is left out of the tree while "hide" is checked; English addresses show I/Q.
        [Fact]
        public void HiddenEmptySlavesAndEnglishAddresses()
        {
            WithBrowser(Config(System1), new Callbacks(), (window, browser) =>
            {
                CheckBox hide = Find<CheckBox>(browser, "ckHideEmptySlaves");
                TreeControl tree = Find<TreeControl>(browser, "tree");
                hide.Checked = true;
                try
                {
                    Assert.Equal(new[] { "(3) ET200M" }, tree.Nodes.Cast<Node>().Select(n => n.Text));
                }
                finally
                {
                    hide.Checked = false;
                }
                Assert.Equal(2, tree.Nodes.Count);

                ToolStripItem english = Find<GridControl>(browser, "grid").ContextMenuStrip.Items[0];
                english.PerformClick();
                Assert.Equal(new[] { "I 0.1", "I 0.2", "IW 256" }, Column(View(browser), "Address"));
            });
        }

        // The sniffer's slave table is asked for the bus and the slave's DP address; the table set for them is what
        // the grid shows (the bit of "I 0.1"; "IW 256" lies beyond the table: not connected).
        [Fact]
        public void PolledSlaveTableShowsTheSignalValues()
        {
            WithBrowser(Config(System1), new Callbacks(), (window, browser) =>
            {
                browser.SetADREntlist(new byte[] { 0x02, 0x00 }, 1, 3);
                var requests = new List<DiagnoseRequest>();
                int interval = 0;
                browser.PerformResponse(window.GetDiagnoseProviders(false), requests, ref interval);

                DiagnoseRequest request = Assert.Single(requests);
                Assert.Equal(1, request.Offset);
                Assert.Equal(3, request.Size);
                Assert.Equal(250, interval);
                Assert.Equal(new[] { "1", "0", "Not connected" }, Column(View(browser), "Value"));
            });
        }
    }
}
