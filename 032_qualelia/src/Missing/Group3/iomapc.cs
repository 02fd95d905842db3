using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Preprocessor manager of a device position: edits the preprocessor settings of the device (shown in a
/// property grid) that the configuration's preprocessor list holds; read only when asked.
/// </summary>
public class iomapc : Form
{
    public iomapc(object preprocessors, bool readOnly, object deviceSettings)
    {
        this.Text = iomf.ioma("Preprocessors");
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = new Size(480, 520);
        var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = deviceSettings ?? preprocessors };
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
