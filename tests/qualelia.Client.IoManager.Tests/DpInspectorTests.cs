using System;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a DP request module (ModuleType.DeviceRequest, made as ioctb) the DP request page;
// its Diagnostics tab holds the DP inspector, which builds its tree of buses and slaves from the rack data the
// card answers (a bus parameter block and a type byte per station address for each bus), and whose bus node
// shows the bus parameters; a slave node shows the slave's data.
public class DpInspectorTests
{
    [Fact]
    public void TheRackAnswerGivesTheInspectorItsBusesSlavesAndBusParameters()
    {
        iocagx config = new iocagx();
        ioctb module = Assert.IsType<ioctb>(config.iocab(ModuleType.DeviceRequest));
        config.iocz(module);
        iocals link = module.Links[0];
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<DPL2BS7ReqModuleControl>(window.iomao(link).iopc());
            page.iomax(module.ioce(link), module);
            var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Title == "Diagnostics");
            DpmsInspectorControl inspector = All(tabs.SelectedTab).OfType<DpmsInspectorControl>().Single();

            int busBlock = 24 + 128;
            byte[] rack = new byte[2 * busBlock];
            BitConverter.GetBytes(1500000u).CopyTo(rack, 0);
            rack[8] = 2;               // master address of bus 0
            rack[24 + 3] = 0x21;       // station 3 exchanges data
            rack[24 + 5] = 0x04;
            rack[busBlock + 24 + 7] = 0x01;
            inspector.UpdateData(new object[] { rack });

            TreeControl tree = Find<TreeControl>(inspector);
            Assert.Equal(2, tree.Nodes.Count);
            Assert.Equal(new[] { "3: Slave", "5: Slave" }, tree.Nodes[0].Nodes.Cast<Node>().Select(n => n.Text));
            Assert.True(((iompa)tree.Nodes[0].Nodes[0].Tag).ioml);
            Assert.False(((iompa)tree.Nodes[0].Nodes[1].Tag).ioml);
            Assert.Equal("7: Slave", Assert.Single(tree.Nodes[1].Nodes.Cast<Node>()).Text);

            tree.SelectedNode = tree.Nodes[0];
            inspector.UpdateData(new object[] { rack });
            Assert.Equal("1500000", Find<TextBox>(inspector, "tbBaudrate").Text);
            Assert.Equal("2", Find<TextBox>(inspector, "tbMaster").Text);

            // A slave node shows the slave's data the inspector asks the card for while it is selected.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            byte[] slaveData = { 0x12, 0x34, 0x56 };
            inspector.SetSlaveData(slaveData, new SlaveAddress(0, 3, null));
            var requests = new System.Collections.Generic.List<qualelia.DiagnoseRequest>();
            int wait = 0;
            inspector.UpdateRequests(null, requests, ref wait);
            Assert.Contains(requests, r => r.RequestType == qualelia.DiagnoseRequestType.BS_DIAG_REQUEST_DP_COMB_SLAVE && r.Offset == 0 && r.Size == 3);
            Assert.Equal(slaveData, Find<HexViewer>(inspector, "hexSlave").GetData());
            Assert.Equal(3, inspector.GetSelectedSlave().SlaveId);

            // No valid answer: the tree is emptied and the panel goes.
            inspector.UpdateData(null);
            Assert.Empty(tree.Nodes.Cast<Node>());
        }
    }
}
