using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The X-Pact link module page (iomtz, Name "XPactModuleControl") and its Symbol cell editor (iomua): nothing in the
    // window opens them, so the page is made as a module page is (shown for its module in a form of the window), on an
    // X-Pact link sub-module (iocbkr) whose link is assigned to board link 1 of the configuration CFG1 of an X-Pact
    // interface; the configuration's address book CFG1.adr lies in the server's X-Pact folder, from where the I/O manager
    // fetches it. A symbol chosen on the page's symbol form goes into the module's signal with the book's resource.
    public class XPactLinkModulePageTests
    {
        static readonly string[] Book =
        {
            "; X-Pact configuration CFG1",
            "[RES1]",
            "Press1.Hydraulic.Pressure=REAL,%MD100,Main pressure",
            "Press1.Drive.Running=BOOL,%MX11.0,Motor running",
            "[RES2]",
            "Press1.Drive.Speed=LREAL,%MD200,Motor speed",
        };

        static iocbks[] Signals(int count, bool digital) =>
            Enumerable.Range(0, count).Select(i => new iocbks { Digital = digital, Active = true }).ToArray();

        // Opens the window on the stand-in's configuration with the book on the server, shows the page for the module
        // in a form and runs `use` on it.
        static void OnPage(iocbkr module, Action<iomtz> use)
        {
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%XPact", true), "CFG1.adr");
            File.WriteAllLines(serverBook, Book);
            try
            {
                var state = new ServerState();
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    // a manager on the client's folder of now (one made while a test had its own client folder keeps that)
                    typeof(qualelia.iomtv).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                    qualelia.iomtv.ioma.Reset(); // the books are checked against the server's again
                    try
                    {
                        using (var host = new Form { Size = new System.Drawing.Size(600, 600) })
                        using (var page = new iomtz { Dock = DockStyle.Fill })
                        {
                            host.Controls.Add(page);
                            host.Show(window);
                            page.iomax(module.Links[0], module);
                            Application.DoEvents();
                            use(page);
                        }
                    }
                    finally
                    {
                        File.Delete(serverBook);
                        qualelia.iomtv.ioma.iopv(true); // the book, gone from the server, leaves the local folder too
                    }
                }
            }
            finally
            {
                if (File.Exists(serverBook))
                    File.Delete(serverBook);
                qualelia.iomtv.ioma.Reset();
            }
        }

        // An X-Pact link sub-module with two analog and two digital output tags, its link at interface position 0 of
        // an X-Pact interface whose configuration CFG1 has a board whose link 1 feeds that position.
        static iocbkr Module(iocbks[] analog, iocbks[] digital)
        {
            iocagx config = new iocagx();
            iocbko itf = (iocbko)config.iocad(new PhysId(PcInterfaceType.XPact, 0));
            var configuration = new CXPactConfiguration { Name = "CFG1" };
            var board = new CXPactBoard { Name = "Board", SlotNr = 2, Configuration = configuration };
            board.Links.Add(new CXPactLink { LinkNr = 1, InterfacePos = 0, Board = board });
            configuration.Boards.Add(board);
            itf.ioca.Configurations.Add(configuration);
            var module = new iocbkr { Name = "Press1" };
            var link = new iocals { iocc = iocahb.Output, iocag = analog, iocah = digital };
            module.Links = new[] { link };
            itf.iocac(link);
            link.iocj = new PhysId(PcInterfaceType.XPact, 0, 0, 0);
            return module;
        }

        // "Select symbols" opens the symbol form with the book's symbols; a digital symbol added there goes into the
        // first digital tag without a symbol, with the resource the book reads it from; the page ticks the form's
        // "Use comment" for an X-Pact link module (iomc = IsXPact), so the tag is named by the symbol's comment.
        [Fact]
        public void TheSymbolAddedOnTheFormGoesIntoTheFirstFreeDigitalTag()
        {
            iocbks[] analog = Signals(2, false), digital = Signals(2, true);
            iocbkr module = Module(analog, digital);
            OnPage(module, page =>
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { EventArgs.Empty });
                iomud form = Application.OpenForms.OfType<iomud>().Single();
                Assert.True(form.Visible);
                ListBox symbols = Find<ListBox>(form, "lbSymbols");
                Assert.Equal(new[] { "Press1.Hydraulic.Pressure", "Press1.Drive.Running", "Press1.Drive.Speed" }, symbols.Items.Cast<object>().Select(i => i.ToString()));
                symbols.SelectedIndex = 1;
                Find<Button>(form, "btOK").PerformClick();
                Assert.True(form.Visible);

                Assert.Equal("Press1.Drive.Running", digital[0].Symbol);
                Assert.Equal("Motor running", digital[0].Name);
                string tag = "press1.drive.running";
                Assert.Same(page.ioma().ioca(tag, ref tag), digital[0].Resource);
                Assert.Equal("", digital[1].Symbol);
                Assert.All(analog, s => Assert.Equal("", s.Symbol));
                form.Close();
            });
        }

        // The ellipsis of a Symbol cell opens the form as a dialog for the focused tag; the symbol typed there (in the
        // case of the book or not) is the tag's on OK, spelt as the book spells it.
        [Fact]
        public void TheSymbolCellTakesTheSymbolChosenOnTheForm()
        {
            iocbks[] analog = Signals(2, false), digital = Signals(1, true);
            iocbkr module = Module(analog, digital);
            OnPage(module, page =>
            {
                z grid = All(page).OfType<z>().First(g => g.iomb.DataRowCount == 2);
                grid.iomc(typeof(iocbks)); // the tags' columns, the Symbol column with the editor
                var editor = new iomua { iomb = grid };
                GridView view = grid.iomb;
                view.Columns["Symbol"].ColumnEdit = editor.ioma;
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns["Symbol"];
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                string[] listed = null;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var form = Application.OpenForms.OfType<iomud>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (form == null || listed != null)
                        return;
                    listed = Find<ListBox>(form, "lbSymbols").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    Find<TextBox>(form, "tbSymbol").Text = "PRESS1.DRIVE.SPEED";
                    Find<Button>(form, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                edit.PerformClick(edit.Properties.Buttons[0]);
                timer.Dispose();

                Assert.Equal(new[] { "Press1.Hydraulic.Pressure", "Press1.Drive.Speed" }, listed);

                Assert.Equal("Press1.Drive.Speed", analog[1].Symbol);
                string tag = "Press1.Drive.Speed";
                Assert.Same(page.ioma().ioca(tag, ref tag), analog[1].Resource);
                Assert.Equal("", analog[0].Symbol);
            });
        }
    }
}
