namespace qualelia.Installer.FOBDNetwork
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ckUninstallMode = new System.Windows.Forms.CheckBox();
            this.tbCurrentDriver = new System.Windows.Forms.TextBox();
            this.lbCurrentDriver = new System.Windows.Forms.Label();
            this.tbDriverVersion = new System.Windows.Forms.TextBox();
            this.lbDriverVersion = new System.Windows.Forms.Label();
            this.progBar = new System.Windows.Forms.ProgressBar();
            this.rtbStatus = new System.Windows.Forms.RichTextBox();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.picOSok = new System.Windows.Forms.PictureBox();
            this.tbDetOS = new System.Windows.Forms.TextBox();
            this.lbDetOS = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picOSok)).BeginInit();
            this.SuspendLayout();
            // 
            // ckUninstallMode
            // 
            this.ckUninstallMode.AutoSize = true;
            this.ckUninstallMode.Location = new System.Drawing.Point(15, 59);
            this.ckUninstallMode.Name = "ckUninstallMode";
            this.ckUninstallMode.Size = new System.Drawing.Size(88, 17);
            this.ckUninstallMode.TabIndex = 17;
            this.ckUninstallMode.Text = "Uninstall only";
            this.ckUninstallMode.UseVisualStyleBackColor = true;
            this.ckUninstallMode.CheckedChanged += new System.EventHandler(this.OnUninstallCheckChanged);
            // 
            // tbCurrentDriver
            // 
            this.tbCurrentDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCurrentDriver.Location = new System.Drawing.Point(470, 6);
            this.tbCurrentDriver.Name = "tbCurrentDriver";
            this.tbCurrentDriver.ReadOnly = true;
            this.tbCurrentDriver.Size = new System.Drawing.Size(150, 20);
            this.tbCurrentDriver.TabIndex = 15;
            // 
            // lbCurrentDriver
            // 
            this.lbCurrentDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCurrentDriver.AutoSize = true;
            this.lbCurrentDriver.Location = new System.Drawing.Point(328, 9);
            this.lbCurrentDriver.Name = "lbCurrentDriver";
            this.lbCurrentDriver.Size = new System.Drawing.Size(115, 13);
            this.lbCurrentDriver.TabIndex = 21;
            this.lbCurrentDriver.Text = "Installed driver version:";
            // 
            // tbDriverVersion
            // 
            this.tbDriverVersion.Location = new System.Drawing.Point(154, 6);
            this.tbDriverVersion.Name = "tbDriverVersion";
            this.tbDriverVersion.ReadOnly = true;
            this.tbDriverVersion.Size = new System.Drawing.Size(150, 20);
            this.tbDriverVersion.TabIndex = 13;
            // 
            // lbDriverVersion
            // 
            this.lbDriverVersion.AutoSize = true;
            this.lbDriverVersion.Location = new System.Drawing.Point(12, 9);
            this.lbDriverVersion.Name = "lbDriverVersion";
            this.lbDriverVersion.Size = new System.Drawing.Size(75, 13);
            this.lbDriverVersion.TabIndex = 20;
            this.lbDriverVersion.Text = "Driver version:";
            // 
            // progBar
            // 
            this.progBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progBar.Location = new System.Drawing.Point(15, 301);
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(605, 23);
            this.progBar.TabIndex = 19;
            // 
            // rtbStatus
            // 
            this.rtbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbStatus.BackColor = System.Drawing.SystemColors.Window;
            this.rtbStatus.Location = new System.Drawing.Point(15, 88);
            this.rtbStatus.Name = "rtbStatus";
            this.rtbStatus.ReadOnly = true;
            this.rtbStatus.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbStatus.Size = new System.Drawing.Size(605, 201);
            this.rtbStatus.TabIndex = 18;
            this.rtbStatus.Text = "";
            // 
            // btnAbort
            // 
            this.btnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAbort.Location = new System.Drawing.Point(124, 336);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(103, 23);
            this.btnAbort.TabIndex = 12;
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
            this.btnInstall.TabIndex = 11;
            this.btnInstall.Text = "{install}";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // picOSok
            // 
            this.picOSok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picOSok.Location = new System.Drawing.Point(600, 31);
            this.picOSok.Name = "picOSok";
            this.picOSok.Size = new System.Drawing.Size(20, 20);
            this.picOSok.TabIndex = 14;
            this.picOSok.TabStop = false;
            // 
            // tbDetOS
            // 
            this.tbDetOS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDetOS.Location = new System.Drawing.Point(154, 31);
            this.tbDetOS.Name = "tbDetOS";
            this.tbDetOS.ReadOnly = true;
            this.tbDetOS.Size = new System.Drawing.Size(440, 20);
            this.tbDetOS.TabIndex = 16;
            // 
            // lbDetOS
            // 
            this.lbDetOS.AutoSize = true;
            this.lbDetOS.Location = new System.Drawing.Point(12, 34);
            this.lbDetOS.Name = "lbDetOS";
            this.lbDetOS.Size = new System.Drawing.Size(136, 13);
            this.lbDetOS.TabIndex = 22;
            this.lbDetOS.Text = "Detected operating system:";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 372);
            this.Controls.Add(this.ckUninstallMode);
            this.Controls.Add(this.tbCurrentDriver);
            this.Controls.Add(this.lbCurrentDriver);
            this.Controls.Add(this.tbDriverVersion);
            this.Controls.Add(this.lbDriverVersion);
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
            this.Text = "qualeliaFOB-D Network driver installer";
            ((System.ComponentModel.ISupportInitialize)(this.picOSok)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox ckUninstallMode;
        private System.Windows.Forms.TextBox tbCurrentDriver;
        private System.Windows.Forms.Label lbCurrentDriver;
        private System.Windows.Forms.TextBox tbDriverVersion;
        private System.Windows.Forms.Label lbDriverVersion;
        private System.Windows.Forms.ProgressBar progBar;
        private System.Windows.Forms.RichTextBox rtbStatus;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.PictureBox picOSok;
        private System.Windows.Forms.TextBox tbDetOS;
        private System.Windows.Forms.Label lbDetOS;
    }
}
