using System.Linq;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class CodesysGatewayPasswordTests
{
    // A Codesys module with a gateway password: its page shows the mask in the password box; applied untouched,
    // the module keeps its password.
    [Fact]
    public void ApplyingTheCodesysPageKeepsTheGatewayPassword()
    {
        iocagx config = ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page => { }, (itf, module) =>
        {
            CCodesysConfig connection = ((CCodesysModuleConfig)module).CodesysConfig;
            connection.Address = "127.0.0.1";
            connection.UseGateway = true;
            connection.GatewayAddress = "127.0.0.1";
            connection.GatewayPassword = "gate7";
        });
        var saved = config.ioccm.OfType<CCodesysModuleConfig>().Single(m => m.Name == "Press");
        Assert.Equal("gate7", saved.CodesysConfig.GatewayPassword);
    }
}
