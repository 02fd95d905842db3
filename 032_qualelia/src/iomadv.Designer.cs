using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;


partial class iomadv
{
  /// <summary> 
  /// Erforderliche Designervariable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  /// Clean up any resources being used.
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Vom Komponenten-Designer generierter Code

  /// <summary> 
  /// Erforderliche Methode für die Designerunterstützung. 
  /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomadv));
    this.spDrive = new System.Windows.Forms.NumericUpDown();
    this.lbDriveNr = new System.Windows.Forms.Label();
    ((System.ComponentModel.ISupportInitialize)(this.spDrive)).BeginInit();
    this.SuspendLayout();
    // 
    // spDrive
    // 
    resources.ApplyResources(this.spDrive, "spDrive");
    this.spDrive.Maximum = new decimal(new int[] {
            0xff,
            0,
            0,
            0});
    this.spDrive.Name = "spDrive";
    // 
    // lbDriveNr
    // 
    resources.ApplyResources(this.lbDriveNr, "lbDriveNr");
    this.lbDriveNr.Name = "lbDriveNr";
    // 
    // PCCPConfigDriveNrControl
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.spDrive);
    this.Controls.Add(this.lbDriveNr);
    this.Name = "PCCPConfigDriveNrControl";
    ((System.ComponentModel.ISupportInitialize)(this.spDrive)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  #endregion

  private System.Windows.Forms.NumericUpDown spDrive;
  private System.Windows.Forms.Label lbDriveNr;
}
