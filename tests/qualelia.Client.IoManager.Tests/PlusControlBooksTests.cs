using System.IO;
using IoManagerSigmatek.PlusControl;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;

public class PlusControlBooksTests
{
    // The PlusControl address books are the server's (%serverpath%PlusControl): the Sigmatek module page's
    // address book manager fetches them through the window's server into the client's PlusControl folder,
    // where the PlusControl symbol browser reads them; a book the server no longer has is dropped.
    [Fact]
    public void PlusControlBooksAreFetchedFromTheServer()
    {
        string serverFolder = ServerFiles.Resolve(@"%serverpath%PlusControl", true);
        string localFolder = ClientPath.GetAbsolutePath("PlusControl");
        Directory.CreateDirectory(localFolder);
        string stale = Path.Combine(localFolder, "9.adr");
        File.WriteAllText(stale, "Old.Symbol\tINT");
        File.WriteAllLines(Path.Combine(serverFolder, "4711.adr"), new[] { "# PlusControl address book", "Main.Level\tINT\t\t%\tTank level" });
        try
        {
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Assert.True(PlusControlAddressBookManager.Instance.iojq(true));
                Assert.Equal(File.ReadAllText(Path.Combine(serverFolder, "4711.adr")), File.ReadAllText(Path.Combine(localFolder, "4711.adr")));
                Assert.False(File.Exists(stale));
                window.Close();
            }
        }
        finally
        {
            Directory.Delete(serverFolder, true);
            Directory.Delete(localFolder, true);
        }
    }
}
