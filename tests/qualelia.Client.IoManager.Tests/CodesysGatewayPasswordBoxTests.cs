using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class CodesysGatewayPasswordBoxTests
{
    // A Codesys module that uses a gateway: on its page the gateway's password box takes a password (its panel is on),
    // and Apply keeps the password typed there.
    [Fact]
    public void TheGatewayPasswordBoxTakesAPassword()
    {
        bool enabled = false;
        iocagx config = ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page =>
        {
            PasswordEdit box = Find<PasswordEdit>(page);
            enabled = box.Enabled;
            box.Password = "gate7";
        }, (itf, module) =>
        {
            CCodesysConfig connection = ((CCodesysModuleConfig)module).CodesysConfig;
            connection.Address = "127.0.0.1";
            connection.UseGateway = true;
            connection.GatewayAddress = "127.0.0.1";
        });
        Assert.True(enabled);
        var saved = config.ioccm.OfType<CCodesysModuleConfig>().Single(m => m.Name == "Press");
        Assert.Equal("gate7", saved.CodesysConfig.GatewayPassword);
    }
}
