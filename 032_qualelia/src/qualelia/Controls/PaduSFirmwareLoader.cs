/*
 * A progress dialog for a firmware update that runs on a thread-pool thread once the form is
 * shown. The constructor sets the form as the update arguments' Reporter, so the update reports
 * through ReportProgress and Completed. Both methods switch to the UI thread with Invoke before
 * touching controls. Completed stores its text in ErrorMessage and closes the form; a failure in
 * the update command's call arrives here as the exception message.
 */
using System;
using System.Threading;

namespace qualelia.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using qualelia;

    public class PaduSFirmwareLoader : Form, IPaduSFWUpdateProgressReporter
    {
        public string ErrorMessage;
        private IDiagnoseProvider3 m_provider;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbStep;
        private System.Windows.Forms.ProgressBar pbTotal;
        private System.Windows.Forms.ProgressBar pbStep;

        public PaduSFirmwareLoader( PaduSFWUpdateArgs a, IDiagnoseProvider3 b )
        {
            a.Reporter = this;
            this.InitializeComponent();
            m_provider = b;
            // Starting on Shown means the form is visible before the first progress report, and
            // the update runs off the UI thread.
            this.Shown += ( s, e ) => ThreadPool.QueueUserWorkItem( new WaitCallback( this.RunUpdate ), a );
        }

        private void RunUpdate( object a )
        {
            try
            {
                ( (IDiagnoseProvider2)this.m_provider ).DoCommand( DiagCommandType.UpdatePaduSFirmware, a );
            }
            catch ( Exception e )
            {
                // The exception message becomes ErrorMessage, and Completed closes the dialog.
                this.Completed( e.Message );
            }
        }

        public void ReportProgress( int count, int index, float progress, string txt )
        {
            if ( this.InvokeRequired )
            {
                this.Invoke( (Delegate)( new MethodInvoker( () => this.ReportProgress( count, index,  progress,txt ) ) ));
            }
            else
            {
                // Clamping count to at least 1 keeps the step width below finite for count values
                // of zero or less.
                if ( count <= 0 )
                {
                    count = 1;
                }
                float num;
                // Step 1 fills the first 10% of the total; later steps split the remaining 90%
                // evenly, e.g. count 4, index 3, progress 0.5 gives 10 + 30 + 15 = 55.
                if ( index == 1 )
                {
                    num = progress * 10f;
                }
                else
                {
                    float num2 = 90f / (float)(count - 1);
                    num = 10f + (float)(index - 2) * num2 + progress * num2;
                }
                // Both bars are rounded and clamped to 0..100 so out-of-range progress cannot
                // exceed the bar limits.
                this.pbTotal.Value = Math.Max( 0, Math.Min( 100, (int)Math.Round( (double)num ) ) );
                this.pbStep.Value = Math.Max( 0, Math.Min( 100, (int)Math.Round( (double)( 100f * progress ) ) ) );
                this.lbStep.Text = txt;

            }
        }
        public void Completed(string a)
        {
            if ( this.InvokeRequired )
            {
                this.Invoke( (Delegate)( new MethodInvoker( () => Completed(a) ) ) );
            }
            else
            {
                this.ErrorMessage = a;
                this.Close();
            }
        }


        protected override void Dispose( bool disposing )
        {
            if ( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager( typeof( PaduSFirmwareLoader ) );
            this.label1 = new System.Windows.Forms.Label();
            this.lbStep = new System.Windows.Forms.Label();
            this.pbTotal = new System.Windows.Forms.ProgressBar();
            this.pbStep = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            resourceManager.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // lbStep
            // 
            resourceManager.ApplyResources( this.lbStep, "lbStep" );
            this.lbStep.Name = "lbStep";
            // 
            // pbTotal
            // 
            resourceManager.ApplyResources( this.pbTotal, "pbTotal" );
            this.pbTotal.Name = "pbTotal";
            this.pbTotal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // pbStep
            // 
            resourceManager.ApplyResources( this.pbStep, "pbStep" );
            this.pbStep.Name = "pbStep";
            this.pbStep.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // PaduSFirmwareLoader
            // 
            resourceManager.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add( this.pbStep );
            this.Controls.Add( this.pbTotal );
            this.Controls.Add( this.lbStep );
            this.Controls.Add( this.label1 );
            this.Name = "PaduSFirmwareLoader";
            this.ShowInTaskbar = false;
            this.ResumeLayout( false );
            this.PerformLayout();
        }

    }
}
