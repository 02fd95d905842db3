using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a module on a fibre-optic (Fox32Net) interface the fibre-optic module page: a name
// typed in is the module's after Apply, and the page asks the device's diagnostic shared memory for the module's
// status block (a next-generation device's layout) and shows the sync source and each link's speed and format.
public class Fox32Tests
{
    [Fact]
    public void TheModulePageRenamesTheModuleAndShowsTheLinksOfTheDevicesStatusBlock()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            var device = new CFox32Device(config, new PhysId(PcInterfaceType.Fox32Net, 0), 2, 0) { IsNextGeneration = true };
            iocalv module = config.iocab(ModuleType.CalculationModule);
            config.iocz(module);
            Assert.True(device.iocc[1].iocac(module.Links[0], 0));
            var page = Assert.IsType<Fox32ModuleControl>(window.iomao(module.Links[0]).iopc());
            iomjp.Current = null; // this bare window (no tree) only makes the page: the rename rebuilds no window's nodes
            ((iomid)page).iomax(module.ioce(module.Links[0]), module);

            Find<TextBox>(page, "tbModName").Text = "Mill line";
            ((iomid)page).iomay();
            Assert.Equal("Mill line", module.Name);

            var provider = new LinkDiagnoseProvider();
            ((iomih)page).ionl(provider);
            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.DIAGSHM, request.RequestType);
            Assert.Equal(0x20000 + 1 * 0x8000 + 0x4000 + 36 + 0x8F0 + 15 * 8, request.Offset);
            Assert.Equal(12, request.Size);

            ((iomih)page).iomac("", provider.RequestId, new object[] { new byte[] { 0, 0, 0, 8, 0xA1, 0xFF, 0, 0, 0, 0, 0, 0 } });
            Assert.Equal(IOManagerResources.InternalSync, Find<TextBox>(page, "tbSyncSource").Text);
            Assert.Equal("3.3 Mbit/s - real", Find<TextBox>(page, "tbLink0").Text);
            Assert.Equal(IOManagerResources.Disconnected, Find<TextBox>(page, "tbLink1").Text);
        }
    }
}
