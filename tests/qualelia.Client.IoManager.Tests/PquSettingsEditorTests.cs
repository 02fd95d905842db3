/*
 * Drives the drop-down editors' EditValue through one fake object that acts as the service
 * provider, the type descriptor context and the Windows Forms editor service. When an editor drops
 * down its list box, the fake records the text each item shows and selects the item its Pick
 * delegate returns. EditValue's result is then the value the editor makes from that selection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Client.IoManager.Panels.ModuleControls.Pqu;
using Xunit;

// The drop-down editors of a PQU module's settings in its property grid.
public class PquSettingsEditorTests
{
    /// <summary>
    /// Instance and PropertyDescriptor come from Info and Descriptor. GetService gives only the
    /// editor service, and ShowDialog never shows a dialog.
    /// </summary>
    class PickingEditorService : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
    {
        /// <summary>
        /// Chooses the entry to select from the dropped-down list.
        /// </summary>
        public Func<ListBox, object> Pick;
        /// <summary>
        /// The item property read as the entry's shown text; the default is "Item2".
        /// </summary>
        public string ShownProperty = "Item2";
        /// <summary>
        /// The shown texts, filled on each drop-down.
        /// </summary>
        public string[] Offered;
        public PropertyDescriptor Descriptor;
        public object Info;

        public void DropDownControl(Control control)
        {
            var list = (ListBox)control;
            // Each item is read by reflection, so each item needs a public string property named
            // ShownProperty.
            Offered = list.Items.Cast<object>().Select(i => (string)i.GetType().GetProperty(ShownProperty).GetValue(i)).ToArray();
            // The assertions on the picked value show that the editor reads this selection after
            // DropDownControl returns.
            list.SelectedItem = Pick(list);
        }
        public void CloseDropDown() { }
        public DialogResult ShowDialog(Form dialog) => DialogResult.None;
        public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        public IContainer Container => null;
        public object Instance => Info;
        public PropertyDescriptor PropertyDescriptor => Descriptor;
        public void OnComponentChanged() { }
        public bool OnComponentChanging() => true;
    }

    // The cellular monitor's frequency: 50 Hz is offered only while it is the value; the entry picked becomes the value.
    [Fact]
    public void FiftyHertzIsOfferedOnlyWhileItIsTheValue()
    {
        var info = new CPQUBasedOnInformation { Module = new iocawm() };
        var service = new PickingEditorService
        {
            Info = info,
            Descriptor = new PQUSignalDescriptor("CellularMonitorFrequency", typeof(CellularMonitorFrequency), new Attribute[0]),
            Pick = list => list.Items[list.Items.Count - 1],
        };
        // Pick takes the last entry: of Off, 50 Hz and 60 Hz that is 60 Hz, so the result is
        // Sixty.
        object picked = new CellularMonitorFrequencyConverter().EditValue(service, service, CellularMonitorFrequency.Fifty);
        Assert.Equal(new[] { "Off", "50 Hz", "60 Hz" }, service.Offered);
        Assert.Equal(CellularMonitorFrequency.Sixty, picked);

        // With Off as the value, 50 Hz leaves the list, which now has two entries.
        new CellularMonitorFrequencyConverter().EditValue(service, service, CellularMonitorFrequency.Off);
        Assert.Equal(new[] { "Off", "60 Hz" }, service.Offered);
    }

    // A measurement profile name: "no profile" and the device's profiles of the module's harmonic type are
    // offered; picking "no profile" gives an empty name.
    [Fact]
    public void ProfileNamesOfTheHarmonicTypeAndNoProfileAreOffered()
    {
        // The module's harmonic type is Relative, so profile X (Absolute) is not of that type.
        var data = new qualelia.Client.IoManager.DAL.MeasurementProfilesDataControl { HarmonicType = cytaRio.Shared.PQU.PQUHarmonicType.Relative };
        var profiles = data.PduControl.UpdatedMeasurementProfiles.Profiles;
        // B is added before A, but the check below expects A before B.
        profiles["B"] = new qualelia.Client.IoManager.DAL.MeasurementProfileDescription("B") { HarmonicType = cytaRio.Shared.PQU.PQUHarmonicType.Relative };
        profiles["A"] = new qualelia.Client.IoManager.DAL.MeasurementProfileDescription("A") { HarmonicType = cytaRio.Shared.PQU.PQUHarmonicType.Relative };
        profiles["X"] = new qualelia.Client.IoManager.DAL.MeasurementProfileDescription("X") { HarmonicType = cytaRio.Shared.PQU.PQUHarmonicType.Absolute };
        // These list items hold the profile name in Item1.
        var service = new PickingEditorService
        {
            Info = data,
            ShownProperty = "Item1",
            Descriptor = TypeDescriptor.GetProperties(data)["HarmonicProfileName"],
            Pick = list => list.Items[0],
        };
        // Pick takes entry 0, the "no profile" entry, so the result is an empty name although the
        // value was B.
        object picked = new MeasurementProfileNameConverter().EditValue(service, service, "B");
        Assert.Equal(new[] { "A", "B" }, service.Offered.Skip(1).Take(2).ToArray());
        // Only the entry count and entries 1 and 2 are pinned down.
        Assert.Equal(4, service.Offered.Length);
        Assert.Equal("", picked);
    }
}
