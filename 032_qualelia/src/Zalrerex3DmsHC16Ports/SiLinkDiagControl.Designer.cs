namespace Zalrerex3DmsHC16Ports {
  partial class SiLinkDiagControl {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiLinkDiagControl));
      this.gbStatus = new System.Windows.Forms.GroupBox();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.label17 = new System.Windows.Forms.Label();
      this.tbPnTransferStatus = new System.Windows.Forms.TextBox();
      this.label16 = new System.Windows.Forms.Label();
      this.tbPnStation = new System.Windows.Forms.TextBox();
      this.label15 = new System.Windows.Forms.Label();
      this.tbPnProviderState = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.tbPnDataValid = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.tbPnState = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.tbPnDataStatus = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.tbPnCycleCount = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.tbPnCycleTime = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.tbDestMac = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.tbSourceMac = new System.Windows.Forms.TextBox();
      this.gbMain = new System.Windows.Forms.GroupBox();
      this.label4 = new System.Windows.Forms.Label();
      this.tbSerNr = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbFPGAVer = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.tbFWVer = new System.Windows.Forms.TextBox();
      this.tbHwVer = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btResetCounters = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.tbDropped1 = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.tbDropped0 = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.tbBad = new System.Windows.Forms.TextBox();
      this.timerGet = new System.Windows.Forms.Timer(this.components);
      this.btFactory = new System.Windows.Forms.Button();
      this.btFirmware = new System.Windows.Forms.Button();
      this.gbStatus.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.gbMain.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbStatus
      // 
      resources.ApplyResources(this.gbStatus, "gbStatus");
      this.gbStatus.Controls.Add(this.splitContainer1);
      this.gbStatus.Name = "gbStatus";
      this.gbStatus.TabStop = false;
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.label17);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnTransferStatus);
      this.splitContainer1.Panel2.Controls.Add(this.label16);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnStation);
      this.splitContainer1.Panel2.Controls.Add(this.label15);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnProviderState);
      this.splitContainer1.Panel2.Controls.Add(this.label14);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnDataValid);
      this.splitContainer1.Panel2.Controls.Add(this.label13);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnState);
      this.splitContainer1.Panel2.Controls.Add(this.label12);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnDataStatus);
      this.splitContainer1.Panel2.Controls.Add(this.label11);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnCycleCount);
      this.splitContainer1.Panel2.Controls.Add(this.label10);
      this.splitContainer1.Panel2.Controls.Add(this.tbPnCycleTime);
      this.splitContainer1.Panel2.Controls.Add(this.label9);
      this.splitContainer1.Panel2.Controls.Add(this.tbDestMac);
      this.splitContainer1.Panel2.Controls.Add(this.label7);
      this.splitContainer1.Panel2.Controls.Add(this.tbSourceMac);
      // 
      // label17
      // 
      resources.ApplyResources(this.label17, "label17");
      this.label17.Name = "label17";
      // 
      // tbPnTransferStatus
      // 
      resources.ApplyResources(this.tbPnTransferStatus, "tbPnTransferStatus");
      this.tbPnTransferStatus.Name = "tbPnTransferStatus";
      this.tbPnTransferStatus.ReadOnly = true;
      // 
      // label16
      // 
      resources.ApplyResources(this.label16, "label16");
      this.label16.Name = "label16";
      // 
      // tbPnStation
      // 
      resources.ApplyResources(this.tbPnStation, "tbPnStation");
      this.tbPnStation.Name = "tbPnStation";
      this.tbPnStation.ReadOnly = true;
      // 
      // label15
      // 
      resources.ApplyResources(this.label15, "label15");
      this.label15.Name = "label15";
      // 
      // tbPnProviderState
      // 
      resources.ApplyResources(this.tbPnProviderState, "tbPnProviderState");
      this.tbPnProviderState.Name = "tbPnProviderState";
      this.tbPnProviderState.ReadOnly = true;
      // 
      // label14
      // 
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      // 
      // tbPnDataValid
      // 
      resources.ApplyResources(this.tbPnDataValid, "tbPnDataValid");
      this.tbPnDataValid.Name = "tbPnDataValid";
      this.tbPnDataValid.ReadOnly = true;
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // tbPnState
      // 
      resources.ApplyResources(this.tbPnState, "tbPnState");
      this.tbPnState.Name = "tbPnState";
      this.tbPnState.ReadOnly = true;
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // tbPnDataStatus
      // 
      resources.ApplyResources(this.tbPnDataStatus, "tbPnDataStatus");
      this.tbPnDataStatus.Name = "tbPnDataStatus";
      this.tbPnDataStatus.ReadOnly = true;
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // tbPnCycleCount
      // 
      resources.ApplyResources(this.tbPnCycleCount, "tbPnCycleCount");
      this.tbPnCycleCount.Name = "tbPnCycleCount";
      this.tbPnCycleCount.ReadOnly = true;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // tbPnCycleTime
      // 
      resources.ApplyResources(this.tbPnCycleTime, "tbPnCycleTime");
      this.tbPnCycleTime.Name = "tbPnCycleTime";
      this.tbPnCycleTime.ReadOnly = true;
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // tbDestMac
      // 
      resources.ApplyResources(this.tbDestMac, "tbDestMac");
      this.tbDestMac.Name = "tbDestMac";
      this.tbDestMac.ReadOnly = true;
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // tbSourceMac
      // 
      resources.ApplyResources(this.tbSourceMac, "tbSourceMac");
      this.tbSourceMac.Name = "tbSourceMac";
      this.tbSourceMac.ReadOnly = true;
      // 
      // gbMain
      // 
      resources.ApplyResources(this.gbMain, "gbMain");
      this.gbMain.Controls.Add(this.btFactory);
      this.gbMain.Controls.Add(this.btFirmware);
      this.gbMain.Controls.Add(this.label4);
      this.gbMain.Controls.Add(this.tbSerNr);
      this.gbMain.Controls.Add(this.label3);
      this.gbMain.Controls.Add(this.tbFPGAVer);
      this.gbMain.Controls.Add(this.label2);
      this.gbMain.Controls.Add(this.label1);
      this.gbMain.Controls.Add(this.tbFWVer);
      this.gbMain.Controls.Add(this.tbHwVer);
      this.gbMain.Name = "gbMain";
      this.gbMain.TabStop = false;
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // tbSerNr
      // 
      resources.ApplyResources(this.tbSerNr, "tbSerNr");
      this.tbSerNr.Name = "tbSerNr";
      this.tbSerNr.ReadOnly = true;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // tbFPGAVer
      // 
      resources.ApplyResources(this.tbFPGAVer, "tbFPGAVer");
      this.tbFPGAVer.Name = "tbFPGAVer";
      this.tbFPGAVer.ReadOnly = true;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tbFWVer
      // 
      resources.ApplyResources(this.tbFWVer, "tbFWVer");
      this.tbFWVer.Name = "tbFWVer";
      this.tbFWVer.ReadOnly = true;
      // 
      // tbHwVer
      // 
      resources.ApplyResources(this.tbHwVer, "tbHwVer");
      this.tbHwVer.Name = "tbHwVer";
      this.tbHwVer.ReadOnly = true;
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.btResetCounters);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.tbDropped1);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Controls.Add(this.tbDropped0);
      this.groupBox1.Controls.Add(this.label8);
      this.groupBox1.Controls.Add(this.tbBad);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // btResetCounters
      // 
      resources.ApplyResources(this.btResetCounters, "btResetCounters");
      this.btResetCounters.Name = "btResetCounters";
      this.btResetCounters.UseVisualStyleBackColor = true;
      this.btResetCounters.Click += new System.EventHandler(this.Button_Clear);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // tbDropped1
      // 
      resources.ApplyResources(this.tbDropped1, "tbDropped1");
      this.tbDropped1.Name = "tbDropped1";
      this.tbDropped1.ReadOnly = true;
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // tbDropped0
      // 
      resources.ApplyResources(this.tbDropped0, "tbDropped0");
      this.tbDropped0.Name = "tbDropped0";
      this.tbDropped0.ReadOnly = true;
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // tbBad
      // 
      resources.ApplyResources(this.tbBad, "tbBad");
      this.tbBad.Name = "tbBad";
      this.tbBad.ReadOnly = true;
      // 
      // timerGet
      // 
      this.timerGet.Interval = 500;
      this.timerGet.Tick += new System.EventHandler(this.Timer_Tick);
      // 
      // btFactory
      // 
      resources.ApplyResources(this.btFactory, "btFactory");
      this.btFactory.Name = "btFactory";
      this.btFactory.UseVisualStyleBackColor = true;
      this.btFactory.Click += new System.EventHandler(this.Button_Factory);
      // 
      // btFirmware
      // 
      resources.ApplyResources(this.btFirmware, "btFirmware");
      this.btFirmware.Name = "btFirmware";
      this.btFirmware.UseVisualStyleBackColor = true;
      this.btFirmware.Click += new System.EventHandler(this.Button_Firmware);
      // 
      // SiLinkDiagControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.gbMain);
      this.Controls.Add(this.gbStatus);
      this.Name = "SiLinkDiagControl";
      this.gbStatus.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.gbMain.ResumeLayout(false);
      this.gbMain.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox gbStatus;
    private System.Windows.Forms.GroupBox gbMain;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbSerNr;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbFPGAVer;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbFWVer;
    private System.Windows.Forms.TextBox tbHwVer;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbDropped1;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbDropped0;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox tbBad;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.TextBox tbPnTransferStatus;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.TextBox tbPnStation;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.TextBox tbPnProviderState;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.TextBox tbPnDataValid;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox tbPnState;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.TextBox tbPnDataStatus;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox tbPnCycleCount;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox tbPnCycleTime;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox tbDestMac;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox tbSourceMac;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Timer timerGet;
    private System.Windows.Forms.Button btResetCounters;
    private System.Windows.Forms.Button btFactory;
    private System.Windows.Forms.Button btFirmware;
  }
}
