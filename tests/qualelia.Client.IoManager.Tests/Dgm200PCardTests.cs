/*
 * Drives the main window against a server state loaded from the bundled I/O configuration, selects
 * the DGM200P node and checks its card page. The page gets a diagnose provider that answers only
 * the PCI info command. It is then fed answers tagged with request ids, and only an answer with
 * the newest id changes the fields. A second provider, whose memory read fails, checks that the
 * status is still shown. The server's configuration file is saved first and put back in the
 * finally block.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager.Tests;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class Dgm200PCardTests
{
    // The window opens the card page for the stand-in's DGM200P card; the page shows the card's PCI data, asks for
    // the card memory and the card status of that card, and shows the status of the latest request set only.
    [Fact]
    public void Dgm200PCardPageShowsTheCardStatus()
    {
        string serverFile = ServerState.IoConfigPath;
        // Null marks that no file existed, so the finally block deletes whatever file is left
        // instead of restoring one.
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                // Pending messages are pumped so the shown window is laid out before its controls
                // are searched.
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "DGM200P");
                // Pumped again so the selection has opened its page before the page is looked up.
                Application.DoEvents();
                iomis page = All(window).OfType<iomis>().Single();

                var provider = new LinkDiagnoseProvider();
                provider.Answer = (c, a) => c == DiagCommandType.GetPciInfo ? new PciInfo { BusNr = 3, SlotNr = 5, Mem_Address = 0x1F000, Mem_Length = 0x400 } : null;
                page.ionl(provider);
                Assert.Equal("3", Text(page, "tbBusNr"));
                // The memory address 0x1F000 is shown as eight hex digits with a 0x prefix.
                Assert.Equal("0x0001F000", Text(page, "tbMemAddr"));
                Assert.Equal(new[] { (int)DiagnoseRequestType.RawAbsMemory, (int)DiagnoseRequestType.Dgm200PDiag }, provider.Requests.Select(r => (int)r.RequestType).ToArray());
                Assert.All(provider.Requests, r => Assert.Equal(402653184, r.Id));

                var status = new DiagDgm200P { PortNumber = 0x44474D32, HardwareVersion = new byte[] { 0x05, 0x01 }, SoftwareVersion = Encoding.ASCII.GetBytes("V2.10"), StatusControl = 1u << 2 };
                page.iomac("server", provider.RequestId, new object[] { new byte[16], status });
                Assert.Equal("DGM2", Text(page, "tbPortname"));
                // The hardware bytes {0x05, 0x01} read as the second byte, a dot, then the first
                // byte in two digits: 1.05.
                Assert.Equal("1.05", Text(page, "tbHardwareVersion"));
                Assert.Equal("V2.10", Text(page, "tbSoftwareVersion"));
                // StatusControl has bit 2 set, which turns this label red.
                Assert.Equal(System.Drawing.Color.Red, page.Controls.Find("lbNoRclk", true).Single().BackColor);

                // an answer to an older request set is dropped
                page.iomac("server", provider.RequestId - 1, new object[] { null, new DiagDgm200P { PortNumber = 0x41424344 } });
                Assert.Equal("DGM2", Text(page, "tbPortname"));

                // a failed memory read leaves the view a zeroed buffer, so the next answer still shows the status (the
                // emptied view threw first)
                var failing = new NoMemoryProvider { Answer = provider.Answer };
                page.ionl(failing);
                page.iomac("server", failing.RequestId, new object[] { new byte[16], new DiagDgm200P { PortNumber = 0x41424344, HardwareVersion = new byte[] { 0x05, 0x01 }, SoftwareVersion = Encoding.ASCII.GetBytes("V2.10") } });
                Assert.Equal("ABCD", Text(page, "tbPortname"));
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    /// <summary>
    /// Single throws unless exactly one control with that name exists anywhere below the page.
    /// </summary>
    static string Text(Control page, string name) => page.Controls.Find(name, true).Single().Text;

    /// <summary>
    /// Flattens the control tree depth first, listing each control before its own children.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
