using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Melsec;
using qualelia.Client.IoManager.ModbusMaster;
using qualelia.Client.IoManager.TwinCAT;
using qualelia.IoConfiguration;
using Xunit;

// The I/O manager's main window gives each tree node the handler iomao picks for the node's item,
// and its panel shows the page that handler's iopc() gives: a module of a kind with a page of its
// own, or a fieldbus group of an interface with its own page, gets that page.
public class NodePagesTests
{
    [Fact]
    public void AnOpcModuleGetsTheOpcModulePage()
    {
        using (iomjp window = new iomjp())
            Assert.IsType<OPCModuleControl>(ModulePage(window, ModuleType.OPC));
    }

    [Fact]
    public void AnInterfaceGroupGetsItsInterfacesPage()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            Assert.IsType<MelsecInterfaceControl>(window.iomao(new iocarg(config, new PhysId(PcInterfaceType.Melsec, 0), 0, 0)).iopc());
            Assert.IsType<ModbusMasterInterfaceControl>(window.iomao(new iocarg(config, new PhysId(PcInterfaceType.ModbusMaster, 0), 0, 0)).iopc());
            Assert.IsType<TwinCATXplorerInterfaceControl>(window.iomao(new iocarg(config, new PhysId(PcInterfaceType.TwinCATXplorer, 0), 0, 0)).iopc());
        }
    }

    [Fact]
    public void ACaptureCamModuleGetsTheCaptureCamPageTheWindowClosesDown()
    {
        using (iomjp window = new iomjp())
        {
            Assert.IsType<qualeliaCaptureCAMModuleControl>(ModulePage(window, ModuleType.ModuleTypeCaptureLite));
            Assert.Same(window.iomt["qualeliaCaptureCAMModuleControl"], ModulePage(window, ModuleType.ModuleTypeCaptureLite));
        }
    }

    [Fact]
    public void AnXPactModuleGetsTheXPactModulePage()
    {
        using (iomjp window = new iomjp())
            Assert.IsType<iomtq>(ModulePage(window, ModuleType.XPact));
    }

    static System.Windows.Forms.Control ModulePage(iomjp window, ModuleType type)
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(type);
        config.iocz(module);
        return window.iomao(module.Links[0]).iopc();
    }
}
