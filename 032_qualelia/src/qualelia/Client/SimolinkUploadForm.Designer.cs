namespace qualelia.Client
{
    partial class SimolinkUploadForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox m_cbComPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox ckEnable0;
        private System.Windows.Forms.CheckBox ckEnable1;
        private System.Windows.Forms.CheckBox ckEnable2;
        private System.Windows.Forms.CheckBox ckEnable3;
        private System.Windows.Forms.CheckBox ckEnable4;
        private System.Windows.Forms.CheckBox ckEnable5;
        private System.Windows.Forms.CheckBox ckEnable6;
        private System.Windows.Forms.TextBox tbAddress0;
        private System.Windows.Forms.TextBox tbAddress1;
        private System.Windows.Forms.TextBox tbAddress2;
        private System.Windows.Forms.TextBox tbAddress3;
        private System.Windows.Forms.TextBox tbAddress4;
        private System.Windows.Forms.TextBox tbAddress5;
        private System.Windows.Forms.TextBox tbAddress6;
        private System.Windows.Forms.TextBox tbChannel0;
        private System.Windows.Forms.TextBox tbChannel1;
        private System.Windows.Forms.TextBox tbChannel2;
        private System.Windows.Forms.TextBox tbChannel3;
        private System.Windows.Forms.TextBox tbChannel4;
        private System.Windows.Forms.TextBox tbChannel5;
        private System.Windows.Forms.TextBox tbChannel6;
        private System.Windows.Forms.TextBox tbStep0;
        private System.Windows.Forms.TextBox tbStep1;
        private System.Windows.Forms.TextBox tbStep2;
        private System.Windows.Forms.TextBox tbStep3;
        private System.Windows.Forms.TextBox tbStep4;
        private System.Windows.Forms.TextBox tbStep5;
        private System.Windows.Forms.TextBox tbStep6;
        private System.Windows.Forms.TextBox tbMin0;
        private System.Windows.Forms.TextBox tbMin1;
        private System.Windows.Forms.TextBox tbMin2;
        private System.Windows.Forms.TextBox tbMin3;
        private System.Windows.Forms.TextBox tbMin4;
        private System.Windows.Forms.TextBox tbMin5;
        private System.Windows.Forms.TextBox tbMin6;
        private System.Windows.Forms.TextBox tbMax0;
        private System.Windows.Forms.TextBox tbMax1;
        private System.Windows.Forms.TextBox tbMax2;
        private System.Windows.Forms.TextBox tbMax3;
        private System.Windows.Forms.TextBox tbMax4;
        private System.Windows.Forms.TextBox tbMax5;
        private System.Windows.Forms.TextBox tbMax6;
        private System.Windows.Forms.Button m_btUpload;
        private System.Windows.Forms.Button m_btOk;
        private System.Windows.Forms.Button m_btCancel;
        private System.Windows.Forms.CheckBox m_ckLoadReset;
        private System.Windows.Forms.CheckBox m_ckFlashErase;
        private System.Windows.Forms.CheckBox m_ckSimulationActive;
        private System.Windows.Forms.Label m_lblStatus;
        private System.Windows.Forms.TextBox m_tbComments;
        private System.Windows.Forms.Label m_lbComments;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimolinkUploadForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_lbComments = new System.Windows.Forms.Label();
            this.m_tbComments = new System.Windows.Forms.TextBox();
            this.m_ckLoadReset = new System.Windows.Forms.CheckBox();
            this.m_ckFlashErase = new System.Windows.Forms.CheckBox();
            this.m_cbComPort = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ckSimulationActive = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbMax6 = new System.Windows.Forms.TextBox();
            this.tbMin6 = new System.Windows.Forms.TextBox();
            this.tbStep6 = new System.Windows.Forms.TextBox();
            this.tbChannel6 = new System.Windows.Forms.TextBox();
            this.tbAddress6 = new System.Windows.Forms.TextBox();
            this.ckEnable6 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbMax5 = new System.Windows.Forms.TextBox();
            this.tbMin5 = new System.Windows.Forms.TextBox();
            this.tbStep5 = new System.Windows.Forms.TextBox();
            this.tbChannel5 = new System.Windows.Forms.TextBox();
            this.tbAddress5 = new System.Windows.Forms.TextBox();
            this.ckEnable5 = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbMax4 = new System.Windows.Forms.TextBox();
            this.tbMin4 = new System.Windows.Forms.TextBox();
            this.tbStep4 = new System.Windows.Forms.TextBox();
            this.tbChannel4 = new System.Windows.Forms.TextBox();
            this.tbAddress4 = new System.Windows.Forms.TextBox();
            this.ckEnable4 = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbMax3 = new System.Windows.Forms.TextBox();
            this.tbMin3 = new System.Windows.Forms.TextBox();
            this.tbStep3 = new System.Windows.Forms.TextBox();
            this.tbChannel3 = new System.Windows.Forms.TextBox();
            this.tbAddress3 = new System.Windows.Forms.TextBox();
            this.ckEnable3 = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbMax2 = new System.Windows.Forms.TextBox();
            this.tbMin2 = new System.Windows.Forms.TextBox();
            this.tbStep2 = new System.Windows.Forms.TextBox();
            this.tbChannel2 = new System.Windows.Forms.TextBox();
            this.tbAddress2 = new System.Windows.Forms.TextBox();
            this.ckEnable2 = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbMax1 = new System.Windows.Forms.TextBox();
            this.tbMin1 = new System.Windows.Forms.TextBox();
            this.tbStep1 = new System.Windows.Forms.TextBox();
            this.tbChannel1 = new System.Windows.Forms.TextBox();
            this.tbAddress1 = new System.Windows.Forms.TextBox();
            this.ckEnable1 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMax0 = new System.Windows.Forms.TextBox();
            this.tbMin0 = new System.Windows.Forms.TextBox();
            this.tbStep0 = new System.Windows.Forms.TextBox();
            this.tbChannel0 = new System.Windows.Forms.TextBox();
            this.tbAddress0 = new System.Windows.Forms.TextBox();
            this.ckEnable0 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btUpload = new System.Windows.Forms.Button();
            this.m_btOk = new System.Windows.Forms.Button();
            this.m_btCancel = new System.Windows.Forms.Button();
            this.m_modalErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_modalErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = IOManagerResources.EmptyText;
            this.groupBox1.AccessibleName = IOManagerResources.EmptyText;
            this.groupBox1.Controls.Add(this.m_lbComments);
            this.groupBox1.Controls.Add(this.m_tbComments);
            this.groupBox1.Controls.Add(this.m_ckLoadReset);
            this.groupBox1.Controls.Add(this.m_ckFlashErase);
            this.groupBox1.Controls.Add(this.m_cbComPort);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_ckSimulationActive);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lbComments
            // 
            this.m_lbComments.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_lbComments.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_lbComments, "lbComments");
            this.m_lbComments.Name = "lbComments";
            // 
            // m_tbComments
            // 
            this.m_tbComments.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_tbComments.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_tbComments, "tbComments");
            this.m_tbComments.Name = "tbComments";
            // 
            // m_ckLoadReset
            // 
            this.m_ckLoadReset.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_ckLoadReset.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_ckLoadReset, "ckLoadReset");
            this.m_ckLoadReset.Name = "ckLoadReset";
            // 
            // m_ckFlashErase
            // 
            this.m_ckFlashErase.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_ckFlashErase.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_ckFlashErase, "ckFlashErase");
            this.m_ckFlashErase.Name = "ckFlashErase";
            // 
            // m_cbComPort
            // 
            this.m_cbComPort.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_cbComPort.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_cbComPort, "cbComPort");
            this.m_cbComPort.Items.AddRange(new object[] {
            resources.GetString("cbComPort.Items"),
            resources.GetString("cbComPort.Items1"),
            resources.GetString("cbComPort.Items2"),
            resources.GetString("cbComPort.Items3")});
            this.m_cbComPort.Name = "cbComPort";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = IOManagerResources.EmptyText;
            this.label1.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ckSimulationActive
            // 
            this.m_ckSimulationActive.AccessibleDescription = IOManagerResources.EmptyText;
            this.m_ckSimulationActive.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.m_ckSimulationActive, "ckSimulationActive");
            this.m_ckSimulationActive.Name = "ckSimulationActive";
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = IOManagerResources.EmptyText;
            this.groupBox2.AccessibleName = IOManagerResources.EmptyText;
            this.groupBox2.Controls.Add(this.tbMax6);
            this.groupBox2.Controls.Add(this.tbMin6);
            this.groupBox2.Controls.Add(this.tbStep6);
            this.groupBox2.Controls.Add(this.tbChannel6);
            this.groupBox2.Controls.Add(this.tbAddress6);
            this.groupBox2.Controls.Add(this.ckEnable6);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.tbMax5);
            this.groupBox2.Controls.Add(this.tbMin5);
            this.groupBox2.Controls.Add(this.tbStep5);
            this.groupBox2.Controls.Add(this.tbChannel5);
            this.groupBox2.Controls.Add(this.tbAddress5);
            this.groupBox2.Controls.Add(this.ckEnable5);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.tbMax4);
            this.groupBox2.Controls.Add(this.tbMin4);
            this.groupBox2.Controls.Add(this.tbStep4);
            this.groupBox2.Controls.Add(this.tbChannel4);
            this.groupBox2.Controls.Add(this.tbAddress4);
            this.groupBox2.Controls.Add(this.ckEnable4);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.tbMax3);
            this.groupBox2.Controls.Add(this.tbMin3);
            this.groupBox2.Controls.Add(this.tbStep3);
            this.groupBox2.Controls.Add(this.tbChannel3);
            this.groupBox2.Controls.Add(this.tbAddress3);
            this.groupBox2.Controls.Add(this.ckEnable3);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.tbMax2);
            this.groupBox2.Controls.Add(this.tbMin2);
            this.groupBox2.Controls.Add(this.tbStep2);
            this.groupBox2.Controls.Add(this.tbChannel2);
            this.groupBox2.Controls.Add(this.tbAddress2);
            this.groupBox2.Controls.Add(this.ckEnable2);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.tbMax1);
            this.groupBox2.Controls.Add(this.tbMin1);
            this.groupBox2.Controls.Add(this.tbStep1);
            this.groupBox2.Controls.Add(this.tbChannel1);
            this.groupBox2.Controls.Add(this.tbAddress1);
            this.groupBox2.Controls.Add(this.ckEnable1);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbMax0);
            this.groupBox2.Controls.Add(this.tbMin0);
            this.groupBox2.Controls.Add(this.tbStep0);
            this.groupBox2.Controls.Add(this.tbChannel0);
            this.groupBox2.Controls.Add(this.tbAddress0);
            this.groupBox2.Controls.Add(this.ckEnable0);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbMax6
            // 
            this.tbMax6.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax6, "tbMax6");
            this.tbMax6.Name = "tbMax6";
            this.tbMax6.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin6
            // 
            this.tbMin6.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin6, "tbMin6");
            this.tbMin6.Name = "tbMin6";
            this.tbMin6.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep6
            // 
            this.tbStep6.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep6, "tbStep6");
            this.tbStep6.Name = "tbStep6";
            this.tbStep6.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel6
            // 
            this.tbChannel6.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel6, "tbChannel6");
            this.tbChannel6.Name = "tbChannel6";
            this.tbChannel6.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress6
            // 
            this.tbAddress6.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbAddress6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbAddress6, "tbAddress6");
            this.tbAddress6.Name = "tbAddress6";
            this.tbAddress6.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable6
            // 
            this.ckEnable6.AccessibleDescription = IOManagerResources.EmptyText;
            this.ckEnable6.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.ckEnable6, "ckEnable6");
            this.ckEnable6.Name = "ckEnable6";
            // 
            // label14
            // 
            this.label14.AccessibleDescription = IOManagerResources.EmptyText;
            this.label14.AccessibleName = IOManagerResources.EmptyText;
            this.label14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbMax5
            // 
            this.tbMax5.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax5, "tbMax5");
            this.tbMax5.Name = "tbMax5";
            this.tbMax5.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin5
            // 
            this.tbMin5.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin5, "tbMin5");
            this.tbMin5.Name = "tbMin5";
            this.tbMin5.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep5
            // 
            this.tbStep5.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep5, "tbStep5");
            this.tbStep5.Name = "tbStep5";
            this.tbStep5.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel5
            // 
            this.tbChannel5.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel5, "tbChannel5");
            this.tbChannel5.Name = "tbChannel5";
            this.tbChannel5.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress5
            // 
            this.tbAddress5.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbAddress5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbAddress5, "tbAddress5");
            this.tbAddress5.Name = "tbAddress5";
            this.tbAddress5.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable5
            // 
            this.ckEnable5.AccessibleDescription = IOManagerResources.EmptyText;
            this.ckEnable5.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.ckEnable5, "ckEnable5");
            this.ckEnable5.Name = "ckEnable5";
            // 
            // label13
            // 
            this.label13.AccessibleDescription = IOManagerResources.EmptyText;
            this.label13.AccessibleName = IOManagerResources.EmptyText;
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbMax4
            // 
            this.tbMax4.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax4, "tbMax4");
            this.tbMax4.Name = "tbMax4";
            this.tbMax4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin4
            // 
            this.tbMin4.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin4, "tbMin4");
            this.tbMin4.Name = "tbMin4";
            this.tbMin4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep4
            // 
            this.tbStep4.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep4, "tbStep4");
            this.tbStep4.Name = "tbStep4";
            this.tbStep4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel4
            // 
            this.tbChannel4.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel4, "tbChannel4");
            this.tbChannel4.Name = "tbChannel4";
            this.tbChannel4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress4
            // 
            this.tbAddress4.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbAddress4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbAddress4, "tbAddress4");
            this.tbAddress4.Name = "tbAddress4";
            this.tbAddress4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable4
            // 
            this.ckEnable4.AccessibleDescription = IOManagerResources.EmptyText;
            this.ckEnable4.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.ckEnable4, "ckEnable4");
            this.ckEnable4.Name = "ckEnable4";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = IOManagerResources.EmptyText;
            this.label12.AccessibleName = IOManagerResources.EmptyText;
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbMax3
            // 
            this.tbMax3.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax3, "tbMax3");
            this.tbMax3.Name = "tbMax3";
            this.tbMax3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin3
            // 
            this.tbMin3.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin3, "tbMin3");
            this.tbMin3.Name = "tbMin3";
            this.tbMin3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep3
            // 
            this.tbStep3.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep3, "tbStep3");
            this.tbStep3.Name = "tbStep3";
            this.tbStep3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel3
            // 
            this.tbChannel3.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel3, "tbChannel3");
            this.tbChannel3.Name = "tbChannel3";
            this.tbChannel3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress3
            // 
            this.tbAddress3.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbAddress3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbAddress3, "tbAddress3");
            this.tbAddress3.Name = "tbAddress3";
            this.tbAddress3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable3
            // 
            this.ckEnable3.AccessibleDescription = IOManagerResources.EmptyText;
            this.ckEnable3.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.ckEnable3, "ckEnable3");
            this.ckEnable3.Name = "ckEnable3";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = IOManagerResources.EmptyText;
            this.label11.AccessibleName = IOManagerResources.EmptyText;
            this.label11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbMax2
            // 
            this.tbMax2.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax2, "tbMax2");
            this.tbMax2.Name = "tbMax2";
            this.tbMax2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin2
            // 
            this.tbMin2.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin2, "tbMin2");
            this.tbMin2.Name = "tbMin2";
            this.tbMin2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep2
            // 
            this.tbStep2.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep2, "tbStep2");
            this.tbStep2.Name = "tbStep2";
            this.tbStep2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel2
            // 
            this.tbChannel2.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel2, "tbChannel2");
            this.tbChannel2.Name = "tbChannel2";
            this.tbChannel2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress2
            // 
            this.tbAddress2.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbAddress2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbAddress2, "tbAddress2");
            this.tbAddress2.Name = "tbAddress2";
            this.tbAddress2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable2
            // 
            this.ckEnable2.AccessibleDescription = IOManagerResources.EmptyText;
            this.ckEnable2.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.ckEnable2, "ckEnable2");
            this.ckEnable2.Name = "ckEnable2";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = IOManagerResources.EmptyText;
            this.label10.AccessibleName = IOManagerResources.EmptyText;
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbMax1
            // 
            this.tbMax1.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMax1.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMax1, "tbMax1");
            this.tbMax1.Name = "tbMax1";
            this.tbMax1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin1
            // 
            this.tbMin1.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbMin1.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbMin1, "tbMin1");
            this.tbMin1.Name = "tbMin1";
            this.tbMin1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep1
            // 
            this.tbStep1.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbStep1.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbStep1, "tbStep1");
            this.tbStep1.Name = "tbStep1";
            this.tbStep1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel1
            // 
            this.tbChannel1.AccessibleDescription = IOManagerResources.EmptyText;
            this.tbChannel1.AccessibleName = IOManagerResources.EmptyText;
            resources.ApplyResources(this.tbChannel1, "tbChannel1");
            this.tbChannel1.Name = "tbChannel1";
            this.tbChannel1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress1
            // 
            resources.ApplyResources(this.tbAddress1, "tbAddress1");
            this.tbAddress1.Name = "tbAddress1";
            this.tbAddress1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable1
            // 
            resources.ApplyResources(this.ckEnable1, "ckEnable1");
            this.ckEnable1.Name = "ckEnable1";
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMax0
            // 
            resources.ApplyResources(this.tbMax0, "tbMax0");
            this.tbMax0.Name = "tbMax0";
            this.tbMax0.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbMin0
            // 
            resources.ApplyResources(this.tbMin0, "tbMin0");
            this.tbMin0.Name = "tbMin0";
            this.tbMin0.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIsInt);
            // 
            // tbStep0
            // 
            resources.ApplyResources(this.tbStep0, "tbStep0");
            this.tbStep0.Name = "tbStep0";
            this.tbStep0.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateStepSize);
            // 
            // tbChannel0
            // 
            resources.ApplyResources(this.tbChannel0, "tbChannel0");
            this.tbChannel0.Name = "tbChannel0";
            this.tbChannel0.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateType);
            // 
            // tbAddress0
            // 
            resources.ApplyResources(this.tbAddress0, "tbAddress0");
            this.tbAddress0.Name = "tbAddress0";
            this.tbAddress0.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateChannelNumber);
            // 
            // ckEnable0
            // 
            resources.ApplyResources(this.ckEnable0, "ckEnable0");
            this.ckEnable0.Name = "ckEnable0";
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_btUpload
            // 
            resources.ApplyResources(this.m_btUpload, "btUpload");
            this.m_btUpload.Name = "btUpload";
            this.m_btUpload.Click += new System.EventHandler(this.UploadIoConfig);
            // 
            // m_btOk
            // 
            resources.ApplyResources(this.m_btOk, "btOk");
            this.m_btOk.Name = "btOk";
            this.m_btOk.Click += new System.EventHandler(this.OkClicked);
            // 
            // m_btCancel
            // 
            resources.ApplyResources(this.m_btCancel, "btCancel");
            this.m_btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btCancel.Name = "btCancel";
            this.m_btCancel.Click += new System.EventHandler(this.CancelClicked);
            // 
            // m_modalErrorProvider
            // 
            this.m_modalErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.m_modalErrorProvider, "errorProvider1");
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.m_lblStatus, "lblStatus");
            this.m_lblStatus.Name = "lblStatus";
            // 
            // SimolinkUploadForm
            // 
            this.AcceptButton = this.m_btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_lblStatus);
            this.Controls.Add(this.m_btCancel);
            this.Controls.Add(this.m_btOk);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_btUpload);
            this.Name = "SimolinkUploadForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_modalErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
