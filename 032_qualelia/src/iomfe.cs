/*
 * The constructor records the module's writable, browsable properties through TypeDescriptor
 * before the property grid edits the module itself. OnFormClosed compares the live values with
 * that record and writes back those that differ, unless the dialog ended with OK.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Dialog of a PQU spectrum module (opened from its settings panel, PQUSpectrumSubModuleControl.ionk):
/// edits the module's settings in a property grid; Cancel puts back the values it had when the
/// dialog opened. On OK the caller recomputes the module.
/// </summary>
internal class iomfe : Form
{
    readonly iocawo module;
    /// <summary>
    /// Value of each property as read when the dialog opened, keyed by its descriptor, so closing
    /// can set each one back through the same descriptor.
    /// </summary>
    readonly Dictionary<PropertyDescriptor, object> original = new Dictionary<PropertyDescriptor, object>();

    public iomfe(iocawo module)
    {
        this.module = module;
        this.Text = module.Name;
        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = new Size(420, 520);
        foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(module))
            if (!p.IsReadOnly && p.IsBrowsable)
                this.original[p] = p.GetValue(module);
        PropertyGrid grid = new PropertyGrid { SelectedObject = module, ToolbarVisible = false };
        grid.SetBounds(8, 8, 404, 466);
        grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        // With a read-only module the grid is disabled, so nothing is edited and closing restores
        // nothing.
        grid.Enabled = !module.IsReadOnly;
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        ok.SetBounds(256, 484, 75, 25);
        Button cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        cancel.SetBounds(337, 484, 75, 25);
        this.Controls.AddRange(new Control[] { grid, ok, cancel });
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Cancel, Escape (the CancelButton) and the title bar's close box all leave a result other
        // than OK and restore; only changed values are set, so untouched properties get no setter
        // call.
        if (this.DialogResult != DialogResult.OK)
            foreach (KeyValuePair<PropertyDescriptor, object> p in this.original)
                if (!Equals(p.Key.GetValue(this.module), p.Value))
                    p.Key.SetValue(this.module, p.Value);
        base.OnFormClosed(e);
    }
}
