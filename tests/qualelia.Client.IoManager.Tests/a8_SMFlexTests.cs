using System.Linq;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class a8_SMFlexTests
    {
        // An SM flex module gets the SM flex page: the values read for its FLEX link go to its signals (a signal whose
        // address changed since it was asked for gets none), and an address that would run a signal past the board's
        // 4 kiB memory is moved back into it (a 4-byte signal entered at 0xFFE is applied at 0xFFC).
        [Fact]
        public void ReadValuesReachTheSignalsAndAnAddressIsKeptInsideTheMemory()
        {
            iocagx config = ApplyOnPage<SMFlexModuleControl>(PcInterfaceType.Anx, ModuleType.SMFlex, "SM1", page =>
            {
                var provider = new Slice2LinkProvider();
                ((iomih)page).ionl(provider);
                Assert.Equal(new[] { DiagnoseRequestType.ReadModuleData, DiagnoseRequestType.ReadModuleData }, provider.Requests.Select(r => r.RequestType).ToArray());
                var signals = ((iomjl)page).iomdd.Module.Links[0].iocag.Cast<FlexAnalogSignal>().ToArray();
                signals[1].Address = 8;
                ((iomih)page).iomac("sm", provider.RequestId, new object[] { new object[] { 1.5, 2.5 }, new object[0] });
                Assert.Equal(new object[] { 1.5, null }, signals.Select(s => s.CurrentValue));

                var grid = Assert.IsType<GridSignal>(((iomjl)page).iomdd);
                grid.iomb.SetRowCellValue(0, "Address", 0xFFE);
            }, (itf, module) =>
            {
                ((SMFlexModule)module).IpAddress = "10.1.2.3";
                module.Links[0].iocag = new[] { new FlexAnalogSignal { Name = "Speed", iogt = DataType.dtInt32 }, new FlexAnalogSignal { Name = "Torque", Address = 4 } };
            });
            var applied = Assert.IsType<SMFlexModule>(config.ioccm.Single(m => m.Name == "SM1"));
            Assert.Equal(new[] { 0xFFC, 8 }, applied.Links[0].iocag.Cast<FlexAnalogSignal>().Select(s => s.Address));
        }
    }
}
