/*
 * Shows a dialog that fetches the S7 symbols of one destination on a thread-pool thread and lists
 * the provider's messages in a read-only panel. OnShown queues DownloadProc, which hands the
 * provider a DiagGetS7Symbols command. Report and Finished may be called from that worker thread
 * and move themselves onto the UI thread with Invoke. The OK button stays disabled, and closing is
 * refused, until Finished runs. The dialog then sets an OK result by itself only if no error or
 * warning was reported.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using System.Threading; // for ThreadPool
using System.Runtime.Remoting;

using qualelia;
using qualelia.Controls;
using qualelia.Data;
using qualelia.HelpSystem;
using qualelia.Properties;
using qualelia.Utility;

namespace qualelia.Plugins
{
    /// <summary>
    /// Dialog loading the S7 symbols of a destination.
    /// </summary>
    public class S7SymbolDownloader : System.Windows.Forms.Form, IQualeliaCallback2
    {
        private S7SymbolDownloaderPanel dpS7;
        private IDiagnoseProvider3 m_diagProv;
        private string m_destination;
        /// <summary>
        /// Set by Report on the UI thread; errors decide Succeeded, and errors and warnings
        /// together decide whether Finished sets DialogResult.
        /// </summary>
        private bool m_errors;
        private bool m_warnings;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel pnlStatus;
        private Button btOk;

        public S7SymbolDownloader(IDiagnoseProvider3 p, string destination)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            dpS7 = new S7SymbolDownloaderPanel();
            dpS7.Dock = DockStyle.Fill;
            dpS7.ReadOnly = true;
            dpS7.BackColor = Color.White;
            pnlStatus.Controls.Add(dpS7);

            // Stays disabled until Finished, and OnClosing relies on this to refuse closing during
            // the download.
            btOk.Enabled = false;

            m_diagProv = p;
            m_destination = destination;
            Cursor = Cursors.WaitCursor;
            dpS7.Cursor = Cursors.WaitCursor;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Queued here rather than in the constructor, so the window handle that Invoke in
            // Report and Finished needs already exists.
            ThreadPool.QueueUserWorkItem(DownloadProc, m_diagProv);
        }

        void DownloadProc(object parameters)
        {
            qualelia.IDiagnoseProvider3 prov = parameters as qualelia.IDiagnoseProvider3;

            S7DownloadFinishCallback callback = new S7DownloadFinishCallback(this);

            try
            {
                IoConfiguration.CS7PCCPConfig config = new IoConfiguration.CS7PCCPConfig(true, IoConfiguration.S7CPUType.others);
                config.Dest = m_destination;

                // The callback built from this form reaches the provider inside the arguments.
                S7AnaArgs args = new S7AnaArgs((byte)255, config, callback);
                prov.DoCommand(DiagCommandType.DiagGetS7Symbols, args);
            }
            catch (Exception ex)
            {
                // Failures that escape DoCommand are shown as errors and end the wait; otherwise
                // the OK button would stay disabled.
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        public bool Succeeded
        {
            get { return !m_errors; }
        }

        public void Finished()   // to run in UI thread only 
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Finished));
                return;
            }

            btOk.Enabled = true;
            Cursor = Cursors.Default;
            dpS7.Cursor = Cursors.Default;

            // check to see if Successful
            if (!m_errors && !m_warnings)
            {
                // With errors or warnings the result is left unset, so the user must read the
                // messages and press OK, whose own DialogResult is also OK.
                DialogResult = DialogResult.OK;
            }
        }

        public void ObjectFound(string object_name, object o)
        {
        }

        // called from worker thread, but is synchronous
        public void Report(qualeliaMessageType type, string msg, bool modal)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the message is added, which keeps the flags
                // written only on the UI thread.
                this.Invoke(new System.Action<qualeliaMessageType, string, bool>(Report), new object[] { type, msg, modal });
                return;
            }
            dpS7.AddMessage(type, msg, modal);

            if (type == qualeliaMessageType.Error)
                m_errors = true;
            else if (type == qualeliaMessageType.Warning)
                m_warnings = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!btOk.Enabled)
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7SymbolDownloader));
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.btOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlStatus.Location = new System.Drawing.Point(12, 12);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
            this.pnlStatus.Size = new System.Drawing.Size(627, 360);
            this.pnlStatus.TabIndex = 3;
            // 
            // btOk
            // 
            this.btOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Location = new System.Drawing.Point(564, 378);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 4;
            this.btOk.Text = "OK";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // S7SymbolDownloader
            // 
            this.AcceptButton = this.btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 413);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.pnlStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S7SymbolDownloader";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Loading S7 symbols";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
