/*
 * A modal dialog that resolves every loader symbol held by a FileHolder on a ProgressWindow worker
 * and shows the progress. OnLoad wires the handlers and starts the work, and work walks the
 * symbols in turn. WorkCallback turns each symbol's sub-progress into an overall percentage. The
 * progress handler shows that percentage and the name in m_symbol, which work sets. complete
 * closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace jallaNex
{
    public partial class SDSymbolLoader : Form
    {
        private ProgressBarControl progress;
        private Label label1;
        private Label lbCpu;
        private System.ComponentModel.Container components;
        private qualelia.Controls.ProgressWindow m_loader;
        /// <summary>
        /// The percentage share given to each symbol.
        /// </summary>
        private float m_top = 0;
        /// <summary>
        /// The summed percentage of symbols already resolved, raised by m_top after each one.
        /// </summary>
        private float m_progress = 0;
        private FileHolder m_manager;

        string m_symbol = "";

        public SDSymbolLoader(FileHolder p_man)
        {
            InitializeComponent();
            m_manager = p_man;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SDSymbolLoader));
            this.progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.label1 = new System.Windows.Forms.Label();
            this.lbCpu = new System.Windows.Forms.Label();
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
            // SDSymbolLoader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lbCpu);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progress);
            this.Name = "SDSymbolLoader";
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

            m_loader = new qualelia.Controls.ProgressWindow();
            m_loader.ShowProgress = true;
            m_loader.ShowText = false;
            m_loader.DoWork += new qualelia.Controls.WorkEventHandler(work);
            m_loader.Complete += new qualelia.Controls.CompleteEventHandler(complete);
            m_loader.Progress += new qualelia.Controls.ProgressEventHandler(m_loader_Progress);
            m_loader.StartAsync();
        }

        void work(object sender, qualelia.Controls.WorkEventArgs e)
        {
            ResolveProgressCallback callb = new ResolveProgressCallback(WorkCallback);
            m_progress = 0;
            // Each symbol gets an equal slice of 100, so with 4 symbols m_top is 25.
            m_top = 100.0f/m_manager.m_loadersymbols.Count;
            foreach (LoaderSymbolObject o in m_manager.m_loadersymbols.Values)
            {
                m_symbol = o.GetFullSymbolName();

                o.ResolveSymbolAndCopyCache(callb);
                m_progress += m_top;
            }
        }

        void complete(object sender, qualelia.Controls.CompleteEventArgs e)
        {

            progress.Position = 100;
            lbCpu.Text = "";
            // Setting DialogResult on a modal form closes it, so the caller's ShowDialog returns
            // OK.
            DialogResult = DialogResult.OK;
        }

        void m_loader_Progress(object sender, qualelia.Controls.ProgressChangedEventArgs e)
        {
            progress.Position = e.percentage;
            lbCpu.Text = m_symbol;
        }

        private void WorkCallback(int p_item, int p_count)
        {
            // The finished share plus the current symbol's fraction of its slice, e.g. m_top 25,
            // m_progress 50, item 3 of 6 gives 50 + 0.5 * 25 = 62.
            int val = (int)(m_progress + p_item / (float)p_count * m_top);
            m_loader.ReportProgress(val);
        }
    }
}
