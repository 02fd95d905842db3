using System;
using System.Windows.Forms;

partial class iomto
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;


	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if( components != null )
				components.Dispose();
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomto));
        this.btRestart = new System.Windows.Forms.Button();
        this.groupProp = new System.Windows.Forms.GroupBox();
        this.ckAsyncMode = new System.Windows.Forms.CheckBox();
        this.btExport = new System.Windows.Forms.Button();
        this.btImport = new System.Windows.Forms.Button();
        this.spMulticast = new System.Windows.Forms.NumericUpDown();
        this.tbMultiStatus = new System.Windows.Forms.TextBox();
        this.lbMulticastStatus = new System.Windows.Forms.Label();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.btCreateAdb = new System.Windows.Forms.Button();
        this.ckReconnect = new System.Windows.Forms.CheckBox();
        this.ckIgnore = new System.Windows.Forms.CheckBox();
        this.label6 = new System.Windows.Forms.Label();
        this.btLog = new System.Windows.Forms.Button();
        this.lbPortNr = new System.Windows.Forms.Label();
        this.ckActive = new System.Windows.Forms.CheckBox();
        this.tbPath = new System.Windows.Forms.TextBox();
        this.tbMulticast = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabProp = new Crownwood.DotNetMagic.Controls.TabPage();
        this.pnlCpuStatus = new System.Windows.Forms.Panel();
        this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
        this.pnlControls = new System.Windows.Forms.Panel();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        this.groupProp.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spMulticast)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
        this.tabControl1.SuspendLayout();
        this.tabProp.SuspendLayout();
        this.tabDiag.SuspendLayout();
        this.SuspendLayout();
        // 
        // btRestart
        // 
        resources.ApplyResources(this.btRestart, "btRestart");
        this.btRestart.Name = "btRestart";
        this.btRestart.Click += new System.EventHandler(this.OnRestart);
        // 
        // groupProp
        // 
        resources.ApplyResources(this.groupProp, "groupProp");
        this.groupProp.Controls.Add(this.ckAsyncMode);
        this.groupProp.Controls.Add(this.btExport);
        this.groupProp.Controls.Add(this.btImport);
        this.groupProp.Controls.Add(this.spMulticast);
        this.groupProp.Controls.Add(this.tbMultiStatus);
        this.groupProp.Controls.Add(this.lbMulticastStatus);
        this.groupProp.Controls.Add(this.spTimeout);
        this.groupProp.Controls.Add(this.btCreateAdb);
        this.groupProp.Controls.Add(this.ckReconnect);
        this.groupProp.Controls.Add(this.ckIgnore);
        this.groupProp.Controls.Add(this.label6);
        this.groupProp.Controls.Add(this.btLog);
        this.groupProp.Controls.Add(this.lbPortNr);
        this.groupProp.Controls.Add(this.ckActive);
        this.groupProp.Controls.Add(this.tbPath);
        this.groupProp.Controls.Add(this.tbMulticast);
        this.groupProp.Controls.Add(this.label1);
        this.groupProp.Controls.Add(this.btRestart);
        this.groupProp.Controls.Add(this.label2);
        this.groupProp.Name = "groupProp";
        this.groupProp.TabStop = false;
        // 
        // ckAsyncMode
        // 
        resources.ApplyResources(this.ckAsyncMode, "ckAsyncMode");
        this.ckAsyncMode.Name = "ckAsyncMode";
        // 
        // btExport
        // 
        resources.ApplyResources(this.btExport, "btExport");
        this.btExport.Name = "btExport";
        this.btExport.Click += new System.EventHandler(this.OnExportAdb);
        // 
        // btImport
        // 
        resources.ApplyResources(this.btImport, "btImport");
        this.btImport.Name = "btImport";
        this.btImport.Click += new System.EventHandler(this.OnImportAdb);
        // 
        // spMulticast
        // 
        resources.ApplyResources(this.spMulticast, "spMulticast");
        this.spMulticast.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
        this.spMulticast.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.spMulticast.Name = "spMulticast";
        this.spMulticast.Value = new decimal(new int[] {
        12345,
        0,
        0,
        0});
        // 
        // tbMultiStatus
        // 
        this.tbMultiStatus.BackColor = System.Drawing.Color.Red;
        resources.ApplyResources(this.tbMultiStatus, "tbMultiStatus");
        this.tbMultiStatus.Name = "tbMultiStatus";
        this.tbMultiStatus.ReadOnly = true;
        // 
        // lbMulticastStatus
        // 
        resources.ApplyResources(this.lbMulticastStatus, "lbMulticastStatus");
        this.lbMulticastStatus.Name = "lbMulticastStatus";
        // 
        // spTimeout
        // 
        resources.ApplyResources(this.spTimeout, "spTimeout");
        this.spTimeout.Maximum = new decimal(new int[] {
        200,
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
        // btCreateAdb
        // 
        resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
        this.btCreateAdb.Name = "btCreateAdb";
        this.btCreateAdb.Click += new System.EventHandler(this.OnUploadAdb);
        // 
        // ckReconnect
        // 
        resources.ApplyResources(this.ckReconnect, "ckReconnect");
        this.ckReconnect.Name = "ckReconnect";
        // 
        // ckIgnore
        // 
        resources.ApplyResources(this.ckIgnore, "ckIgnore");
        this.ckIgnore.Name = "ckIgnore";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // btLog
        // 
        resources.ApplyResources(this.btLog, "btLog");
        this.btLog.Name = "btLog";
        this.btLog.Click += new System.EventHandler(this.OnLog);
        // 
        // lbPortNr
        // 
        resources.ApplyResources(this.lbPortNr, "lbPortNr");
        this.lbPortNr.Name = "lbPortNr";
        // 
        // ckActive
        // 
        resources.ApplyResources(this.ckActive, "ckActive");
        this.ckActive.Name = "ckActive";
        // 
        // tbPath
        // 
        resources.ApplyResources(this.tbPath, "tbPath");
        this.tbPath.Name = "tbPath";
        this.tbPath.ReadOnly = true;
        // 
        // tbMulticast
        // 
        resources.ApplyResources(this.tbMulticast, "tbMulticast");
        this.tbMulticast.Name = "tbMulticast";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tabControl1
        // 
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.tabProp,
        this.tabDiag});
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;
        this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTab);
        // 
        // tabProp
        // 
        this.tabProp.Controls.Add(this.pnlCpuStatus);
        this.tabProp.Controls.Add(this.groupProp);
        this.tabProp.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabProp.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabProp.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabProp, "tabProp");
        this.tabProp.Name = "tabProp";
        this.tabProp.SelectBackColor = System.Drawing.Color.Empty;
        this.tabProp.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabProp.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // pnlCpuStatus
        // 
        resources.ApplyResources(this.pnlCpuStatus, "pnlCpuStatus");
        this.pnlCpuStatus.Name = "pnlCpuStatus";
        // 
        // tabDiag
        // 
        this.tabDiag.Controls.Add(this.pnlControls);
        this.tabDiag.Controls.Add(this.splitter1);
        this.tabDiag.Controls.Add(this.tree);
        this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabDiag, "tabDiag");
        this.tabDiag.Name = "tabDiag";
        this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
        this.tabDiag.Selected = false;
        this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // pnlControls
        // 
        resources.ApplyResources(this.pnlControls, "pnlControls");
        this.pnlControls.Name = "pnlControls";
        // 
        // splitter1
        // 
        this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(this.splitter1, "splitter1");
        this.splitter1.Name = "splitter1";
        this.splitter1.TabStop = false;
        // 
        // tree
        // 
        this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
        this.tree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
        resources.ApplyResources(this.tree, "tree");
        this.tree.FocusNode = null;
        this.tree.HideLineNodes = null;
        this.tree.HotBackColor = System.Drawing.Color.Empty;
        this.tree.HotForeColor = System.Drawing.Color.Empty;
        this.tree.HotTrack = false;
        this.tree.LabelEdit = false;
        this.tree.Name = "tree";
        this.tree.SelectedNode = null;
        this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.tree.SelectOnGotFocus = true;
        this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        // 
        // timer1
        // 
        this.timer1.Interval = 500;
        this.timer1.Tick += new System.EventHandler(this.OnTimerPropTick);
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "XPAdvRequestInterfaceControl";
        this.groupProp.ResumeLayout(false);
        this.groupProp.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spMulticast)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        this.tabControl1.ResumeLayout(false);
        this.tabProp.ResumeLayout(false);
        this.tabDiag.ResumeLayout(false);
        this.ResumeLayout(false);

	}
	#endregion

    private Label label1;
    private TextBox tbMulticast;
    private Label label2;
    private TextBox tbPath;
    private CheckBox ckActive;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabProp;
    private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    private Crownwood.DotNetMagic.Controls.TreeControl tree;
    private Splitter splitter1;
    private Panel pnlControls;
    private GroupBox groupProp;
    private Timer timer1;
    private Panel pnlCpuStatus;
    private Button btRestart;
    private Button btLog;
    private Label label6;
    private CheckBox ckIgnore;
    private CheckBox ckReconnect;
    private Button btCreateAdb;
    private Label lbPortNr;
    private NumericUpDown spTimeout;
    private TextBox tbMultiStatus;
    private Label lbMulticastStatus;
    private NumericUpDown spMulticast;
    private Button btExport;
    private Button btImport;

    private ioman cpu_status;
    private CheckBox ckAsyncMode;
    private System.Drawing.Image errorimage;

    private iocblo configBlock;

	protected int diagRequestId = -1;
	private Control currentLinkedControl;

	qualelia.CHPCiInfo cpuConfig;


    XPAdvCPUControl controlpanel;
}
