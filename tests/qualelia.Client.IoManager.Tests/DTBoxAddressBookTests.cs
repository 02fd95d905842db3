/*
 * One xUnit test writes a DTBox address book into the server's DTBox folder and adds a DTBox
 * address book node to a configuration applied to a fresh server state. It then opens the main
 * window on that state, selects the node and checks the page's grid row and the client's cached
 * copy of the book. The finally block deletes the server folder and puts back the server's
 * configuration file as it was.
 */
using System.IO;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class DTBoxAddressBookTests
{
    // The DTBox tab of the Addressbooks node lists the DTBox address books the server keeps (%serverpath%DTBox), fetched
    // into the client's cache, with what each book's file names it was made from: its solution, libraries and boxes.
    [Fact]
    public void DTBoxTabListsTheServersBooks()
    {
        string serverFolder = ServerFiles.Resolve(@"%serverpath%DTBox", true);
        string serverFile = ServerState.IoConfigPath;
        // The file's bytes are saved first so the finally block can restore them; null means there
        // was no file, and the test deletes the one written.
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        File.WriteAllText(Path.Combine(serverFolder, "Press1.adr"),
            "<DTBox><Solution Path=\"\\\\plant\\press\\press.sln\"/><Library Path=\"\\\\plant\\libs\\motion.lib\"/><IpAddress>192.168.10.5</IpAddress></DTBox>");
        try
        {
            var state = new ServerState();
            iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            PhysId books = PhysId.GetAddressbook(PcInterfaceType.interfaceDtBox, 0);
            // Adding the address book entry gives the window's tree a node for the books, which
            // the test selects below.
            config.iocd.Add(new iocarg(config, books, 1, 0));
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                window.iomhn(books);
                var page = Find<DTBoxAddressBookControl>(window.iomgn());
                var grid = Find<DevExpress.XtraGrid.GridControl>(page, "gridAdb");
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                Assert.Equal(1, view.DataRowCount);
                // The Name column shows the book's file name, Press1.adr, without its extension.
                Assert.Equal("Press1", view.GetRowCellValue(0, "Name"));
                Assert.Equal(@"\\plant\press\press.sln", view.GetRowCellValue(0, "Solution"));
                Assert.Equal("192.168.10.5", view.GetRowCellValue(0, "IpAddressList"));
                // The book must also be present in the client's DTBox folder, which shows it was
                // fetched into the cache.
                Assert.True(File.Exists(Path.Combine(ClientPath.GetAbsolutePath("DTBox"), "Press1.adr")));
                window.Close();
            }
        }
        finally
        {
            Directory.Delete(serverFolder, true);
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
