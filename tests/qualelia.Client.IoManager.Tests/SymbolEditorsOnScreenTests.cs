using System;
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

// The symbol cell editors of the MMS and OPC UA client module pages, reached as a user does: the module's node
// selected in the window's tree, the Symbol (OPC UA: DisplayName) cell of an analog signal opened, its button
// pressed, a symbol chosen in the browser that opens as a dialog, Apply; the server's file then holds it.
public class SymbolEditorsOnScreenTests
{
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(SymbolEditorsOnScreenTests).Assembly.Location), "Data");

    // Opens the window on Data/SymbolEditorsA.IoConfig.xml, selects the node whose text ends with `module`, opens the
    // editor of the column `column` on the analog grid's second row of the page TPage, presses its button while
    // `pick` works the dialog that opens (given the form; it returns false while the form is not there yet), applies,
    // and gives the module as the server's file then holds it.
    static iocalv PickInCell<TPage>(string module, string column, Func<Form, bool> pick, Func<TPage, GridView> grid) where TPage : Control
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "SymbolEditorsA.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith(module));
                Application.DoEvents();
                GridView view = grid(Find<TPage>(window));
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns[column];
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                bool done = false;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (!done && dialog != null)
                        done = pick(dialog); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                edit.PerformClick(edit.Properties.Buttons[0]);
                timer.Dispose();
                Assert.True(done, "no symbol dialog");
                Find<Button>(window, "btApply").PerformClick();
            }
            return iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == module);
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }

    // The MMS module's analog Symbol cell opens the MMS symbol browser on the server's book 10.0.0.9.adr; the
    // FLOAT32 variable chosen there (its OK enabled) is the second analog signal's symbol.
    [Fact]
    public void TheMmsSymbolCellTakesAFloatVariableForAnAnalogSignal()
    {
        string books = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MMS");
        Directory.CreateDirectory(books);
        File.Copy(Path.Combine(Data, "10.0.0.9.adr"), Path.Combine(books, "10.0.0.9.adr"), true);
        try
        {
            iocalv saved = PickInCell<MmsModuleControl>("Feeder", "Symbol", form =>
            {
                var browser = form as qualelia.Dialogs.MmsSymbolBrowser;
                if (browser == null)
                    return false;
                browser.SymbolName = "LD1/MMXU1$MX$Hz";
                Button ok = Find<Button>(browser, "btOK");
                (ok.Enabled ? ok : Find<Button>(browser, "btCancel")).PerformClick(); // OK is disabled for a symbol of the other kind
                return true;
            }, page => page.iomdd.iomb);
            Assert.Equal(new[] { "", "LD1/MMXU1$MX$Hz" }, saved.Links[0].iocag.Cast<ioclp>().Select(s => s.Symbol ?? ""));
        }
        finally
        {
            File.Delete(Path.Combine(books, "10.0.0.9.adr"));
            File.Delete(Path.Combine(ClientPath.GetAbsolutePath("MMS"), "10.0.0.9.adr"));
        }
    }

    // The OPC UA client module's analog DisplayName cell opens the OPC UA browser as a dialog on the module's address
    // book, the server's "Line server.adr" fetched into the client's OpcUA folder; the tag Line1 > Temperature picked in
    // its list with OK is the second analog signal's tag.
    [Fact]
    public void TheOpcUaTagCellOpensTheBrowser()
    {
        string books = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpcUA");
        Directory.CreateDirectory(books);
        File.Copy(Path.Combine(Data, "Line server.adr"), Path.Combine(books, "Line server.adr"), true);
        try
        {
            iocalv saved = PickInCell<iomann>("Line server", "DisplayName", form =>
            {
                var browser = form as OpcUAClientSymbolBrowser;
                if (browser == null)
                    return false;
                TreeControl symbols = Find<TreeControl>(browser, "treeSym");
                Node line = symbols.Nodes.Cast<Node>().Single(n => n.Text == "Line1");
                line.Expand();
                symbols.SelectedNode = line.Nodes.Cast<Node>().Single(n => n.Text == "Temperature");
                Find<Button>(browser, "btOK").PerformClick();
                return true;
            }, page => page.iomdd.iomb);
            Assert.Equal(new[] { "", "ns=2;s=Line1.Temperature" }, saved.Links[0].iocag.Cast<iocanh>().Select(s => s.DisplayName ?? ""));
        }
        finally
        {
            File.Delete(Path.Combine(books, "Line server.adr"));
            File.Delete(Path.Combine(ClientPath.GetAbsolutePath("OpcUA"), "Line server.adr"));
        }
    }
}
