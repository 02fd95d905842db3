using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // A TwinCAT request module opens the TwinCAT request module page: its Connection tab (the TwinCAT request connection
    // page) edits the ADS connection and the request data of the module's data path, which the configuration keeps.
    public class TwinCATRequestTests
    {
        [Fact]
        public void TheConnectionAndTheEthercatRequestDataAreSaved()
        {
            iocagx saved = ApplyOnPage<TwinCATRequestModuleControl>(PcInterfaceType.TwinCATXplorer, ModuleType.TwincatRequest, "Request", page =>
            {
                page.Controls.OfType<Crownwood.DotNetMagic.Controls.TabControl>().First().SelectedIndex = 1; // Connection
                Application.DoEvents();
                Assert.True(Find<Panel>(page, "pnlEcat").Visible);
                Assert.False(Find<Panel>(page, "pnlUdp").Visible);
                Find<ComboBox>(page, "cbAddress").Text = "10.1.1.1.1.1";
                Find<ComboBox>(page, "cbPort").SelectedIndex = 4;
                Find<CheckBox>(page, "ckAutoEnableDisable").Checked = true;
                Find<NumericUpDown>(page, "spEcatSize").Value = 512;
                page.iomay();
            });

            iocbhs request = Assert.IsType<iocbhs>(saved.ioccm.Single(m => m.Name == "Request"));
            Assert.Equal("10.1.1.1.1.1", request.ioce.AdsAddress);
            Assert.Equal(851, request.ioce.AdsPort);
            Assert.True(request.AutoEnableDisable);
            Assert.Equal(512, ((iocbhq)request).iocb);
        }

        // The EtherCAT slot list's symbol dialog entry opens the EtherCAT symbol dialog on the request's EtherCAT
        // configuration; the symbol file source and its logon taken there are kept with the request.
        [Fact]
        public void TheSlotListsDialogEntryEditsTheEthercatSymbolSource()
        {
            qualelia.Utility.CryptBase64.Install(); // as the client's start does: passwords are kept encoded
            iocagx saved = ApplyOnPage<TwinCATRequestModuleControl>(PcInterfaceType.TwinCATXplorer, ModuleType.TwincatRequest, "Request", page =>
            {
                page.Controls.OfType<Crownwood.DotNetMagic.Controls.TabControl>().First().SelectedIndex = 1; // Connection
                Application.DoEvents();
                var slots = Find<qualelia.Plugin.CtxEthercatSymbolDropDown>(page);
                slots.DroppedDown = true;
                var tree = (Crownwood.DotNetMagic.Controls.TreeControl)typeof(qualelia.View.Utility.CustomCombo).GetField("_tree", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(slots);
                var entry = Nodes(tree.Nodes).Single(n => n.Text == IOManagerResources.symbolDialogNode);
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<qualelia.Client.EthercatSymbolCreator>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    Find<TextBox>(dialog, "tbFileName").Text = @"\\plc\ecat\line1.xml";
                    Find<TextBox>(dialog, "tbUserName").Text = "service";
                    Find<qualelia.View.Utility.PasswordEdit>(dialog).Password = "s3cret";
                    Find<Button>(dialog, "btOk").PerformClick();
                };
                timer.Start();
                tree.SelectedNode = entry;
                timer.Dispose();
                page.iomay();
            });

            iocbhs request = Assert.IsType<iocbhs>(saved.ioccm.Single(m => m.Name == "Request"));
            Assert.Equal(@"\\plc\ecat\line1.xml", request.iocb.SourcePath);
            Assert.Equal("service", request.iocb.Username);
            Assert.Equal("s3cret", request.iocb.Password);
        }

        // A request module over UDP is read back as one (its data path decides its class), with the server address and
        // port its data is sent to.
        [Fact]
        public void AUdpRequestModuleIsReadBackAsOne()
        {
            var config = new iocagx();
            config.iocz(new iocbhr { Name = "UdpRequest", iojn = ModuleType.TwincatRequest, iocb = "192.168.0.5", ioca = 6000 });

            iocbhr request = Assert.IsType<iocbhr>(iocagx.ioccd(config.ioccc()).ioca(0));
            Assert.Equal("192.168.0.5", request.iocb);
            Assert.Equal(6000, request.ioca);
        }
    }
}
