namespace qualelia.Installer.WDMDrv
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ckUninstallMode = new System.Windows.Forms.CheckBox();
            this.tbCurrentDriver = new System.Windows.Forms.TextBox();
            this.lbCurrentDriver = new System.Windows.Forms.Label();
            this.tbDriverVersion = new System.Windows.Forms.TextBox();
            this.progBar = new System.Windows.Forms.ProgressBar();
            this.rtbStatus = new System.Windows.Forms.RichTextBox();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.picOSok = new System.Windows.Forms.PictureBox();
            this.tbDetOS = new System.Windows.Forms.TextBox();
            this.lbDetOS = new System.Windows.Forms.Label();
            this.ckExclNonibaHW = new System.Windows.Forms.CheckBox();
            this.tbCurrentUsbDriver = new System.Windows.Forms.TextBox();
            this.lbCurrentUsbDriver = new System.Windows.Forms.Label();
            this.tbUsbDriverVersion = new System.Windows.Forms.TextBox();
            this.ckUsbDriver = new System.Windows.Forms.CheckBox();
            this.ckPciDriver = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picOSok)).BeginInit();
            this.SuspendLayout();
            // 
            // ckUninstallMode
            // 
            this.ckUninstallMode.AutoSize = true;
            this.ckUninstallMode.Location = new System.Drawing.Point(15, 86);
            this.ckUninstallMode.Name = "ckUninstallMode";
            this.ckUninstallMode.Size = new System.Drawing.Size(66, 17);
            this.ckUninstallMode.TabIndex = 10;
            this.ckUninstallMode.Text = "Uninstall";
            this.ckUninstallMode.UseVisualStyleBackColor = true;
            this.ckUninstallMode.CheckedChanged += new System.EventHandler(this.OnUninstallCheckChanged);
            // 
            // tbCurrentDriver
            // 
            this.tbCurrentDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCurrentDriver.Location = new System.Drawing.Point(470, 32);
            this.tbCurrentDriver.Name = "tbCurrentDriver";
            this.tbCurrentDriver.ReadOnly = true;
            this.tbCurrentDriver.Size = new System.Drawing.Size(150, 20);
            this.tbCurrentDriver.TabIndex = 5;
            // 
            // lbCurrentDriver
            // 
            this.lbCurrentDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCurrentDriver.AutoSize = true;
            this.lbCurrentDriver.Location = new System.Drawing.Point(328, 35);
            this.lbCurrentDriver.Name = "lbCurrentDriver";
            this.lbCurrentDriver.Size = new System.Drawing.Size(115, 13);
            this.lbCurrentDriver.TabIndex = 4;
            this.lbCurrentDriver.Text = "Installed driver version:";
            // 
            // tbDriverVersion
            // 
            this.tbDriverVersion.Location = new System.Drawing.Point(154, 32);
            this.tbDriverVersion.Name = "tbDriverVersion";
            this.tbDriverVersion.ReadOnly = true;
            this.tbDriverVersion.Size = new System.Drawing.Size(150, 20);
            this.tbDriverVersion.TabIndex = 3;
            // 
            // progBar
            // 
            this.progBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progBar.Location = new System.Drawing.Point(15, 301);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(605, 23);
            this.progBar.TabIndex = 13;
            // 
            // rtbStatus
            // 
            this.rtbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbStatus.BackColor = System.Drawing.SystemColors.Window;
            this.rtbStatus.Location = new System.Drawing.Point(15, 115);
            this.rtbStatus.Name = "rtbStatus";
            this.rtbStatus.ReadOnly = true;
            this.rtbStatus.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbStatus.Size = new System.Drawing.Size(605, 174);
            this.rtbStatus.TabIndex = 12;
            this.rtbStatus.Text = "";
            // 
            // btnAbort
            // 
            this.btnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAbort.Location = new System.Drawing.Point(124, 336);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(103, 23);
            this.btnAbort.TabIndex = 15;
            this.btnAbort.Text = "{exit/abort}";
            this.btnAbort.UseVisualStyleBackColor = true;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInstall.Location = new System.Drawing.Point(15, 336);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(103, 23);
            this.btnInstall.TabIndex = 14;
            this.btnInstall.Text = "{install}";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // picOSok
            // 
            this.picOSok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picOSok.Location = new System.Drawing.Point(600, 6);
            this.picOSok.Name = "picOSok";
            this.picOSok.Size = new System.Drawing.Size(20, 20);
            this.picOSok.TabIndex = 14;
            this.picOSok.TabStop = false;
            // 
            // tbDetOS
            // 
            this.tbDetOS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDetOS.Location = new System.Drawing.Point(154, 6);
            this.tbDetOS.Name = "tbDetOS";
            this.tbDetOS.ReadOnly = true;
            this.tbDetOS.Size = new System.Drawing.Size(440, 20);
            this.tbDetOS.TabIndex = 1;
            // 
            // lbDetOS
            // 
            this.lbDetOS.AutoSize = true;
            this.lbDetOS.Location = new System.Drawing.Point(12, 9);
            this.lbDetOS.Name = "lbDetOS";
            this.lbDetOS.Size = new System.Drawing.Size(136, 13);
            this.lbDetOS.TabIndex = 0;
            this.lbDetOS.Text = "Detected operating system:";
            // 
            // ckExclNonibaHW
            // 
            this.ckExclNonibaHW.AutoSize = true;
            this.ckExclNonibaHW.Location = new System.Drawing.Point(154, 86);
            this.ckExclNonibaHW.Name = "ckExclNonibaHW";
            this.ckExclNonibaHW.Size = new System.Drawing.Size(151, 17);
            this.ckExclNonibaHW.TabIndex = 11;
            this.ckExclNonibaHW.Text = "Exclude non-qualelia Hardware";
            this.ckExclNonibaHW.UseVisualStyleBackColor = true;
            // 
            // tbCurrentUsbDriver
            // 
            this.tbCurrentUsbDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCurrentUsbDriver.Location = new System.Drawing.Point(471, 58);
            this.tbCurrentUsbDriver.Name = "tbCurrentUsbDriver";
            this.tbCurrentUsbDriver.ReadOnly = true;
            this.tbCurrentUsbDriver.Size = new System.Drawing.Size(150, 20);
            this.tbCurrentUsbDriver.TabIndex = 9;
            // 
            // lbCurrentUsbDriver
            // 
            this.lbCurrentUsbDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCurrentUsbDriver.AutoSize = true;
            this.lbCurrentUsbDriver.Location = new System.Drawing.Point(329, 61);
            this.lbCurrentUsbDriver.Name = "lbCurrentUsbDriver";
            this.lbCurrentUsbDriver.Size = new System.Drawing.Size(115, 13);
            this.lbCurrentUsbDriver.TabIndex = 8;
            this.lbCurrentUsbDriver.Text = "Installed driver version:";
            // 
            // tbUsbDriverVersion
            // 
            this.tbUsbDriverVersion.Location = new System.Drawing.Point(155, 58);
            this.tbUsbDriverVersion.Name = "tbUsbDriverVersion";
            this.tbUsbDriverVersion.ReadOnly = true;
            this.tbUsbDriverVersion.Size = new System.Drawing.Size(150, 20);
            this.tbUsbDriverVersion.TabIndex = 7;
            // 
            // ckUsbDriver
            // 
            this.ckUsbDriver.AutoSize = true;
            this.ckUsbDriver.Location = new System.Drawing.Point(15, 60);
            this.ckUsbDriver.Name = "ckUsbDriver";
            this.ckUsbDriver.Size = new System.Drawing.Size(129, 17);
            this.ckUsbDriver.TabIndex = 6;
            this.ckUsbDriver.Text = "qualeliaFOB-io-USB driver:";
            this.ckUsbDriver.UseVisualStyleBackColor = true;
            // 
            // ckPciDriver
            // 
            this.ckPciDriver.AutoSize = true;
            this.ckPciDriver.Location = new System.Drawing.Point(15, 34);
            this.ckPciDriver.Name = "ckPciDriver";
            this.ckPciDriver.Size = new System.Drawing.Size(110, 17);
            this.ckPciDriver.TabIndex = 2;
            this.ckPciDriver.Text = "PCI device driver:";
            this.ckPciDriver.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 372);
            this.Controls.Add(this.ckPciDriver);
            this.Controls.Add(this.ckUsbDriver);
            this.Controls.Add(this.tbCurrentUsbDriver);
            this.Controls.Add(this.lbCurrentUsbDriver);
            this.Controls.Add(this.tbUsbDriverVersion);
            this.Controls.Add(this.ckExclNonibaHW);
            this.Controls.Add(this.ckUninstallMode);
            this.Controls.Add(this.tbCurrentDriver);
            this.Controls.Add(this.lbCurrentDriver);
            this.Controls.Add(this.tbDriverVersion);
            this.Controls.Add(this.progBar);
            this.Controls.Add(this.rtbStatus);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.picOSok);
            this.Controls.Add(this.tbDetOS);
            this.Controls.Add(this.lbDetOS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "qualelia Device driver installer";
            ((System.ComponentModel.ISupportInitialize)(this.picOSok)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox ckUninstallMode;
        private System.Windows.Forms.TextBox tbCurrentDriver;
        private System.Windows.Forms.Label lbCurrentDriver;
        private System.Windows.Forms.TextBox tbDriverVersion;
        private System.Windows.Forms.ProgressBar progBar;
        private System.Windows.Forms.RichTextBox rtbStatus;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.PictureBox picOSok;
        private System.Windows.Forms.TextBox tbDetOS;
        private System.Windows.Forms.Label lbDetOS;
        private System.Windows.Forms.CheckBox ckExclNonibaHW;
        private System.Windows.Forms.TextBox tbCurrentUsbDriver;
        private System.Windows.Forms.Label lbCurrentUsbDriver;
        private System.Windows.Forms.TextBox tbUsbDriverVersion;
        private System.Windows.Forms.CheckBox ckUsbDriver;
        private System.Windows.Forms.CheckBox ckPciDriver;
    }
}
