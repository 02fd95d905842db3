/*
 * Shows a dropdown list in a property grid for picking the cellular monitor bridge of a PQU signal
 * group. ConvertFrom hands back the incoming value untouched unless several conditions hold: the
 * property is writable, an editor service exists, the value is a CellularMonitorBridge, the
 * instance is a CPQUBasedOnInformation with a module, and the descriptor is a
 * PQUSignalGroupDescriptor whose custom group is not None. DropDownControl blocks until the
 * selection handler stores the picked tuple in newValue and closes the list. ConvertFrom then
 * returns that tuple's enum value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.IoConfiguration;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu;

internal class CellularMonitorBridgeConverter : DynamicBridgeEnumConverter
{
    private CPQUBasedOnInformation info;

    /// <summary>
    /// Set only while ConvertFrom runs, so the selection handler can close the dropdown, and
    /// cleared afterwards.
    /// </summary>
    private IWindowsFormsEditorService? service;

    /// <summary>
    /// Stays null unless the user picks an entry, which tells ConvertFrom to keep the original
    /// value.
    /// </summary>
    private Tuple<CellularMonitorBridge, string?>? newValue;

    public override object? ConvertFrom(ITypeDescriptorContext context, IServiceProvider services, object? obj)
    {
        if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly)
        {
            return obj;
        }

        if (services == null)
        {
            return obj;
        }

        service = services.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (service == null)
        {
            return obj;
        }

        if (!(obj is CellularMonitorBridge val))
        {
            return obj;
        }

        info = context!.Instance as CPQUBasedOnInformation;
        if (info == null)
        {
            return obj;
        }

        PQUSignalGroupDescriptor pQUSignalGroupDescriptor = context.PropertyDescriptor as PQUSignalGroupDescriptor;
        if (pQUSignalGroupDescriptor == null)
        {
            return obj;
        }

        if (pQUSignalGroupDescriptor.CustomGroup == PQUStandardSignalGroup.None)
        {
            return obj;
        }

        if (info.Module == null)
        {
            return obj;
        }

        using ListBox listBox = new ListBox();
        // Shows the localized description held in Item2, while Item1 carries the enum value that
        // is returned.
        listBox.DisplayMember = "Item2";
        Tuple<CellularMonitorBridge, string?> tuple = new Tuple<CellularMonitorBridge, string>(CellularMonitorBridge.One, EnumHelper.GetLocalizedDescription(CellularMonitorBridge.One));
        Tuple<CellularMonitorBridge, string?> tuple2 = new Tuple<CellularMonitorBridge, string>(CellularMonitorBridge.Two, EnumHelper.GetLocalizedDescription(CellularMonitorBridge.Two));
        Tuple<CellularMonitorBridge, string?> tuple3 = new Tuple<CellularMonitorBridge, string>(CellularMonitorBridge.Three, EnumHelper.GetLocalizedDescription(CellularMonitorBridge.Three));
        listBox.Items.Add(tuple);
        // Two is offered only when it is already the current value: a current One or Three lists
        // just One and Three.
        if (val == CellularMonitorBridge.Two)
        {
            listBox.Items.Add(tuple2);
        }

        listBox.Items.Add(tuple3);
        if (val == CellularMonitorBridge.One)
        {
            listBox.SelectedItem = tuple;
        }
        else if (val == CellularMonitorBridge.Two)
        {
            listBox.SelectedItem = tuple2;
        }
        else
        {
            listBox.SelectedItem = tuple3;
        }

        // Cleared before subscribing. The handler is attached only after preselection, so setting
        // SelectedItem above does not count as a choice and close the dropdown at once.
        newValue = null;
        listBox.SelectedIndexChanged += OnListBoxSelectedIndexChanged;
        service!.DropDownControl(listBox);
        listBox.SelectedIndexChanged -= OnListBoxSelectedIndexChanged;
        service = null;
        if (newValue == null)
        {
            return obj;
        }

        return newValue.Item1;
    }

    private void OnListBoxSelectedIndexChanged(object? sender, EventArgs e)
    {
        ListBox listBox = sender as ListBox;
        if (listBox.SelectedItem != null)
        {
            newValue = listBox.SelectedItem as Tuple<CellularMonitorBridge, string>;
            service!.CloseDropDown();
        }
    }
}
