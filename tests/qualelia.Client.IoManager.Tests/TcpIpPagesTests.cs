using qualelia.IoConfiguration;
using Xunit;

// The main window's tree gives a module on a TCP/IP interface the TCP/IP node handler, whose panel is the
// TCP/IP module page (whose designer reads its resources).
public class TcpIpPagesTests
{
    [Fact]
    public void AModuleOnATcpIpInterfaceGetsTheTcpIpPage()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg tcpIp = new iocarg(config, new PhysId(PcInterfaceType.S7TcpIp, 0), 1, 0);
            iocalv module = config.iocab(ModuleType.GenericModule);
            config.iocz(module);
            tcpIp.iocac(module.Links[0]);
            Assert.IsType<qualelia.Client.IoManager.TcpIpModuleControl>(window.iomao(module.Links[0]).iopc());
        }
    }
}
