using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A settings dialog of the I/O manager that edits one object in place in a property grid, with OK and
/// Cancel (the PQU unit dialog iomfg, the preprocessor manager iomapc); read only disables the grid and OK.
/// </summary>
public class PropertyGridForm : Form
{
    protected PropertyGridForm(string title, Size size, object selected, bool readOnly)
    {
        this.Text = title;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = size;
        var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = selected };
        grid.Enabled = !readOnly;
        var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK, Enabled = !readOnly };
        var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        bar.Controls.AddRange(new Control[] { cancel, ok });
        this.Controls.Add(grid);
        this.Controls.Add(bar);
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }
}
