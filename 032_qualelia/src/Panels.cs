using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>Settings panel of the SM64 generic modules (the generic module control under its own cache key).</summary>
public class iomgy : iomjl
{
}

/// <summary>Settings panel base of the PQU frequency sub-module: the generic module control with its diagnose requests.</summary>
public class iomhu : iomjl
{
}

/// <summary>
/// Settings panel base of trigger modules: the generic module control whose digital page lists the
/// triggers. iopi handles the delete command of that page; ebb releases, when the I/O manager
/// closes, the HD reader the trigger panels share (kept in iocbji.ioca).
/// </summary>
public class iomtd : iomjl
{
    public iomtd()
    {
        this.KeyDown += (sender, e) =>
        {
            if (e.KeyCode == Keys.Delete && this.iomdc != null && this.iomdc.Selected)
                this.iopi(this, EventArgs.Empty);
        };
    }

    /// <summary>Deletes the selected rows of the trigger grid.</summary>
    protected virtual void iopi(object sender, EventArgs e)
    {
        this.iomde.iomb.DeleteSelectedRows();
    }

    public static void ebb()
    {
        IDisposable shared = iocbji.ioca as IDisposable;
        iocbji.ioca = null;
        shared?.Dispose();
    }
}

/// <summary>
/// The Interfaces tab of the general page (iomjj): the readable GeneralInterfacesControl (interface
/// visibility and physical locations of the boards) shows the configuration (ioma(config)); ioma()
/// ends the page's edit when the general page is applied.
/// </summary>
public class iomfn : GeneralInterfacesControl
{
    public void ioma(iocagx config)
    {
        this.SetConfiguration(config);
    }

    public void ioma()
    {
        this.Finish();
    }
}

/// <summary>
/// Diagnostics page of a device module (DiagnosticsModuleView): asks for the device connection
/// state of the module while shown and lists the answers, one row per value; ioma() clears it.
/// </summary>
public class DeviceDiagnosticsControl : UserControl
{
    readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

    public DeviceDiagnosticsControl()
    {
        this.list.Columns.Add(iomf.ioma("Name"), 200);
        this.list.Columns.Add(iomf.ioma("Value"), 300);
        this.Controls.Add(this.list);
    }

    public void ioma(List<DiagnoseRequest> requests, iocalv module, IDiagnoseProvider3 provider)
    {
        if (module != null)
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.DeviceConnDiag, module.ModuleNr, 0, 0));
    }

    public void ioma(object[] values)
    {
        DiagnoseList.Fill(this.list, values);
    }

    public void ioma()
    {
        this.list.Items.Clear();
    }
}

/// <summary>
/// Diagnostics page of a FLEX module (iomtf): while its tab is shown it asks for the FLEX
/// diagnostics of the device (ionw sets it, iopj adds the request) and lists the answer (iopk);
/// ionx stops it. ioma: the module is a local analog/digital module; iomb: extended view (Shift).
/// </summary>
public class FlexDiagnosticsControl : UserControl
{
    readonly Control owner;
    readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
    iocqg device;
    bool active;

    public FlexDiagnosticsControl(Control owner)
    {
        this.owner = owner;
        this.list.Columns.Add(iomf.ioma("Name"), 200);
        this.list.Columns.Add(iomf.ioma("Value"), 300);
        this.Controls.Add(this.list);
    }

    public bool ioma { get; set; }

    public bool iomb { get; set; }

    public void ionw(iocqg device)
    {
        if (!ReferenceEquals(this.device, device))
            this.list.Items.Clear();
        this.device = device;
    }

    public void iopj(object module, List<DiagnoseRequest> requests)
    {
        iocalv target = (this.device as iocalv) ?? (module as iocalv);
        if (target == null)
            return;
        this.active = true;
        // The extended view asks for the whole record (size 1), the normal one for the summary.
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.FobDFlexDiag, target.ModuleNr, this.ioma ? 1 : 0, this.iomb ? 1 : 0));
    }

    public void iopk(object[] data)
    {
        if (this.active)
            DiagnoseList.Fill(this.list, data);
    }

    public void ionx()
    {
        this.active = false;
    }
}

/// <summary>Panel of the group diagnostics that shows the selected CPU: adds its requests and takes the answers.</summary>
public interface iomtn
{
    void iopn(ArrayList requests);

    void iopo(object[] returnedData);
}

/// <summary>Connection page of a module: its panel (ione), load (iorc), store (iord) and read-only switch (iore).</summary>
public interface iomzp
{
    Control ione { get; }

    void iorc(iocalv device);

    void iord();

    void iore(bool disable);
}

/// <summary>Fills a two-column list with diagnose answers: the public properties of each answer, or the value itself.</summary>
static class DiagnoseList
{
    public static void Fill(ListView list, object[] values)
    {
        list.BeginUpdate();
        list.Items.Clear();
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                if (value == null || value is string || value.GetType().IsPrimitive || value is Array)
                {
                    list.Items.Add(new ListViewItem(new[] { "[" + i + "]", Text(value) }));
                    continue;
                }
                foreach (var property in value.GetType().GetProperties())
                {
                    if (property.GetIndexParameters().Length > 0)
                        continue;
                    object item;
                    try { item = property.GetValue(value, null); }
                    catch (Exception) { continue; }
                    list.Items.Add(new ListViewItem(new[] { property.Name, Text(item) }));
                }
            }
        }
        list.EndUpdate();
    }

    static string Text(object value)
    {
        if (value is Array array && !(value is string))
        {
            var parts = new List<string>();
            foreach (object o in array)
                parts.Add(Convert.ToString(o));
            return string.Join(" ", parts);
        }
        return Convert.ToString(value);
    }
}
