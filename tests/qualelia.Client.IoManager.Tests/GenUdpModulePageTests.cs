using System.Linq;
using qualelia.Client.IoManager.GenUdp;
using qualelia.IoConfiguration;
using Xunit;

// The main window's tree gives a module on a generic UDP interface the generic UDP module page; an
// answer to the page's board request that brings no data clears the live values of the module's signals.
public class GenUdpModulePageTests
{
    [Fact]
    public void AnAnswerWithoutDataClearsTheSignalValuesOfTheGenericUdpPage()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg udp = new iocarg(config, new PhysId(PcInterfaceType.GenUdp, 0), 1, 0);
            iocalv module = config.iocab(ModuleType.CalculationModule);
            ((IVariableNrSignalsModule)module).NrAnalogSignals = 2;
            ((IVariableNrSignalsModule)module).NrDigitalSignals = 1;
            config.iocz(module);
            udp.iocac(module.Links[0]);
            var page = Assert.IsType<GenUdpModuleControl>(window.iomao(module.Links[0]).iopc());
            page.iomax(module.Links[0], module);
            iocbao[] signals = module.Links[0].iocag.Cast<iocbao>().Concat(module.Links[0].iocah).ToArray();
            Assert.NotEmpty(signals);
            foreach (iocbao signal in signals)
                signal.CurrentValue = 5.0;
            page.iomac("GenUdp", -1, new object[] { null });
            Assert.All(signals, s => Assert.Equal(0, s.CurrentValue));
        }
    }
}
