using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The main window's tree gives a Codesys module its module page, whose Connection tab (the Codesys
    // connection page) offers the PLC types and shows the panel of the chosen one: a MAX-4 PLC chosen there,
    // with its project file typed into the MAX-4 panel, is the module's when the page is left, and the I/O
    // configuration keeps the type and the file.
    public class CodesysConnectionTests
    {
        [Fact]
        public void TheConnectionTabKeepsThePlcTypeAndItsPanelsSettings()
        {
            qualelia.Utility.CryptBase64.Install(); // as the client's start does: passwords are kept encoded
            var config = new iocagx();
            var module = Assert.IsType<CCodesysModuleConfig>(config.iocab(ModuleType.CodesysAnalyzer));
            config.iocz(module);
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                var page = Assert.IsType<qualelia.Client.CodesysAnalyzerModuleControl>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                var connection = Find<qualelia.Driver.Controls.CodesysConnControl>(page);
                var plcType = Find<ComboBox>(connection, "cbPlcType");
                plcType.SelectedItem = plcType.Items.Cast<object>().Single(item => item.ToString() == "ELAU PacDrive MAX-4");
                Find<TextBox>(Find<CMax4Config>(connection), "tbProject").Text = @"C:\plc\press.pro";
                page.iomay();
            }

            var readBack = Assert.IsType<CCodesysModuleConfig>(iocagx.ioccd(config.ioccc()).ioca(0)).CodesysConfig;
            Assert.Equal(CodesysConfigType.EsaMax4, readBack.ConfigType);
            Assert.Equal(@"C:\plc\press.pro", readBack.ProjectPath);
        }
    }
}
