namespace qualelia.Controls
{
    partial class PCCPConfigControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PCCPConfigControl));
            this.btTest = new System.Windows.Forms.Button();
            this.btScan = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.spAddr = new System.Windows.Forms.NumericUpDown();
            this.pnlRouting = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.tbGateway = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbSubnet = new System.Windows.Forms.TextBox();
            this.ckRouting = new System.Windows.Forms.CheckBox();
            this.ckUseProxy = new System.Windows.Forms.CheckBox();
            this.pnlProxyConfig = new System.Windows.Forms.Panel();
            this.lbProxyAddress = new System.Windows.Forms.Label();
            this.lbProxyPort = new System.Windows.Forms.Label();
            this.tbProxyAddress = new System.Windows.Forms.TextBox();
            this.numProxyPort = new System.Windows.Forms.NumericUpDown();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.pnlExtraAddress = new System.Windows.Forms.Panel();
            this.pnlRoutingContainer = new System.Windows.Forms.Panel();
            this.pnlProxyContainer = new System.Windows.Forms.Panel();
            this.pnlAccessPoint = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.cbAP = new System.Windows.Forms.ComboBox();
            this.btConfigPcPg = new System.Windows.Forms.Button();
            this.pnlPassword = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.spAddr)).BeginInit();
            this.pnlRouting.SuspendLayout();
            this.pnlProxyConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).BeginInit();
            this.pnlGeneral.SuspendLayout();
            this.pnlRoutingContainer.SuspendLayout();
            this.pnlProxyContainer.SuspendLayout();
            this.pnlAccessPoint.SuspendLayout();
            this.pnlPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            // 
            // btScan
            // 
            resources.ApplyResources(this.btScan, "btScan");
            this.btScan.Name = "btScan";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // spAddr
            // 
            resources.ApplyResources(this.spAddr, "spAddr");
            this.spAddr.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spAddr.Name = "spAddr";
            // 
            // pnlRouting
            // 
            resources.ApplyResources(this.pnlRouting, "pnlRouting");
            this.pnlRouting.Controls.Add(this.label20);
            this.pnlRouting.Controls.Add(this.tbGateway);
            this.pnlRouting.Controls.Add(this.label21);
            this.pnlRouting.Controls.Add(this.tbSubnet);
            this.pnlRouting.Name = "pnlRouting";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbGateway
            // 
            resources.ApplyResources(this.tbGateway, "tbGateway");
            this.tbGateway.Name = "tbGateway";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbSubnet
            // 
            resources.ApplyResources(this.tbSubnet, "tbSubnet");
            this.tbSubnet.Name = "tbSubnet";
            // 
            // ckRouting
            // 
            resources.ApplyResources(this.ckRouting, "ckRouting");
            this.ckRouting.Name = "ckRouting";
            this.ckRouting.UseVisualStyleBackColor = true;
            this.ckRouting.CheckedChanged += new System.EventHandler(this.ckRoutingOrPcConfig_CheckedChanged);
            // 
            // ckUseProxy
            // 
            resources.ApplyResources(this.ckUseProxy, "ckUseProxy");
            this.ckUseProxy.Name = "ckUseProxy";
            this.ckUseProxy.UseVisualStyleBackColor = true;
            this.ckUseProxy.CheckedChanged += new System.EventHandler(this.ckUseProxy_CheckedChanged);
            // 
            // pnlProxyConfig
            // 
            resources.ApplyResources(this.pnlProxyConfig, "pnlProxyConfig");
            this.pnlProxyConfig.Controls.Add(this.lbProxyAddress);
            this.pnlProxyConfig.Controls.Add(this.lbProxyPort);
            this.pnlProxyConfig.Controls.Add(this.tbProxyAddress);
            this.pnlProxyConfig.Controls.Add(this.numProxyPort);
            this.pnlProxyConfig.Name = "pnlProxyConfig";
            // 
            // lbProxyAddress
            // 
            resources.ApplyResources(this.lbProxyAddress, "lbProxyAddress");
            this.lbProxyAddress.Name = "lbProxyAddress";
            // 
            // lbProxyPort
            // 
            resources.ApplyResources(this.lbProxyPort, "lbProxyPort");
            this.lbProxyPort.Name = "lbProxyPort";
            // 
            // tbProxyAddress
            // 
            resources.ApplyResources(this.tbProxyAddress, "tbProxyAddress");
            this.tbProxyAddress.Name = "tbProxyAddress";
            // 
            // numProxyPort
            // 
            resources.ApplyResources(this.numProxyPort, "numProxyPort");
            this.numProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numProxyPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numProxyPort.Name = "numProxyPort";
            this.numProxyPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.label1);
            this.pnlGeneral.Controls.Add(this.btScan);
            this.pnlGeneral.Controls.Add(this.btTest);
            this.pnlGeneral.Controls.Add(this.spAddr);
            this.pnlGeneral.Controls.Add(this.tbAddress);
            this.pnlGeneral.Controls.Add(this.pnlExtraAddress);
            resources.ApplyResources(this.pnlGeneral, "pnlGeneral");
            this.pnlGeneral.Name = "pnlGeneral";
            // 
            // pnlExtraAddress
            // 
            resources.ApplyResources(this.pnlExtraAddress, "pnlExtraAddress");
            this.pnlExtraAddress.Name = "pnlExtraAddress";
            // 
            // pnlRoutingContainer
            // 
            resources.ApplyResources(this.pnlRoutingContainer, "pnlRoutingContainer");
            this.pnlRoutingContainer.Controls.Add(this.ckRouting);
            this.pnlRoutingContainer.Controls.Add(this.pnlRouting);
            this.pnlRoutingContainer.Name = "pnlRoutingContainer";
            // 
            // pnlProxyContainer
            // 
            this.pnlProxyContainer.Controls.Add(this.ckUseProxy);
            this.pnlProxyContainer.Controls.Add(this.pnlProxyConfig);
            resources.ApplyResources(this.pnlProxyContainer, "pnlProxyContainer");
            this.pnlProxyContainer.Name = "pnlProxyContainer";
            // 
            // pnlAccessPoint
            // 
            this.pnlAccessPoint.Controls.Add(this.label7);
            this.pnlAccessPoint.Controls.Add(this.cbAP);
            this.pnlAccessPoint.Controls.Add(this.btConfigPcPg);
            resources.ApplyResources(this.pnlAccessPoint, "pnlAccessPoint");
            this.pnlAccessPoint.Name = "pnlAccessPoint";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbAP
            // 
            resources.ApplyResources(this.cbAP, "cbAP");
            this.cbAP.Name = "cbAP";
            this.cbAP.SelectedIndexChanged += new System.EventHandler(this.OnAccessPointChanged);
            // 
            // btConfigPcPg
            // 
            resources.ApplyResources(this.btConfigPcPg, "btConfigPcPg");
            this.btConfigPcPg.Name = "btConfigPcPg";
            this.btConfigPcPg.Click += new System.EventHandler(this.btConfigPcPg_Click);
            // 
            // pnlPassword
            // 
            this.pnlPassword.Controls.Add(this.label2);
            this.pnlPassword.Controls.Add(this.tbPassDummy);
            resources.ApplyResources(this.pnlPassword, "pnlPassword");
            this.pnlPassword.Name = "pnlPassword";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // PCCPConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlProxyContainer);
            this.Controls.Add(this.pnlRoutingContainer);
            this.Controls.Add(this.pnlPassword);
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.pnlAccessPoint);
            this.Name = "PCCPConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this.spAddr)).EndInit();
            this.pnlRouting.ResumeLayout(false);
            this.pnlRouting.PerformLayout();
            this.pnlProxyConfig.ResumeLayout(false);
            this.pnlProxyConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).EndInit();
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            this.pnlRoutingContainer.ResumeLayout(false);
            this.pnlRoutingContainer.PerformLayout();
            this.pnlProxyContainer.ResumeLayout(false);
            this.pnlProxyContainer.PerformLayout();
            this.pnlAccessPoint.ResumeLayout(false);
            this.pnlAccessPoint.PerformLayout();
            this.pnlPassword.ResumeLayout(false);
            this.pnlPassword.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Button btScan;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.NumericUpDown spAddr;
        private System.Windows.Forms.Panel pnlRouting;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbGateway;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbSubnet;
        private System.Windows.Forms.CheckBox ckRouting;
        private System.Windows.Forms.CheckBox ckUseProxy;
        private System.Windows.Forms.Panel pnlProxyConfig;
        private System.Windows.Forms.Label lbProxyAddress;
        private System.Windows.Forms.Label lbProxyPort;
        private System.Windows.Forms.TextBox tbProxyAddress;
        private System.Windows.Forms.NumericUpDown numProxyPort;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.Panel pnlExtraAddress;
        private System.Windows.Forms.Panel pnlRoutingContainer;
        private System.Windows.Forms.Panel pnlProxyContainer;
        private System.Windows.Forms.Panel pnlAccessPoint;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbAP;
        private System.Windows.Forms.Button btConfigPcPg;
        private System.Windows.Forms.Panel pnlPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPassDummy;
    }
}
