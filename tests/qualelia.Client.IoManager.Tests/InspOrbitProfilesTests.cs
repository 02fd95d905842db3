/*
 * Builds a one-module configuration from inline XML, applies it to a new ServerState and opens the
 * window on it. Selecting the module's tree node brings up the orbit page. The profile editor is
 * then opened twice on that page and module: two adds, then one delete. Each time it is closed
 * with OK, and finally the window's own OK is clicked. The server's document must end up with
 * exactly one orbit profile. The server configuration file is snapshotted and restored as in the
 * other window tests.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using qualelia.Server.Host;
using Xunit;

public class InspOrbitProfilesTests
{
    // The I/O manager's orbit module page and the profile editor its "Configure profiles" link opens:
    // two profiles added with the editor's toolbar and one deleted when it is opened again: its OK hands
    // the changes to the configuration's profiles, and the window's OK applies them to the server.
    [Fact]
    public void OrbitProfilesAddedInTheEditorAreKeptInTheConfiguration()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            var doc = new System.Xml.XmlDocument();
            // One interface and one module whose single link points at that interface's PhysId, so
            // the tree has exactly one module node.
            doc.LoadXml("<IoConfiguration Version=\"1\"><Interface PhysId=\"2902458368\" Inputs=\"1\" Outputs=\"0\" InUse=\"1\" Visible=\"1\" />"
                + "<Module Nr=\"2\" Type=\"85\" Name=\"orbit\"><Link Nr=\"0\" Dir=\"1\" Type=\"2\" PhysId=\"2902458368\">"
                + "<Signal Nr=\"0\" Digital=\"0\" Active=\"1\" Name=\"x\" /></Link></Module></IoConfiguration>");
            state.ApplyIoConfig(iocagx.iocbv(doc), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                // Root, then interface level, then the only module.
                Node moduleNode = Find<TreeControl>(window).Nodes[0].Nodes[0].Nodes[0];
                // The node's Tag must be an iommg whose iomf is an iocagd; either IsType assertion
                // fails otherwise.
                var module = Assert.IsType<iocagd>(Assert.IsAssignableFrom<iommg>(moduleNode.Tag).iomf);
                Find<TreeControl>(window).SelectedNode = moduleNode;
                Application.DoEvents();
                var page = Find<InspectraOrbitModuleControl>(window);
                Assert.NotNull(page);
                using (var form = new InspectraEditOrbitProfilesForm(page, (iocjx)module.iocc.iocdh, module, false, null, iomaqh.ioma))
                {
                    form.Show();
                    // Find with true also searches nested controls, and Single fails if the name
                    // is missing or repeated.
                    var add = ((ToolStrip)form.Controls.Find("toolStrip1", true).Single()).Items["addButtonItem"];
                    add.PerformClick();
                    add.PerformClick();
                    ((Button)form.Controls.Find("buttonOk", true).Single()).PerformClick();
                }
                // A second editor on the same module sees the two profiles kept by the first OK,
                // so one delete leaves one.
                using (var form = new InspectraEditOrbitProfilesForm(page, (iocjx)module.iocc.iocdh, module, false, null, iomaqh.ioma))
                {
                    form.Show();
                    ((ToolStrip)form.Controls.Find("toolStrip1", true).Single()).Items["DeleteButtonItem"].PerformClick();
                    ((Button)form.Controls.Find("buttonOk", true).Single()).PerformClick();
                }
                ((Button)window.Controls.Find("btOK", true).Single()).PerformClick();
            }
            // Read back from the server state after the window's OK, not from the editor; two
            // added minus one deleted gives the single name.
            var names = state.IoDocument.iocdh.GetInspectraProfiles(ProfileBaseType.Orbit, true).Select(p => p.ProfileName).ToList();
            Assert.Single(names);
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }

    /// <summary>
    /// Depth-first search in Controls order that checks each control before its children and
    /// returns null when nothing matches.
    /// </summary>
    static T Find<T>(Control parent) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            if (c is T found)
                return found;
            T inner = Find<T>(c);
            if (inner != null)
                return inner;
        }
        return null;
    }
}
