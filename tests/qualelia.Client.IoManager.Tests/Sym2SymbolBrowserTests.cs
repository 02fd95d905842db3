/*
 * Each test opens the main window on Sym2Modules.IoConfig.xml, as a user would. It first saves a
 * copy of the server's configuration file and copies a sample address book into a folder under the
 * base directory. It then selects a module in the window's tree, clicks the page's link to open
 * that protocol's browser, and sets a symbol on the browser before pressing its Add button (btOK).
 * The finally block deletes the book from both folders and puts the server's file back as it was,
 * so later tests start from the same files.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IO.CC.SharedGui.Iec61850;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Sym2SymbolBrowserTests
    {
        /// <summary>
        /// Folder next to the test assembly that holds the sample configurations and address books.
        /// </summary>
        static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(Sym2SymbolBrowserTests).Assembly.Location), "Data");

        // The IEC 61850 module's page (opened from the main window's tree) opens the symbol browser on the
        // module's address book (an SCL file): a chosen attribute goes into the module's signal; a
        // symbol the book lacks (a typing slip) leaves Add disabled.
        [Fact]
        public void Iec61850BrowserPutsTheChosenAttributeIntoTheSignal()
        {
            string serverFile = ServerState.IoConfigPath;
            // Null means there was no server file before the test, so the finally block deletes
            // the file instead of writing the old bytes back.
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            // The server's address books (its folder IEC61850) are downloaded into the client's when the page opens.
            string books = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "IEC61850");
            Directory.CreateDirectory(books);
            // Overwrite is on, so a copy left by an earlier run does not make the copy fail.
            File.Copy(Path.Combine(Data, "Relay1.adr"), Path.Combine(books, "Relay1.adr"), true);
            try
            {
                var state = new ServerState();
                // A fresh ServerState gets the sample configuration before the window is built on
                // it, so the tree shows these modules.
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "Sym2Modules.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    // Runs the queued window messages so the window finishes loading before the
                    // tree is read.
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    // The index path depends on the order in Sym2Modules.IoConfig.xml: it takes
                    // the first module under the root's second child (the Logix test takes the
                    // third).
                    tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
                    Application.DoEvents();
                    iomagd page = Find<iomagd>(window);
                    LinkLabel link = Find<LinkLabel>(page);
                    // LinkLabel has no public PerformClick, so the protected Control.OnClick is
                    // called through reflection to raise its Click event.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { System.EventArgs.Empty });
                    Application.DoEvents();
                    // Single throws unless the window owns exactly one IEC 61850 browser, so a
                    // link that opens none, or two, fails here.
                    Iec61850SymbolBrowser browser = window.OwnedForms.OfType<Iec61850SymbolBrowser>().Single();
                    Button add = Find<Button>(browser, "btOK");

                    browser.SymbolName = "Relay1LD0/MMXU1.TotW.mag.x [MX]";
                    // DataTypeText stays empty because the name does not resolve in the book.
                    Assert.Equal("", browser.DataTypeText);
                    Assert.False(add.Enabled);

                    browser.SymbolName = "Relay1LD0/MMXU1.TotW.mag.f [MX]";
                    Assert.Equal("FLOAT32", browser.DataTypeText);
                    add.PerformClick();
                    // The analog attribute goes into row 0 of the page's iomdd grid, and the
                    // digital one below goes into row 0 of iomde; the signal keeps its Name from
                    // the configuration and only Symbol changes.
                    iocbbf power = (iocbbf)page.iomdd.iomb.GetRow(0);
                    Assert.Equal("Power", power.Name);
                    Assert.Equal("Relay1LD0/MMXU1.TotW.mag.f [MX]", power.Symbol);

                    browser.SymbolName = "Relay1LD0/GGIO1.Ind1.stVal [ST]";
                    add.PerformClick();
                    iocbbf breaker = (iocbbf)page.iomde.iomb.GetRow(0);
                    Assert.Equal("Breaker", breaker.Name);
                    Assert.Equal("Relay1LD0/GGIO1.Ind1.stVal [ST]", breaker.Symbol);
                }
            }
            finally
            {
                File.Delete(Path.Combine(books, "Relay1.adr"));
                // This second copy is the one the page placed in the client's IEC61850 folder.
                File.Delete(Path.Combine(ClientPath.GetAbsolutePath("IEC61850"), "Relay1.adr"));
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        // The Logix module's page opens the tag browser on the controller's address book (downloaded from the
        // server's Logix folder): a chosen tag goes into the focused signal; a structure (not one value) leaves
        // Add disabled.
        [Fact]
        public void LogixBrowserPutsTheChosenTagIntoTheSignal()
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
                    // The Logix module sits under the root's third child in the same sample
                    // configuration.
                    tree.SelectedNode = tree.Nodes[0].Nodes[2].Nodes[0];
                    Application.DoEvents();
                    qualelia.iomafi page = Find<qualelia.iomafi>(window);
                    LinkLabel link = Find<LinkLabel>(page);
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { System.EventArgs.Empty });
                    Application.DoEvents();
                    LogixXplorerSymbolBrowser browser = window.OwnedForms.OfType<LogixXplorerSymbolBrowser>().Single();
                    Button add = Find<Button>(browser, "btOK");

                    browser.TagName = "GLOBAL.Motor1";
                    // A structure has no single value, so Add must be disabled for it.
                    Assert.False(add.Enabled);

                    browser.TagName = "GLOBAL.LineSpeed";
                    Assert.True(add.Enabled);
                    add.PerformClick();
                    // The tag goes into row 0 of the page's iomdd grid; Name stays as configured
                    // and Symbol takes the tag.
                    iocajf speed = (iocajf)page.iomdd.iomb.GetRow(0);
                    Assert.Equal("Line speed", speed.Name);
                    Assert.Equal("GLOBAL.LineSpeed", speed.Symbol);
                }
            }
            finally
            {
                File.Delete(Path.Combine(books, "PLC1.adr"));
                // Deletes the copy in the client's Logix folder as well as the one copied in at
                // the start.
                File.Delete(Path.Combine(ClientPath.GetAbsolutePath("Logix"), "PLC1.adr"));
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        /// <summary>
        /// Searches depth first: a control is checked before its children, so an outer match wins
        /// over a nested one. A null name matches any control of type T, and the search returns
        /// null when nothing matches.
        /// </summary>
        static T Find<T>(Control parent, string name = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found && (name == null || c.Name == name))
                    return found;
                T inner = Find<T>(c, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
