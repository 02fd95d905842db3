using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // A Codesys module's Connection tab shows, for the custom PLC type, the first-commit panel ConfigCustom:
    // the PLC number and the ini file text typed there are the module's when the page is applied, and the
    // I/O configuration keeps them.
    public class CodesysCustomPanelTests
    {
        [Fact]
        public void TheCustomPanelKeepsThePlcNumberAndTheIniFile()
        {
            qualelia.Utility.CryptBase64.Install();
            var config = new iocagx();
            var module = Assert.IsType<CCodesysModuleConfig>(config.iocab(ModuleType.CodesysAnalyzer));
            config.iocz(module);
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                var page = Assert.IsType<qualelia.Client.CodesysAnalyzerModuleControl>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                var connection = Find<qualelia.Driver.Controls.CodesysConnControl>(page);
                var plcType = Find<ComboBox>(connection, "cbPlcType");
                plcType.SelectedItem = plcType.Items.Cast<object>().Single(item => item.ToString() == "Custom (ini file)");
                var custom = Find<ConfigCustom>(connection);
                Find<NumericUpDown>(custom, "spPlcNr").Value = 7;
                Find<TextBox>(custom, "tbConfig").Text = "[Gateway]\r\nPort=1210";
                page.iomay();
            }

            var readBack = Assert.IsType<CCodesysModuleConfig>(iocagx.ioccd(config.ioccc()).ioca(0)).CodesysConfig;
            Assert.Equal(CodesysConfigType.Custom, readBack.ConfigType);
            Assert.Equal(7, readBack.PlcNr);
            Assert.Contains("Port=1210", readBack.IniFileContent);
        }
    }
}
