using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;


partial class iomadw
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
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomadw));
    this.label3 = new System.Windows.Forms.Label();
    this.spRack = new System.Windows.Forms.NumericUpDown();
    this.spSlot = new System.Windows.Forms.NumericUpDown();
    this.label2 = new System.Windows.Forms.Label();
    ((System.ComponentModel.ISupportInitialize)(this.spRack)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.spSlot)).BeginInit();
    this.SuspendLayout();
    // 
    // label3
    // 
    resources.ApplyResources(this.label3, "label3");
    this.label3.Name = "label3";
    // 
    // spRack
    // 
    resources.ApplyResources(this.spRack, "spRack");
    this.spRack.Maximum = new decimal(new int[] {
            0xff,
            0,
            0,
            0});
    this.spRack.Name = "spRack";
    // 
    // spSlot
    // 
    resources.ApplyResources(this.spSlot, "spSlot");
    this.spSlot.Maximum = new decimal(new int[] {
            0xff,
            0,
            0,
            0});
    this.spSlot.Name = "spSlot";
    // 
    // label2
    // 
    resources.ApplyResources(this.label2, "label2");
    this.label2.Name = "label2";
    // 
    // PCCPConfigRackSlotControl
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.label3);
    this.Controls.Add(this.spRack);
    this.Controls.Add(this.spSlot);
    this.Controls.Add(this.label2);
    this.Name = "PCCPConfigRackSlotControl";
    ((System.ComponentModel.ISupportInitialize)(this.spRack)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.spSlot)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  #endregion

  private System.Windows.Forms.Label label3;
  private System.Windows.Forms.NumericUpDown spRack;
  private System.Windows.Forms.NumericUpDown spSlot;
  private System.Windows.Forms.Label label2;
}
