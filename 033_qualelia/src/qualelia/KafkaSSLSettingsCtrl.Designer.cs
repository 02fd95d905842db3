namespace qualelia
{
    partial class KafkaSSLSettingsCtrl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KafkaSSLSettingsCtrl));
            this.lbCACert = new System.Windows.Forms.Label();
            this.cbCACertDummy = new System.Windows.Forms.ComboBox();
            this.cbClientCertDummy = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ckEnableSSLVerification = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lbCACert
            // 
            resources.ApplyResources(this.lbCACert, "lbCACert");
            this.lbCACert.Name = "lbCACert";
            // 
            // cbCACertDummy
            // 
            this.cbCACertDummy.FormattingEnabled = true;
            resources.ApplyResources(this.cbCACertDummy, "cbCACertDummy");
            this.cbCACertDummy.Name = "cbCACertDummy";
            // 
            // cbClientCertDummy
            // 
            this.cbClientCertDummy.FormattingEnabled = true;
            resources.ApplyResources(this.cbClientCertDummy, "cbClientCertDummy");
            this.cbClientCertDummy.Name = "cbClientCertDummy";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ckEnableSSLVerification
            // 
            resources.ApplyResources(this.ckEnableSSLVerification, "ckEnableSSLVerification");
            this.ckEnableSSLVerification.Name = "ckEnableSSLVerification";
            this.ckEnableSSLVerification.UseVisualStyleBackColor = true;
            this.ckEnableSSLVerification.CheckedChanged += new System.EventHandler(this.OnSvEnableSSLVerificationCheckedChanged);
            // 
            // KafkaSSLSettingsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckEnableSSLVerification);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbClientCertDummy);
            this.Controls.Add(this.cbCACertDummy);
            this.Controls.Add(this.lbCACert);
            this.Name = "KafkaSSLSettingsCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbCACert;
        private System.Windows.Forms.ComboBox cbCACertDummy;
        private System.Windows.Forms.ComboBox cbClientCertDummy;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckEnableSSLVerification;
    }
}
