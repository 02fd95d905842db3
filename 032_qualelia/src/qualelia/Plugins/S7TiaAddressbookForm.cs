/*
 * Runs the server's address-book command for the project on a background thread once the dialog is
 * shown, then posts the outcome back to the UI thread. The status label starts with the project
 * path and is replaced by the result text. OK stays disabled until that result arrives.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// Has the server create the S7 address books of a TIA Portal project (a project folder) and shows
    /// how it went; Success tells whether the server made them.
    /// </summary>
    internal class S7TiaAddressbookForm : Form
    {
        readonly IDiagnoseProvider3 provider;
        readonly string projectFile;
        readonly Label status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        readonly Button close = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Dock = DockStyle.Bottom };

        public S7TiaAddressbookForm(IDiagnoseProvider3 provider, string projectFile)
        {
            this.provider = provider;
            this.projectFile = projectFile;
            Text = "TIA Portal";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);
            status.Text = projectFile;
            Controls.Add(status);
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>True when the server created the address books.</summary>
        public bool Success { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting here rather than in the constructor means the window handle already exists
            // for the later BeginInvoke. As a background thread, it won't keep the process alive.
            new Thread(Create) { IsBackground = true }.Start();
        }

        void Create()
        {
            string message;
            try
            {
                object result = provider.DoCommandEx(DiagCommandType.S7XplorerCreateAdb, projectFile);
                // A null result or a boxed false counts as failure. Any other result, including
                // true or a string, counts as success.
                Success = result != null && !(result is bool && !(bool)result);
                message = Success ? projectFile : string.Format("{0}: {1}", projectFile, result is string ? result : "no address book created");
            }
            catch (Exception ex)
            {
                // An exception leaves Success false and shows only the exception's message.
                message = ex.Message;
            }
            // Worker threads can't touch controls, so the label update and enabling OK are
            // marshalled to the UI thread.
            BeginInvoke(() => { status.Text = message; close.Enabled = true; });
        }
    }
}
