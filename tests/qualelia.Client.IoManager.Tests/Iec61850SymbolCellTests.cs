/*
 * Loads a two-module configuration from the Data folder into a fresh ServerState, opens the window
 * on it, selects a module node in the tree and checks which editors the Symbol and TimeSymbol
 * columns of both grids on that node's page carry. Relay1.adr is first copied into an IEC61850
 * folder beside the running executable. The server's configuration file is snapshotted so the
 * finally block can put its old bytes back, or delete it if none existed.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IO.CC.SharedGui.Iec61850;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class Iec61850SymbolCellTests
{
    /// <summary>
    /// Test input files sit in a Data folder next to the test assembly.
    /// </summary>
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(Iec61850SymbolCellTests).Assembly.Location), "Data");

    // The IEC 61850 module's page (opened from the main window's tree) gives the symbol and time symbol cells of
    // both signal grids their browse button (the symbol column editor iomage, which opens the page's symbol
    // browser for the row).
    [Fact]
    public void SymbolAndTimeSymbolCellsGetTheBrowseEditor()
    {
        string serverFile = ServerState.IoConfigPath;
        // Null means there was no file, so cleanup deletes rather than restores it.
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        string books = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "IEC61850");
        Directory.CreateDirectory(books);
        File.Copy(Path.Combine(Data, "Relay1.adr"), Path.Combine(books, "Relay1.adr"), true);
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "Sym2Modules.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                // Second child of the root's first level, then its first child; this path depends
                // on the tree layout built from Sym2Modules.
                tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
                Application.DoEvents();
                iomagd page = Find<iomagd>(window);
                foreach (GridView view in new[] { page.iomdd.iomb, page.iomde.iomb })
                {
                    // The null-conditional turns a missing editor into a failed comparison with
                    // null instead of a NullReferenceException.
                    Assert.Equal("Iec61850SymbolGridEditor", view.Columns["Symbol"].ColumnEdit?.Name);
                    Assert.Equal("Iec61850TimeSymbolGridEditor", view.Columns["TimeSymbol"].ColumnEdit?.Name);
                }
            }
        }
        finally
        {
            File.Delete(Path.Combine(books, "Relay1.adr"));
            // File.Delete raises no error for an absent file, so both locations are cleared
            // unconditionally.
            File.Delete(Path.Combine(ClientPath.GetAbsolutePath("IEC61850"), "Relay1.adr"));
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
