/*
 * Each test builds a ServerState from the qualelia.Server.IoConfig.xml file beside the ServerState
 * assembly, opens the main window iomjp on it and selects the tree node keyed "SNMP", so iomgn
 * returns the SNMP page iomace. The first test checks the page's port label text and where the
 * port box sits against that label and the Enable box. The second test checks that a signal picked
 * with auto-publish off stays picked after auto-publish is toggled. Find and FindNode are
 * depth-first searches that the tests use to reach controls and tree nodes.
 */
using System.IO;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class ResxSnmpPageTests
    {
        // The tree's SNMP node opens the SNMP page (iomace), which reads its layout and texts from its own
        // resources (iomace.resources): the page is made, and its port box sits right of its label, below "Enable".
        [Fact]
        public void SnmpNodeOpensItsPageWithItsControlsApart()
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                // Pumps the window's pending messages before the tree control is searched for.
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.GetNodeFromKey("SNMP");
                // Lets the new selection be processed before the current page is read back.
                Application.DoEvents();
                var page = Assert.IsType<iomace>(window.iomgn());
                Control enable = page.Controls.Find("ckEnable", true)[0];
                Control label = page.Controls.Find("label7", true)[0];
                Control port = page.Controls.Find("spPort", true)[0];
                Assert.Equal("Port:", label.Text);
                // Comparing edges rather than exact positions keeps the check valid for any
                // resource layout in which the two controls don't overlap.
                Assert.True(port.Left >= label.Right, "port box right of its label");
                Assert.True(port.Top >= enable.Bottom, "port box below Enable");
            }
        }

        /// <summary>
        /// Checks each child before descending into it, so the first match in child order wins;
        /// returns null when no control of type T is found.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
                if ((c as T ?? Find<T>(c)) is T found)
                    return found;
            return null;
        }

        // Without auto-publish the user picks the signals to publish: the Modules folder's modules have check
        // boxes, and a picked signal stays picked when auto-publish is switched on and off again.
        [Fact]
        public void ModuleSignalsArePickedWithoutAutoPublishAndKeptWhenItToggles()
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.GetNodeFromKey("SNMP");
                Application.DoEvents();
                var page = Assert.IsType<iomace>(window.iomgn());
                var autoPublish = (CheckBox)page.Controls.Find("ckAutoPublish", true)[0];
                var oids = (TreeControl)page.Controls.Find("tree", true)[0];
                // Picking signals is only offered with auto-publish off, so the box is cleared
                // before the Modules folder is searched.
                autoPublish.Checked = false;
                // Nodes[0] is the folder's first module; this throws if the folder has no modules.
                Node module = FindNode(oids.Nodes, n => n.Text.EndsWith(". Modules")).Nodes[0];
                Assert.NotEqual(NodeCheckStates.None, module.CheckStates);
                // The first leaf below the module is taken as a signal.
                Node signal = FindNode(module.Nodes, n => n.Nodes.Count == 0);
                signal.Checked = true;
                autoPublish.Checked = true;
                autoPublish.Checked = false;
                Assert.True(oids.GetNodeFromKey(signal.Key).Checked);
            }
        }

        /// <summary>
        /// Pre-order search over the whole subtree, returning the first node that match accepts, or
        /// null when there is none.
        /// </summary>
        static Node FindNode(NodeCollection nodes, System.Func<Node, bool> match)
        {
            foreach (Node node in nodes)
            {
                Node found = match(node) ? node : FindNode(node.Nodes, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
