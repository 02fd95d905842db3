using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using qualelia;

public class iomagh : System.Windows.Forms.Form, IPaduSFWUpdateProgressReporter
{
    #region Components
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ProgressBar pbStep;
    private System.Windows.Forms.ProgressBar pbTotal;
    private System.Windows.Forms.Label lbStep;
    private System.Windows.Forms.Label label1;
    #endregion

    #region Members

    /// <summary>
    /// Status of the Firmware loading operation - empty string is no error, otherwise error string
    /// </summary>
    public string status;
    public string ckb => status;

    private IDiagnoseProvider3 diagProvider;

    private string reqIds;
    #endregion

    #region Constructor
    public iomagh(string reqIds, IDiagnoseProvider3 dProv) //construct from strangs
    {
        InitializeComponent();
        diagProvider = dProv;
        // Loading runs on a pool thread, started once the dialog is shown and its handle exists;
        // the form itself goes in the state as the progress reporter.
        this.reqIds = reqIds;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadLoadFW), new object[] { reqIds, this });
    }
    #endregion

    #region Threaded start
    /// <summary>
    /// Start the update process of the PADU by calling the DiagCommand 
    /// </summary>
    /// <param name="state">array of objects, first string containing the seperated types, second the IProgress object</param>
    private void ThreadLoadFW(object state)
    {
        try
        {
            diagProvider.DoCommandEx(DiagCommandType.PaduLoadFirmware, state);
        }
        catch (Exception ex)
        {
            // Any exception ends the dialog with its message as the status.
            Completed(ex.Message);
        }
    }
    #endregion

    #region IPaduSFWUpdateProgressReporter Members

    public void ReportProgress(int steps, int step, float stepPercent, string stepName)
    {
        // Invoke blocks the worker thread until the UI has applied the update.
        if (InvokeRequired)
        {
            //switch the update to the ui thread, this is required for proper functioning
            Invoke(new MethodInvoker(delegate () { ReportProgress(steps, step, stepPercent, stepName); }));
        }
        else
        {
            if (steps <= 0)
                steps = 1;
            float running;
            // Step 1 fills the first 10% of the total bar and the remaining steps share 90%;
            // stepPercent is a fraction. E.g. steps=4, step=3, stepPercent=0.5: size 30, total
            // 10+30+15=55.
            if (step == 1)
                running = stepPercent * 10;
            else
            {
                float size = 90f / (steps - 1);
                running = 10f + (step - 2) * size + stepPercent * size;
            }
            // Clamped because setting Value outside the bar's range throws.
            pbTotal.Value = Math.Max(0, Math.Min(100, (int)Math.Round(running)));
            pbStep.Value = Math.Max(0, Math.Min(100, (int)Math.Round(stepPercent * 100)));
            lbStep.Text = stepName;
        }
    }

    public void Completed(string errorString)
    {
        if (InvokeRequired)
        {
            //switch the update to the ui thread, this is required for proper functioning
            Invoke(new MethodInvoker(delegate () { Completed(errorString); }));
            return;
        }
        else
        {
            // Set before Close so the result is in place once the form has closed.
            this.status = errorString;
            Close();
        }
    }
    #endregion

    #region Cleanup
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// De controlloze die gebruikt wordt om Designer-ondersteuning te verkrijgen - 
    /// wijzig de inhoud van deze methode niet met de code-editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomagh));
        this.pbStep = new System.Windows.Forms.ProgressBar();
        this.pbTotal = new System.Windows.Forms.ProgressBar();
        this.lbStep = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // pbStep
        // 
        resources.ApplyResources(this.pbStep, "pbStep");
        this.pbStep.Name = "pbStep";
        this.pbStep.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        // 
        // pbTotal
        // 
        resources.ApplyResources(this.pbTotal, "pbTotal");
        this.pbTotal.Name = "pbTotal";
        this.pbTotal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        // 
        // lbStep
        // 
        resources.ApplyResources(this.lbStep, "lbStep");
        this.lbStep.Name = "lbStep";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // DAQCFirmwareLoader
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ControlBox = false;
        this.Controls.Add(this.pbStep);
        this.Controls.Add(this.pbTotal);
        this.Controls.Add(this.lbStep);
        this.Controls.Add(this.label1);
        this.Name = "DAQCFirmwareLoader";
        this.ShowInTaskbar = false;
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
