/*
 * Builds a throwaway client root and a SIMOTION folder under the app domain's base directory
 * holding one book, Axis1.adr. It then shows the address books page's SIMOTION tab and checks that
 * its grid lists that one book by name. The client root and the address book manager's static
 * instance are swapped for the test and restored in finally.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;

public class SimotionAdbPageTests
{
    // The SIMOTION tab of the address books page (iomacz) fetches the server's SIMOTION books into the client's
    // cache and lists them.
    [Fact]
    public void PageListsTheServersSimotionBooks()
    {
        string root = Path.Combine(Path.GetTempPath(), "simotion-" + System.Guid.NewGuid().ToString("N"));
        string serverBooks = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "SIMOTION");
        string oldRoot = ClientPath.GetAbsolutePath("");
        Directory.CreateDirectory(root);
        Directory.CreateDirectory(serverBooks);
        File.WriteAllText(Path.Combine(serverBooks, "Axis1.adr"), "book");
        try
        {
            ClientPath.SetRootPath(root);
            // Clearing the static instance makes the manager be built again on its next use, under
            // the new root, rather than kept from the old one.
            typeof(SimotionAddressBookManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            using (var page = new qualelia.Client.Simotion())
            {
                window.Show();
                page.UpdateObject(new iocagx(), window);
                var grid = (DevExpress.XtraGrid.GridControl)page.Controls.Find("gridAdb", true)[0];
                // The row type isn't named here, so each row's Name is read by reflection.
                var rows = ((System.Collections.IEnumerable)grid.DataSource).Cast<object>().ToList();
                Assert.Single(rows);
                Assert.Equal("Axis1", rows[0].GetType().GetProperty("Name").GetValue(rows[0]));
                window.Close();
            }
        }
        finally
        {
            ClientPath.SetRootPath(oldRoot);
            // Cleared again so that later tests don't reuse a manager tied to the temporary root
            // deleted below.
            typeof(SimotionAddressBookManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Directory.Delete(serverBooks, true);
            Directory.Delete(root, true);
        }
    }
}
