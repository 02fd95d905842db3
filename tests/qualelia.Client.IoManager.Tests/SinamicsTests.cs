using System.Linq;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class SinamicsTests
    {
        // A SINAMICS drive module gets the SINAMICS page: the parameters chosen in its add form (a range of parameters,
        // each an array index range) become the symbols of the free analog signals, from the first free one on; the
        // drive's address set on the connection page is applied with the module.
        [Fact]
        public void AddedParametersAndTheDriveAddressAreApplied()
        {
            iocagx config = ApplyOnPage<SinamicsModuleControl>(PcInterfaceType.Sinamics, ModuleType.SinamicsDrive, "Drive1", page =>
            {
                // the first signal reads r1: the user picks the next row, the first free one
                Find<DeviceSignalsControl>(page, "analogSignalsControl").GridView.FocusedRowHandle = 1;
                using (var form = new SinamicsAddForm(page))
                {
                    form.Show();
                    Find<CheckBox>(form, "ckArrayIndex").Checked = true;
                    Find<NumericUpDown>(form, "numParamBegin").Value = 100;
                    Find<NumericUpDown>(form, "numParamEnd").Value = 101;
                    Find<NumericUpDown>(form, "numArrayEnd").Value = 1;
                    Find<Button>(form, "btAdd").PerformClick();
                }
                var connection = All(page).OfType<PropertyGrid>().Single(g => g.Parent?.Name == "paramBrowser");
                System.ComponentModel.TypeDescriptor.GetProperties(connection.SelectedObject)["IpAddress"].SetValue(connection.SelectedObject, "10.0.0.5");
            }, (itf, module) =>
            {
                ((SinamicsModule)module).NrAnalogSignals = 6;
                ((iocbah)module.Links[0].iocag[0]).Symbol = "r1";
            });
            var applied = Assert.IsType<SinamicsModule>(config.ioccm.Single(m => m.Name == "Drive1"));
            Assert.Equal(new[] { "r1", "100[0]", "100[1]", "101[0]", "101[1]", "" }, applied.Links[0].iocag.Cast<iocbah>().Select(s => s.Symbol));
            Assert.Equal("10.0.0.5", applied.IpAddress);
        }
    }
}
