using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a PLC-5 module (ModuleType.Plc5) of an Allen-Bradley Ethernet interface the PLC-5
// module page; its "Select operands" link opens the PLC-5 address form at the address after the last one given,
// and the form's OK writes that address into the first free signal, which the configuration the window applies keeps.
public class y4_Plc5ModuleTests
{
    [Fact]
    public void TheOperandFormAddressesTheFirstFreeSignalWithTheNextWord()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            iocagx config = new iocagx();
            config.iocad(new PhysId(PcInterfaceType.AbEth, 0));
            iocalv module = Assert.IsType<CAbPlcModule>(config.iocab(ModuleType.Plc5));
            module.Links[0].iocj = new PhysId(PcInterfaceType.AbEth, 0);
            config.iocz(module);
            module.Links[0].iocag = new[]
            {
                new PLCProvider { SignalNr = 0, Name = "Speed", Active = true, Address = "N7:4" },
                new PLCProvider { SignalNr = 1, Name = "Torque", Active = true },
            };
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                var tree = Find<TreeControl>(window);
                tree.ExpandAll();
                tree.SelectedNode = Nodes(tree.Nodes).First(n => (n.Tag as iommg)?.iomf?.iojn == ModuleType.Plc5);
                Application.DoEvents();
                var page = Find<Plc5ModuleControl>(window);
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(page).MainView;
                Assert.Equal("Plc5OperandEdit", grid.Columns["Address"].ColumnEdit.Name);

                LinkLabel link = Find<LinkLabel>(page, "linkEditOperands");
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
                var form = Application.OpenForms.OfType<Plc5AddressEditForm>().Single();
                Assert.Equal("N7:5", Find<TextBox>(form, "tbAddress").Text);
                Find<Button>(form, "btOk").PerformClick();
                form.Close();
                Find<Button>(window, "btOK").PerformClick();
            }
            var signals = state.IoDocument.ioccm.Single(m => m.iojn == ModuleType.Plc5).Links[0].iocag.Cast<PLCProvider>().ToArray();
            Assert.Equal("N7:4", signals[0].Address);
            Assert.Equal("N7:5", signals[1].Address);
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Node> Nodes(NodeCollection nodes) =>
        nodes.Cast<Node>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
}
