/*
 * Lets the user edit a trend graph's Y axis in a property grid. SetConfig and GetConfig both
 * clone, so the caller's axis changes only when it stores the returned copy.
 */
using System.Windows.Forms;
using qualelia.HD.Common.GraphConfig;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>Edits a copy of a trend graph's value axis; GetConfig returns the edited axis.</summary>
    public class FormAxisY : Form
    {
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.NoSort };
        AxisY config = new AxisY();

        public FormAxisY()
        {
            Text = "Y axis";
            ClientSize = new System.Drawing.Size(340, 360);
            StartPosition = FormStartPosition.CenterParent;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            grid.SelectedObject = config;
        }

        public void SetConfig(AxisY axis)
        {
            // A null axis starts from a default AxisY; the grid is pointed at the new copy.
            config = (axis ?? new AxisY()).Clone();
            grid.SelectedObject = config;
        }

        public AxisY GetConfig() => config.Clone();
    }
}
