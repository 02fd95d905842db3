using System.Windows.Forms;
using qualelia.Client;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
namespace belveRio {
    partial class iomjg : UserControl, iomih, iomid {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomjg));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabLinkInfo = new Crownwood.DotNetMagic.Controls.TabPage();
            this.ckLinkReconnect = new System.Windows.Forms.CheckBox();
            this.ckBgtRestart = new System.Windows.Forms.CheckBox();
            this.tbLinkStatus = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbFOError0 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbFOError1 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ckAutoDisableOnBrokenLink = new System.Windows.Forms.CheckBox();
            this.tbSoftVersion = new System.Windows.Forms.TextBox();
            this.lbVersion1 = new System.Windows.Forms.Label();
            this.tbPartnerName = new System.Windows.Forms.TextBox();
            this.lbBgName1 = new System.Windows.Forms.Label();
            this.tbOwnName = new System.Windows.Forms.TextBox();
            this.lbFobSD1 = new System.Windows.Forms.Label();
            this.tbBGTName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabProcInfo = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbIntCycle = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbDiagCmd = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbGenT = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbGenCmd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbResetT = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbResetCmd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDiagT = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbIntMaster = new System.Windows.Forms.TextBox();
            this.tbFWDes = new System.Windows.Forms.TextBox();
            this.tbMicro = new System.Windows.Forms.TextBox();
            this.tbLife = new System.Windows.Forms.TextBox();
            this.tbFWver = new System.Windows.Forms.TextBox();
            this.lblIntControl = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tbQualeliaVer = new System.Windows.Forms.TextBox();
            this.tbVerInfo = new System.Windows.Forms.TextBox();
            this.tbQualeliaDes = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbHWver = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbHWdes = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbIntExt = new System.Windows.Forms.TextBox();
            this.tbIntPci = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.btReset = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.tbMicroId = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabReport = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbKZS = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.tbBZS = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.tbEZU = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.tbENO = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.tbQTS = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.tbNCP = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.tbCDA = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tbCDM = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.tbRpSoft = new System.Windows.Forms.TextBox();
            this.lbVersion2 = new System.Windows.Forms.Label();
            this.tbRpValid = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.tbRpBgCS = new System.Windows.Forms.TextBox();
            this.lbBgName2 = new System.Windows.Forms.Label();
            this.tbRpBG = new System.Windows.Forms.TextBox();
            this.lbFobSD2 = new System.Windows.Forms.Label();
            this.tbRpBGT = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tbRpMode = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbRpInfo = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbRpPN = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.pnlReport = new System.Windows.Forms.Panel();
            this.tabCmd = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tbCmdFlAck = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.tbCmdFlReq = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.tbCmdBitAck = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.tbCmdBitReq = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.tbCmdAckInfo = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.tbCmdValid = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.tbCmdInfo = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.tbCmdPN = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.pnlCmd = new System.Windows.Forms.Panel();
            this.tabData = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btDataReset = new System.Windows.Forms.Button();
            this.tbDataPerc = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.tbDataCompl = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.tbDataIncompl = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.tbDataInt = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.tbDataTimebase = new System.Windows.Forms.TextBox();
            this.label54 = new System.Windows.Forms.Label();
            this.tbDataValid = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.tbDataInfo = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.tbDataPN = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.pnlData = new System.Windows.Forms.Panel();
            this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btCentralReport = new System.Windows.Forms.Button();
            this.configTree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.tabChannels = new Crownwood.DotNetMagic.Controls.TabPage();
            this.lbSearch = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbChanError = new System.Windows.Forms.TextBox();
            this.label61 = new System.Windows.Forms.Label();
            this.tbChanSoft = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.tbChanCycle = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.tbChanBG = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.tbChanBGT = new System.Windows.Forms.TextBox();
            this.label60 = new System.Windows.Forms.Label();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbChanSearch = new System.Windows.Forms.TextBox();
            this.channelGrid = new DevExpress.XtraGrid.GridControl();
            this.channelView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colChannel = new GridColumn();
            this.colBGT = new GridColumn();
            this.colPN = new GridColumn();
            this.colLength = new GridColumn();
            this.colMode = new GridColumn();
            this.colStatus = new GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tabTiming = new Crownwood.DotNetMagic.Controls.TabPage();
            this.progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.label56 = new System.Windows.Forms.Label();
            this.tbPdaCycleTime = new System.Windows.Forms.TextBox();
            this.label62 = new System.Windows.Forms.Label();
            this.gridTimings = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new GridColumn();
            this.gridColumn2 = new GridColumn();
            this.gridColumn3 = new GridColumn();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabControl1.SuspendLayout();
            this.tabLinkInfo.SuspendLayout();
            this.tabProcInfo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabReport.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabCmd.SuspendLayout();
            this.tabData.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.tabChannels.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.tabTiming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTimings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabLinkInfo,
            this.tabProcInfo,
            this.tabReport,
            this.tabCmd,
            this.tabData,
            this.tabConfig,
            this.tabChannels,
            this.tabTiming,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabLinkInfo
            // 
            this.tabLinkInfo.Controls.Add(this.ckLinkReconnect);
            this.tabLinkInfo.Controls.Add(this.ckBgtRestart);
            this.tabLinkInfo.Controls.Add(this.tbLinkStatus);
            this.tabLinkInfo.Controls.Add(this.label13);
            this.tabLinkInfo.Controls.Add(this.tbFOError0);
            this.tabLinkInfo.Controls.Add(this.label7);
            this.tabLinkInfo.Controls.Add(this.tbFOError1);
            this.tabLinkInfo.Controls.Add(this.label8);
            this.tabLinkInfo.Controls.Add(this.ckAutoDisableOnBrokenLink);
            this.tabLinkInfo.Controls.Add(this.tbSoftVersion);
            this.tabLinkInfo.Controls.Add(this.lbVersion1);
            this.tabLinkInfo.Controls.Add(this.tbPartnerName);
            this.tabLinkInfo.Controls.Add(this.lbBgName1);
            this.tabLinkInfo.Controls.Add(this.tbOwnName);
            this.tabLinkInfo.Controls.Add(this.lbFobSD1);
            this.tabLinkInfo.Controls.Add(this.tbBGTName);
            this.tabLinkInfo.Controls.Add(this.label9);
            this.tabLinkInfo.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabLinkInfo.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabLinkInfo.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabLinkInfo, "tabLinkInfo");
            this.tabLinkInfo.Name = "tabLinkInfo";
            this.tabLinkInfo.SelectBackColor = System.Drawing.Color.Empty;
            this.tabLinkInfo.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabLinkInfo.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // ckLinkReconnect
            // 
            resources.ApplyResources(this.ckLinkReconnect, "ckLinkReconnect");
            this.ckLinkReconnect.Name = "ckLinkReconnect";
            // 
            // ckBgtRestart
            // 
            resources.ApplyResources(this.ckBgtRestart, "ckBgtRestart");
            this.ckBgtRestart.Name = "ckBgtRestart";
            // 
            // tbLinkStatus
            // 
            resources.ApplyResources(this.tbLinkStatus, "tbLinkStatus");
            this.tbLinkStatus.Name = "tbLinkStatus";
            this.tbLinkStatus.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbFOError0
            // 
            resources.ApplyResources(this.tbFOError0, "tbFOError0");
            this.tbFOError0.Name = "tbFOError0";
            this.tbFOError0.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbFOError1
            // 
            resources.ApplyResources(this.tbFOError1, "tbFOError1");
            this.tbFOError1.Name = "tbFOError1";
            this.tbFOError1.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // ckAutoDisableOnBrokenLink
            // 
            resources.ApplyResources(this.ckAutoDisableOnBrokenLink, "ckAutoDisableOnBrokenLink");
            this.ckAutoDisableOnBrokenLink.Name = "ckAutoDisableOnBrokenLink";
            // 
            // tbSoftVersion
            // 
            resources.ApplyResources(this.tbSoftVersion, "tbSoftVersion");
            this.tbSoftVersion.Name = "tbSoftVersion";
            // 
            // lbVersion1
            // 
            resources.ApplyResources(this.lbVersion1, "lbVersion1");
            this.lbVersion1.Name = "lbVersion1";
            // 
            // tbPartnerName
            // 
            resources.ApplyResources(this.tbPartnerName, "tbPartnerName");
            this.tbPartnerName.Name = "tbPartnerName";
            // 
            // lbBgName1
            // 
            resources.ApplyResources(this.lbBgName1, "lbBgName1");
            this.lbBgName1.Name = "lbBgName1";
            // 
            // tbOwnName
            // 
            resources.ApplyResources(this.tbOwnName, "tbOwnName");
            this.tbOwnName.Name = "tbOwnName";
            // 
            // lbFobSD1
            // 
            resources.ApplyResources(this.lbFobSD1, "lbFobSD1");
            this.lbFobSD1.Name = "lbFobSD1";
            // 
            // tbBGTName
            // 
            resources.ApplyResources(this.tbBGTName, "tbBGTName");
            this.tbBGTName.Name = "tbBGTName";
            this.tbBGTName.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tabProcInfo
            // 
            this.tabProcInfo.Controls.Add(this.groupBox2);
            this.tabProcInfo.Controls.Add(this.tbIntMaster);
            this.tabProcInfo.Controls.Add(this.tbFWDes);
            this.tabProcInfo.Controls.Add(this.tbMicro);
            this.tabProcInfo.Controls.Add(this.tbLife);
            this.tabProcInfo.Controls.Add(this.tbFWver);
            this.tabProcInfo.Controls.Add(this.lblIntControl);
            this.tabProcInfo.Controls.Add(this.label21);
            this.tabProcInfo.Controls.Add(this.tbQualeliaVer);
            this.tabProcInfo.Controls.Add(this.tbVerInfo);
            this.tabProcInfo.Controls.Add(this.tbQualeliaDes);
            this.tabProcInfo.Controls.Add(this.label20);
            this.tabProcInfo.Controls.Add(this.tbHWver);
            this.tabProcInfo.Controls.Add(this.label15);
            this.tabProcInfo.Controls.Add(this.tbHWdes);
            this.tabProcInfo.Controls.Add(this.label19);
            this.tabProcInfo.Controls.Add(this.tbIntExt);
            this.tabProcInfo.Controls.Add(this.tbIntPci);
            this.tabProcInfo.Controls.Add(this.label22);
            this.tabProcInfo.Controls.Add(this.tbAddress);
            this.tabProcInfo.Controls.Add(this.btReset);
            this.tabProcInfo.Controls.Add(this.label17);
            this.tabProcInfo.Controls.Add(this.label16);
            this.tabProcInfo.Controls.Add(this.tbMicroId);
            this.tabProcInfo.Controls.Add(this.label14);
            this.tabProcInfo.Controls.Add(this.groupBox1);
            this.tabProcInfo.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabProcInfo.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabProcInfo.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabProcInfo, "tabProcInfo");
            this.tabProcInfo.Name = "tabProcInfo";
            this.tabProcInfo.SelectBackColor = System.Drawing.Color.Empty;
            this.tabProcInfo.Selected = false;
            this.tabProcInfo.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabProcInfo.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbIntCycle);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.tbDiagCmd);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.tbGenT);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tbGenCmd);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbResetT);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbResetCmd);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.tbDiagT);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbIntCycle
            // 
            resources.ApplyResources(this.tbIntCycle, "tbIntCycle");
            this.tbIntCycle.Name = "tbIntCycle";
            this.tbIntCycle.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // tbDiagCmd
            // 
            resources.ApplyResources(this.tbDiagCmd, "tbDiagCmd");
            this.tbDiagCmd.Name = "tbDiagCmd";
            this.tbDiagCmd.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbGenT
            // 
            resources.ApplyResources(this.tbGenT, "tbGenT");
            this.tbGenT.Name = "tbGenT";
            this.tbGenT.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbGenCmd
            // 
            resources.ApplyResources(this.tbGenCmd, "tbGenCmd");
            this.tbGenCmd.Name = "tbGenCmd";
            this.tbGenCmd.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbResetT
            // 
            resources.ApplyResources(this.tbResetT, "tbResetT");
            this.tbResetT.Name = "tbResetT";
            this.tbResetT.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbResetCmd
            // 
            resources.ApplyResources(this.tbResetCmd, "tbResetCmd");
            this.tbResetCmd.Name = "tbResetCmd";
            this.tbResetCmd.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbDiagT
            // 
            resources.ApplyResources(this.tbDiagT, "tbDiagT");
            this.tbDiagT.Name = "tbDiagT";
            this.tbDiagT.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbIntMaster
            // 
            resources.ApplyResources(this.tbIntMaster, "tbIntMaster");
            this.tbIntMaster.Name = "tbIntMaster";
            this.tbIntMaster.ReadOnly = true;
            // 
            // tbFWDes
            // 
            resources.ApplyResources(this.tbFWDes, "tbFWDes");
            this.tbFWDes.Name = "tbFWDes";
            this.tbFWDes.ReadOnly = true;
            // 
            // tbMicro
            // 
            resources.ApplyResources(this.tbMicro, "tbMicro");
            this.tbMicro.Name = "tbMicro";
            this.tbMicro.ReadOnly = true;
            // 
            // tbLife
            // 
            resources.ApplyResources(this.tbLife, "tbLife");
            this.tbLife.Name = "tbLife";
            this.tbLife.ReadOnly = true;
            // 
            // tbFWver
            // 
            resources.ApplyResources(this.tbFWver, "tbFWver");
            this.tbFWver.Name = "tbFWver";
            this.tbFWver.ReadOnly = true;
            // 
            // lblIntControl
            // 
            resources.ApplyResources(this.lblIntControl, "lblIntControl");
            this.lblIntControl.Name = "lblIntControl";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbQualeliaVer
            // 
            resources.ApplyResources(this.tbQualeliaVer, "tbQualeliaVer");
            this.tbQualeliaVer.Name = "tbQualeliaVer";
            this.tbQualeliaVer.ReadOnly = true;
            // 
            // tbVerInfo
            // 
            resources.ApplyResources(this.tbVerInfo, "tbVerInfo");
            this.tbVerInfo.Name = "tbVerInfo";
            this.tbVerInfo.ReadOnly = true;
            // 
            // tbQualeliaDes
            // 
            resources.ApplyResources(this.tbQualeliaDes, "tbQualeliaDes");
            this.tbQualeliaDes.Name = "tbQualeliaDes";
            this.tbQualeliaDes.ReadOnly = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbHWver
            // 
            resources.ApplyResources(this.tbHWver, "tbHWver");
            this.tbHWver.Name = "tbHWver";
            this.tbHWver.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbHWdes
            // 
            resources.ApplyResources(this.tbHWdes, "tbHWdes");
            this.tbHWdes.Name = "tbHWdes";
            this.tbHWdes.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // tbIntExt
            // 
            resources.ApplyResources(this.tbIntExt, "tbIntExt");
            this.tbIntExt.Name = "tbIntExt";
            this.tbIntExt.ReadOnly = true;
            // 
            // tbIntPci
            // 
            resources.ApplyResources(this.tbIntPci, "tbIntPci");
            this.tbIntPci.Name = "tbIntPci";
            this.tbIntPci.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.ReadOnly = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbMicroId
            // 
            resources.ApplyResources(this.tbMicroId, "tbMicroId");
            this.tbMicroId.Name = "tbMicroId";
            this.tbMicroId.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tabReport
            // 
            this.tabReport.Controls.Add(this.groupBox3);
            this.tabReport.Controls.Add(this.tbRpSoft);
            this.tabReport.Controls.Add(this.lbVersion2);
            this.tabReport.Controls.Add(this.tbRpValid);
            this.tabReport.Controls.Add(this.label29);
            this.tabReport.Controls.Add(this.tbRpBgCS);
            this.tabReport.Controls.Add(this.lbBgName2);
            this.tabReport.Controls.Add(this.tbRpBG);
            this.tabReport.Controls.Add(this.lbFobSD2);
            this.tabReport.Controls.Add(this.tbRpBGT);
            this.tabReport.Controls.Add(this.label26);
            this.tabReport.Controls.Add(this.tbRpMode);
            this.tabReport.Controls.Add(this.label25);
            this.tabReport.Controls.Add(this.tbRpInfo);
            this.tabReport.Controls.Add(this.label24);
            this.tabReport.Controls.Add(this.tbRpPN);
            this.tabReport.Controls.Add(this.label23);
            this.tabReport.Controls.Add(this.pnlReport);
            this.tabReport.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabReport.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabReport.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabReport, "tabReport");
            this.tabReport.Name = "tabReport";
            this.tabReport.SelectBackColor = System.Drawing.Color.Empty;
            this.tabReport.Selected = false;
            this.tabReport.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabReport.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbKZS);
            this.groupBox3.Controls.Add(this.label38);
            this.groupBox3.Controls.Add(this.tbBZS);
            this.groupBox3.Controls.Add(this.label37);
            this.groupBox3.Controls.Add(this.tbEZU);
            this.groupBox3.Controls.Add(this.label36);
            this.groupBox3.Controls.Add(this.tbENO);
            this.groupBox3.Controls.Add(this.label35);
            this.groupBox3.Controls.Add(this.tbQTS);
            this.groupBox3.Controls.Add(this.label34);
            this.groupBox3.Controls.Add(this.tbNCP);
            this.groupBox3.Controls.Add(this.label33);
            this.groupBox3.Controls.Add(this.tbCDA);
            this.groupBox3.Controls.Add(this.label32);
            this.groupBox3.Controls.Add(this.tbCDM);
            this.groupBox3.Controls.Add(this.label31);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tbKZS
            // 
            resources.ApplyResources(this.tbKZS, "tbKZS");
            this.tbKZS.Name = "tbKZS";
            this.tbKZS.ReadOnly = true;
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // tbBZS
            // 
            resources.ApplyResources(this.tbBZS, "tbBZS");
            this.tbBZS.Name = "tbBZS";
            this.tbBZS.ReadOnly = true;
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // tbEZU
            // 
            resources.ApplyResources(this.tbEZU, "tbEZU");
            this.tbEZU.Name = "tbEZU";
            this.tbEZU.ReadOnly = true;
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // tbENO
            // 
            resources.ApplyResources(this.tbENO, "tbENO");
            this.tbENO.Name = "tbENO";
            this.tbENO.ReadOnly = true;
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // tbQTS
            // 
            resources.ApplyResources(this.tbQTS, "tbQTS");
            this.tbQTS.Name = "tbQTS";
            this.tbQTS.ReadOnly = true;
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // tbNCP
            // 
            resources.ApplyResources(this.tbNCP, "tbNCP");
            this.tbNCP.Name = "tbNCP";
            this.tbNCP.ReadOnly = true;
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // tbCDA
            // 
            resources.ApplyResources(this.tbCDA, "tbCDA");
            this.tbCDA.Name = "tbCDA";
            this.tbCDA.ReadOnly = true;
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // tbCDM
            // 
            resources.ApplyResources(this.tbCDM, "tbCDM");
            this.tbCDM.Name = "tbCDM";
            this.tbCDM.ReadOnly = true;
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // tbRpSoft
            // 
            resources.ApplyResources(this.tbRpSoft, "tbRpSoft");
            this.tbRpSoft.Name = "tbRpSoft";
            this.tbRpSoft.ReadOnly = true;
            // 
            // lbVersion2
            // 
            resources.ApplyResources(this.lbVersion2, "lbVersion2");
            this.lbVersion2.Name = "lbVersion2";
            // 
            // tbRpValid
            // 
            resources.ApplyResources(this.tbRpValid, "tbRpValid");
            this.tbRpValid.Name = "tbRpValid";
            this.tbRpValid.ReadOnly = true;
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // tbRpBgCS
            // 
            resources.ApplyResources(this.tbRpBgCS, "tbRpBgCS");
            this.tbRpBgCS.Name = "tbRpBgCS";
            this.tbRpBgCS.ReadOnly = true;
            // 
            // lbBgName2
            // 
            resources.ApplyResources(this.lbBgName2, "lbBgName2");
            this.lbBgName2.Name = "lbBgName2";
            // 
            // tbRpBG
            // 
            resources.ApplyResources(this.tbRpBG, "tbRpBG");
            this.tbRpBG.Name = "tbRpBG";
            this.tbRpBG.ReadOnly = true;
            // 
            // lbFobSD2
            // 
            resources.ApplyResources(this.lbFobSD2, "lbFobSD2");
            this.lbFobSD2.Name = "lbFobSD2";
            // 
            // tbRpBGT
            // 
            resources.ApplyResources(this.tbRpBGT, "tbRpBGT");
            this.tbRpBGT.Name = "tbRpBGT";
            this.tbRpBGT.ReadOnly = true;
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // tbRpMode
            // 
            resources.ApplyResources(this.tbRpMode, "tbRpMode");
            this.tbRpMode.Name = "tbRpMode";
            this.tbRpMode.ReadOnly = true;
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbRpInfo
            // 
            resources.ApplyResources(this.tbRpInfo, "tbRpInfo");
            this.tbRpInfo.Name = "tbRpInfo";
            this.tbRpInfo.ReadOnly = true;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // tbRpPN
            // 
            resources.ApplyResources(this.tbRpPN, "tbRpPN");
            this.tbRpPN.Name = "tbRpPN";
            this.tbRpPN.ReadOnly = true;
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // pnlReport
            // 
            resources.ApplyResources(this.pnlReport, "pnlReport");
            this.pnlReport.Name = "pnlReport";
            // 
            // tabCmd
            // 
            this.tabCmd.Controls.Add(this.tbCmdFlAck);
            this.tabCmd.Controls.Add(this.label46);
            this.tabCmd.Controls.Add(this.tbCmdFlReq);
            this.tabCmd.Controls.Add(this.label47);
            this.tabCmd.Controls.Add(this.tbCmdBitAck);
            this.tabCmd.Controls.Add(this.label44);
            this.tabCmd.Controls.Add(this.tbCmdBitReq);
            this.tabCmd.Controls.Add(this.label45);
            this.tabCmd.Controls.Add(this.tbCmdAckInfo);
            this.tabCmd.Controls.Add(this.label42);
            this.tabCmd.Controls.Add(this.tbCmdValid);
            this.tabCmd.Controls.Add(this.label39);
            this.tabCmd.Controls.Add(this.tbCmdInfo);
            this.tabCmd.Controls.Add(this.label40);
            this.tabCmd.Controls.Add(this.tbCmdPN);
            this.tabCmd.Controls.Add(this.label41);
            this.tabCmd.Controls.Add(this.pnlCmd);
            this.tabCmd.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabCmd.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabCmd.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabCmd, "tabCmd");
            this.tabCmd.Name = "tabCmd";
            this.tabCmd.SelectBackColor = System.Drawing.Color.Empty;
            this.tabCmd.Selected = false;
            this.tabCmd.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabCmd.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tbCmdFlAck
            // 
            resources.ApplyResources(this.tbCmdFlAck, "tbCmdFlAck");
            this.tbCmdFlAck.Name = "tbCmdFlAck";
            this.tbCmdFlAck.ReadOnly = true;
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // tbCmdFlReq
            // 
            resources.ApplyResources(this.tbCmdFlReq, "tbCmdFlReq");
            this.tbCmdFlReq.Name = "tbCmdFlReq";
            this.tbCmdFlReq.ReadOnly = true;
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // tbCmdBitAck
            // 
            resources.ApplyResources(this.tbCmdBitAck, "tbCmdBitAck");
            this.tbCmdBitAck.Name = "tbCmdBitAck";
            this.tbCmdBitAck.ReadOnly = true;
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // tbCmdBitReq
            // 
            resources.ApplyResources(this.tbCmdBitReq, "tbCmdBitReq");
            this.tbCmdBitReq.Name = "tbCmdBitReq";
            this.tbCmdBitReq.ReadOnly = true;
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // tbCmdAckInfo
            // 
            resources.ApplyResources(this.tbCmdAckInfo, "tbCmdAckInfo");
            this.tbCmdAckInfo.Name = "tbCmdAckInfo";
            this.tbCmdAckInfo.ReadOnly = true;
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // tbCmdValid
            // 
            resources.ApplyResources(this.tbCmdValid, "tbCmdValid");
            this.tbCmdValid.Name = "tbCmdValid";
            this.tbCmdValid.ReadOnly = true;
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // tbCmdInfo
            // 
            resources.ApplyResources(this.tbCmdInfo, "tbCmdInfo");
            this.tbCmdInfo.Name = "tbCmdInfo";
            this.tbCmdInfo.ReadOnly = true;
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // tbCmdPN
            // 
            resources.ApplyResources(this.tbCmdPN, "tbCmdPN");
            this.tbCmdPN.Name = "tbCmdPN";
            this.tbCmdPN.ReadOnly = true;
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // pnlCmd
            // 
            resources.ApplyResources(this.pnlCmd, "pnlCmd");
            this.pnlCmd.Name = "pnlCmd";
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.btDataReset);
            this.tabData.Controls.Add(this.tbDataPerc);
            this.tabData.Controls.Add(this.label50);
            this.tabData.Controls.Add(this.tbDataCompl);
            this.tabData.Controls.Add(this.label51);
            this.tabData.Controls.Add(this.tbDataIncompl);
            this.tabData.Controls.Add(this.label52);
            this.tabData.Controls.Add(this.tbDataInt);
            this.tabData.Controls.Add(this.label53);
            this.tabData.Controls.Add(this.tbDataTimebase);
            this.tabData.Controls.Add(this.label54);
            this.tabData.Controls.Add(this.tbDataValid);
            this.tabData.Controls.Add(this.label43);
            this.tabData.Controls.Add(this.tbDataInfo);
            this.tabData.Controls.Add(this.label48);
            this.tabData.Controls.Add(this.tbDataPN);
            this.tabData.Controls.Add(this.label49);
            this.tabData.Controls.Add(this.pnlData);
            this.tabData.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabData.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabData.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabData, "tabData");
            this.tabData.Name = "tabData";
            this.tabData.SelectBackColor = System.Drawing.Color.Empty;
            this.tabData.Selected = false;
            this.tabData.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabData.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btDataReset
            // 
            resources.ApplyResources(this.btDataReset, "btDataReset");
            this.btDataReset.Name = "btDataReset";
            this.btDataReset.Click += new System.EventHandler(this.btDataReset_Click);
            // 
            // tbDataPerc
            // 
            resources.ApplyResources(this.tbDataPerc, "tbDataPerc");
            this.tbDataPerc.Name = "tbDataPerc";
            this.tbDataPerc.ReadOnly = true;
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // tbDataCompl
            // 
            resources.ApplyResources(this.tbDataCompl, "tbDataCompl");
            this.tbDataCompl.Name = "tbDataCompl";
            this.tbDataCompl.ReadOnly = true;
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // tbDataIncompl
            // 
            resources.ApplyResources(this.tbDataIncompl, "tbDataIncompl");
            this.tbDataIncompl.Name = "tbDataIncompl";
            this.tbDataIncompl.ReadOnly = true;
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // tbDataInt
            // 
            resources.ApplyResources(this.tbDataInt, "tbDataInt");
            this.tbDataInt.Name = "tbDataInt";
            this.tbDataInt.ReadOnly = true;
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // tbDataTimebase
            // 
            resources.ApplyResources(this.tbDataTimebase, "tbDataTimebase");
            this.tbDataTimebase.Name = "tbDataTimebase";
            this.tbDataTimebase.ReadOnly = true;
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // tbDataValid
            // 
            resources.ApplyResources(this.tbDataValid, "tbDataValid");
            this.tbDataValid.Name = "tbDataValid";
            this.tbDataValid.ReadOnly = true;
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // tbDataInfo
            // 
            resources.ApplyResources(this.tbDataInfo, "tbDataInfo");
            this.tbDataInfo.Name = "tbDataInfo";
            this.tbDataInfo.ReadOnly = true;
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // tbDataPN
            // 
            resources.ApplyResources(this.tbDataPN, "tbDataPN");
            this.tbDataPN.Name = "tbDataPN";
            this.tbDataPN.ReadOnly = true;
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // pnlData
            // 
            resources.ApplyResources(this.pnlData, "pnlData");
            this.pnlData.Name = "pnlData";
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.btCentralReport);
            this.tabConfig.Controls.Add(this.configTree);
            this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfig.Selected = false;
            this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btCentralReport
            // 
            resources.ApplyResources(this.btCentralReport, "btCentralReport");
            this.btCentralReport.Name = "btCentralReport";
            this.btCentralReport.Click += new System.EventHandler(this.btCentralReport_Click);
            // 
            // configTree
            // 
            resources.ApplyResources(this.configTree, "configTree");
            this.configTree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
            this.configTree.FocusNode = null;
            this.configTree.HideLineNodes = null;
            this.configTree.HotBackColor = System.Drawing.Color.Empty;
            this.configTree.HotForeColor = System.Drawing.Color.Empty;
            this.configTree.HotTrack = false;
            this.configTree.LabelEdit = false;
            this.configTree.Name = "configTree";
            this.configTree.SelectedNode = null;
            this.configTree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.configTree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
            this.configTree.SelectOnGotFocus = true;
            // 
            // tabChannels
            // 
            this.tabChannels.Controls.Add(this.lbSearch);
            this.tabChannels.Controls.Add(this.label55);
            this.tabChannels.Controls.Add(this.groupBox4);
            this.tabChannels.Controls.Add(this.btSearch);
            this.tabChannels.Controls.Add(this.tbChanSearch);
            this.tabChannels.Controls.Add(this.channelGrid);
            this.tabChannels.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabChannels.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabChannels.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabChannels, "tabChannels");
            this.tabChannels.Name = "tabChannels";
            this.tabChannels.SelectBackColor = System.Drawing.Color.Empty;
            this.tabChannels.Selected = false;
            this.tabChannels.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabChannels.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // lbSearch
            // 
            resources.ApplyResources(this.lbSearch, "lbSearch");
            this.lbSearch.Name = "lbSearch";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.tbChanError);
            this.groupBox4.Controls.Add(this.label61);
            this.groupBox4.Controls.Add(this.tbChanSoft);
            this.groupBox4.Controls.Add(this.label57);
            this.groupBox4.Controls.Add(this.tbChanCycle);
            this.groupBox4.Controls.Add(this.label58);
            this.groupBox4.Controls.Add(this.tbChanBG);
            this.groupBox4.Controls.Add(this.label59);
            this.groupBox4.Controls.Add(this.tbChanBGT);
            this.groupBox4.Controls.Add(this.label60);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // tbChanError
            // 
            resources.ApplyResources(this.tbChanError, "tbChanError");
            this.tbChanError.Name = "tbChanError";
            this.tbChanError.ReadOnly = true;
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            // 
            // tbChanSoft
            // 
            resources.ApplyResources(this.tbChanSoft, "tbChanSoft");
            this.tbChanSoft.Name = "tbChanSoft";
            this.tbChanSoft.ReadOnly = true;
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            // 
            // tbChanCycle
            // 
            resources.ApplyResources(this.tbChanCycle, "tbChanCycle");
            this.tbChanCycle.Name = "tbChanCycle";
            this.tbChanCycle.ReadOnly = true;
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            // 
            // tbChanBG
            // 
            resources.ApplyResources(this.tbChanBG, "tbChanBG");
            this.tbChanBG.Name = "tbChanBG";
            this.tbChanBG.ReadOnly = true;
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            // 
            // tbChanBGT
            // 
            resources.ApplyResources(this.tbChanBGT, "tbChanBGT");
            this.tbChanBGT.Name = "tbChanBGT";
            this.tbChanBGT.ReadOnly = true;
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // tbChanSearch
            // 
            resources.ApplyResources(this.tbChanSearch, "tbChanSearch");
            this.tbChanSearch.Name = "tbChanSearch";
            // 
            // channelGrid
            // 
            resources.ApplyResources(this.channelGrid, "channelGrid");
            // 
            // 
            // 
            this.channelGrid.EmbeddedNavigator.Name = IOManagerResources.iomkg;
            this.channelGrid.MainView = this.channelView;
            this.channelGrid.Name = "channelGrid";
            this.channelGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.channelGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.channelView});
            // 
            // channelView
            // 
            this.channelView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colChannel,
            this.colBGT,
            this.colPN,
            this.colLength,
            this.colMode,
            this.colStatus});
            this.channelView.GridControl = this.channelGrid;
            resources.ApplyResources(this.channelView, "channelView");
            this.channelView.Name = "channelView";
            this.channelView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.channelView.OptionsBehavior.Editable = false;
            this.channelView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.channelView.OptionsDetail.EnableMasterViewMode = false;
            this.channelView.OptionsMenu.EnableColumnMenu = false;
            this.channelView.OptionsMenu.EnableFooterMenu = false;
            this.channelView.OptionsMenu.EnableGroupPanelMenu = false;
            this.channelView.OptionsNavigation.AutoMoveRowFocus = false;
            this.channelView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.channelView.OptionsView.ShowIndicator = false;
            this.channelView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            // 
            // colChannel
            // 
            this.colChannel.FieldName = "ChannelName";
            resources.ApplyResources(this.colChannel, "colChannel");
            this.colChannel.Name = "colChannel";
            // 
            // colBGT
            // 
            this.colBGT.FieldName = "BgtName";
            resources.ApplyResources(this.colBGT, "colBGT");
            this.colBGT.Name = "colBGT";
            // 
            // colPN
            // 
            this.colPN.FieldName = "PNName";
            resources.ApplyResources(this.colPN, "colPN");
            this.colPN.Name = "colPN";
            // 
            // colLength
            // 
            this.colLength.FieldName = "Length";
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.Name = "colLength";
            // 
            // colMode
            // 
            this.colMode.FieldName = "Mode";
            resources.ApplyResources(this.colMode, "colMode");
            this.colMode.Name = "colMode";
            // 
            // colStatus
            // 
            this.colStatus.FieldName = "Status";
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tabTiming
            // 
            this.tabTiming.Controls.Add(this.progress);
            this.tabTiming.Controls.Add(this.btResetCounters);
            this.tabTiming.Controls.Add(this.label56);
            this.tabTiming.Controls.Add(this.tbPdaCycleTime);
            this.tabTiming.Controls.Add(this.label62);
            this.tabTiming.Controls.Add(this.gridTimings);
            this.tabTiming.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabTiming.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabTiming.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabTiming, "tabTiming");
            this.tabTiming.Name = "tabTiming";
            this.tabTiming.SelectBackColor = System.Drawing.Color.Empty;
            this.tabTiming.Selected = false;
            this.tabTiming.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabTiming.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // progress
            // 
            resources.ApplyResources(this.progress, "progress");
            this.progress.Name = "progress";
            this.progress.Properties.EndColor = System.Drawing.Color.Chartreuse;
            this.progress.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.progress.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progress.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.progress.Properties.ShowTitle = true;
            this.progress.Properties.StartColor = System.Drawing.Color.Chartreuse;
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // tbPdaCycleTime
            // 
            resources.ApplyResources(this.tbPdaCycleTime, "tbPdaCycleTime");
            this.tbPdaCycleTime.Name = "tbPdaCycleTime";
            this.tbPdaCycleTime.ReadOnly = true;
            // 
            // label62
            // 
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            // 
            // gridTimings
            // 
            resources.ApplyResources(this.gridTimings, "gridTimings");
            // 
            // 
            // 
            this.gridTimings.EmbeddedNavigator.Name = IOManagerResources.iomkg;
            this.gridTimings.MainView = this.gridView1;
            this.gridTimings.Name = "gridTimings";
            this.gridTimings.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridTimings;
            resources.ApplyResources(this.gridView1, "gridView1");
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // 
            // gridColumn1
            // 
            this.gridColumn1.FieldName = "PNName";
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridColumn2
            // 
            this.gridColumn2.FieldName = "ValidData";
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.Name = "gridColumn2";
            // 
            // gridColumn3
            // 
            this.gridColumn3.FieldName = "ValidDataCounter";
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.Name = "gridColumn3";
            // 
            // tabHex
            // 
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabHex, "tabHex");
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "FobSDInterfaceLinkControl";
            this.tabControl1.ResumeLayout(false);
            this.tabLinkInfo.ResumeLayout(false);
            this.tabLinkInfo.PerformLayout();
            this.tabProcInfo.ResumeLayout(false);
            this.tabProcInfo.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabReport.ResumeLayout(false);
            this.tabReport.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabCmd.ResumeLayout(false);
            this.tabCmd.PerformLayout();
            this.tabData.ResumeLayout(false);
            this.tabData.PerformLayout();
            this.tabConfig.ResumeLayout(false);
            this.tabChannels.ResumeLayout(false);
            this.tabChannels.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.tabTiming.ResumeLayout(false);
            this.tabTiming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTimings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Controls
        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private TextBox tbIntMaster;
        private TextBox tbFWDes;
        private TextBox tbMicro;
        private TextBox tbLife;
        private TextBox tbFWver;
        private Label lblIntControl;
        private Label label21;
        private TextBox tbQualeliaVer;
        private TextBox tbVerInfo;
        private TextBox tbQualeliaDes;
        private Label label20;
        private TextBox tbHWver;
        private Label label15;
        private TextBox tbHWdes;
        private Label label19;
        private TextBox tbIntExt;
        private TextBox tbIntPci;
        private Label label22;
        private TextBox tbAddress;
        private Button btReset;
        private Label label17;
        private Label label16;
        private TextBox tbMicroId;
        private Label label14;
        protected Crownwood.DotNetMagic.Controls.TabPage tabHex;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox tbDiagCmd;
        private Label label6;
        private TextBox tbGenT;
        private Label label5;
        private TextBox tbGenCmd;
        private Label label4;
        private TextBox tbResetT;
        private Label label3;
        private TextBox tbResetCmd;
        private Label label2;
        private TextBox tbDiagT;
        private Label label1;
        private Label label9;
        protected TextBox tbBGTName;
        protected TextBox tbOwnName;
        protected TextBox tbPartnerName;
        protected TextBox tbSoftVersion;
        protected CheckBox ckAutoDisableOnBrokenLink;
        protected Crownwood.DotNetMagic.Controls.TabPage tabReport;
        protected Crownwood.DotNetMagic.Controls.TabPage tabData;
        protected Crownwood.DotNetMagic.Controls.TabPage tabConfig;
        protected Crownwood.DotNetMagic.Controls.TabPage tabChannels;
        protected Crownwood.DotNetMagic.Controls.TabPage tabTiming;
        protected Crownwood.DotNetMagic.Controls.TabPage tabLinkInfo;
        private TextBox tbFOError1;
        private Label label8;
        protected Crownwood.DotNetMagic.Controls.TabPage tabProcInfo;
        private TextBox tbLinkStatus;
        private Label label13;
        private TextBox tbFOError0;
        private Label label7;
        private TextBox tbIntCycle;
        private Label label18;
        private Panel pnlReport;
        private Label label23;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label29;
        private TextBox tbRpPN;
        private TextBox tbRpValid;
        private GroupBox groupBox3;
        private Label label31;
        private Label label32;
        private Label label33;
        private Label label34;
        private Label label35;
        private Label label36;
        private Label label37;
        private Label label38;
        private TextBox tbRpInfo;
        private TextBox tbRpMode;
        private TextBox tbRpBGT;
        private TextBox tbRpBG;
        private TextBox tbRpBgCS;
        private TextBox tbRpSoft;
        private TextBox tbCDM;
        private TextBox tbCDA;
        private TextBox tbNCP;
        private TextBox tbQTS;
        private TextBox tbENO;
        private TextBox tbEZU;
        private TextBox tbBZS;
        private TextBox tbKZS;
        private Crownwood.DotNetMagic.Controls.TabPage tabCmd;
        private TextBox tbCmdValid;
        private Label label39;
        private Label label40;
        private Label label41;
        private Panel pnlCmd;
        private Label label42;
        private Label label44;
        private Label label45;
        private Label label46;
        private Label label47;
        private TextBox tbCmdInfo;
        private TextBox tbCmdPN;
        private TextBox tbCmdAckInfo;
        private TextBox tbCmdBitAck;
        private TextBox tbCmdBitReq;
        private TextBox tbCmdFlAck;
        private TextBox tbCmdFlReq;
        private TextBox tbDataValid;
        private Label label43;
        private TextBox tbDataInfo;
        private Label label48;
        private TextBox tbDataPN;
        private Label label49;
        private Panel pnlData;
        private TextBox tbDataPerc;
        private Label label50;
        private TextBox tbDataCompl;
        private Label label51;
        private TextBox tbDataIncompl;
        private Label label52;
        private TextBox tbDataInt;
        private Label label53;
        private TextBox tbDataTimebase;
        private Label label54;
        private Button btDataReset;
        private Button btCentralReport;
        private Crownwood.DotNetMagic.Controls.TreeControl configTree;
        private DevExpress.XtraGrid.GridControl channelGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView channelView;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private TextBox tbChanSearch;
        private Button btSearch;
        private GroupBox groupBox4;
        private Label label55;
        private Label lbSearch;
        private TextBox tbChanSoft;
        private Label label57;
        private TextBox tbChanCycle;
        private Label label58;
        private TextBox tbChanBG;
        private Label label59;
        private TextBox tbChanBGT;
        private Label label60;
        private TextBox tbChanError;
        private Label label61;
        private GridColumn colChannel;
        private GridColumn colBGT;
        private GridColumn colPN;
        private GridColumn colLength;
        private GridColumn colMode;
        private GridColumn colStatus;
        private DevExpress.XtraGrid.GridControl gridTimings;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private Label label56;
        private TextBox tbPdaCycleTime;
        private Label label62;
        private Button btResetCounters;
        private DevExpress.XtraEditors.ProgressBarControl progress;
        private Label lbFobSD1;
        private Label lbFobSD2;
        protected CheckBox ckBgtRestart;
        private Label lbVersion1;
        private Label lbBgName1;
        private Label lbBgName2;
        private Label lbVersion2;
        protected CheckBox ckLinkReconnect;
        #endregion
    }
}
