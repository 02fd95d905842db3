/*
 * Base form with an OK/Cancel row docked at the bottom, above which subclasses add a body. Enter
 * and Escape trigger the two buttons through AcceptButton and CancelButton, and their DialogResult
 * values close a modal dialog; subclasses override OnOK to copy their inputs out first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    /// <summary>Base of the plug-in's small dialogs: a body and an OK/Cancel row.</summary>
    internal class DialogForm : Form
    {
        protected readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        protected readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        protected DialogForm(string text, Size size)
        {
            Text = text;
            ClientSize = size;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var row = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            row.Controls.Add(btnCancel);
            // The right-to-left flow puts Cancel, added first, at the right end, with OK to its
            // left.
            row.Controls.Add(btnOK);
            Controls.Add(row);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) => OnOK();
        }

        /// <summary>Called before the dialog closes with OK.</summary>
        protected virtual void OnOK() { }
    }
}
