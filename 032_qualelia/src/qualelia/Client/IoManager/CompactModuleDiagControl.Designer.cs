namespace qualelia.Client.IoManager
{
    partial class CompactModuleDiagControl
    {
        /// <summary>
        /// Removes all this child controls
        /// </summary>
        /// <param name="disposing">true: dispose the components</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed before the base releases the control itself.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompactModuleDiagControl));
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.btRestartDevice = new System.Windows.Forms.Button();
            this.btFactory = new System.Windows.Forms.Button();
            this.btFirmware = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.tbSerial = new qualelia.Client.TextBoxR();
            this.lbFPGAVer = new System.Windows.Forms.Label();
            this.tbFPGAVer = new qualelia.Client.TextBoxR();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbFwVer = new qualelia.Client.TextBoxR();
            this.tbHwVer = new qualelia.Client.TextBoxR();
            this.gbMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.btRestartDevice);
            this.gbMain.Controls.Add(this.btFactory);
            this.gbMain.Controls.Add(this.btFirmware);
            this.gbMain.Controls.Add(this.label11);
            this.gbMain.Controls.Add(this.tbSerial);
            this.gbMain.Controls.Add(this.lbFPGAVer);
            this.gbMain.Controls.Add(this.tbFPGAVer);
            this.gbMain.Controls.Add(this.label13);
            this.gbMain.Controls.Add(this.label14);
            this.gbMain.Controls.Add(this.tbFwVer);
            this.gbMain.Controls.Add(this.tbHwVer);
            resources.ApplyResources(this.gbMain, "gbMain");
            this.gbMain.Name = "gbMain";
            this.gbMain.TabStop = false;
            this.gbMain.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // btRestartDevice
            // 
            resources.ApplyResources(this.btRestartDevice, "btRestartDevice");
            this.btRestartDevice.Name = "btRestartDevice";
            this.btRestartDevice.UseVisualStyleBackColor = true;
            this.btRestartDevice.Click += new System.EventHandler(this.OnRestartDevice);
            // 
            // btFactory
            // 
            resources.ApplyResources(this.btFactory, "btFactory");
            this.btFactory.Name = "btFactory";
            this.btFactory.UseVisualStyleBackColor = true;
            this.btFactory.Click += new System.EventHandler(this.OnFactoryReset);
            // 
            // btFirmware
            // 
            resources.ApplyResources(this.btFirmware, "btFirmware");
            this.btFirmware.Name = "btFirmware";
            this.btFirmware.UseVisualStyleBackColor = true;
            this.btFirmware.Click += new System.EventHandler(this.OnUpdateFromFile);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbSerial
            // 
            resources.ApplyResources(this.tbSerial, "tbSerial");
            this.tbSerial.Name = "tbSerial";
            this.tbSerial.ReadOnly = true;
            // 
            // lbFPGAVer
            // 
            resources.ApplyResources(this.lbFPGAVer, "lbFPGAVer");
            this.lbFPGAVer.Name = "lbFPGAVer";
            // 
            // tbFPGAVer
            // 
            resources.ApplyResources(this.tbFPGAVer, "tbFPGAVer");
            this.tbFPGAVer.Name = "tbFPGAVer";
            this.tbFPGAVer.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbFwVer
            // 
            resources.ApplyResources(this.tbFwVer, "tbFwVer");
            this.tbFwVer.Name = "tbFwVer";
            this.tbFwVer.ReadOnly = true;
            // 
            // tbHwVer
            // 
            resources.ApplyResources(this.tbHwVer, "tbHwVer");
            this.tbHwVer.Name = "tbHwVer";
            this.tbHwVer.ReadOnly = true;
            // 
            // CompactModuleDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMain);
            this.Name = "CompactModuleDiagControl";
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #region base components variables
        /// <summary>
        /// Holds designer components that need disposal; stays null when there are none.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Forms Designer controls
        // base controls
        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.Label label11;
        private TextBoxR tbSerial;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private TextBoxR tbFwVer;
        private TextBoxR tbHwVer;
        private System.Windows.Forms.Button btFirmware;
        /// <summary>
        /// These are protected so derived panels can move or relabel the FPGA row and the factory
        /// button.
        /// </summary>
        protected System.Windows.Forms.Label lbFPGAVer;
        protected TextBoxR tbFPGAVer;
        protected System.Windows.Forms.Button btFactory;
        // revised controls
        private System.Windows.Forms.Button btRestartDevice;
        #endregion
        #endregion
    }
}
