using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Module.Common.Front.FlexGeneric;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class FlexGenericTests
    {
        // A stand-alone FLEX unit gets the FLEX page: its signals page lists the signals as the device names them (the configured
        // "Flex1 Temp" is the device's "Temp") with the values read for the configured signals, where only a signal named after
        // the unit takes its value; the passport gives the device's address and service port; the address edited is applied.
        [Fact]
        public void SignalsAreListedByTheDevicesNamesWithTheirValuesAndTheAddressIsApplied()
        {
            iocagx config = ApplyOnPage<FlexGenericModuleControl>(PcInterfaceType.Anx, ModuleType.iQ550Isolated, "Flex1", page =>
            {
                var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page, "xmcTab");
                tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Name == "xpageSignals");
                var provider = new LinkDiagnoseProvider();
                ((iomih)page).ionl(provider);
                Assert.Equal(DiagnoseRequestType.ReadModuleData, provider.Requests.Single().RequestType);
                ((iomih)page).iomac("flex", provider.RequestId, new object[] { new object[] { 21.5, 3.0 } });

                var rows = Find<DataGridView>(page, "signalGrid").Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                Assert.Equal(new[] { "Temp|degC|" + 21.5, "Other||" }, rows);
                var passport = Find<ListView>(page, "passport").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                Assert.Contains("10.1.2.3", passport);
                Assert.Contains("62100", passport);

                var unit = Assert.IsType<FlexIsolatedUnit>(Find<PropertyGrid>(page, "propGrid").SelectedObject);
                unit.IpAddress = "10.1.2.4";
            }, (itf, module) =>
            {
                ((FlexIsolatedUnit)module).IpAddress = "10.1.2.3";
                module.Links[0].iocag = new[] { new iocbap { Name = "Flex1 Temp", Unit = "degC" }, new iocbap { Name = "Other" } };
            });
            var applied = Assert.IsType<FlexIsolatedUnit>(config.ioccm.Single(m => m.Name == "Flex1"));
            Assert.Equal(ModuleType.iQ550Isolated, applied.iojn);
            Assert.Equal("10.1.2.4", applied.IpAddress);
        }
    }
}
