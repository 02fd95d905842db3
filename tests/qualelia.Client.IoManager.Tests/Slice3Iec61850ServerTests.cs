using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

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
            string serverFile = ServerState.IoConfigPath, cid = Path.GetTempFileName();
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "Ethernet_61850_Server");
                    Application.DoEvents();
                    Find<TextBox>(Find<Iec61850ServerConfigControl>(window), "tbIedName").Text = "Relay9";
                    tree.SelectedNode = tree.Nodes[0];
                    Application.DoEvents();
                    Find<Button>(window, "btApply").PerformClick();
                }
                iockg server = iocagx.iocbu(ServerState.IoConfigPath).Iec61850Server;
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
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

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
