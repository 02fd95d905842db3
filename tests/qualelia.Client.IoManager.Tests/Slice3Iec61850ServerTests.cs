using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class Slice3Iec61850ServerTests
    {
        // The IEC 61850 server interface's page (Iec61850ServerConfigControl) edits the configuration's server:
        // a new IED name reaches the server with Apply and is read back with the configuration, and the
        // server's CID export is an SCL file the IEC 61850 client's address book reads (its LLN0 attributes).
        [Fact]
        public void ServerNameIsAppliedAndExportedAsCid()
        {
            string cid = Path.GetTempFileName();
            try
            {
                iockg server = ApplyOnPage<Iec61850ServerConfigControl>("Ethernet_61850_Server",
                    page => Find<TextBox>(page, "tbIedName").Text = "Relay9").Iec61850Server;
                Assert.Equal("Relay9", server.Name);
                server.GetCid("host", "10.0.0.5").Save(cid);
                var book = new Iec61850AddressBook(cid);
                book.ioca();
                Assert.True(book.ioca("Relay9LD0/LLN0.Mod.stVal [ST]", out iocadj attribute));
                Assert.False(book.ioca("Relay9LD0/LLN0.Mod.stVal [MX]", out attribute));
            }
            finally
            {
                File.Delete(cid);
            }
        }
    }
}
