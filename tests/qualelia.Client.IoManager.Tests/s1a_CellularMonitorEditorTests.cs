using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Client.IoManager.Panels.ModuleControls.Pqu;
using Xunit;

// The cellular monitor's frequency editor of a PQU module's based-on information: its drop-down
// offers 50 Hz only while that is the current value, and the entry picked becomes the value.
public class s1a_CellularMonitorEditorTests
{
    class PickingEditorService : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
    {
        public Func<ListBox, object> Pick;
        public string[] Offered;
        public PropertyDescriptor Descriptor;
        public object Info;

        public void DropDownControl(Control control)
        {
            var list = (ListBox)control;
            Offered = list.Items.Cast<object>().Select(i => (string)i.GetType().GetProperty("Item2").GetValue(i)).ToArray();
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
        object picked = new CellularMonitorFrequencyConverter().EditValue(service, service, CellularMonitorFrequency.Fifty);
        Assert.Equal(new[] { "Off", "50 Hz", "60 Hz" }, service.Offered);
        Assert.Equal(CellularMonitorFrequency.Sixty, picked);

        new CellularMonitorFrequencyConverter().EditValue(service, service, CellularMonitorFrequency.Off);
        Assert.Equal(new[] { "Off", "60 Hz" }, service.Offered);
    }
}
