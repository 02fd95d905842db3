using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class Iec61850ServerTests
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

        // Deleting a data object that a data set entry references asks first (IEC61850_AttributeIsReferenced
        // lists the entries); answering No keeps it.
        [Fact]
        public void DeletingAReferencedDataObjectAsksFirst()
        {
            iockg server = new iocagx().Iec61850Server;
            iockh device = server.ioca[0];
            var lln0 = (iockq)device.LogicalNodes.First();
            iockt mod = ((iockk)lln0).iocb.First(o => o.Name == "Mod");
            lln0.iocb.ioca().ioca(device.Name, lln0, mod.Name, "stVal", Iec61850FC.ST);
            using (var form = new Form())
            {
                iomafy tree = ShowTree(form, server);
                tree.SelectedNode = tree.GetNodeFromKey(mod.iofr);
                int asked = 0;
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                        if (box == null)
                            return;
                        asked++;
                        box.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>()
                            .First(b => b.Text.Replace("&", "") == "No").PerformClick();
                    };
                    timer.Start();
                    typeof(iomafy).GetMethod("OnDeleteClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(tree, new object[] { tree, System.EventArgs.Empty });
                }
                Assert.Equal(1, asked);
                Assert.Contains(mod, ((iockk)lln0).iocb);
            }
        }

        // A data object copied from one logical node and pasted onto another that lacks it is added there,
        // with the copy's attributes, and selected.
        [Fact]
        public void PastingADataObjectAddsItToTheLogicalNode()
        {
            iockg server = new iocagx().Iec61850Server;
            iockh device = server.ioca[0];
            iockt mod = device.LogicalNodes.First().iocb.First(o => o.Name == "Mod");
            iockk node = device.ioca(new iockk { Name = "GGIO1", Type = Iec61850ServerCfg_LN_Type.LLN0 });
            using (var form = new Form())
            {
                iomafy tree = ShowTree(form, server);
                mod.iocd.RemoveAt(0);
                tree.SelectedNode = tree.GetNodeFromKey(mod.iofr);
                tree.iomc(tree, System.EventArgs.Empty);
                tree.SelectedNode = tree.GetNodeFromKey(node.iofr);
                Assert.True(tree.ioma(node.GetType()));
                tree.iomd(tree, System.EventArgs.Empty);
                Assert.Equal(new[] { "Mod" }, node.iocb.Select(o => o.Name));
                Assert.Equal(mod.iocd.Select(a => a.Name), node.iocb[0].iocd.Select(a => a.Name));
                Assert.Equal(node.iocb[0].iofr, tree.SelectedNode.Key);
            }
        }

        // The server tree on a shown form, in its tags mode, over the given configuration.
        static iomafy ShowTree(Form form, iockg server)
        {
            var tree = new iomafy { Dock = DockStyle.Fill };
            form.Controls.Add(tree);
            form.Show();
            tree.ViewType = Iec61850ServerTreeMode.iomb;
            tree.Iec61850ServerCfg = server;
            return tree;
        }
    }
}
