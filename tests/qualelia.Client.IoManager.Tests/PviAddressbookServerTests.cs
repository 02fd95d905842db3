using System.IO;
using qualelia.Client.IoManager.TextCreator;
using qualelia.Data;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;

// The B&R address books of the client: the server's books (%serverpath%B&R) are copied into the client's folder and
// read into the I/O manager's address books; once the server holds none, the copies and the books read go too.
public class PviAddressbookServerTests
{
    [Fact]
    public void TheServersBooksAreCopiedAndReadAndGoWhenTheServerHasNone()
    {
        string serverFolder = ServerFiles.Resolve("%serverpath%B&R");
        string local = Path.Combine(ClientPath.GetAbsolutePath("B&R"), "line.adr");
        Directory.CreateDirectory(serverFolder);
        try
        {
            File.WriteAllText(Path.Combine(serverFolder, "line.adr"), "");
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Assert.True(PviAdressbookServer.instance.Load(true));
                Assert.True(File.Exists(local));
                Assert.IsType<PviServerAddressbook>(IoManagerDataLinker.Instance.AdressBooks["line"]);

                File.Delete(Path.Combine(serverFolder, "line.adr"));
                Assert.False(PviAdressbookServer.instance.Load(true));
                Assert.False(File.Exists(local));
                Assert.False(IoManagerDataLinker.Instance.AdressBooks.Contains("line"));
            }
        }
        finally
        {
            Directory.Delete(serverFolder, true);
            if (File.Exists(local))
                File.Delete(local);
        }
    }
}
