/*
 * Shows a modal progress bar while a configuration object's symbols load on a background worker.
 * OnLoad wires up and starts the worker. worker_DoWork calls symbols.ioca with a callback, and
 * UpdateProgress turns each callback into a percentage that worker_ProgressChanged puts on the
 * bar. On completion the bar is set to full and DialogResult is assigned, which closes the modal
 * form; the result is Abort if the load raised an error.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia;
using qualelia.Utility;
using System.Windows.Threading;
using DevExpress.XtraEditors;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.S7V3;

/// <summary>
/// Modal progress dialog that runs symbols.ioca on a worker and closes with OK when it completes successfully;
/// the control box is hidden, so the user cannot close it early.
/// </summary>
public class iomadu : Form
{
  private DevExpress.XtraEditors.ProgressBarControl progress;
  private System.ComponentModel.Container components;
  private iocayw symbols;
  private qualelia.Controls.AsyncWorker worker;
  private int progressOffset;
  private int progressRange;

  public iomadu(iocayw config)
  {
    InitializeComponent();
    symbols = config;

    // The title is a localized string filled with the symbol object's Name, so config must be a
    // CSymbolObject or the cast throws.
    Text = iomf.ioma("StrLoadingSymbols", ((CSymbolObject)symbols).Name);

    FormBorderStyle = FormBorderStyle.FixedDialog;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomadu));
    this.progress = new DevExpress.XtraEditors.ProgressBarControl();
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
    // S7SymbolLoader
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ControlBox = false;
    this.Controls.Add(this.progress);
    this.Name = "S7SymbolLoader";
    this.ShowInTaskbar = false;
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
    ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
    this.ResumeLayout(false);
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);

    worker = new qualelia.Controls.AsyncWorker();
    worker.WorkerReportsProgress = true;
    worker.WorkerSupportsCancellation = false;
    worker.DoWork += worker_DoWork;
    worker.RunWorkerCompleted += worker_Completed;
    worker.ProgressChanged += worker_ProgressChanged;
    worker.RunWorkerAsync();
  }

  private void worker_DoWork(object sender, qualelia.Controls.WorkerDoWorkEventArgs e)
  {
    iocayt callback = delegate(int progress2, int max2)
    {
      UpdateProgress(progress2, max2); 
    };

    // An offset of 0 and a range of 100 map the whole load onto 0–100 percent.
    progressOffset = 0;
    progressRange = 100;
    symbols.ioca(callback);
    progressOffset = progressRange;
  }

  private void worker_Completed(object sender, qualelia.Controls.WorkerCompletedEventArgs e)
  {
    progress.Position = 100;
    DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
  }

  private void worker_ProgressChanged(object sender, qualelia.Controls.WorkerProgressEventArgs e)
  {
    progress.Position = e.ProgressPercentage;
  }

  private void UpdateProgress(int progress, int max)
  {
    // Scales the callback's count into the range and adds the offset: progress 30 of max 120 gives
    // 0 + 0.25 * 100 = 25.
    int prog = progressOffset + (int)((float)progress / (float)max * progressRange);
    worker.ReportProgress(prog);
  }
}
