using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Settings of a PQU unit (iocavw: its power calculation mode and modules), edited in place in a property
/// grid; the caller updates the tree after the dialog either way.
/// </summary>
public class iomfg : Form
{
    public iomfg(iocavw unit)
    {
        this.Text = unit.Name;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = new Size(420, 480);
        var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = unit };
        var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK };
        var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        bar.Controls.AddRange(new Control[] { cancel, ok });
        this.Controls.Add(grid);
        this.Controls.Add(bar);
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }
}
