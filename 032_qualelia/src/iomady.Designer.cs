using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;


partial class iomady
{
  /// Required designer variable.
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
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomady));
    this.label6 = new System.Windows.Forms.Label();
    this.cbConnType = new System.Windows.Forms.ComboBox();
    this.label5 = new System.Windows.Forms.Label();
    this.label4 = new System.Windows.Forms.Label();
    this.pnlStatus = new System.Windows.Forms.Panel();
    this.spTimeout = new System.Windows.Forms.NumericUpDown();
    this.pnlConfig = new System.Windows.Forms.Panel();
    this.cbConnMode = new System.Windows.Forms.ComboBox();
    this.label2 = new System.Windows.Forms.Label();
    this.pnlCpu = new System.Windows.Forms.Panel();
    this.btLoadAdb = new System.Windows.Forms.Button();
    this.cbDummyCpu = new System.Windows.Forms.ComboBox();
    ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
    this.pnlCpu.SuspendLayout();
    this.SuspendLayout();
    // 
    // label6
    // 
    resources.ApplyResources(this.label6, "label6");
    this.label6.Name = "label6";
    // 
    // cbConnType
    // 
    resources.ApplyResources(this.cbConnType, "cbConnType");
    this.cbConnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.cbConnType.Name = "cbConnType";
    // 
    // label5
    // 
    resources.ApplyResources(this.label5, "label5");
    this.label5.Name = "label5";
    // 
    // label4
    // 
    resources.ApplyResources(this.label4, "label4");
    this.label4.Name = "label4";
    // 
    // pnlStatus
    // 
    resources.ApplyResources(this.pnlStatus, "pnlStatus");
    this.pnlStatus.Name = "pnlStatus";
    // 
    // spTimeout
    // 
    resources.ApplyResources(this.spTimeout, "spTimeout");
    this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
    this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
    this.spTimeout.Name = "spTimeout";
    this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
    // 
    // pnlConfig
    // 
    resources.ApplyResources(this.pnlConfig, "pnlConfig");
    this.pnlConfig.Name = "pnlConfig";
    // 
    // cbConnMode
    // 
    this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    resources.ApplyResources(this.cbConnMode, "cbConnMode");
    this.cbConnMode.Name = "cbConnMode";
    // 
    // label2
    // 
    resources.ApplyResources(this.label2, "label2");
    this.label2.Name = "label2";
    // 
    // pnlCpu
    // 
    resources.ApplyResources(this.pnlCpu, "pnlCpu");
    this.pnlCpu.Controls.Add(this.btLoadAdb);
    this.pnlCpu.Controls.Add(this.cbDummyCpu);
    this.pnlCpu.Controls.Add(this.label6);
    this.pnlCpu.Name = "pnlCpu";
    // 
    // btLoadAdb
    // 
    resources.ApplyResources(this.btLoadAdb, "btLoadAdb");
    this.btLoadAdb.Name = "btLoadAdb";
    this.btLoadAdb.UseVisualStyleBackColor = true;
    this.btLoadAdb.Click += new System.EventHandler(this.btLoadAdb_Click);
    // 
    // cbDummyCpu
    // 
    resources.ApplyResources(this.cbDummyCpu, "cbDummyCpu");
    this.cbDummyCpu.FormattingEnabled = true;
    this.cbDummyCpu.Name = "cbDummyCpu";
    // 
    // iomady
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.pnlCpu);
    this.Controls.Add(this.cbConnMode);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.cbConnType);
    this.Controls.Add(this.pnlStatus);
    this.Controls.Add(this.spTimeout);
    this.Controls.Add(this.pnlConfig);
    this.Controls.Add(this.label5);
    this.Controls.Add(this.label4);
    this.Name = "S7AnaConfigControl";
    ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
    this.pnlCpu.ResumeLayout(false);
    this.pnlCpu.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();

  }

  #endregion

  private System.Windows.Forms.Label label6;
  private System.Windows.Forms.ComboBox cbConnType;
  private System.Windows.Forms.Label label5;
  private System.Windows.Forms.Label label4;
  private System.Windows.Forms.Panel pnlStatus;
  private System.Windows.Forms.NumericUpDown spTimeout;
  private iomaed tab2;
  private System.Windows.Forms.Panel pnlConfig;
  private iocayn currentModule;
  private System.Windows.Forms.ComboBox cbConnMode;
  private System.Windows.Forms.Label label2;
  private qualelia.IoConfiguration.CS7PCCPConfig currentConfig;
  private System.Windows.Forms.Panel pnlCpu;
  private iomadr txDeviceId;
  private System.Windows.Forms.ComboBox cbDummyCpu;
  private System.Windows.Forms.Button btLoadAdb;
}
