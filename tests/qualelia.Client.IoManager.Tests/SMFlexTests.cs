using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class SMFlexTests
    {
        // An SM flex module gets the SM flex page: the values read for its FLEX link go to its signals (a signal whose
        // address changed since it was asked for gets none), and an address that would run a signal past the board's
        // 4 kiB memory is moved back into it (a 4-byte signal entered at 0xFFE is applied at 0xFFC).
        [Fact]
        public void ReadValuesReachTheSignalsAndAnAddressIsKeptInsideTheMemory()
        {
            iocagx config = ApplyOnPage<SMFlexModuleControl>(PcInterfaceType.Anx, ModuleType.SMFlex, "SM1", page =>
            {
                var provider = new LinkDiagnoseProvider();
                ((iomih)page).ionl(provider);
                Assert.Equal(new[] { DiagnoseRequestType.ReadModuleData, DiagnoseRequestType.ReadModuleData }, provider.Requests.Select(r => r.RequestType).ToArray());
                var signals = page.iomdd.Module.Links[0].iocag.Cast<FlexAnalogSignal>().ToArray();
                signals[1].Address = 8;
                ((iomih)page).iomac("sm", provider.RequestId, new object[] { new object[] { 1.5, 2.5 }, new object[0] });
                Assert.Equal(new object[] { 1.5, null }, signals.Select(s => s.CurrentValue));

                var grid = Assert.IsType<GridSignal>(page.iomdd);
                grid.iomb.SetRowCellValue(0, "Address", 0xFFE);
            }, (itf, module) =>
            {
                ((SMFlexModule)module).IpAddress = "10.1.2.3";
                module.Links[0].iocag = new[] { new FlexAnalogSignal { Name = "Speed", iogt = DataType.dtInt32 }, new FlexAnalogSignal { Name = "Torque", Address = 4 } };
            });
            var applied = Assert.IsType<SMFlexModule>(config.ioccm.Single(m => m.Name == "SM1"));
            Assert.Equal(new[] { 0xFFC, 8 }, applied.Links[0].iocag.Cast<FlexAnalogSignal>().Select(s => s.Address));
        }

        // The diagnostics page asks the unit at its address on the FLEX service port and shows the board's answer: the widest
        // address mode set by the DIP switches masks the base address; its button asks for the identify LED until it is on.
        [Fact]
        public void TheDiagnosticsPageShowsTheBoardsAnswerAndSwitchesItsLed()
        {
            var sent = new System.Collections.Generic.List<SendXmlFileArgs>();
            ApplyOnPage<SMFlexModuleControl>(PcInterfaceType.Anx, ModuleType.SMFlex, "SM1", page =>
            {
                var provider = new LinkDiagnoseProvider();
                provider.Answer = (command, args) =>
                {
                    sent.Add((SendXmlFileArgs)args);
                    return command == DiagCommandType.GetDiagnosticsXML ? "<Diagnostic><Dip>310</Dip><BaseAddress32>12345678</BaseAddress32><LedIDOn>0</LedIDOn></Diagnostic>" : null;
                };
                ((iomih)page).ionl(provider);
                var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
                tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Name == "diagTab");
                var button = Find<Button>(page, "btSwitchLED");
                Pump(() => Find<TextBox>(page, "tbBaseAddr").Text != "");
                Assert.Equal(("10.1.2.3", 62100), (sent[0].IpAddress, sent[0].PortNr));
                Assert.Equal(("A32 A24", "0x12345678", "On"), (Find<TextBox>(page, "tbAddrMode").Text, Find<TextBox>(page, "tbBaseAddr").Text, Find<TextBox>(page, "tbConsMode").Text));

                button.PerformClick();
                Pump(() => sent.Last().Data.Contains("<LedID>-1</LedID>"));
            }, (itf, module) => ((SMFlexModule)module).IpAddress = "10.1.2.3");
        }

        static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }
    }
}
