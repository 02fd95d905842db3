/*
 * Shows a dropdown list in a property grid for picking the cellular monitor frequency of a PQU
 * signal. The guards match the bridge converter, except that the descriptor only has to be a
 * PQUSignalDescriptor and the entries use the plain rather than the localized enum description.
 * The blocking DropDownControl call waits until the selection handler records the chosen tuple in
 * newValue and closes the list. ConvertFrom then returns its enum value or, if nothing was picked,
 * the original object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.IoConfiguration;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu;

internal class CellularMonitorFrequencyConverter : DynamicFrequencyEnumConverter
{
    private CPQUBasedOnInformation info;

    /// <summary>
    /// Held only during one ConvertFrom call, for the handler's CloseDropDown, then reset to null.
    /// </summary>
    private IWindowsFormsEditorService? service;

    private Tuple<CellularMonitorFrequency, string?>? newValue;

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

        if (!(obj is CellularMonitorFrequency val))
        {
            return obj;
        }

        info = context!.Instance as CPQUBasedOnInformation;
        if (info == null)
        {
            return obj;
        }

        if (!(context.PropertyDescriptor is PQUSignalDescriptor))
        {
            return obj;
        }

        if (info.Module == null)
        {
            return obj;
        }

        using ListBox listBox = new ListBox();
        listBox.DisplayMember = "Item2";
        Tuple<CellularMonitorFrequency, string?> tuple = new Tuple<CellularMonitorFrequency, string>(CellularMonitorFrequency.Off, EnumHelper.GetDescription(CellularMonitorFrequency.Off));
        Tuple<CellularMonitorFrequency, string?> tuple2 = new Tuple<CellularMonitorFrequency, string>(CellularMonitorFrequency.Fifty, EnumHelper.GetDescription(CellularMonitorFrequency.Fifty));
        Tuple<CellularMonitorFrequency, string?> tuple3 = new Tuple<CellularMonitorFrequency, string>(CellularMonitorFrequency.Sixty, EnumHelper.GetDescription(CellularMonitorFrequency.Sixty));
        listBox.Items.Add(tuple);
        // Fifty is listed only when it is the current value; a current Off or Sixty offers just
        // Off and Sixty.
        if (val == CellularMonitorFrequency.Fifty)
        {
            listBox.Items.Add(tuple2);
        }

        listBox.Items.Add(tuple3);
        if (val == CellularMonitorFrequency.Off)
        {
            listBox.SelectedItem = tuple;
        }
        else if (val == CellularMonitorFrequency.Fifty)
        {
            listBox.SelectedItem = tuple2;
        }
        else
        {
            // Any value other than Off or Fifty preselects Sixty.
            listBox.SelectedItem = tuple3;
        }

        newValue = null;
        // Subscribed after preselection so the SelectedItem assignments above do not close the
        // list, and unsubscribed as soon as the dropdown returns.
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
            // Closing the dropdown lets the blocked DropDownControl call in ConvertFrom return.
            newValue = listBox.SelectedItem as Tuple<CellularMonitorFrequency, string>;
            service!.CloseDropDown();
        }
    }
}
