using System.Linq;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// A TCP/IP DIG512 module (iocalg) on a TCP/IP interface: its node opens the SMRsi page, the TCP/IP module page
// whose binary page shows the Dig512 connector grid in place of the plain signal grid.
public class TcpIpDig512PageTests
{
    [Fact]
    public void ADig512ModuleGetsTheTcpIpPageWithTheConnectorGrid()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg tcpIp = new iocarg(config, new PhysId(PcInterfaceType.S7TcpIp, 0), 1, 0);
            var module = new iocalg();
            var link = new iocals { iocc = iocahb.Input, iocd = ModuleType.GenericModule };
            typeof(iocals).GetProperty("ioca").SetValue(link, module);
            module.Links = new[] { link };
            config.iocz(module);
            tcpIp.iocac(module.Links[0]);

            var page = Assert.IsType<SMRsiModuleControl>(window.iomao(module.Links[0]).iopc());
            Assert.IsType<Dig512SignalGrid>(page.iomde);
            Assert.Contains(page.iomde, All(page).OfType<z>());
        }
    }
}
