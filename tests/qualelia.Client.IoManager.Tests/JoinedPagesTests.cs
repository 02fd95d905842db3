using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // Pages the first-commit code reaches and the window now opens: the DPMS device page on a DPMS module's node, the
    // TCnet board interface page, the remote configuration node, and the nodes of the module kinds the model now makes.
    public class JoinedPagesTests
    {
        // A DPMS module's node opens the DPMS device page (the page a slave tile of its bus page hands the slave to),
        // showing the module's address; an address changed there is the module's after Apply.
        [Fact]
        public void DpmsModuleNodeOpensTheDeviceConfigPage()
        {
            iocagx config = ApplyOnPage<qualelia.ServerConfig.DpmsDeviceControl>(PcInterfaceType.Anx, ModuleType.UD9205_20_3X, "Dpms", page =>
            {
                var device = Assert.IsAssignableFrom<qualelia.ServerConfig.DpmsDeviceConfig>(page.Config);
                Assert.Equal("10.9.8.6", device.IpAddress);
                device.IpAddress = "10.9.8.7";
            }, (itf, module) => ((DpmsModule)module).IpAddress = "10.9.8.6");
            Assert.Equal("10.9.8.7", Assert.IsType<DpmsModule>(config.ioccm.Single(m => m.Name == "Dpms")).IpAddress);
        }

        // A TCnet interface's node opens the TCnet board page; its address book and the mid scan cycle are kept.
        [Fact]
        public void TCNetInterfaceNodeOpensTheBoardPage()
        {
            iocagx config = ApplyOnPage<qualelia.Client.TCNetInterfaceConfigurationControl>(PcInterfaceType.TCNet, page =>
            {
                Find<TextBox>(page, "tbSymbolFile").Text = "/adb/line1.adb";
                Find<NumericUpDown>(page, "numTC1gMidScan").Value = 40;
            });
            var tcnet = config.iocd.OfType<qualelia.Client.CIOManConfigTCNet>().Single();
            Assert.Equal("/adb/line1.adb", tcnet.AddrBookFile);
            Assert.Equal(40, tcnet.HWSettingsPCIe.MScanCycle);
        }

        // The configuration's remote configuration node opens its page; the ticked box is kept.
        [Fact]
        public void RemoteConfigNodeOpensItsPage()
        {
            iocagx config = ApplyOnPage<iomlc>(c => { }, window => Nodes(Find<TreeControl>(window).Nodes).Single(n => n.Key == "RemoteConfig"),
                page => Find<CheckBox>(page).Checked = true);
            Assert.True(config.RemoteConfig.Enabled);
        }

        // A multi-head module with two sub-module channels, a TECN2 module, a TAH1 ring module and a current-loop unit
        // read from the server's file show their nodes (the sub-modules, the channel positions, the eight links); a
        // channel renamed on the multi-head module's page is saved back, and every kind is read back as its class.
        [Fact]
        public void ModuleKindsAreReadShownAndSavedBack()
        {
            ModuleType[] kinds = { ModuleType.MULTI_HEAD, ModuleType.SIXU_TECN2, ModuleType.SIXU_TAH1, ModuleType.UR_CURRENT_I4 };
            iocagx config = ApplyOnPage<iomjl>(c =>
            {
                foreach (ModuleType kind in kinds)
                {
                    iocalv module = c.iocab(kind);
                    module.Name = kind.ToString();
                    (module as iocxw)?.AddAnalogs(0, iocxw.StandardAnalogs[0], 2);
                    c.iocd[0].iocac(module.Links[0]);
                    c.iocz(module);
                }
            }, window =>
            {
                Node[] nodes = Nodes(Find<TreeControl>(window).Nodes).ToArray();
                Assert.Equal(2, nodes.Single(n => n.Text.EndsWith("MULTI_HEAD")).Nodes.Cast<Node>().Count(n => n.Text == "+-10 V"));
                Assert.Contains(nodes.Single(n => n.Text.EndsWith("SIXU_TECN2")).Nodes.Cast<Node>(), n => n.Text == "1..31");
                Assert.Equal(8, nodes.Single(n => n.Text.EndsWith("UR_CURRENT_I4")).Nodes.Count);
                return nodes.Single(n => n.Text.EndsWith("MULTI_HEAD"));
            }, page => ((iocbao)page.iomdd.iomb.GetRow(0)).Name = "Head A");
            var heads = Assert.IsType<iocxw>(config.ioccm.Single(m => m.Name == "MULTI_HEAD"));
            Assert.Equal(new[] { "Head A", "+-10 V 2" }, heads.Links[0].iocag.Cast<iocxx>().Select(c => c.Name));
            Assert.Equal("+-10 V", ((iocxx)heads.Links[0].iocag[1]).ioca);
            Assert.IsType<iocga>(config.ioccm.Single(m => m.Name == "SIXU_TECN2"));
            Assert.IsType<iocgn>(config.ioccm.Single(m => m.Name == "SIXU_TAH1").Links[0]);
            Assert.IsType<ioczw>(config.ioccm.Single(m => m.Name == "UR_CURRENT_I4").Links[0]);
        }
    }
}
