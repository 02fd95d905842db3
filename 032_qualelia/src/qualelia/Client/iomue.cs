/*
 * Runs the addressbook-creation diagnostic command on a background worker and shows its progress
 * in a modal dialog. When the form loads, it creates an iomcn worker and wires its DoWork and
 * WorkCompleted events to this form. The worker calls DoCommand and then blocks on m_stopEvent
 * until Completed signals it. Progress arrives through ReportProgress on any thread and is
 * marshalled to the UI thread. When the work ends, the bar is filled and setting DialogResult
 * closes the dialog, while the Exception field carries any failure back to the caller.
 */
namespace qualelia.Client
{
	using qualelia.Utility;
	using qualelia.Diagnostics;
	using System;
	using System.Threading;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    public class iomue : System.Windows.Forms.Form, IQualeliaProgressReporter
    {
        private DevExpress.XtraEditors.ProgressBarControl progress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbCpu;
        private System.Windows.Forms.Button btAbort;
        private System.ComponentModel.Container components = null;

        private iomcn taskbarHandler = null;
        private qualelia.CFCCreateAddressbookArgs m_args = null;
        private IDiagnoseProvider2 m_diagProvider = null;
        private ManualResetEvent m_stopEvent;
        public System.Exception Exception = null;
        private bool cancelled = false;

        private delegate void DReportProgress(int progressPercentage, string message);

        public iomue(qualelia.CFCCreateAddressbookArgs args, IDiagnoseProvider2 diagProvider)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_args = args;
            m_diagProvider = diagProvider;
            // Registers this form as the progress sink, so the command started in OnDoWork reports
            // through ReportProgress and Completed.
            args.Progress = this;
            // Starts unsignalled, so OnDoWork keeps waiting after DoCommand returns until
            // Completed sets it.
            m_stopEvent = new ManualResetEvent(false);
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        /// <summary>
        ///		Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomue));
            this.progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.label1 = new System.Windows.Forms.Label();
            this.lbCpu = new System.Windows.Forms.Label();
            this.btAbort = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // progress
            // 
            resources.ApplyResources(this.progress, "progress");
            this.progress.Name = "progress";
            this.progress.Properties.EndColor = System.Drawing.Color.GreenYellow;
            this.progress.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.progress.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progress.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.progress.Properties.StartColor = System.Drawing.Color.SeaGreen;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbCpu
            // 
            resources.ApplyResources(this.lbCpu, "lbCpu");
            this.lbCpu.Name = "lbCpu";
            // 
            // btAbort
            // 
            this.btAbort.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.btAbort, "btAbort");
            this.btAbort.Name = "btAbort";
            this.btAbort.Click += new System.EventHandler(this.OnAbort);
            // 
            // iomue
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.lbCpu);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progress);
            this.Name = "CFCAddressbookCreator";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The worker is created only on load, so the command starts once the dialog is
            // actually shown.
            taskbarHandler = new iomcn();
            taskbarHandler.m_handleTaskbarProgress = true;
            taskbarHandler.m_isMaximized = false;
            taskbarHandler.DoWork += new DoWorkEventHandler(OnDoWork);
            taskbarHandler.WorkCompleted += new WorkCompletedEventHandler(OnWorkCompleted);
            taskbarHandler.Execute();
        }

        #region Work thread and event handlers

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                m_diagProvider.DoCommand(DiagCommandType.CreateFFBadressboeken, m_args);
                // A timeout of -1 waits indefinitely; only Completed releases this wait.
                m_stopEvent.WaitOne(-1, true);
            }
            catch (Exception ex)
            {
                // Kept in a public field so the caller can read it after ShowDialog returns.
                Exception = ex;
            }
        }

        void OnWorkCompleted(object sender, WorkCompletedEventArgs e)
        {
            progress.Position = 100;
            lbCpu.Text = "";
            // Setting DialogResult on a modal form closes it, and this is the dialog's only close
            // path because ControlBox is off and Abort has DialogResult None.
            DialogResult = DialogResult.OK;
        }

        public void ReportProgress(int progressPercentage, string message)
        {
            // After Abort, the next report throws to unwind the reporting code. Its empty message
            // means Completed will not store it as an error if it is passed there.
            if (cancelled)
                throw new Exception("");
            if (InvokeRequired)
            {
                // Invoke blocks the reporting thread until the UI update has run, so reports are
                // applied in order.
                Invoke(new DReportProgress(ReportProgress_delegate), new object[] { progressPercentage, message });
                return;
            }
            ReportProgress_delegate(progressPercentage, message);
        }

        protected void ReportProgress_delegate(int progressPercentage, string message)
        {
            progress.Position = progressPercentage;
            lbCpu.Text = message;
        }
        
        #endregion

        public void Completed(Exception t)
        {
            // A null exception or one with an empty message leaves any earlier exception in place.
            if(t != null && t.Message.Length > 0)
                Exception = t;
            // Releases the wait in OnDoWork, which lets the worker finish and raise WorkCompleted.
            m_stopEvent.Set();
        }

		private void OnAbort(object sender, EventArgs e)
		{
			// Only sets a flag; the dialog closes when the worker finishes and the Completed path
			// sets OK.
			cancelled = true;
		}
    }
}
