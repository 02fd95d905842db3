/*
 * Builds a tabbed settings and diagnostics panel for a PC-side I/O configuration: license data,
 * interrupt source, startup and TCP options, FOB link options, watchdog, an optional HPCi
 * address-book page and live driver diagnostics. iomax receives a configuration object, keeps it
 * in the config field and fills the controls from it, while iomay copies the control values back
 * into that same object. iomax must therefore run first, because iomay, the interrupt-source
 * handler, spSlow_Validated and the HPCi apply button all dereference config, which starts as
 * null. Diagnostics run in two steps: ionl posts four requests to a provider and stores the
 * returned id, and iomac accepts only answers carrying that id and routes them to the interrupt
 * and async pages. Those pages refresh only while the diagnostics tab is selected, and most button
 * handlers reach the server through iomjp.ape and swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Driver;
using cytaRio.Shared.Gui.Controls;
using Crownwood.DotNetMagic.Common;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

/// <summary>
/// Implements iomih and iomid. The public members iomax, iomay, ionl and iomac are called from
/// outside, and everything else runs from control events. Shared state sits in the fields at the
/// end of the class: config, the diagnostic request id, the CPU rows, the FOB address warnings and
/// the network adapter snapshot.
/// </summary>
public class iomjj : UserControl, iomih, iomid
{
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.Label label5;
	/// <summary>
	/// Holds components that need disposal, such as toolTip, which is created with this container;
	/// Dispose releases it.
	/// </summary>
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// Lists InterruptSourceEntry items that iomax rebuilds for each configuration; picking one
	/// rewrites four interrupt settings in config.
	/// </summary>
	private System.Windows.Forms.ComboBox cbIntSource;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.TextBox tbLicId;
	private System.Windows.Forms.TextBox tbLicTimeLimit;
	private System.Windows.Forms.TextBox tbLicCustomer;
	private System.Windows.Forms.TextBox tbLicNr;
	private System.Windows.Forms.Label label11;
	/// <summary>
	/// Read-only; shows the first diagnostic answer, which iomac unboxes as uint.
	/// </summary>
	private System.Windows.Forms.TextBox tbIntCount;
	private System.Windows.Forms.CheckBox ckAutostart;
	private System.Windows.Forms.GroupBox groupBox3;
	private System.Windows.Forms.CheckBox ckAlive;
	private System.Windows.Forms.CheckBox ckForceReload;
	
	
	/// <summary>
	/// Constructor of the tab
	/// </summary>
	public iomjj()
	{
		// Must run before everything else here, since every later line reads controls it creates.
		// The anchors, selections and tooltips set below override values it applied from
		// resources.
		InitializeComponent();

		// cbItfs takes over the placeholder's position, tab index, dock, anchor and width, then
		// replaces it inside groupBox3. The height is not copied, and after this swap cbItfsDummy
		// is no longer in the group, so layout edits belong on the placeholder before these lines
		// run.
		cbItfs = new CheckedCombobox();
		cbItfs.Location = cbItfsDummy.Location;
		cbItfs.TabIndex = cbItfsDummy.TabIndex;
		cbItfs.Dock = cbItfsDummy.Dock;
		cbItfs.Anchor = cbItfsDummy.Anchor;
		cbItfs.Width = cbItfsDummy.Width;
		groupBox3.Controls.Remove(cbItfsDummy);
		groupBox3.Controls.Add(cbItfs);

		// The object returned by iomf.dye for each file name is cast to Image; a result of another
		// type throws InvalidCastException here, during construction.
		picInt.Image = (Image)iomf.dye("interrupttime.bmp");
		picCycle.Image = (Image)iomf.dye("interruptgap.bmp");

		// TabControlStyle.Style is applied to the outer page strip and to the inner diagnostics
		// strip alike.
		TabControlStyle.Style(tabControl1);
		TabControlStyle.Style(tabControl2);

		// Anchors set here replace those loaded from resources, so the inner tab strip and the
		// task grid stretch in both directions when the control resizes, while gridCpus only grows
		// vertically.
		tabControl2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		gridTasks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		gridCpus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

		// The status box and the FOB option groups stretch horizontally only.
		tbWDStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		groupBox6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		groupBox7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		groupBox8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		groupBox9.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

		// The path box widens with the page while its browse button stays pinned to the right
		// edge; the FOB address buttons below are pinned to the right the same way.
		tbHPCiPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		btBrowseHPCi.Anchor = AnchorStyles.Top | AnchorStyles.Right;

		btResetFlexUdp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btAddToFirewallFlexUdp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btFobDNdisCheckIP.Anchor = AnchorStyles.Top | AnchorStyles.Right;




		// Scales the task grid header height by the font-based scaling ratio, measured against 6
		// by 13, the dimensions this code treats as the unscaled baseline. Example: at 8 by 16 the
		// scale is 16 / 13, about 1.231, and the height 40 becomes ceiling(49.23) = 50. Only the
		// height ratio is used, and at exactly 6 by 13 the header keeps its value.
		SizeF currentSize = this.CurrentAutoScaleDimensions;
		SizeF d96Size = new SizeF(6.0f, 13.0f);
		if (currentSize != d96Size)
		{
			float scale = currentSize.Height / d96Size.Height;
               this.gridViewTasks.ColumnPanelRowHeight = (int)Math.Ceiling(gridViewTasks.ColumnPanelRowHeight * scale);
		}

		// The embedded FOB interfaces page fills tabInterfaces. iomax passes it each configuration
		// through ioma(config), and iomay asks it to write back through ioma().
		fobPage = new iomfn();
		fobPage.Dock = DockStyle.Fill;
		tabInterfaces.Controls.Add(fobPage);

		// The timing page fills tabTiming. It receives ActivatedConfig from iomax and
		// spSlow_Validated, and CloseConfig from iomay.
		timingPage = new qualelia.IOManager.Controls.GeneralTimingControl();
		timingPage.Dock = DockStyle.Fill;
		tabTiming.Controls.Add(timingPage);



		// Starts on the first page, overriding the index applied in InitializeComponent.
		tabControl1.SelectedIndex = 0;
	
		// assign image indexes here
		tabControl1.ImageList = SignalTreeImageList.List;
		// Indexes point into the shared SignalTreeImageList.List; tabFOB and tabInterfaces use the
		// same image.
		tabProp.ImageIndex = 26;
		tabDiag.ImageIndex = 58;
		tabFOB.ImageIndex = 13;
		tabWatchdog.ImageIndex = 21;
		tabHPCi.ImageIndex = 72;
		tabInterfaces.ImageIndex = 13;
		tabTiming.ImageIndex = 74;


		// Binds the address box's Enabled to rbWDActive.Checked, so the address can be edited only
		// in active mode. rbWDUdp_CheckedChanged forces active mode, which keeps the box enabled
		// for UDP.
		tbWDAddress.DataBindings.Add("Enabled", rbWDActive, "Checked");
		// Opens the inner strip on the interrupt page instead of the index applied in
		// InitializeComponent.
		tabControl2.SelectedTab = tabInterrupt;

           // The size and checked-changed handlers run only on a change, so both dependent states
           // are set once by hand. The license column fills the list width, and the disconnect
           // option is enabled only while ckAlive is checked.
           lvLicOptions_SizeChanged(this, EventArgs.Empty);
           ckTCPClearOnDisconnect.Enabled = ckAlive.Checked;

		string version = GetType().Assembly.GetName().Version.ToString(2) + ".0";
		string tip = toolTip.GetToolTip(tbBuildDate);
		if (tip != null)
		{
			tip = tip.Replace("{0}", version);
			toolTip.SetToolTip(tbBuildDate, tip);
		}
		// Each label reuses its text box's tooltip. The build-date label copies it after the
		// version substitution above, so both show the same text.
		toolTip.SetToolTip(lbBuildDate, toolTip.GetToolTip(tbBuildDate));
		toolTip.SetToolTip(lbEupDate, toolTip.GetToolTip(tbEupDate));
		toolTip.SetToolTip(lbTrialPeriod, toolTip.GetToolTip(tbTrialPeriod));
		
		
		// PasswordEdit.ReplaceControl puts a password editor in place of tbHPCiPasswordDummy.
		// pwHPCiPassword.Password is the value iomax fills, iomay saves and the test button sends.
		pwHPCiPassword = PasswordEdit.ReplaceControl(tbHPCiPasswordDummy);
           // Starts the CPU grid with no rows; UpdateInterruptInfo replaces the array when the
           // reported CPU count differs from its length.
           cpuInterrupts = new CpuInterrupt[0];
           gridCpus.DataSource = cpuInterrupts;
	}
	
	/// <summary>
	/// Disposes the component container only when called with disposing true, then lets the base
	/// class release the control and its children.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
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
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomjj));
		this.label9 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.cbIntSource = new System.Windows.Forms.ComboBox();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.tbTrialPeriod = new System.Windows.Forms.TextBox();
		this.lbTrialPeriod = new System.Windows.Forms.Label();
		this.tbEupDate = new System.Windows.Forms.TextBox();
		this.lbEupDate = new System.Windows.Forms.Label();
		this.tbBuildDate = new System.Windows.Forms.TextBox();
		this.lbBuildDate = new System.Windows.Forms.Label();
		this.lvLicOptions = new System.Windows.Forms.ListView();
		this.colLicOption = new System.Windows.Forms.ColumnHeader();
		this.label10 = new System.Windows.Forms.Label();
		this.tbLicId = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.tbLicTimeLimit = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.tbLicCustomer = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.tbLicNr = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.numAutoStartDelay = new System.Windows.Forms.NumericUpDown();
		this.label31 = new System.Windows.Forms.Label();
		this.spSlow = new System.Windows.Forms.NumericUpDown();
		this.ckAutoRestart = new System.Windows.Forms.CheckBox();
		this.ckForceReload = new System.Windows.Forms.CheckBox();
		this.ckAutostart = new System.Windows.Forms.CheckBox();
		this.label11 = new System.Windows.Forms.Label();
		this.tbIntCount = new System.Windows.Forms.TextBox();
		this.groupBox3 = new System.Windows.Forms.GroupBox();
		this.btApplyItfAckFrequency = new System.Windows.Forms.Button();
		this.cbItfsDummy = new System.Windows.Forms.ComboBox();
		this.label32 = new System.Windows.Forms.Label();
		this.ckWriteEthProtsEventLog = new System.Windows.Forms.CheckBox();
		this.ckAlive = new System.Windows.Forms.CheckBox();
		this.spAlive = new System.Windows.Forms.NumericUpDown();
		this.label50 = new System.Windows.Forms.Label();
		this.ckTCPClearOnDisconnect = new System.Windows.Forms.CheckBox();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabProp = new Crownwood.DotNetMagic.Controls.TabPage();
		this.btOpenLog = new System.Windows.Forms.Button();
		this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tbAcqCpu = new System.Windows.Forms.Label();
		this.lbAcqThreadCpu = new System.Windows.Forms.Label();
		this.label56 = new System.Windows.Forms.Label();
		this.spIntBufSize = new System.Windows.Forms.NumericUpDown();
		this.label52 = new System.Windows.Forms.Label();
		this.tbInt = new System.Windows.Forms.Label();
		this.label54 = new System.Windows.Forms.Label();
		this.tabControl2 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabInterrupt = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tbRecoveredInts = new System.Windows.Forms.Label();
		this.tbMaxMissedInts = new System.Windows.Forms.Label();
		this.label69 = new System.Windows.Forms.Label();
		this.label70 = new System.Windows.Forms.Label();
		this.groupBox4 = new System.Windows.Forms.GroupBox();
		this.label15 = new System.Windows.Forms.Label();
		this.label17 = new System.Windows.Forms.Label();
		this.label18 = new System.Windows.Forms.Label();
		this.picInt = new System.Windows.Forms.PictureBox();
		this.tbIntAct = new System.Windows.Forms.Label();
		this.tbIntMin = new System.Windows.Forms.Label();
		this.tbIntMax = new System.Windows.Forms.Label();
		this.groupBox5 = new System.Windows.Forms.GroupBox();
		this.tbIntCycleMax = new System.Windows.Forms.Label();
		this.tbIntCycleMin = new System.Windows.Forms.Label();
		this.tbIntCycleAct = new System.Windows.Forms.Label();
		this.label26 = new System.Windows.Forms.Label();
		this.label27 = new System.Windows.Forms.Label();
		this.label28 = new System.Windows.Forms.Label();
		this.picCycle = new System.Windows.Forms.PictureBox();
		this.btResetCounters = new System.Windows.Forms.Button();
		this.tabAsync = new Crownwood.DotNetMagic.Controls.TabPage();
		this.label13 = new System.Windows.Forms.Label();
		this.tbDpcBusyCounter = new System.Windows.Forms.Label();
		this.btResetAsync = new System.Windows.Forms.Button();
		this.gridTasks = new DevExpress.XtraGrid.GridControl();
		this.gridViewTasks = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.label47 = new System.Windows.Forms.Label();
		this.label48 = new System.Windows.Forms.Label();
		this.label49 = new System.Windows.Forms.Label();
		this.tbAsyncAct = new System.Windows.Forms.Label();
		this.tbAsyncMin = new System.Windows.Forms.Label();
		this.tbAsyncMax = new System.Windows.Forms.Label();
		this.label46 = new System.Windows.Forms.Label();
		this.tabMultiProc = new Crownwood.DotNetMagic.Controls.TabPage();
		this.lbQpc2 = new System.Windows.Forms.Label();
		this.lbRdtsc2 = new System.Windows.Forms.Label();
		this.gridCpus = new DevExpress.XtraGrid.GridControl();
		this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
		this.label55 = new System.Windows.Forms.Label();
		this.lbTiming = new System.Windows.Forms.Label();
		this.label53 = new System.Windows.Forms.Label();
		this.lbQpc = new System.Windows.Forms.Label();
		this.label51 = new System.Windows.Forms.Label();
		this.lbRdtsc = new System.Windows.Forms.Label();
		this.tbTimerRes = new System.Windows.Forms.Label();
		this.tbTimerCorr = new System.Windows.Forms.Label();
		this.tbTimerCounter = new System.Windows.Forms.Label();
		this.tbNonQualeliaInt = new System.Windows.Forms.Label();
		this.tbQualeliaInt = new System.Windows.Forms.Label();
		this.tbDriverError = new System.Windows.Forms.TextBox();
		this.label24 = new System.Windows.Forms.Label();
		this.label20 = new System.Windows.Forms.Label();
		this.label19 = new System.Windows.Forms.Label();
		this.label22 = new System.Windows.Forms.Label();
		this.pbIntBufFill = new DevExpress.XtraEditors.ProgressBarControl();
		this.label21 = new System.Windows.Forms.Label();
		this.label23 = new System.Windows.Forms.Label();
		this.label16 = new System.Windows.Forms.Label();
		this.lblDriverStatus = new System.Windows.Forms.Label();
		this.tabTiming = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tabFOB = new Crownwood.DotNetMagic.Controls.TabPage();
		this.groupBox10 = new System.Windows.Forms.GroupBox();
		this.ckPlusRestartOnNewAdb = new System.Windows.Forms.CheckBox();
		this.ckPlusUpdatePreferred = new System.Windows.Forms.CheckBox();
		this.ckPlusAllowBrokenLink = new System.Windows.Forms.CheckBox();
		this.gbFobDNDis = new System.Windows.Forms.GroupBox();
		this.btFobDNdisCheckIP = new System.Windows.Forms.Button();
		this.label34 = new System.Windows.Forms.Label();
		this.btAddToFirewallFlexUdp = new System.Windows.Forms.Button();
		this.btResetFlexUdp = new System.Windows.Forms.Button();
		this.tbFobDNdisSubnet = new System.Windows.Forms.TextBox();
		this.label33 = new System.Windows.Forms.Label();
		this.label25 = new System.Windows.Forms.Label();
		this.tbFobDNdisIP = new System.Windows.Forms.TextBox();
		this.spFlexUdpPort = new System.Windows.Forms.NumericUpDown();
		this.groupBox9 = new System.Windows.Forms.GroupBox();
		this.spS7Timeout = new System.Windows.Forms.NumericUpDown();
		this.label14 = new System.Windows.Forms.Label();
		this.groupBox8 = new System.Windows.Forms.GroupBox();
		this.ckFobDClearValues = new System.Windows.Forms.CheckBox();
		this.ckFobDEmpty = new System.Windows.Forms.CheckBox();
		this.ckFobDReconnect = new System.Windows.Forms.CheckBox();
		this.ckFobDBroken = new System.Windows.Forms.CheckBox();
		this.groupBox7 = new System.Windows.Forms.GroupBox();
		this.ckFobMBufferEmpty = new System.Windows.Forms.CheckBox();
		this.ckFobMLinkReconnect = new System.Windows.Forms.CheckBox();
		this.ckFobMAsync = new System.Windows.Forms.CheckBox();
		this.ckFobMBufferOverflow = new System.Windows.Forms.CheckBox();
		this.ckFobMBroken = new System.Windows.Forms.CheckBox();
		this.groupBox6 = new System.Windows.Forms.GroupBox();
		this.ckFobFastBufferEmpty = new System.Windows.Forms.CheckBox();
		this.ckFobFastAsync = new System.Windows.Forms.CheckBox();
		this.ckFobFastReportStatus = new System.Windows.Forms.CheckBox();
		this.ckFobFastBufferOverflow = new System.Windows.Forms.CheckBox();
		this.ckFobFastLinkReconnect = new System.Windows.Forms.CheckBox();
		this.ckFobFastAutoDisable = new System.Windows.Forms.CheckBox();
		this.ckFobFastBrokenLink = new System.Windows.Forms.CheckBox();
		this.tabInterfaces = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tabWatchdog = new Crownwood.DotNetMagic.Controls.TabPage();
		this.panel2 = new System.Windows.Forms.Panel();
		this.rbWDBinBig = new System.Windows.Forms.RadioButton();
		this.label66 = new System.Windows.Forms.Label();
		this.rbWDBin = new System.Windows.Forms.RadioButton();
		this.rbWDAscii = new System.Windows.Forms.RadioButton();
		this.panel3 = new System.Windows.Forms.Panel();
		this.label65 = new System.Windows.Forms.Label();
		this.rbWDActive = new System.Windows.Forms.RadioButton();
		this.label29 = new System.Windows.Forms.Label();
		this.rbWDPassive = new System.Windows.Forms.RadioButton();
		this.tbWDAddress = new System.Windows.Forms.TextBox();
		this.panel1 = new System.Windows.Forms.Panel();
		this.label64 = new System.Windows.Forms.Label();
		this.rbWDUdp = new System.Windows.Forms.RadioButton();
		this.rbWDTcp = new System.Windows.Forms.RadioButton();
		this.spWDCycle = new System.Windows.Forms.NumericUpDown();
		this.tbWDStatus = new System.Windows.Forms.TextBox();
		this.label30 = new System.Windows.Forms.Label();
		this.tbWDPortNr = new System.Windows.Forms.TextBox();
		this.label8 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.ckWDEnable = new System.Windows.Forms.CheckBox();
		this.tabHPCi = new Crownwood.DotNetMagic.Controls.TabPage();
		this.btBrowseHPCi = new System.Windows.Forms.Button();
		this.btOpenHPCiLog = new System.Windows.Forms.Button();
		this.btHPCiApply = new System.Windows.Forms.Button();
		this.label39 = new System.Windows.Forms.Label();
		this.label38 = new System.Windows.Forms.Label();
		this.btHPCiTestPath = new System.Windows.Forms.Button();
		this.tbHPCiPath = new System.Windows.Forms.TextBox();
		this.label37 = new System.Windows.Forms.Label();
		this.tbHPCiUserName = new System.Windows.Forms.TextBox();
		this.tbHPCiPasswordDummy = new System.Windows.Forms.TextBox();
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.ckPlusSetValuesToZero = new System.Windows.Forms.CheckBox();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.numAutoStartDelay)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.spSlow)).BeginInit();
		this.groupBox3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spAlive)).BeginInit();
		this.tabControl1.SuspendLayout();
		this.tabProp.SuspendLayout();
		this.tabDiag.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spIntBufSize)).BeginInit();
		this.tabControl2.SuspendLayout();
		this.tabInterrupt.SuspendLayout();
		this.groupBox4.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
		this.groupBox5.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.picCycle)).BeginInit();
		this.tabAsync.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.gridTasks)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
		this.tabMultiProc.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.gridCpus)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbIntBufFill.Properties)).BeginInit();
		this.tabFOB.SuspendLayout();
		this.groupBox10.SuspendLayout();
		this.gbFobDNDis.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spFlexUdpPort)).BeginInit();
		this.groupBox9.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spS7Timeout)).BeginInit();
		this.groupBox8.SuspendLayout();
		this.groupBox7.SuspendLayout();
		this.groupBox6.SuspendLayout();
		this.tabWatchdog.SuspendLayout();
		this.panel2.SuspendLayout();
		this.panel3.SuspendLayout();
		this.panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spWDCycle)).BeginInit();
		this.tabHPCi.SuspendLayout();
		this.SuspendLayout();
		// 
		// label9
		// 
		resources.ApplyResources(this.label9, "label9");
		this.label9.Name = "label9";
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
		// cbIntSource
		// 
		this.cbIntSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		resources.ApplyResources(this.cbIntSource, "cbIntSource");
		this.cbIntSource.Name = "cbIntSource";
		this.cbIntSource.SelectedIndexChanged += new System.EventHandler(this.cbIntSource_SelectedIndexChanged);
		// 
		// groupBox1
		// 
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.Controls.Add(this.tbTrialPeriod);
		this.groupBox1.Controls.Add(this.lbTrialPeriod);
		this.groupBox1.Controls.Add(this.tbEupDate);
		this.groupBox1.Controls.Add(this.lbEupDate);
		this.groupBox1.Controls.Add(this.tbBuildDate);
		this.groupBox1.Controls.Add(this.lbBuildDate);
		this.groupBox1.Controls.Add(this.lvLicOptions);
		this.groupBox1.Controls.Add(this.label10);
		this.groupBox1.Controls.Add(this.tbLicId);
		this.groupBox1.Controls.Add(this.label4);
		this.groupBox1.Controls.Add(this.tbLicTimeLimit);
		this.groupBox1.Controls.Add(this.label3);
		this.groupBox1.Controls.Add(this.tbLicCustomer);
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.tbLicNr);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		// 
		// tbTrialPeriod
		// 
		resources.ApplyResources(this.tbTrialPeriod, "tbTrialPeriod");
		this.tbTrialPeriod.Name = "tbTrialPeriod";
		this.tbTrialPeriod.ReadOnly = true;
		this.tbTrialPeriod.TabStop = false;
		this.toolTip.SetToolTip(this.tbTrialPeriod, resources.GetString("tbTrialPeriod.ToolTip"));
		// 
		// lbTrialPeriod
		// 
		resources.ApplyResources(this.lbTrialPeriod, "lbTrialPeriod");
		this.lbTrialPeriod.Name = "lbTrialPeriod";
		// 
		// tbEupDate
		// 
		resources.ApplyResources(this.tbEupDate, "tbEupDate");
		this.tbEupDate.Name = "tbEupDate";
		this.tbEupDate.ReadOnly = true;
		this.tbEupDate.TabStop = false;
		this.toolTip.SetToolTip(this.tbEupDate, resources.GetString("tbEupDate.ToolTip"));
		// 
		// lbEupDate
		// 
		resources.ApplyResources(this.lbEupDate, "lbEupDate");
		this.lbEupDate.Name = "lbEupDate";
		// 
		// tbBuildDate
		// 
		resources.ApplyResources(this.tbBuildDate, "tbBuildDate");
		this.tbBuildDate.Name = "tbBuildDate";
		this.tbBuildDate.ReadOnly = true;
		this.tbBuildDate.TabStop = false;
		this.toolTip.SetToolTip(this.tbBuildDate, resources.GetString("tbBuildDate.ToolTip"));
		// 
		// lbBuildDate
		// 
		resources.ApplyResources(this.lbBuildDate, "lbBuildDate");
		this.lbBuildDate.Name = "lbBuildDate";
		// 
		// lvLicOptions
		// 
		resources.ApplyResources(this.lvLicOptions, "lvLicOptions");
		this.lvLicOptions.BackColor = System.Drawing.SystemColors.Control;
		this.lvLicOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
           this.colLicOption});
		this.lvLicOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		this.lvLicOptions.HideSelection = false;
		this.lvLicOptions.Name = "lvLicOptions";
		this.lvLicOptions.UseCompatibleStateImageBehavior = false;
		this.lvLicOptions.View = System.Windows.Forms.View.Details;
		this.lvLicOptions.SizeChanged += new System.EventHandler(this.lvLicOptions_SizeChanged);
		// 
		// label10
		// 
		resources.ApplyResources(this.label10, "label10");
		this.label10.Name = "label10";
		// 
		// tbLicId
		// 
		resources.ApplyResources(this.tbLicId, "tbLicId");
		this.tbLicId.Name = "tbLicId";
		this.tbLicId.ReadOnly = true;
		this.tbLicId.TabStop = false;
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// tbLicTimeLimit
		// 
		resources.ApplyResources(this.tbLicTimeLimit, "tbLicTimeLimit");
		this.tbLicTimeLimit.Name = "tbLicTimeLimit";
		this.tbLicTimeLimit.ReadOnly = true;
		this.tbLicTimeLimit.TabStop = false;
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// tbLicCustomer
		// 
		resources.ApplyResources(this.tbLicCustomer, "tbLicCustomer");
		this.tbLicCustomer.Name = "tbLicCustomer";
		this.tbLicCustomer.ReadOnly = true;
		this.tbLicCustomer.TabStop = false;
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// tbLicNr
		// 
		resources.ApplyResources(this.tbLicNr, "tbLicNr");
		this.tbLicNr.Name = "tbLicNr";
		this.tbLicNr.ReadOnly = true;
		this.tbLicNr.TabStop = false;
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// groupBox2
		// 
		resources.ApplyResources(this.groupBox2, "groupBox2");
		this.groupBox2.Controls.Add(this.numAutoStartDelay);
		this.groupBox2.Controls.Add(this.label31);
		this.groupBox2.Controls.Add(this.spSlow);
		this.groupBox2.Controls.Add(this.ckAutoRestart);
		this.groupBox2.Controls.Add(this.ckForceReload);
		this.groupBox2.Controls.Add(this.ckAutostart);
		this.groupBox2.Controls.Add(this.label11);
		this.groupBox2.Controls.Add(this.label6);
		this.groupBox2.Controls.Add(this.label5);
		this.groupBox2.Controls.Add(this.cbIntSource);
		this.groupBox2.Controls.Add(this.label9);
		this.groupBox2.Controls.Add(this.tbIntCount);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.TabStop = false;
		// 
		// numAutoStartDelay
		// 
		this.numAutoStartDelay.Maximum = new decimal(new int[] {
           3600,
           0,
           0,
           0});
		resources.ApplyResources(this.numAutoStartDelay, "numAutoStartDelay");
		this.numAutoStartDelay.Name = "numAutoStartDelay";
		this.numAutoStartDelay.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		// 
		// label31
		// 
		resources.ApplyResources(this.label31, "label31");
		this.label31.Name = "label31";
		// 
		// spSlow
		// 
		this.spSlow.Maximum = new decimal(new int[] {
           1000,
           0,
           0,
           0});
		this.spSlow.Minimum = new decimal(new int[] {
           1,
           0,
           0,
           0});
		resources.ApplyResources(this.spSlow, "spSlow");
		this.spSlow.Name = "spSlow";
		this.spSlow.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		this.spSlow.Validated += new System.EventHandler(this.spSlow_Validated);
		// 
		// ckAutoRestart
		// 
		resources.ApplyResources(this.ckAutoRestart, "ckAutoRestart");
		this.ckAutoRestart.Name = "ckAutoRestart";
		// 
		// ckForceReload
		// 
		resources.ApplyResources(this.ckForceReload, "ckForceReload");
		this.ckForceReload.Name = "ckForceReload";
		// 
		// ckAutostart
		// 
		resources.ApplyResources(this.ckAutostart, "ckAutostart");
		this.ckAutostart.Name = "ckAutostart";
		this.ckAutostart.CheckedChanged += new System.EventHandler(this.ckAutostart_CheckedChanged);
		// 
		// label11
		// 
		resources.ApplyResources(this.label11, "label11");
		this.label11.Name = "label11";
		// 
		// tbIntCount
		// 
		resources.ApplyResources(this.tbIntCount, "tbIntCount");
		this.tbIntCount.Name = "tbIntCount";
		this.tbIntCount.ReadOnly = true;
		this.tbIntCount.TabStop = false;
		// 
		// groupBox3
		// 
		resources.ApplyResources(this.groupBox3, "groupBox3");
		this.groupBox3.Controls.Add(this.btApplyItfAckFrequency);
		this.groupBox3.Controls.Add(this.cbItfsDummy);
		this.groupBox3.Controls.Add(this.label32);
		this.groupBox3.Controls.Add(this.ckWriteEthProtsEventLog);
		this.groupBox3.Controls.Add(this.ckAlive);
		this.groupBox3.Controls.Add(this.spAlive);
		this.groupBox3.Controls.Add(this.label50);
		this.groupBox3.Controls.Add(this.ckTCPClearOnDisconnect);
		this.groupBox3.Name = "groupBox3";
		this.groupBox3.TabStop = false;
		// 
		// btApplyItfAckFrequency
		// 
		resources.ApplyResources(this.btApplyItfAckFrequency, "btApplyItfAckFrequency");
		this.btApplyItfAckFrequency.Name = "btApplyItfAckFrequency";
		this.btApplyItfAckFrequency.UseVisualStyleBackColor = true;
		this.btApplyItfAckFrequency.Click += new System.EventHandler(this.btApplyItfAckFrequency_Click);
		// 
		// cbItfsDummy
		// 
		this.cbItfsDummy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbItfsDummy.FormattingEnabled = true;
		resources.ApplyResources(this.cbItfsDummy, "cbItfsDummy");
		this.cbItfsDummy.Name = "cbItfsDummy";
		// 
		// label32
		// 
		resources.ApplyResources(this.label32, "label32");
		this.label32.Name = "label32";
		// 
		// ckWriteEthProtsEventLog
		// 
		resources.ApplyResources(this.ckWriteEthProtsEventLog, "ckWriteEthProtsEventLog");
		this.ckWriteEthProtsEventLog.Name = "ckWriteEthProtsEventLog";
		this.ckWriteEthProtsEventLog.UseVisualStyleBackColor = true;
		// 
		// ckAlive
		// 
		resources.ApplyResources(this.ckAlive, "ckAlive");
		this.ckAlive.Name = "ckAlive";
		this.ckAlive.CheckedChanged += new System.EventHandler(this.ckAlive_CheckedChanged);
		// 
		// spAlive
		// 
		this.spAlive.Maximum = new decimal(new int[] {
           200,
           0,
           0,
           0});
		this.spAlive.Minimum = new decimal(new int[] {
           1,
           0,
           0,
           0});
		resources.ApplyResources(this.spAlive, "spAlive");
		this.spAlive.Name = "spAlive";
		this.spAlive.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		// 
		// label50
		// 
		resources.ApplyResources(this.label50, "label50");
		this.label50.Name = "label50";
		// 
		// ckTCPClearOnDisconnect
		// 
		resources.ApplyResources(this.ckTCPClearOnDisconnect, "ckTCPClearOnDisconnect");
		this.ckTCPClearOnDisconnect.Name = "ckTCPClearOnDisconnect";
		this.ckTCPClearOnDisconnect.UseVisualStyleBackColor = true;
		// 
		// tabControl1
		// 
		this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.SelectedIndex = 3;
		this.tabControl1.ShowArrows = false;
		this.tabControl1.ShowClose = false;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
           this.tabProp,
           this.tabDiag,
           this.tabTiming,
           this.tabFOB,
           this.tabInterfaces,
           this.tabWatchdog,
           this.tabHPCi});
		this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
		// 
		// tabProp
		// 
		this.tabProp.Controls.Add(this.btOpenLog);
		this.tabProp.Controls.Add(this.groupBox2);
		this.tabProp.Controls.Add(this.groupBox3);
		this.tabProp.Controls.Add(this.groupBox1);
		this.tabProp.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabProp.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabProp.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabProp, "tabProp");
		this.tabProp.Name = "tabProp";
		this.tabProp.SelectBackColor = System.Drawing.Color.Empty;
		this.tabProp.Selected = false;
		this.tabProp.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabProp.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// btOpenLog
		// 
		resources.ApplyResources(this.btOpenLog, "btOpenLog");
		this.btOpenLog.Name = "btOpenLog";
		this.btOpenLog.Click += new System.EventHandler(this.btOpenLog_Click);
		// 
		// tabDiag
		// 
		this.tabDiag.Controls.Add(this.tbAcqCpu);
		this.tabDiag.Controls.Add(this.lbAcqThreadCpu);
		this.tabDiag.Controls.Add(this.label56);
		this.tabDiag.Controls.Add(this.spIntBufSize);
		this.tabDiag.Controls.Add(this.label52);
		this.tabDiag.Controls.Add(this.tbInt);
		this.tabDiag.Controls.Add(this.label54);
		this.tabDiag.Controls.Add(this.tabControl2);
		this.tabDiag.Controls.Add(this.tbTimerRes);
		this.tabDiag.Controls.Add(this.tbTimerCorr);
		this.tabDiag.Controls.Add(this.tbTimerCounter);
		this.tabDiag.Controls.Add(this.tbNonQualeliaInt);
		this.tabDiag.Controls.Add(this.tbQualeliaInt);
		this.tabDiag.Controls.Add(this.tbDriverError);
		this.tabDiag.Controls.Add(this.label24);
		this.tabDiag.Controls.Add(this.label20);
		this.tabDiag.Controls.Add(this.label19);
		this.tabDiag.Controls.Add(this.label22);
		this.tabDiag.Controls.Add(this.pbIntBufFill);
		this.tabDiag.Controls.Add(this.label21);
		this.tabDiag.Controls.Add(this.label23);
		this.tabDiag.Controls.Add(this.label16);
		this.tabDiag.Controls.Add(this.lblDriverStatus);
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
		// tbAcqCpu
		// 
		this.tbAcqCpu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbAcqCpu, "tbAcqCpu");
		this.tbAcqCpu.Name = "tbAcqCpu";
		// 
		// lbAcqThreadCpu
		// 
		resources.ApplyResources(this.lbAcqThreadCpu, "lbAcqThreadCpu");
		this.lbAcqThreadCpu.Name = "lbAcqThreadCpu";
		// 
		// label56
		// 
		resources.ApplyResources(this.label56, "label56");
		this.label56.Name = "label56";
		// 
		// spIntBufSize
		// 
		this.spIntBufSize.Maximum = new decimal(new int[] {
           200,
           0,
           0,
           0});
		this.spIntBufSize.Minimum = new decimal(new int[] {
           20,
           0,
           0,
           0});
		resources.ApplyResources(this.spIntBufSize, "spIntBufSize");
		this.spIntBufSize.Name = "spIntBufSize";
		this.spIntBufSize.Value = new decimal(new int[] {
           20,
           0,
           0,
           0});
		// 
		// label52
		// 
		resources.ApplyResources(this.label52, "label52");
		this.label52.Name = "label52";
		// 
		// tbInt
		// 
		this.tbInt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbInt, "tbInt");
		this.tbInt.Name = "tbInt";
		// 
		// label54
		// 
		resources.ApplyResources(this.label54, "label54");
		this.label54.Name = "label54";
		// 
		// tabControl2
		// 
		resources.ApplyResources(this.tabControl2, "tabControl2");
		this.tabControl2.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		this.tabControl2.IDEPixelBorder = true;
		this.tabControl2.MediaPlayerDockSides = false;
		this.tabControl2.Name = "tabControl2";
		this.tabControl2.OfficeDockSides = false;
		this.tabControl2.SelectedIndex = 2;
		this.tabControl2.ShowArrows = false;
		this.tabControl2.ShowClose = false;
		this.tabControl2.ShowDropSelect = false;
		this.tabControl2.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
		this.tabControl2.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
           this.tabInterrupt,
           this.tabAsync,
           this.tabMultiProc});
		this.tabControl2.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tabControl2.TextTips = true;
		// 
		// tabInterrupt
		// 
		this.tabInterrupt.Controls.Add(this.tbRecoveredInts);
		this.tabInterrupt.Controls.Add(this.tbMaxMissedInts);
		this.tabInterrupt.Controls.Add(this.label69);
		this.tabInterrupt.Controls.Add(this.label70);
		this.tabInterrupt.Controls.Add(this.groupBox4);
		this.tabInterrupt.Controls.Add(this.groupBox5);
		this.tabInterrupt.Controls.Add(this.btResetCounters);
		this.tabInterrupt.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabInterrupt.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabInterrupt.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabInterrupt, "tabInterrupt");
		this.tabInterrupt.Name = "tabInterrupt";
		this.tabInterrupt.SelectBackColor = System.Drawing.Color.Empty;
		this.tabInterrupt.Selected = false;
		this.tabInterrupt.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabInterrupt.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// tbRecoveredInts
		// 
		this.tbRecoveredInts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbRecoveredInts, "tbRecoveredInts");
		this.tbRecoveredInts.Name = "tbRecoveredInts";
		// 
		// tbMaxMissedInts
		// 
		this.tbMaxMissedInts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbMaxMissedInts, "tbMaxMissedInts");
		this.tbMaxMissedInts.Name = "tbMaxMissedInts";
		// 
		// label69
		// 
		resources.ApplyResources(this.label69, "label69");
		this.label69.Name = "label69";
		// 
		// label70
		// 
		resources.ApplyResources(this.label70, "label70");
		this.label70.Name = "label70";
		// 
		// groupBox4
		// 
		this.groupBox4.Controls.Add(this.label15);
		this.groupBox4.Controls.Add(this.label17);
		this.groupBox4.Controls.Add(this.label18);
		this.groupBox4.Controls.Add(this.picInt);
		this.groupBox4.Controls.Add(this.tbIntAct);
		this.groupBox4.Controls.Add(this.tbIntMin);
		this.groupBox4.Controls.Add(this.tbIntMax);
		resources.ApplyResources(this.groupBox4, "groupBox4");
		this.groupBox4.Name = "groupBox4";
		this.groupBox4.TabStop = false;
		// 
		// label15
		// 
		resources.ApplyResources(this.label15, "label15");
		this.label15.Name = "label15";
		// 
		// label17
		// 
		resources.ApplyResources(this.label17, "label17");
		this.label17.Name = "label17";
		// 
		// label18
		// 
		resources.ApplyResources(this.label18, "label18");
		this.label18.Name = "label18";
		// 
		// picInt
		// 
		resources.ApplyResources(this.picInt, "picInt");
		this.picInt.Name = "picInt";
		this.picInt.TabStop = false;
		// 
		// tbIntAct
		// 
		this.tbIntAct.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntAct, "tbIntAct");
		this.tbIntAct.Name = "tbIntAct";
		// 
		// tbIntMin
		// 
		this.tbIntMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntMin, "tbIntMin");
		this.tbIntMin.Name = "tbIntMin";
		// 
		// tbIntMax
		// 
		this.tbIntMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntMax, "tbIntMax");
		this.tbIntMax.Name = "tbIntMax";
		// 
		// groupBox5
		// 
		this.groupBox5.Controls.Add(this.tbIntCycleMax);
		this.groupBox5.Controls.Add(this.tbIntCycleMin);
		this.groupBox5.Controls.Add(this.tbIntCycleAct);
		this.groupBox5.Controls.Add(this.label26);
		this.groupBox5.Controls.Add(this.label27);
		this.groupBox5.Controls.Add(this.label28);
		this.groupBox5.Controls.Add(this.picCycle);
		resources.ApplyResources(this.groupBox5, "groupBox5");
		this.groupBox5.Name = "groupBox5";
		this.groupBox5.TabStop = false;
		// 
		// tbIntCycleMax
		// 
		this.tbIntCycleMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntCycleMax, "tbIntCycleMax");
		this.tbIntCycleMax.Name = "tbIntCycleMax";
		// 
		// tbIntCycleMin
		// 
		this.tbIntCycleMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntCycleMin, "tbIntCycleMin");
		this.tbIntCycleMin.Name = "tbIntCycleMin";
		// 
		// tbIntCycleAct
		// 
		this.tbIntCycleAct.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbIntCycleAct, "tbIntCycleAct");
		this.tbIntCycleAct.Name = "tbIntCycleAct";
		// 
		// label26
		// 
		resources.ApplyResources(this.label26, "label26");
		this.label26.Name = "label26";
		// 
		// label27
		// 
		resources.ApplyResources(this.label27, "label27");
		this.label27.Name = "label27";
		// 
		// label28
		// 
		resources.ApplyResources(this.label28, "label28");
		this.label28.Name = "label28";
		// 
		// picCycle
		// 
		resources.ApplyResources(this.picCycle, "picCycle");
		this.picCycle.Name = "picCycle";
		this.picCycle.TabStop = false;
		// 
		// btResetCounters
		// 
		resources.ApplyResources(this.btResetCounters, "btResetCounters");
		this.btResetCounters.Name = "btResetCounters";
		this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
		// 
		// tabAsync
		// 
		this.tabAsync.Controls.Add(this.label13);
		this.tabAsync.Controls.Add(this.tbDpcBusyCounter);
		this.tabAsync.Controls.Add(this.btResetAsync);
		this.tabAsync.Controls.Add(this.gridTasks);
		this.tabAsync.Controls.Add(this.label47);
		this.tabAsync.Controls.Add(this.label48);
		this.tabAsync.Controls.Add(this.label49);
		this.tabAsync.Controls.Add(this.tbAsyncAct);
		this.tabAsync.Controls.Add(this.tbAsyncMin);
		this.tabAsync.Controls.Add(this.tbAsyncMax);
		this.tabAsync.Controls.Add(this.label46);
		this.tabAsync.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabAsync.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabAsync.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabAsync, "tabAsync");
		this.tabAsync.Name = "tabAsync";
		this.tabAsync.SelectBackColor = System.Drawing.Color.Empty;
		this.tabAsync.Selected = false;
		this.tabAsync.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabAsync.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// label13
		// 
		resources.ApplyResources(this.label13, "label13");
		this.label13.Name = "label13";
		// 
		// tbDpcBusyCounter
		// 
		this.tbDpcBusyCounter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbDpcBusyCounter, "tbDpcBusyCounter");
		this.tbDpcBusyCounter.Name = "tbDpcBusyCounter";
		// 
		// btResetAsync
		// 
		resources.ApplyResources(this.btResetAsync, "btResetAsync");
		this.btResetAsync.Name = "btResetAsync";
		this.btResetAsync.Click += new System.EventHandler(this.btResetAsync_Click);
		// 
		// gridTasks
		// 
		resources.ApplyResources(this.gridTasks, "gridTasks");
		this.gridTasks.MainView = this.gridViewTasks;
		this.gridTasks.Name = "gridTasks";
		this.gridTasks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
           this.repositoryItemTextEdit1});
		this.gridTasks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
           this.gridViewTasks});
		// 
		// gridViewTasks
		// 
		this.gridViewTasks.Appearance.FocusedCell.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.FocusedCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridViewTasks.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.FocusedRow.BackColor")));
		this.gridViewTasks.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.FocusedRow.ForeColor")));
		this.gridViewTasks.Appearance.FocusedRow.Options.UseBackColor = true;
		this.gridViewTasks.Appearance.FocusedRow.Options.UseForeColor = true;
		this.gridViewTasks.Appearance.FocusedRow.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.FocusedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridViewTasks.Appearance.HeaderPanel.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
		this.gridViewTasks.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.HideSelectionRow.BackColor")));
		this.gridViewTasks.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.HideSelectionRow.ForeColor")));
		this.gridViewTasks.Appearance.HideSelectionRow.Options.UseBackColor = true;
		this.gridViewTasks.Appearance.HideSelectionRow.Options.UseForeColor = true;
		this.gridViewTasks.Appearance.HideSelectionRow.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.HideSelectionRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridViewTasks.Appearance.Row.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridViewTasks.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.SelectedRow.BackColor")));
		this.gridViewTasks.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewTasks.Appearance.SelectedRow.ForeColor")));
		this.gridViewTasks.Appearance.SelectedRow.Options.UseBackColor = true;
		this.gridViewTasks.Appearance.SelectedRow.Options.UseForeColor = true;
		this.gridViewTasks.Appearance.SelectedRow.Options.UseTextOptions = true;
		this.gridViewTasks.Appearance.SelectedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridViewTasks.ColumnPanelRowHeight = 40;
		this.gridViewTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
           this.gridColumn1,
           this.gridColumn2,
           this.gridColumn3,
           this.gridColumn4,
           this.gridColumn5,
           this.gridColumn6});
		this.gridViewTasks.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridViewTasks.GridControl = this.gridTasks;
		this.gridViewTasks.Name = "gridViewTasks";
		this.gridViewTasks.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridViewTasks.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.gridViewTasks.OptionsBehavior.Editable = false;
		this.gridViewTasks.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridViewTasks.OptionsBehavior.SmartVertScrollBar = false;
		this.gridViewTasks.OptionsCustomization.AllowFilter = false;
		this.gridViewTasks.OptionsCustomization.AllowGroup = false;
		this.gridViewTasks.OptionsCustomization.AllowSort = false;
		this.gridViewTasks.OptionsDetail.AllowZoomDetail = false;
		this.gridViewTasks.OptionsDetail.EnableMasterViewMode = false;
		this.gridViewTasks.OptionsMenu.EnableColumnMenu = false;
		this.gridViewTasks.OptionsMenu.EnableFooterMenu = false;
		this.gridViewTasks.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridViewTasks.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridViewTasks.OptionsNavigation.UseTabKey = false;
		this.gridViewTasks.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridViewTasks.OptionsView.ShowGroupPanel = false;
		this.gridViewTasks.OptionsView.ShowIndicator = false;
		// 
		// gridColumn1
		// 
		this.gridColumn1.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn1, "gridColumn1");
		this.gridColumn1.FieldName = "CycleTime";
		this.gridColumn1.Name = "gridColumn1";
		// 
		// repositoryItemTextEdit1
		// 
		this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
		this.repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
		this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		// 
		// gridColumn2
		// 
		this.gridColumn2.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn2, "gridColumn2");
		this.gridColumn2.FieldName = "CopyTimeAct";
		this.gridColumn2.Name = "gridColumn2";
		// 
		// gridColumn3
		// 
		this.gridColumn3.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn3, "gridColumn3");
		this.gridColumn3.FieldName = "CopyTimeMin";
		this.gridColumn3.Name = "gridColumn3";
		// 
		// gridColumn4
		// 
		this.gridColumn4.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn4, "gridColumn4");
		this.gridColumn4.FieldName = "CopyTimeMax";
		this.gridColumn4.Name = "gridColumn4";
		// 
		// gridColumn5
		// 
		this.gridColumn5.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn5, "gridColumn5");
		this.gridColumn5.FieldName = "CopySize";
		this.gridColumn5.Name = "gridColumn5";
		// 
		// gridColumn6
		// 
		this.gridColumn6.ColumnEdit = this.repositoryItemTextEdit1;
		resources.ApplyResources(this.gridColumn6, "gridColumn6");
		this.gridColumn6.FieldName = "MaxRefCount";
		this.gridColumn6.Name = "gridColumn6";
		// 
		// label47
		// 
		resources.ApplyResources(this.label47, "label47");
		this.label47.Name = "label47";
		// 
		// label48
		// 
		resources.ApplyResources(this.label48, "label48");
		this.label48.Name = "label48";
		// 
		// label49
		// 
		resources.ApplyResources(this.label49, "label49");
		this.label49.Name = "label49";
		// 
		// tbAsyncAct
		// 
		this.tbAsyncAct.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbAsyncAct, "tbAsyncAct");
		this.tbAsyncAct.Name = "tbAsyncAct";
		// 
		// tbAsyncMin
		// 
		this.tbAsyncMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbAsyncMin, "tbAsyncMin");
		this.tbAsyncMin.Name = "tbAsyncMin";
		// 
		// tbAsyncMax
		// 
		this.tbAsyncMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbAsyncMax, "tbAsyncMax");
		this.tbAsyncMax.Name = "tbAsyncMax";
		// 
		// label46
		// 
		resources.ApplyResources(this.label46, "label46");
		this.label46.Name = "label46";
		// 
		// tabMultiProc
		// 
		this.tabMultiProc.Controls.Add(this.lbQpc2);
		this.tabMultiProc.Controls.Add(this.lbRdtsc2);
		this.tabMultiProc.Controls.Add(this.gridCpus);
		this.tabMultiProc.Controls.Add(this.label55);
		this.tabMultiProc.Controls.Add(this.lbTiming);
		this.tabMultiProc.Controls.Add(this.label53);
		this.tabMultiProc.Controls.Add(this.lbQpc);
		this.tabMultiProc.Controls.Add(this.label51);
		this.tabMultiProc.Controls.Add(this.lbRdtsc);
		this.tabMultiProc.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabMultiProc.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabMultiProc.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabMultiProc, "tabMultiProc");
		this.tabMultiProc.Name = "tabMultiProc";
		this.tabMultiProc.SelectBackColor = System.Drawing.Color.Empty;
		this.tabMultiProc.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabMultiProc.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// lbQpc2
		// 
		this.lbQpc2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lbQpc2, "lbQpc2");
		this.lbQpc2.Name = "lbQpc2";
		// 
		// lbRdtsc2
		// 
		this.lbRdtsc2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lbRdtsc2, "lbRdtsc2");
		this.lbRdtsc2.Name = "lbRdtsc2";
		// 
		// gridCpus
		// 
		resources.ApplyResources(this.gridCpus, "gridCpus");
		this.gridCpus.MainView = this.gridView1;
		this.gridCpus.Name = "gridCpus";
		this.gridCpus.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
           this.repositoryItemTextEdit2});
		this.gridCpus.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
           this.gridView1});
		// 
		// gridView1
		// 
		this.gridView1.Appearance.FocusedCell.Options.UseTextOptions = true;
		this.gridView1.Appearance.FocusedCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.FocusedRow.BackColor")));
		this.gridView1.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.FocusedRow.ForeColor")));
		this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
		this.gridView1.Appearance.FocusedRow.Options.UseForeColor = true;
		this.gridView1.Appearance.FocusedRow.Options.UseTextOptions = true;
		this.gridView1.Appearance.FocusedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
		this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
		this.gridView1.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.HideSelectionRow.BackColor")));
		this.gridView1.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.HideSelectionRow.ForeColor")));
		this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
		this.gridView1.Appearance.HideSelectionRow.Options.UseForeColor = true;
		this.gridView1.Appearance.HideSelectionRow.Options.UseTextOptions = true;
		this.gridView1.Appearance.HideSelectionRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Appearance.Row.Options.UseTextOptions = true;
		this.gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.SelectedRow.BackColor")));
		this.gridView1.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.SelectedRow.ForeColor")));
		this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
		this.gridView1.Appearance.SelectedRow.Options.UseForeColor = true;
		this.gridView1.Appearance.SelectedRow.Options.UseTextOptions = true;
		this.gridView1.Appearance.SelectedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
           this.gridColumn7,
           this.gridColumn8});
		this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridView1.GridControl = this.gridCpus;
		this.gridView1.Name = "gridView1";
		this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.gridView1.OptionsBehavior.Editable = false;
		this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView1.OptionsCustomization.AllowFilter = false;
		this.gridView1.OptionsCustomization.AllowGroup = false;
		this.gridView1.OptionsCustomization.AllowSort = false;
		this.gridView1.OptionsDetail.AllowZoomDetail = false;
		this.gridView1.OptionsDetail.EnableMasterViewMode = false;
		this.gridView1.OptionsMenu.EnableColumnMenu = false;
		this.gridView1.OptionsMenu.EnableFooterMenu = false;
		this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridView1.OptionsNavigation.UseTabKey = false;
		this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView1.OptionsView.ShowGroupPanel = false;
		this.gridView1.OptionsView.ShowIndicator = false;
		// 
		// gridColumn7
		// 
		this.gridColumn7.ColumnEdit = this.repositoryItemTextEdit2;
		resources.ApplyResources(this.gridColumn7, "gridColumn7");
		this.gridColumn7.FieldName = "Cpu";
		this.gridColumn7.Name = "gridColumn7";
		// 
		// repositoryItemTextEdit2
		// 
		this.repositoryItemTextEdit2.Appearance.Options.UseTextOptions = true;
		this.repositoryItemTextEdit2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
		this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
		// 
		// gridColumn8
		// 
		this.gridColumn8.ColumnEdit = this.repositoryItemTextEdit2;
		resources.ApplyResources(this.gridColumn8, "gridColumn8");
		this.gridColumn8.FieldName = "Interrupts";
		this.gridColumn8.Name = "gridColumn8";
		// 
		// label55
		// 
		resources.ApplyResources(this.label55, "label55");
		this.label55.Name = "label55";
		// 
		// lbTiming
		// 
		this.lbTiming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lbTiming, "lbTiming");
		this.lbTiming.Name = "lbTiming";
		// 
		// label53
		// 
		resources.ApplyResources(this.label53, "label53");
		this.label53.Name = "label53";
		// 
		// lbQpc
		// 
		this.lbQpc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lbQpc, "lbQpc");
		this.lbQpc.Name = "lbQpc";
		// 
		// label51
		// 
		resources.ApplyResources(this.label51, "label51");
		this.label51.Name = "label51";
		// 
		// lbRdtsc
		// 
		this.lbRdtsc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lbRdtsc, "lbRdtsc");
		this.lbRdtsc.Name = "lbRdtsc";
		// 
		// tbTimerRes
		// 
		this.tbTimerRes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbTimerRes, "tbTimerRes");
		this.tbTimerRes.Name = "tbTimerRes";
		// 
		// tbTimerCorr
		// 
		this.tbTimerCorr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbTimerCorr, "tbTimerCorr");
		this.tbTimerCorr.Name = "tbTimerCorr";
		// 
		// tbTimerCounter
		// 
		this.tbTimerCounter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbTimerCounter, "tbTimerCounter");
		this.tbTimerCounter.Name = "tbTimerCounter";
		// 
		// tbNonQualeliaInt
		// 
		this.tbNonQualeliaInt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbNonQualeliaInt, "tbNonQualeliaInt");
		this.tbNonQualeliaInt.Name = "tbNonQualeliaInt";
		// 
		// tbQualeliaInt
		// 
		this.tbQualeliaInt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbQualeliaInt, "tbQualeliaInt");
		this.tbQualeliaInt.Name = "tbQualeliaInt";
		// 
		// tbDriverError
		// 
		this.tbDriverError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.tbDriverError, "tbDriverError");
		this.tbDriverError.Name = "tbDriverError";
		this.tbDriverError.ReadOnly = true;
		// 
		// label24
		// 
		resources.ApplyResources(this.label24, "label24");
		this.label24.Name = "label24";
		// 
		// label20
		// 
		resources.ApplyResources(this.label20, "label20");
		this.label20.Name = "label20";
		// 
		// label19
		// 
		resources.ApplyResources(this.label19, "label19");
		this.label19.Name = "label19";
		// 
		// label22
		// 
		resources.ApplyResources(this.label22, "label22");
		this.label22.Name = "label22";
		// 
		// pbIntBufFill
		// 
		resources.ApplyResources(this.pbIntBufFill, "pbIntBufFill");
		this.pbIntBufFill.Name = "pbIntBufFill";
		this.pbIntBufFill.Properties.AutoHeight = ((bool)(resources.GetObject("pbIntBufFill.Properties.AutoHeight")));
		this.pbIntBufFill.Properties.EndColor = System.Drawing.Color.Red;
		this.pbIntBufFill.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
		this.pbIntBufFill.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
		this.pbIntBufFill.Properties.ShowTitle = true;
		this.pbIntBufFill.Properties.StartColor = System.Drawing.Color.LimeGreen;
		this.pbIntBufFill.Properties.Step = 1;
		// 
		// label21
		// 
		resources.ApplyResources(this.label21, "label21");
		this.label21.Name = "label21";
		// 
		// label23
		// 
		resources.ApplyResources(this.label23, "label23");
		this.label23.Name = "label23";
		// 
		// label16
		// 
		resources.ApplyResources(this.label16, "label16");
		this.label16.Name = "label16";
		// 
		// lblDriverStatus
		// 
		this.lblDriverStatus.BackColor = System.Drawing.Color.LimeGreen;
		this.lblDriverStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.lblDriverStatus, "lblDriverStatus");
		this.lblDriverStatus.Name = "lblDriverStatus";
		// 
		// tabTiming
		// 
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
		// tabFOB
		// 
		resources.ApplyResources(this.tabFOB, "tabFOB");
		this.tabFOB.Controls.Add(this.groupBox10);
		this.tabFOB.Controls.Add(this.gbFobDNDis);
		this.tabFOB.Controls.Add(this.groupBox9);
		this.tabFOB.Controls.Add(this.groupBox8);
		this.tabFOB.Controls.Add(this.groupBox7);
		this.tabFOB.Controls.Add(this.groupBox6);
		this.tabFOB.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabFOB.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabFOB.InactiveTextColor = System.Drawing.Color.Empty;
		this.tabFOB.Name = "tabFOB";
		this.tabFOB.SelectBackColor = System.Drawing.Color.Empty;
		this.tabFOB.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabFOB.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// groupBox10
		// 
		resources.ApplyResources(this.groupBox10, "groupBox10");
		this.groupBox10.Controls.Add(this.ckPlusSetValuesToZero);
		this.groupBox10.Controls.Add(this.ckPlusRestartOnNewAdb);
		this.groupBox10.Controls.Add(this.ckPlusUpdatePreferred);
		this.groupBox10.Controls.Add(this.ckPlusAllowBrokenLink);
		this.groupBox10.Name = "groupBox10";
		this.groupBox10.TabStop = false;
		// 
		// ckPlusRestartOnNewAdb
		// 
		resources.ApplyResources(this.ckPlusRestartOnNewAdb, "ckPlusRestartOnNewAdb");
		this.ckPlusRestartOnNewAdb.Name = "ckPlusRestartOnNewAdb";
		// 
		// ckPlusUpdatePreferred
		// 
		resources.ApplyResources(this.ckPlusUpdatePreferred, "ckPlusUpdatePreferred");
		this.ckPlusUpdatePreferred.Name = "ckPlusUpdatePreferred";
		// 
		// ckPlusAllowBrokenLink
		// 
		resources.ApplyResources(this.ckPlusAllowBrokenLink, "ckPlusAllowBrokenLink");
		this.ckPlusAllowBrokenLink.Name = "ckPlusAllowBrokenLink";
		// 
		// gbFobDNDis
		// 
		resources.ApplyResources(this.gbFobDNDis, "gbFobDNDis");
		this.gbFobDNDis.Controls.Add(this.btFobDNdisCheckIP);
		this.gbFobDNDis.Controls.Add(this.label34);
		this.gbFobDNDis.Controls.Add(this.btAddToFirewallFlexUdp);
		this.gbFobDNDis.Controls.Add(this.btResetFlexUdp);
		this.gbFobDNDis.Controls.Add(this.tbFobDNdisSubnet);
		this.gbFobDNDis.Controls.Add(this.label33);
		this.gbFobDNDis.Controls.Add(this.label25);
		this.gbFobDNDis.Controls.Add(this.tbFobDNdisIP);
		this.gbFobDNDis.Controls.Add(this.spFlexUdpPort);
		this.gbFobDNDis.Name = "gbFobDNDis";
		this.gbFobDNDis.TabStop = false;
		// 
		// btFobDNdisCheckIP
		// 
		resources.ApplyResources(this.btFobDNdisCheckIP, "btFobDNdisCheckIP");
		this.btFobDNdisCheckIP.Name = "btFobDNdisCheckIP";
		this.btFobDNdisCheckIP.UseVisualStyleBackColor = true;
		this.btFobDNdisCheckIP.Click += new System.EventHandler(this.btFobDNdisCheckIP_Click);
		// 
		// label34
		// 
		resources.ApplyResources(this.label34, "label34");
		this.label34.Name = "label34";
		// 
		// btAddToFirewallFlexUdp
		// 
		resources.ApplyResources(this.btAddToFirewallFlexUdp, "btAddToFirewallFlexUdp");
		this.btAddToFirewallFlexUdp.Name = "btAddToFirewallFlexUdp";
		this.btAddToFirewallFlexUdp.UseVisualStyleBackColor = true;
		this.btAddToFirewallFlexUdp.Click += new System.EventHandler(this.btAddToFirewallFlexUdp_Click);
		// 
		// btResetFlexUdp
		// 
		resources.ApplyResources(this.btResetFlexUdp, "btResetFlexUdp");
		this.btResetFlexUdp.Name = "btResetFlexUdp";
		this.btResetFlexUdp.UseVisualStyleBackColor = true;
		this.btResetFlexUdp.Click += new System.EventHandler(this.btResetFlexUdp_Click);
		// 
		// tbFobDNdisSubnet
		// 
		resources.ApplyResources(this.tbFobDNdisSubnet, "tbFobDNdisSubnet");
		this.tbFobDNdisSubnet.Name = "tbFobDNdisSubnet";
		this.tbFobDNdisSubnet.ReadOnly = true;
		this.tbFobDNdisSubnet.Enter += new System.EventHandler(this.FobDNdisTextBox_Enter);
		this.tbFobDNdisSubnet.Leave += new System.EventHandler(this.FobDNdisTextBox_Leave);
		// 
		// label33
		// 
		resources.ApplyResources(this.label33, "label33");
		this.label33.Name = "label33";
		// 
		// label25
		// 
		resources.ApplyResources(this.label25, "label25");
		this.label25.Name = "label25";
		// 
		// tbFobDNdisIP
		// 
		resources.ApplyResources(this.tbFobDNdisIP, "tbFobDNdisIP");
		this.tbFobDNdisIP.Name = "tbFobDNdisIP";
		this.tbFobDNdisIP.ReadOnly = true;
		this.tbFobDNdisIP.Enter += new System.EventHandler(this.FobDNdisTextBox_Enter);
		this.tbFobDNdisIP.Leave += new System.EventHandler(this.FobDNdisTextBox_Leave);
		// 
		// spFlexUdpPort
		// 
		this.spFlexUdpPort.Maximum = new decimal(new int[] {
           65535,
           0,
           0,
           0});
		this.spFlexUdpPort.Minimum = new decimal(new int[] {
           1,
           0,
           0,
           0});
		resources.ApplyResources(this.spFlexUdpPort, "spFlexUdpPort");
		this.spFlexUdpPort.Name = "spFlexUdpPort";
		this.spFlexUdpPort.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		// 
		// groupBox9
		// 
		this.groupBox9.Controls.Add(this.spS7Timeout);
		this.groupBox9.Controls.Add(this.label14);
		resources.ApplyResources(this.groupBox9, "groupBox9");
		this.groupBox9.Name = "groupBox9";
		this.groupBox9.TabStop = false;
		// 
		// spS7Timeout
		// 
		this.spS7Timeout.Minimum = new decimal(new int[] {
           1,
           0,
           0,
           0});
		resources.ApplyResources(this.spS7Timeout, "spS7Timeout");
		this.spS7Timeout.Name = "spS7Timeout";
		this.spS7Timeout.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		// 
		// label14
		// 
		resources.ApplyResources(this.label14, "label14");
		this.label14.Name = "label14";
		// 
		// groupBox8
		// 
		this.groupBox8.Controls.Add(this.ckFobDClearValues);
		this.groupBox8.Controls.Add(this.ckFobDEmpty);
		this.groupBox8.Controls.Add(this.ckFobDReconnect);
		this.groupBox8.Controls.Add(this.ckFobDBroken);
		resources.ApplyResources(this.groupBox8, "groupBox8");
		this.groupBox8.Name = "groupBox8";
		this.groupBox8.TabStop = false;
		// 
		// ckFobDClearValues
		// 
		resources.ApplyResources(this.ckFobDClearValues, "ckFobDClearValues");
		this.ckFobDClearValues.Name = "ckFobDClearValues";
		// 
		// ckFobDEmpty
		// 
		resources.ApplyResources(this.ckFobDEmpty, "ckFobDEmpty");
		this.ckFobDEmpty.Name = "ckFobDEmpty";
		// 
		// ckFobDReconnect
		// 
		resources.ApplyResources(this.ckFobDReconnect, "ckFobDReconnect");
		this.ckFobDReconnect.Name = "ckFobDReconnect";
		// 
		// ckFobDBroken
		// 
		resources.ApplyResources(this.ckFobDBroken, "ckFobDBroken");
		this.ckFobDBroken.Name = "ckFobDBroken";
		// 
		// groupBox7
		// 
		this.groupBox7.Controls.Add(this.ckFobMBufferEmpty);
		this.groupBox7.Controls.Add(this.ckFobMLinkReconnect);
		this.groupBox7.Controls.Add(this.ckFobMAsync);
		this.groupBox7.Controls.Add(this.ckFobMBufferOverflow);
		this.groupBox7.Controls.Add(this.ckFobMBroken);
		resources.ApplyResources(this.groupBox7, "groupBox7");
		this.groupBox7.Name = "groupBox7";
		this.groupBox7.TabStop = false;
		// 
		// ckFobMBufferEmpty
		// 
		resources.ApplyResources(this.ckFobMBufferEmpty, "ckFobMBufferEmpty");
		this.ckFobMBufferEmpty.Name = "ckFobMBufferEmpty";
		// 
		// ckFobMLinkReconnect
		// 
		resources.ApplyResources(this.ckFobMLinkReconnect, "ckFobMLinkReconnect");
		this.ckFobMLinkReconnect.Name = "ckFobMLinkReconnect";
		// 
		// ckFobMAsync
		// 
		resources.ApplyResources(this.ckFobMAsync, "ckFobMAsync");
		this.ckFobMAsync.Name = "ckFobMAsync";
		this.ckFobMAsync.CheckedChanged += new System.EventHandler(this.ckFobMAsync_CheckedChanged);
		// 
		// ckFobMBufferOverflow
		// 
		resources.ApplyResources(this.ckFobMBufferOverflow, "ckFobMBufferOverflow");
		this.ckFobMBufferOverflow.Name = "ckFobMBufferOverflow";
		// 
		// ckFobMBroken
		// 
		resources.ApplyResources(this.ckFobMBroken, "ckFobMBroken");
		this.ckFobMBroken.Name = "ckFobMBroken";
		// 
		// groupBox6
		// 
		this.groupBox6.Controls.Add(this.ckFobFastBufferEmpty);
		this.groupBox6.Controls.Add(this.ckFobFastAsync);
		this.groupBox6.Controls.Add(this.ckFobFastReportStatus);
		this.groupBox6.Controls.Add(this.ckFobFastBufferOverflow);
		this.groupBox6.Controls.Add(this.ckFobFastLinkReconnect);
		this.groupBox6.Controls.Add(this.ckFobFastAutoDisable);
		this.groupBox6.Controls.Add(this.ckFobFastBrokenLink);
		resources.ApplyResources(this.groupBox6, "groupBox6");
		this.groupBox6.Name = "groupBox6";
		this.groupBox6.TabStop = false;
		// 
		// ckFobFastBufferEmpty
		// 
		resources.ApplyResources(this.ckFobFastBufferEmpty, "ckFobFastBufferEmpty");
		this.ckFobFastBufferEmpty.Name = "ckFobFastBufferEmpty";
		// 
		// ckFobFastAsync
		// 
		resources.ApplyResources(this.ckFobFastAsync, "ckFobFastAsync");
		this.ckFobFastAsync.Name = "ckFobFastAsync";
		this.ckFobFastAsync.CheckedChanged += new System.EventHandler(this.ckFobFastAsync_CheckedChanged);
		// 
		// ckFobFastReportStatus
		// 
		resources.ApplyResources(this.ckFobFastReportStatus, "ckFobFastReportStatus");
		this.ckFobFastReportStatus.Name = "ckFobFastReportStatus";
		// 
		// ckFobFastBufferOverflow
		// 
		resources.ApplyResources(this.ckFobFastBufferOverflow, "ckFobFastBufferOverflow");
		this.ckFobFastBufferOverflow.Name = "ckFobFastBufferOverflow";
		// 
		// ckFobFastLinkReconnect
		// 
		resources.ApplyResources(this.ckFobFastLinkReconnect, "ckFobFastLinkReconnect");
		this.ckFobFastLinkReconnect.Name = "ckFobFastLinkReconnect";
		// 
		// ckFobFastAutoDisable
		// 
		resources.ApplyResources(this.ckFobFastAutoDisable, "ckFobFastAutoDisable");
		this.ckFobFastAutoDisable.Name = "ckFobFastAutoDisable";
		// 
		// ckFobFastBrokenLink
		// 
		resources.ApplyResources(this.ckFobFastBrokenLink, "ckFobFastBrokenLink");
		this.ckFobFastBrokenLink.Name = "ckFobFastBrokenLink";
		// 
		// tabInterfaces
		// 
		this.tabInterfaces.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabInterfaces.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabInterfaces.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabInterfaces, "tabInterfaces");
		this.tabInterfaces.Name = "tabInterfaces";
		this.tabInterfaces.SelectBackColor = System.Drawing.Color.Empty;
		this.tabInterfaces.Selected = false;
		this.tabInterfaces.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabInterfaces.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// tabWatchdog
		// 
		this.tabWatchdog.Controls.Add(this.panel2);
		this.tabWatchdog.Controls.Add(this.panel3);
		this.tabWatchdog.Controls.Add(this.panel1);
		this.tabWatchdog.Controls.Add(this.spWDCycle);
		this.tabWatchdog.Controls.Add(this.tbWDStatus);
		this.tabWatchdog.Controls.Add(this.label30);
		this.tabWatchdog.Controls.Add(this.tbWDPortNr);
		this.tabWatchdog.Controls.Add(this.label8);
		this.tabWatchdog.Controls.Add(this.label7);
		this.tabWatchdog.Controls.Add(this.ckWDEnable);
		this.tabWatchdog.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabWatchdog.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabWatchdog.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabWatchdog, "tabWatchdog");
		this.tabWatchdog.Name = "tabWatchdog";
		this.tabWatchdog.SelectBackColor = System.Drawing.Color.Empty;
		this.tabWatchdog.Selected = false;
		this.tabWatchdog.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabWatchdog.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// panel2
		// 
		resources.ApplyResources(this.panel2, "panel2");
		this.panel2.Controls.Add(this.rbWDBinBig);
		this.panel2.Controls.Add(this.label66);
		this.panel2.Controls.Add(this.rbWDBin);
		this.panel2.Controls.Add(this.rbWDAscii);
		this.panel2.Name = "panel2";
		// 
		// rbWDBinBig
		// 
		resources.ApplyResources(this.rbWDBinBig, "rbWDBinBig");
		this.rbWDBinBig.Name = "rbWDBinBig";
		this.rbWDBinBig.TabStop = true;
		// 
		// label66
		// 
		resources.ApplyResources(this.label66, "label66");
		this.label66.Name = "label66";
		// 
		// rbWDBin
		// 
		resources.ApplyResources(this.rbWDBin, "rbWDBin");
		this.rbWDBin.Name = "rbWDBin";
		this.rbWDBin.TabStop = true;
		// 
		// rbWDAscii
		// 
		resources.ApplyResources(this.rbWDAscii, "rbWDAscii");
		this.rbWDAscii.Name = "rbWDAscii";
		this.rbWDAscii.TabStop = true;
		// 
		// panel3
		// 
		resources.ApplyResources(this.panel3, "panel3");
		this.panel3.Controls.Add(this.label65);
		this.panel3.Controls.Add(this.rbWDActive);
		this.panel3.Controls.Add(this.label29);
		this.panel3.Controls.Add(this.rbWDPassive);
		this.panel3.Controls.Add(this.tbWDAddress);
		this.panel3.Name = "panel3";
		// 
		// label65
		// 
		resources.ApplyResources(this.label65, "label65");
		this.label65.Name = "label65";
		// 
		// rbWDActive
		// 
		resources.ApplyResources(this.rbWDActive, "rbWDActive");
		this.rbWDActive.Name = "rbWDActive";
		// 
		// label29
		// 
		resources.ApplyResources(this.label29, "label29");
		this.label29.Name = "label29";
		// 
		// rbWDPassive
		// 
		resources.ApplyResources(this.rbWDPassive, "rbWDPassive");
		this.rbWDPassive.Name = "rbWDPassive";
		// 
		// tbWDAddress
		// 
		resources.ApplyResources(this.tbWDAddress, "tbWDAddress");
		this.tbWDAddress.Name = "tbWDAddress";
		// 
		// panel1
		// 
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Controls.Add(this.label64);
		this.panel1.Controls.Add(this.rbWDUdp);
		this.panel1.Controls.Add(this.rbWDTcp);
		this.panel1.Name = "panel1";
		// 
		// label64
		// 
		resources.ApplyResources(this.label64, "label64");
		this.label64.Name = "label64";
		// 
		// rbWDUdp
		// 
		resources.ApplyResources(this.rbWDUdp, "rbWDUdp");
		this.rbWDUdp.Name = "rbWDUdp";
		this.rbWDUdp.TabStop = true;
		this.rbWDUdp.UseVisualStyleBackColor = true;
		this.rbWDUdp.CheckedChanged += new System.EventHandler(this.rbWDUdp_CheckedChanged);
		// 
		// rbWDTcp
		// 
		resources.ApplyResources(this.rbWDTcp, "rbWDTcp");
		this.rbWDTcp.Name = "rbWDTcp";
		this.rbWDTcp.TabStop = true;
		this.rbWDTcp.UseVisualStyleBackColor = true;
		// 
		// spWDCycle
		// 
		this.spWDCycle.Maximum = new decimal(new int[] {
           1000,
           0,
           0,
           0});
		this.spWDCycle.Minimum = new decimal(new int[] {
           1,
           0,
           0,
           0});
		resources.ApplyResources(this.spWDCycle, "spWDCycle");
		this.spWDCycle.Name = "spWDCycle";
		this.spWDCycle.Value = new decimal(new int[] {
           1,
           0,
           0,
           0});
		// 
		// tbWDStatus
		// 
		resources.ApplyResources(this.tbWDStatus, "tbWDStatus");
		this.tbWDStatus.Name = "tbWDStatus";
		this.tbWDStatus.ReadOnly = true;
		// 
		// label30
		// 
		resources.ApplyResources(this.label30, "label30");
		this.label30.Name = "label30";
		// 
		// tbWDPortNr
		// 
		resources.ApplyResources(this.tbWDPortNr, "tbWDPortNr");
		this.tbWDPortNr.Name = "tbWDPortNr";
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
		// ckWDEnable
		// 
		resources.ApplyResources(this.ckWDEnable, "ckWDEnable");
		this.ckWDEnable.Name = "ckWDEnable";
		// 
		// tabHPCi
		// 
		this.tabHPCi.Controls.Add(this.btBrowseHPCi);
		this.tabHPCi.Controls.Add(this.btOpenHPCiLog);
		this.tabHPCi.Controls.Add(this.btHPCiApply);
		this.tabHPCi.Controls.Add(this.label39);
		this.tabHPCi.Controls.Add(this.label38);
		this.tabHPCi.Controls.Add(this.btHPCiTestPath);
		this.tabHPCi.Controls.Add(this.tbHPCiPath);
		this.tabHPCi.Controls.Add(this.label37);
		this.tabHPCi.Controls.Add(this.tbHPCiUserName);
		this.tabHPCi.Controls.Add(this.tbHPCiPasswordDummy);
		this.tabHPCi.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabHPCi.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabHPCi.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabHPCi, "tabHPCi");
		this.tabHPCi.Name = "tabHPCi";
		this.tabHPCi.SelectBackColor = System.Drawing.Color.Empty;
		this.tabHPCi.Selected = false;
		this.tabHPCi.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabHPCi.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// btBrowseHPCi
		// 
		resources.ApplyResources(this.btBrowseHPCi, "btBrowseHPCi");
		this.btBrowseHPCi.Name = "btBrowseHPCi";
		this.btBrowseHPCi.Click += new System.EventHandler(this.btBrowseHPCi_Click);
		// 
		// btOpenHPCiLog
		// 
		resources.ApplyResources(this.btOpenHPCiLog, "btOpenHPCiLog");
		this.btOpenHPCiLog.Name = "btOpenHPCiLog";
		this.btOpenHPCiLog.Click += new System.EventHandler(this.btOpenHPCiLog_Click);
		// 
		// btHPCiApply
		// 
		resources.ApplyResources(this.btHPCiApply, "btHPCiApply");
		this.btHPCiApply.Name = "btHPCiApply";
		this.btHPCiApply.Click += new System.EventHandler(this.btHPCiApply_Click);
		// 
		// label39
		// 
		resources.ApplyResources(this.label39, "label39");
		this.label39.Name = "label39";
		// 
		// label38
		// 
		resources.ApplyResources(this.label38, "label38");
		this.label38.Name = "label38";
		// 
		// btHPCiTestPath
		// 
		resources.ApplyResources(this.btHPCiTestPath, "btHPCiTestPath");
		this.btHPCiTestPath.Name = "btHPCiTestPath";
		this.btHPCiTestPath.Click += new System.EventHandler(this.btHPCiTestPath_Click);
		// 
		// tbHPCiPath
		// 
		resources.ApplyResources(this.tbHPCiPath, "tbHPCiPath");
		this.tbHPCiPath.Name = "tbHPCiPath";
		// 
		// label37
		// 
		resources.ApplyResources(this.label37, "label37");
		this.label37.Name = "label37";
		// 
		// tbHPCiUserName
		// 
		resources.ApplyResources(this.tbHPCiUserName, "tbHPCiUserName");
		this.tbHPCiUserName.Name = "tbHPCiUserName";
		// 
		// tbHPCiPasswordDummy
		// 
		resources.ApplyResources(this.tbHPCiPasswordDummy, "tbHPCiPasswordDummy");
		this.tbHPCiPasswordDummy.Name = "tbHPCiPasswordDummy";
		this.tbHPCiPasswordDummy.UseSystemPasswordChar = true;
		// 
		// toolTip
		// 
		this.toolTip.AutomaticDelay = 100;
		this.toolTip.AutoPopDelay = 10000;
		this.toolTip.InitialDelay = 100;
		this.toolTip.ReshowDelay = 20;
		// 
		// ckPlusSetValuesToZero
		// 
		resources.ApplyResources(this.ckPlusSetValuesToZero, "ckPlusSetValuesToZero");
		this.ckPlusSetValuesToZero.Name = "ckPlusSetValuesToZero";
		// 
		// GeneralPcTab
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.tabControl1);
		this.Name = "GeneralPcTab";
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.numAutoStartDelay)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.spSlow)).EndInit();
		this.groupBox3.ResumeLayout(false);
		this.groupBox3.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spAlive)).EndInit();
		this.tabControl1.ResumeLayout(false);
		this.tabProp.ResumeLayout(false);
		this.tabDiag.ResumeLayout(false);
		this.tabDiag.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spIntBufSize)).EndInit();
		this.tabControl2.ResumeLayout(false);
		this.tabInterrupt.ResumeLayout(false);
		this.tabInterrupt.PerformLayout();
		this.groupBox4.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
		this.groupBox5.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.picCycle)).EndInit();
		this.tabAsync.ResumeLayout(false);
		this.tabAsync.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.gridTasks)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
		this.tabMultiProc.ResumeLayout(false);
		this.tabMultiProc.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.gridCpus)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbIntBufFill.Properties)).EndInit();
		this.tabFOB.ResumeLayout(false);
		this.groupBox10.ResumeLayout(false);
		this.groupBox10.PerformLayout();
		this.gbFobDNDis.ResumeLayout(false);
		this.gbFobDNDis.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spFlexUdpPort)).EndInit();
		this.groupBox9.ResumeLayout(false);
		this.groupBox9.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spS7Timeout)).EndInit();
		this.groupBox8.ResumeLayout(false);
		this.groupBox8.PerformLayout();
		this.groupBox7.ResumeLayout(false);
		this.groupBox7.PerformLayout();
		this.groupBox6.ResumeLayout(false);
		this.groupBox6.PerformLayout();
		this.tabWatchdog.ResumeLayout(false);
		this.tabWatchdog.PerformLayout();
		this.panel2.ResumeLayout(false);
		this.panel2.PerformLayout();
		this.panel3.ResumeLayout(false);
		this.panel3.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spWDCycle)).EndInit();
		this.tabHPCi.ResumeLayout(false);
		this.tabHPCi.PerformLayout();
		this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Runs base.OnLoad, which raises Load, then fills the FOB address and subnet boxes once. The
	/// boxes stay empty when iomhb returns no IDiagnoseProvider3.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		CheckFobDNdisIp();
       }

       /// <summary>
       /// Translates the chosen interrupt source into four integer settings of config
       /// (PCIInterruptBusNr, PCIInterruptSlotNr, Int_InterfaceType and FOBUSB_Int_Board), then
       /// applies them through config.ioci(true). It also runs whenever iomax fills or selects
       /// items, so config must already hold the new object at that point.
       /// </summary>
       private void cbIntSource_SelectedIndexChanged(object sender, EventArgs ec)
    {
           InterruptSourceEntry intSrcItem = cbIntSource.SelectedItem as InterruptSourceEntry;
           // No item is selected, or the item is not an InterruptSourceEntry: nothing is changed.
           if (intSrcItem == null)
               return;

           iocahq busNrSetting = config.iocbl("PCIInterruptBusNr");
           iocahq slotNrSetting = config.iocbl("PCIInterruptSlotNr");
           iocahq intTypeSetting = config.iocbl("Int_InterfaceType");
           iocahq fobDigSetting = config.iocbl("FOBUSB_Int_Board"); 

           // Each branch sets all four values. An entry with iomc and aok set clears bus and slot,
           // sets type 0 and stores the interface number plus one, so interface 2 is stored as 3,
           // while the other branches store board 0. An entry with iomc but not aok copies bus and
           // slot from iomc and sets type 5. An entry with only iomb clears bus and slot and sets
           // type 8. An entry with neither, such as the empty fallback entry, clears bus and slot
           // and sets type 5.
           if (intSrcItem.iomc != null)
           {
               if (intSrcItem.aok)
               {
                   //remove bus and slot
                   if (busNrSetting.ioce != 0)
                       busNrSetting.ioce = 0;
                   if (slotNrSetting.ioce != 0)
                       slotNrSetting.ioce = 0;
                   intTypeSetting.ioce = 0;
                   fobDigSetting.ioce = ((iocarg)intSrcItem.iomc).iocb.InterfaceNr + 1;
               }
               else
               {
                   //assign bus and slot
                   if (busNrSetting.ioce != intSrcItem.iomc.BusNr)
                       busNrSetting.ioce = intSrcItem.iomc.BusNr;
                   if (slotNrSetting.ioce != intSrcItem.iomc.ioee)
                       slotNrSetting.ioce = intSrcItem.iomc.ioee;
                   intTypeSetting.ioce = 5;
                   fobDigSetting.ioce = 0; 
               }
           }
           else if (intSrcItem.iomb != null)
           {
               //remove bus and slot
               if (busNrSetting.ioce != 0)
                   busNrSetting.ioce = 0;
               if (slotNrSetting.ioce != 0)
                   slotNrSetting.ioce = 0;
               intTypeSetting.ioce = 8;
               fobDigSetting.ioce = 0; 
           }
           else
           {
               //no driver available
               //remove bus and slot
               if (busNrSetting.ioce != 0)
                   busNrSetting.ioce = 0;
               if (slotNrSetting.ioce != 0)
                   slotNrSetting.ioce = 0;
               intTypeSetting.ioce = 5;
               fobDigSetting.ioce = 0; 
           }

           //check if settings changed
           int busNr = busNrSetting.ioce;
           int slotNr = slotNrSetting.ioce;
           int intType = intTypeSetting.ioce;
           int fobdigNr = fobDigSetting.ioce; 

           //apply settings and ignore errors
           config.ioci(true);

           //if settings changed because of error, restore selected item
           if (busNr != busNrSetting.ioce || slotNr != slotNrSetting.ioce || intType != intTypeSetting.ioce || fobdigNr != fobDigSetting.ioce)
           {
               // The four values were copied into locals just before ioci(true), so the comparison
               // above detects any value that ioci changed. In that case the first item whose
               // ioma(type, bus, slot, board) returns true is selected, and the combo box shows
               // the source config actually kept. With no match, the selection stays as it is.
               foreach (InterruptSourceEntry item in cbIntSource.Items)
               {
                   if (item.ioma(intTypeSetting.ioce, busNrSetting.ioce, slotNrSetting.ioce, fobDigSetting.ioce))
                   {
                       // Selecting a different item raises SelectedIndexChanged again, which
                       // re-runs this mapping for that item; break stops the search at the first
                       // match.
                       cbIntSource.SelectedItem = item;
                       break;
                   }
               }
           }
    }

    /// <summary>
    /// Called with the current provider, or with null. The driver status is updated first, so a
    /// null provider still shows the unknown state. Only a non-null provider rebuilds the adapter
    /// list and posts new diagnostic requests.
    /// </summary>
    public void ionl(IDiagnoseProvider provider)
    {
           UpdateDriverStatus(provider);
           if (provider == null)
               return;

           // Rebuilds cbItfs from the provider on every call, so check marks not yet applied with
           // btApplyItfAckFrequency are replaced by the provider's current values.
           UpdateNetworkAdapters();

           try
           {
               // The order of these four requests fixes the index of each answer in iomac. The id
               // returned by SetRequests is stored so that older answers are ignored; if the call
               // throws, the previous id stays in place.
               List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
               requests.Add(new DiagnoseRequest(DiagnoseRequestType.DRT_Interrupts));
               requests.Add(new DiagnoseRequest(DiagnoseRequestType.DRT_CpuUsage));
               requests.Add(new DiagnoseRequest(DiagnoseRequestType.DRT_WatchdogInfo));
               requests.Add(new DiagnoseRequest(DiagnoseRequestType.DRT_ASyncMode));
               diagRequestId = provider.SetRequests(requests.ToArray(), 200);
           }
           catch (Exception) { }
    }

	/// <summary>
	/// Answers arrive in request order: 0 interrupts, 1 CPU usage, 2 watchdog info, 3 async mode.
	/// Length checks tolerate shorter arrays.
	/// </summary>
	public void iomac(string provider, int requestid, object[] answers)
	{
           // Drops answers whose id differs from the last one stored by ionl; before the first
           // successful request, diagRequestId is -1.
           if (requestid != diagRequestId)
               return;
           
           // The first answer is unboxed as uint, so the provider must box exactly that type; a
           // null entry leaves the counter text unchanged.
           if (answers.Length >= 1 && answers[0] != null)
           {
               uint errors = (uint)answers[0];
               tbIntCount.Text = errors.ToString();
           }
           
           // The second answer is passed as DiagInterruptInfo; any other type arrives as null, and
           // the interrupt page then shows question marks.
           if (answers.Length >= 2)
               UpdateInterruptInfo(answers[1] as DiagInterruptInfo);
           
           if (answers.Length >= 3)
           {
               // A missing or non-string watchdog answer clears the status box instead of leaving
               // old text.
               string wd = answers[2] as string;
               TBHelper.Update(tbWDStatus, wd != null ? wd : "");
           }

           // The fourth answer feeds the async page; a non-matching type is treated like no data.
           if (answers.Length >= 4)
               UpdateAsyncInfo(answers[3] as CAsyncModeDiag);
	}

       /// <summary>
       /// Copies every control back into config, the same object iomax stored; nothing here saves
       /// it elsewhere. btHPCiApply_Click calls this before reading config.iocat, so that button
       /// also writes every other pending edit into config.
       /// </summary>
       public void iomay()
	{
	    config.ioco = ckAutostart.Checked;
	    config.iocp = (int) numAutoStartDelay.Value;
	    config.iocq = ckAutoRestart.Checked;
	    config.iocr = ckForceReload.Checked;
           config.iocdb = Convert.ToInt32(spIntBufSize.Value);
           // In TCPAliveTime, 0 means the alive check is off, and iomax reads 0 back as an
           // unchecked box. The spinner value is therefore dropped while ckAlive is unchecked.
           int aliveTime = 0;
           if (ckAlive.Checked)
               aliveTime = Convert.ToInt32(spAlive.Value);
           config.iocbl("TCPAliveTime").ioce = aliveTime;
           config.iocdc = ckTCPClearOnDisconnect.Checked;
           config.iocde = ckWriteEthProtsEventLog.Checked;
           config.iocx = ckFobFastBrokenLink.Checked;
           config.iocy = ckFobFastLinkReconnect.Checked;
           config.iocz = ckFobFastBufferOverflow.Checked;
           config.iocaa = ckFobFastBufferEmpty.Checked;
           config.iocs = ckFobFastAutoDisable.Checked;
           config.iocab = ckFobFastReportStatus.Checked;
           // The async options are stored as integer settings, 1 for checked and 0 otherwise;
           // iomax treats only 1 as checked.
           config.iocbl("FOBFPCIBUFCollectDataAsync").ioce = ckFobFastAsync.Checked ? 1 : 0;
           config.iocac = ckFobMBroken.Checked;
           config.iocad = ckFobMLinkReconnect.Checked;
           config.iocae = ckFobMBufferOverflow.Checked;
           config.iocaf = ckFobMBufferEmpty.Checked;
           config.iocbl("FOBMPCICollectDataAsync").ioce = ckFobMAsync.Checked ? 1 : 0;
           config.iocag = ckFobDBroken.Checked;
           config.iocah = ckFobDReconnect.Checked;
           config.iocai = ckFobDEmpty.Checked;
           config.iocaj = ckFobDClearValues.Checked;
           config.iocdd = Convert.ToInt32(spFlexUdpPort.Value);
           config.iocak = ckPlusAllowBrokenLink.Checked;
           config.iocal = ckPlusSetValuesToZero.Checked;
           config.iocam = ckPlusUpdatePreferred.Checked;
           config.iocan = ckPlusRestartOnNewAdb.Checked;
	    // S7ResponseTimeout takes the spinner value as a whole number.
	    int timeout = Convert.ToInt32(spS7Timeout.Value);
           config.iocbl("S7ResponseTimeout").ioce = timeout;
           config.iocau.ioca = ckWDEnable.Checked;
           config.iocau.iocb = Convert.ToInt32(spWDCycle.Value);
           try
           {
               // A port that does not parse as an int, including empty text, leaves the previous
               // watchdog port in config without any message.
               config.iocau.iocc = int.Parse(tbWDPortNr.Text);
           }
           catch (Exception) { }
           // The address is written only when the text differs from the stored one.
           if (config.iocau.iocd != tbWDAddress.Text)
               config.iocau.iocd = tbWDAddress.Text;
           config.iocau.ioce = rbWDActive.Checked;
           config.iocau.iocf = rbWDUdp.Checked;
           // The three encodings map to iocda, iocdb and iocdc. When neither ASCII nor Bin is
           // checked, including when no button is checked at all, iocdc is stored.
           if (rbWDAscii.Checked)
               config.iocau.iocg = iocbkm.iocda;
           else if (rbWDBin.Checked)
               config.iocau.iocg = iocbkm.iocdb;
           else
               config.iocau.iocg = iocbkm.iocdc;
           

           // Lets the embedded FOB and timing pages write their own values after the fields above.
           fobPage.ioma();
           timingPage.CloseConfig();
	    // HPCi settings are copied only while the HPCi tab is present. iomax adds or removes that
	    // tab, so when it is removed, config.iocat is left as it was.
	    if (tabControl1.TabPages.Contains(tabHPCi))
	    {
               CHPCiTOCSettings hpciSettings = config.iocat;
               hpciSettings.AddressbookPath = tbHPCiPath.Text;
               hpciSettings.AddressbookUserName = tbHPCiUserName.Text;
               hpciSettings.AddressbookPassword = pwHPCiPassword.Password;
           }
       }
       
       /// <summary>
       /// Receives the configuration as sender; args is not used. sender must be an iocagx, since
       /// newConfig is dereferenced at once. The first part of the method always runs, and the part
       /// after the isDifferent check runs only for a different configuration object.
       /// </summary>
       public void iomax(object sender, object args)
       {
           iocagx newConfig = sender as iocagx;
           
           // spSlow works in seconds while config stores units of 1/10000 s, and d is the step:
           // ioccq = 25 gives d = 0.0025. A fractional step sets the decimal places to the length
           // of the fraction's text minus the leading 0 and separator, so 0.0025 gives 6 - 2 = 4
           // places. A whole step gives 0.
           double d = newConfig.ioccq/10000.0;
           if (Math.Floor(d) != d)
               spSlow.DecimalPlaces = (d - Math.Floor(d)).ToString().Length-2;
           else
               spSlow.DecimalPlaces = 0;
           spSlow.Increment = (decimal) d;
           // Minimum is the smallest multiple of the step that is not below ioccr / 10000 seconds.
           // With ioccr = 60 and d = 0.0025, 60 / 25 = 2.4 rounds up to 3, giving 0.0075.
           spSlow.Minimum = (decimal)(Math.Ceiling(newConfig.ioccr / (10000.0 * d)) * d);
           // The shown value is ioccn in seconds, so 10000 shows as 1; it is set through Text
           // rather than Value.
           spSlow.Text = (newConfig.ioccn / 10000.0f).ToString();

           // The comparison is made before config is replaced, so it sees the previous object.
           bool isDifferent = newConfig != config;
           config = newConfig;

           // config already holds the new object here, so the SelectedIndexChanged events raised
           // while the list is refilled and selected write into the new configuration, not the old
           // one.
           cbIntSource.Items.Clear(); 

           // Bus and slot are read before the list is filled, because selecting an item below runs
           // the handler, which can change them.
           int busnr = config.iocbl("PCIInterruptBusNr").ioce;
           int slotnr = config.iocbl("PCIInterruptSlotNr").ioce;


           // If an iocqp is found for the FOBDIG interface at index 0, it becomes the only entry
           // and is selected. Otherwise each iocarl driver with iogu set is added, and the one
           // matching the stored bus and slot is selected.
           iocqp fobDigInfo = config.iocf(iocbbk.ioca(PcInterfaceType.iobaPcie20_FOB104_FOBDIG, 0)) as iocqp;
           if (fobDigInfo != null)
           {
               int fobIndex = cbIntSource.Items.Add(new InterruptSourceEntry(fobDigInfo));
               cbIntSource.SelectedIndex = fobIndex; 
           }
           else
           {
               foreach (iocarg driver in config.iocd)
               {
                   iocarl info = driver as iocarl;
                   if (info != null && driver.iogu) //only add valid ones!
                   {
                       int idx = cbIntSource.Items.Add(new InterruptSourceEntry(info));
                       if (info.BusNr == busnr && info.ioee == slotnr)
                           cbIntSource.SelectedIndex = idx;
                   }
               }
           }

           // An empty entry keeps the list from being empty. Selecting it, or the first entry when
           // nothing matched, runs the handler, which writes that entry's values into config.
           if (cbIntSource.Items.Count == 0)
               cbIntSource.Items.Add(new InterruptSourceEntry());

           if (cbIntSource.SelectedIndex == -1)
               cbIntSource.SelectedIndex = 0;

           // These FOB fields refresh on every call, and order matters. ckFobFastLinkReconnect is
           // set from config first; setting ckFobFastAsync afterwards can raise its handler, which
           // checks and locks the reconnect box, and the M group below works the same way. So
           // while async is on, the stored reconnect value is replaced by checked.
           ckFobFastBrokenLink.Checked = config.iocx;
           ckFobFastLinkReconnect.Checked = config.iocy;
           ckFobFastBufferOverflow.Checked = config.iocz;
           ckFobFastBufferEmpty.Checked = config.iocaa;
           ckFobFastAutoDisable.Checked = config.iocs;
           ckFobFastReportStatus.Checked = config.iocab;
           ckFobFastAsync.Checked = config.iocbl("FOBFPCIBUFCollectDataAsync").ioce == 1;
           ckFobMBroken.Checked = config.iocac;
           ckFobMLinkReconnect.Checked = config.iocad;
           ckFobMBufferOverflow.Checked = config.iocae;
           ckFobMBufferEmpty.Checked = config.iocaf;
           ckFobMAsync.Checked = config.iocbl("FOBMPCICollectDataAsync").ioce == 1; 
           ckFobDBroken.Checked = config.iocag;
           ckFobDReconnect.Checked = config.iocah;
           ckFobDEmpty.Checked = config.iocai;
           ckFobDClearValues.Checked = config.iocaj;
           NumericUpDownHelper.SetIntValue(spFlexUdpPort, config.iocdd);
           ckPlusAllowBrokenLink.Checked = config.iocak;
           ckPlusSetValuesToZero.Checked = config.iocal;
           ckPlusUpdatePreferred.Checked = config.iocam;
           ckPlusRestartOnNewAdb.Checked = config.iocan;
           // Assigning Value outside the spinner's Minimum and Maximum throws
           // ArgumentOutOfRangeException, so the stored timeout must lie within that range.
           spS7Timeout.Value = (decimal)config.iocbl("S7ResponseTimeout").ioce;

           // The HPCi page appears only when the license grants one of three module types and
           // config.iocf finds nothing at the HPCi interface id. Adding the page moves the
           // selection back to the first tab. Removing it also stops iomay from writing HPCi
           // settings.
           bool hpci = config.ioccx.ioca(ModuleType.iobhr) || config.ioccx.ioca(ModuleType.iobbg) || config.ioccx.ioca(ModuleType.iobhq);
           PhysId hpciIf = iocbbk.ioca(PcInterfaceType.iobhn, 0);
           if (hpci && config.iocf(hpciIf) == null)
           {
               if (!tabControl1.TabPages.Contains(tabHPCi))
               {
                   tabControl1.TabPages.Add(tabHPCi);
                   tabControl1.SelectedIndex = 0;
               }
               CHPCiTOCSettings hpciSettings = config.iocat;
               tbHPCiPath.Text = hpciSettings.AddressbookPath;
               tbHPCiUserName.Text = hpciSettings.AddressbookUserName;
               pwHPCiPassword.Password = hpciSettings.AddressbookPassword;
           }
           else
           {
               if (tabControl1.TabPages.Contains(tabHPCi))
               {
                   tabControl1.TabPages.Remove(tabHPCi);
               }
           }

           // Both embedded pages receive the configuration on every call, whether or not it
           // changed.
           fobPage.ioma(config);
           timingPage.ActivatedConfig(config);

           // Refreshed even for an unchanged configuration, unlike the autostart box below.
           ckAutoRestart.Checked = config.iocq;

           // From here on, fields are loaded only for a new configuration object. Re-sending the
           // same object therefore keeps unsaved edits in the license, autostart, alive and
           // watchdog controls.
           if (!isDifferent)
               return;

           ckAutostart.Checked = config.ioco;
           // Called by hand because CheckedChanged does not fire when the value is already the
           // same, and the delay spinner's Enabled state must still match.
           ckAutostart_CheckedChanged((object) null, EventArgs.Empty);

           // Clamps the stored delay into the spinner range: 5000 becomes the maximum 3600, and a
           // value below Minimum becomes Minimum.
           numAutoStartDelay.Value = Math.Max(Math.Min(numAutoStartDelay.Maximum, config.iocp), numAutoStartDelay.Minimum);
	    ckForceReload.Checked = config.iocr;
           // spIntBufSize accepts 20 to 200 as set in InitializeComponent; assigning a value
           // outside that range throws ArgumentOutOfRangeException.
           spIntBufSize.Value = config.iocdb;
           // Formats ioccx.iocan with the short date pattern "d" of the current culture.
           TBHelper.Update(tbBuildDate, config.ioccx.iocan.ToString("d"));
           iocg license = config.ioccx;
           // When iocae is false, the license fields are cleared, the build, EUP and trial rows
           // are hidden and the option list is emptied. Only a set iocaf still shows a red time
           // limit.
           if (!license.iocae)
           {
               tbLicNr.Text = "";
               tbLicCustomer.Text = "";
               if (license.iocaf != DateTime.MinValue)
               {
                   tbLicTimeLimit.Text = iomf.ioma("StrQDRTimeLimited", (license.iocaf).ToLocalTime().ToString("g"));
                   TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Red);
               }
               else
               {
                   tbLicTimeLimit.Text = "";
                   TBHelper.UpdateBackColor(tbLicTimeLimit, tbLicNr.BackColor);
               }
               tbLicId.Text = "";
               TBHelper.Update(tbEupDate, "");
               TBHelper.Update(tbTrialPeriod, "");
               lbBuildDate.Visible = tbBuildDate.Visible = false;
               lbEupDate.Visible = tbEupDate.Visible = false;
               lbTrialPeriod.Visible = tbTrialPeriod.Visible = false;
               lvLicOptions.Items.Clear();
           }
           else
           {
               tbLicNr.Text = " " + license.ioct;
               tbLicCustomer.Text = " " + license.iocu;
               // The time-limit text is chosen in this order. A set iocaf date wins and is shown
               // in red. A daysLeft of 0 goes to the demo check below. A negative daysLeft shows
               // expired in red, and a positive one shows the days left in yellow.
               int daysLeft = license.iocy;
               DateTime timeLimit = license.iocaf;
               if (timeLimit != DateTime.MinValue)
               {
                   tbLicTimeLimit.Text = iomf.ioma("StrQDRTimeLimited", (timeLimit).ToLocalTime().ToString("g"));
                   TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Red);
               }
               else if (daysLeft == 0)
               {
                   // The license counts as an immediate demo when some option index i has iocac[i]
                   // > 0 and iocg.ioca(i, iocac[i]) returns a list. Example: iocac = {0, 3} with a
                   // list for (1, 3) and iocz = 14 gives the demo text with 14, in yellow. iocz of
                   // 0, or no such option, gives unlimited; a negative iocz gives demo expired in
                   // red.
                   bool immediate = false;
                   for (int i = 0; i < license.iocac.Length; i++)
                   {
                       if (license.iocac[i] > 0 && iocg.ioca(i, license.iocac[i]) != null)
                       {
                           immediate = true;
                           break;
                       }
                   }
                   int demoDays = license.iocz;
                   if (!immediate || demoDays == 0)
                   {
                       tbLicTimeLimit.Text = " " + iomf.ioma("StrLicenseUnlimited");
                       TBHelper.UpdateBackColor(tbLicTimeLimit, tbLicNr.BackColor);
                   }
                   else if (demoDays < 0)
                   {
                       tbLicTimeLimit.Text = " " + iomf.ioma("StrDemoLicenseExpired");
                       TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Red);
                   }
                   else
                   {
                       tbLicTimeLimit.Text = " " + iomf.ioma("StrDemoLicenseLimited", demoDays.ToString());
                       TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Yellow);
                   }
               }
               else if (daysLeft < 0)
               {
                   tbLicTimeLimit.Text = " " + iomf.ioma("StrLicenseExpired");
                   TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Red);
               }
               else
               {
                   tbLicTimeLimit.Text = " " + iomf.ioma("StrLicenseLimited", daysLeft.ToString());
                   TBHelper.UpdateBackColor(tbLicTimeLimit, Color.Yellow);
               }
               tbLicId.Text = " " + license.iocaa;
               // With iocal set, the EUP box shows iocam as a short date, or a no-date text when
               // iocah is 0 or less, and turns red when iocah is below iocai. The trial box then
               // depends on iocao and on the sign of iocaj, and all three rows become visible.
               if (license.iocal)
               {
                   if (license.iocah <= 0)
                       TBHelper.Update(tbEupDate, iomf.ioma("StrLicenseNoEupDate"));
                   else
                       TBHelper.Update(tbEupDate, license.iocam.ToString("d"));
                   TBHelper.UpdateBackColor(tbEupDate, license.iocah < license.iocai ? Color.Red : SystemColors.Control);
                   // Only in this below-iocai case can the trial text be yellow, orange or red;
                   // otherwise it uses the normal control color.
                   if (license.iocah < license.iocai)
                   {
                       if (license.iocao)
                       {
                           TBHelper.Update(tbTrialPeriod, iomf.ioma("StrLicenseLimited", license.iocaj));
                           TBHelper.UpdateBackColor(tbTrialPeriod, Color.Yellow);
                       }
                       else if (license.iocaj >= 0)
                       {
                           TBHelper.Update(tbTrialPeriod, iomf.ioma("StrLicenseLimitedInactive", license.iocaj));
                           TBHelper.UpdateBackColor(tbTrialPeriod, Color.Orange);
                       }
                       else
                       {
                           TBHelper.Update(tbTrialPeriod, iomf.ioma("StrLicenseExpired"));
                           TBHelper.UpdateBackColor(tbTrialPeriod, Color.Red);
                       }
                   }
                   else if (license.iocaj >= 0)
                   {
                       TBHelper.Update(tbTrialPeriod, iomf.ioma("StrLicenseLimitedInactive", license.iocaj));
                       TBHelper.UpdateBackColor(tbTrialPeriod, SystemColors.Control);
                   }
                   else
                   {
                       TBHelper.Update(tbTrialPeriod, iomf.ioma("StrLicenseNone"));
                       TBHelper.UpdateBackColor(tbTrialPeriod, SystemColors.Control);
                   }
                   lbBuildDate.Visible = tbBuildDate.Visible = true;
                   lbEupDate.Visible = tbEupDate.Visible = true;
                   lbTrialPeriod.Visible = tbTrialPeriod.Visible = true;
               }
               else
               {
                   lbBuildDate.Visible = tbBuildDate.Visible = false;
                   lbEupDate.Visible = tbEupDate.Visible = false;
                   lbTrialPeriod.Visible = tbTrialPeriod.Visible = false;
               }
               // Rebuilds the option list between BeginUpdate and EndUpdate. Each index i of iocab
               // yields names from iocg.ioca(i, iocab[i]), and null or empty names are skipped. In
               // a demo license (iocz not 0), options with iocac[i] > 0 get the (DEMO) suffix in
               // red. The list is sorted ascending at the end.
               lvLicOptions.BeginUpdate();
               lvLicOptions.Items.Clear();
               bool demo = license.iocz != 0;
               for (int i = 0; i < license.iocab.Length; i++)
               {
                   String[] invis = iocg.ioca(i, license.iocab[i]);
                   if (invis != null && invis.Length > 0)
                   {
                       for (int j = 0; j < invis.Length; j++)
                       {
                           String name = invis[j];
                           if (!String.IsNullOrEmpty(name))
                           {
                               Color fg = SystemColors.WindowText;
                               // iocac is indexed here with positions of iocab, so it must have at
                               // least as many entries.
                               if (demo && license.iocac[i] > 0)
                               {
                                   name += " (DEMO)";
                                   fg = Color.Red;
                               }
                               lvLicOptions.Items.Add(new ListViewItem(new string[] { name }, 0, fg, SystemColors.Control, lvLicOptions.Font));
                           }
                       }
                   }
               }
               lvLicOptions.Sorting = SortOrder.Ascending;
               lvLicOptions.Sort();
               lvLicOptions.EndUpdate();
           }
           // 0 means the alive check is off. The spinner then shows 10, so checking the box later
           // starts from 10 rather than 0, which is below the spinner's minimum of 1.
           int wdt = config.iocbl("TCPAliveTime").ioce;
           ckAlive.Checked = wdt != 0;
           NumericUpDownHelper.SetIntValue(spAlive, wdt == 0 ? 10 : wdt);
           ckTCPClearOnDisconnect.Checked = config.iocdc;
           ckWriteEthProtsEventLog.Checked = config.iocde;
           // Re-reads whether interrupt times should be shown; while this is false,
           // UpdateInterruptInfo shows question marks for them.
           showInterruptTimes = iomjp.ape.iomhv();
		ckWDEnable.Checked = config.iocau.ioca;
           spWDCycle.Value = config.iocau.iocb;
		tbWDPortNr.Text = config.iocau.iocc.ToString();
		tbWDAddress.Text = config.iocau.iocd;
		// Active is checked for UDP or when ioce is set, matching rbWDUdp_CheckedChanged, which
		// forces active mode for UDP. Setting rbWDUdp next raises that handler, which also
		// disables the passive button.
		rbWDActive.Checked = config.iocau.iocf || config.iocau.ioce;
		rbWDPassive.Checked = !rbWDActive.Checked;
		rbWDUdp.Checked = config.iocau.iocf;
		rbWDTcp.Checked = !rbWDUdp.Checked;
		// If iocg matches none of the three values, no format button is checked, and iomay would
		// then store iocdc.
		rbWDAscii.Checked = config.iocau.iocg == iocbkm.iocda;
		rbWDBin.Checked = config.iocau.iocg == iocbkm.iocdb;
		rbWDBinBig.Checked = config.iocau.iocg == iocbkm.iocdc;
	}

	/// <summary>
	/// Fills the interrupt, timer and per-CPU fields from one DiagInterruptInfo. While the
	/// diagnostics tab is not selected, it returns at once, so the fields keep their last values
	/// until the tab is shown and the next answer arrives.
	/// </summary>
	private void UpdateInterruptInfo(DiagInterruptInfo error)
	{
		if (!tabDiag.Selected)
			return;

		InterruptInfo info = error != null ? error.Info : null;
           // With no data, every field shows a question mark and the buffer bar drops to 0. The
           // CPU grid is rebound to an empty array only if it still has rows, so repeated empty
           // answers do not rebind it each time.
           if (info == null)
           {
               TBHelper.Update(tbInt, "?");
               TBHelper.Update(tbQualeliaInt, "?");
               TBHelper.Update(tbNonQualeliaInt, "?");
               TBHelper.Update(tbIntAct, "?");
               TBHelper.Update(tbIntMax, "?");
               TBHelper.Update(tbIntMin, "?");
               TBHelper.Update(tbIntCycleAct, "?");
               TBHelper.Update(tbIntCycleMax, "?");
               TBHelper.Update(tbIntCycleMin, "?");
               TBHelper.Update(tbTimerCorr, "?");
               TBHelper.Update(tbTimerCounter, "?");
               TBHelper.Update(tbTimerRes, "?");
               TBHelper.Update(lbRdtsc, "?");
               TBHelper.Update(lbRdtsc2, "?");
               TBHelper.Update(lbQpc, "?");
               TBHelper.Update(lbQpc2, "?");
			TBHelper.Update(lbTiming, "?");
			TBHelper.Update(tbMaxMissedInts, "?");
               TBHelper.Update(tbRecoveredInts, "?");
			TBHelper.Update(tbAcqCpu, "?");
			pbIntBufFill.Position = 0;

               if (cpuInterrupts.Length > 0)
               {
                   cpuInterrupts = new CpuInterrupt[0];
                   gridCpus.DataSource = cpuInterrupts;
                   gridView1.Invalidate();
               }
               return;
           }
           TBHelper.Update(tbInt, info.GlobalInterruptCount.ToString());
           TBHelper.Update(tbQualeliaInt, info.PCIQualeliaInterruptCount.ToString());
           TBHelper.Update(tbNonQualeliaInt, info.PCINonQualeliaInterruptCount.ToString());
           TBHelper.Update(tbTimerCounter, info.AcqTimerCount.ToString());
           // The resolution is divided by 10 before the µs suffix is added.
           TBHelper.Update(tbTimerRes, (info.AcqTimerSystemTimerResolution / 10) + " µs");
           // Frequencies are shown in MHz and as the period of one tick in ns: 2.5e9 ticks per
           // second gives 2500.000 MHz and 0.400 ns. The QPC values use the same conversion.
           TBHelper.Update(lbRdtsc, (info.TicksPerSecondRDTSC / 1e6).ToString("f3") + " MHz");
           TBHelper.Update(lbRdtsc2, (1e9 / info.TicksPerSecondRDTSC).ToString("f3") + " ns");
           TBHelper.Update(lbQpc, (info.TicksPerSecondQPC / 1e6).ToString("f3") + " MHz");
           TBHelper.Update(lbQpc2, (1e9 / info.TicksPerSecondQPC).ToString("f3") + " ns");
           // Any nonzero RDTSCUsed shows RDTSC; zero shows QPC.
           TBHelper.Update(lbTiming, info.RDTSCUsed != 0 ? "RDTSC" : "QPC");

        // Rows are recreated only when the CPU count changes, named CPU1 to CPUn; otherwise the
        // existing rows are updated in place. InterruptCountPerCPU must hold at least NumberOfCPUs
        // entries, since it is indexed by row.
        if (info.NumberOfCPUs != cpuInterrupts.Length)
        {
               cpuInterrupts = new CpuInterrupt[info.NumberOfCPUs];
               for (int i = 0; i < cpuInterrupts.Length; i++)
                   cpuInterrupts[i] = new CpuInterrupt(i, "");
               gridCpus.DataSource = cpuInterrupts;
        }
           for (int i = 0; i < cpuInterrupts.Length; i++)
               cpuInterrupts[i].UpdateInfo(info.InterruptCountPerCPU[i].ToString());
           // Rows change in place through UpdateInfo, so the view must reread them.
           gridView1.RefreshData();

           if (!showInterruptTimes)
           {
               TBHelper.Update(tbIntAct, "?");
               TBHelper.Update(tbIntMax, "?");
               TBHelper.Update(tbIntMin, "?");
               TBHelper.Update(tbIntCycleAct, "?");
               TBHelper.Update(tbIntCycleMax, "?");
               TBHelper.Update(tbIntCycleMin, "?");
               TBHelper.Update(tbTimerCorr, "?");
               TBHelper.Update(tbMaxMissedInts, "?");
               TBHelper.Update(tbRecoveredInts, "?");
               TBHelper.Update(tbAcqCpu, "?");
               pbIntBufFill.Position = 0;
           }
           else
           {
               // Tick counts become µs as ticks / TicksPerSecond * 1e6, so 3000 ticks at 3e9 ticks
               // per second give 1.000. Index 0 goes to the current box, index 1 to the Min box
               // and index 2 to the Max box, and the gap times below use the same mapping.
               double tick = (double)info.InterruptTimes[0] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               double ticklong = (double)info.InterruptTimes[1] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               double ticklast = (double)info.InterruptTimes[2] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               TBHelper.Update(tbIntAct, tick.ToString("f3"));
               TBHelper.Update(tbIntMax, ticklast.ToString("f3"));
               TBHelper.Update(tbIntMin, ticklong.ToString("f3"));

               double tickcyclo = (double)info.InterruptGapTimes[0] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               double tickcyclongest = (double)info.InterruptGapTimes[1] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               double tickcyclast = (double)info.InterruptGapTimes[2] / Convert.ToDouble(info.TicksPerSecond) * 1000000;
               TBHelper.Update(tbIntCycleAct, tickcyclo.ToString("f3"));
               TBHelper.Update(tbIntCycleMax, tickcyclast.ToString("f3"));
               TBHelper.Update(tbIntCycleMin, tickcyclongest.ToString("f3"));
               // The timer correction is shown only when AcqTimerInUse is exactly 1.
               if (info.AcqTimerInUse == 1)
                   TBHelper.Update(tbTimerCorr, info.AcqTimerCorr + " µs");
               else
                   TBHelper.Update(tbTimerCorr, "?");

               // Buffer fill in percent, truncated by the cast: 15 of 60 blocks gives 25.
               float fill = (float)info.BlocksInInterruptBuffer * 100 / info.NBlocks;
               pbIntBufFill.Position = (int) fill;

               // uint.MaxValue marks a counter without a value, and it is shown as N/A.
               TBHelper.Update(tbMaxMissedInts, info.FOBDMaxInterruptMissedCount == uint.MaxValue ? "N/A" : info.FOBDMaxInterruptMissedCount.ToString());
               TBHelper.Update(tbRecoveredInts, info.FOBDRecoveredInterruptCounter == uint.MaxValue ? "N/A" : info.FOBDRecoveredInterruptCounter.ToString());
               // The thread load comes from the outer DiagInterruptInfo, not from its Info.
               TBHelper.Update(tbAcqCpu, error.AcqThreadLoad + "%");
           }
       }

	/// <summary>
	/// Shows the driver state from GetLastDriverError. An empty string means loaded: green label,
	/// error box hidden. Any other text, or null, shows the error label in red and makes the box
	/// visible with that text, or with the unknown text for null. No provider shows ? in red, and
	/// exceptions are swallowed, leaving the previous state.
	/// </summary>
	private void UpdateDriverStatus(IDiagnoseProvider provider)
	{
           try
           {
               if (provider != null)
               {
                   string sLastError = provider.GetLastDriverError();
                   if (sLastError == null || sLastError != "")
                   {
                       lblDriverStatus.Text = iomf.ioma("error");
                       lblDriverStatus.BackColor = Color.Red;
                       tbDriverError.Text = sLastError == null ? iomf.ioma("strUnknown") : sLastError;
                       tbDriverError.Visible = true;
                   }
                   else
                   {
                       lblDriverStatus.Text = iomf.ioma("strLoaded");
                       lblDriverStatus.BackColor = Color.LimeGreen;
                       tbDriverError.Text = string.Empty;
                       tbDriverError.Visible = false;
                   }
               }
               else
               {
                   lblDriverStatus.Text = "?";
                   lblDriverStatus.BackColor = Color.Red;
                   tbDriverError.Text = string.Empty;
                   tbDriverError.Visible = false;
               }
           }
           catch (Exception) { }
	}

       /// <summary>
       /// Uses the same tab gating as UpdateInterruptInfo. The task grid binds error.Tasks
       /// directly; its columns read CycleTime, CopyTimeAct, CopyTimeMin, CopyTimeMax, CopySize and
       /// MaxRefCount from each element.
       /// </summary>
       private void UpdateAsyncInfo(CAsyncModeDiag error)
       {
           if (!tabDiag.Selected)
               return;

           if (error == null)
           {
               TBHelper.Update(tbAsyncAct, "?");
               TBHelper.Update(tbAsyncMin, "?");
               TBHelper.Update(tbAsyncMax, "?");
               TBHelper.Update(tbDpcBusyCounter, "?");
               // Unbinds only when bound, so repeated empty answers do not reset the grid each
               // time.
               if (gridTasks.DataSource != null)
                   gridTasks.DataSource = null;
           }
           else
           {
               TBHelper.Update(tbAsyncAct, error.DpcCopyTimesAct + " µs");
               TBHelper.Update(tbAsyncMin, error.DpcCopyTimesMin + " µs");
               TBHelper.Update(tbAsyncMax, error.DpcCopyTimesMax + " µs");
               TBHelper.Update(tbDpcBusyCounter, error.DpcBusyCounter.ToString());
               gridTasks.DataSource = error.Tasks;
           }
       }

    /// <summary>
    /// Sends the interrupt counter reset to the provider from iomhb(false), if it implements
    /// IDiagnoseProvider2; errors are ignored. New values appear only when the next diagnostic
    /// answer arrives.
    /// </summary>
    private void btResetCounters_Click(object sender, EventArgs e)
    {
        IDiagnoseProvider2 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
           if (provider == null) return;
           try
        {
               provider.DoCommand(DiagCommandType.DCT_InterruptsReset, null);
        }
           catch (Exception) { }
    }

       /// <summary>
       /// Same pattern as the counter reset, applied to the async statistics.
       /// </summary>
       private void btResetAsync_Click(object sender, EventArgs e)
    {
           IDiagnoseProvider2 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
           if (provider == null) return;
           try
           {
               provider.DoCommand(DiagCommandType.DCT_ASyncModeReset, null);
           }
           catch (Exception) { }
    }

       /// <summary>
       /// Picks the help page for the selected tab and passes it to iomw. The property, timing and
       /// interfaces tabs, and a null selection, all use the default page.
       /// </summary>
       private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tc, Crownwood.DotNetMagic.Controls.TabPage oldone, Crownwood.DotNetMagic.Controls.TabPage newone)
       {
           string helpPage = "664.htm";
           if (newone != null)
           {
               if (newone == tabDiag)
                   helpPage = "991.htm";
               else if (newone == tabFOB)
                   helpPage = "1222.htm";
               else if (newone == tabWatchdog)
                   helpPage = "1285.htm";
               else if (newone == tabHPCi)
                   helpPage = "1410.htm";
           }
           iomjp.ape.iomw(helpPage);
       }

       /// <summary>
       /// iomay runs first so config.iocat holds the text boxes' values; it also writes every other
       /// control into config. An empty path stops with an error box before iomhg is called.
       /// </summary>
       private void btHPCiApply_Click(object sender, EventArgs e)
       {
           iomay();

           if (String.IsNullOrEmpty(config.iocat.AddressbookPath))
           {
               MessageBox.Show(this, IOManagerResources.iomxv, tabHPCi.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
               return;
           }
           iomjp.ape.iomhg(config.iocat, null);
       }

       /// <summary>
       /// Tests the path and credentials as currently typed, without writing them to config.
       /// </summary>
       private void btHPCiTestPath_Click(object sender, EventArgs e)
       {
           iomjp.ape.iomhz(tbHPCiPath.Text, tbHPCiUserName.Text, pwHPCiPassword.Password, false);
       }

       /// <summary>
       /// Passes the folder text %serverpath%Log and the file name hpciLog.log to iomhy;
       /// btOpenLog_Click does the same for the server log file.
       /// </summary>
       private void btOpenHPCiLog_Click(object sender, EventArgs e)
       {
           iomjp.ape.iomhy("%serverpath%Log", "hpciLog.log");
       }

       /// <summary>
       /// Starts from the current path. When iomht() is true, a local folder dialog is used and its
       /// result is converted with Shares.PathToUnc. Otherwise a ServerPathBrowser is opened over
       /// listener.ioma as IPdaServerManager2. A cancelled dialog or any exception keeps the
       /// original text.
       /// </summary>
       private void btBrowseHPCi_Click(object sender, EventArgs e)
       {
           string thepath = tbHPCiPath.Text;
           try
           {
               iomjp listener = iomjp.ape;
               if (listener.iomht())
               {
                   FolderBrowserDialogEx fbd = new FolderBrowserDialogEx();
                   fbd.SelectedPath = thepath;
                   fbd.ShowNewFolderButton = true;
                   if (fbd.ShowDialog(listener) == DialogResult.OK)
                       thepath = Shares.PathToUnc(fbd.SelectedPath, false);
                   fbd.Dispose();
               }
               else
               {
                   IPdaServerManager2 psm = listener.ioma as IPdaServerManager2;
                   // Without a server manager, the method returns before writing back; the text
                   // would be unchanged in that case anyway.
                   if (psm == null) return;
                   ServerPathBrowser fbd = new ServerPathBrowser(psm);
                   fbd.iomb = false;
                   fbd.ioma = false;
                   fbd.ioma = thepath;
                   if (fbd.ShowDialog(listener) == DialogResult.OK)
                       thepath = fbd.ioma;
                   fbd.Dispose();
               }
           }
           catch (Exception) { }
           tbHPCiPath.Text = thepath;
       }

    /// <summary>
    /// UDP allows only the active watchdog mode, so passive is disabled while UDP is checked.
    /// Switching back to TCP re-enables passive but leaves active selected.
    /// </summary>
    private void rbWDUdp_CheckedChanged(object sender, EventArgs e)
    {
          if (rbWDUdp.Checked)
        {
            rbWDActive.Checked = true;
            rbWDPassive.Enabled = false;
        }
        else
        {
            rbWDPassive.Enabled = true;
        }
    }

       /// <summary>
       /// Async collection forces link reconnect on and locks it; unchecking async unlocks the box
       /// but does not restore its previous value.
       /// </summary>
       private void ckFobFastAsync_CheckedChanged(object sender, EventArgs e)
    {
        if (ckFobFastAsync.Checked)
            ckFobFastLinkReconnect.Checked = true;
           ckFobFastLinkReconnect.Enabled = !ckFobFastAsync.Checked;
    }

       /// <summary>
       /// Same rule for the M group's async and reconnect boxes.
       /// </summary>
       private void ckFobMAsync_CheckedChanged(object sender, EventArgs e)
    {
        if (ckFobMAsync.Checked)
            ckFobMLinkReconnect.Checked = true;
           ckFobMLinkReconnect.Enabled = !ckFobMAsync.Checked;
    }

       private void btOpenLog_Click(object sender, EventArgs e)
       {
           iomjp.ape.iomhy("%serverpath%Log", "cytaRioServer.log");
       }

       /// <summary>
       /// Keeps the single column as wide as the client area of the list.
       /// </summary>
       private void lvLicOptions_SizeChanged(object sender, EventArgs e)
    {
        colLicOption.Width = lvLicOptions.ClientSize.Width;
    }

    /// <summary>
    /// Puts a fixed port value into the spinner; it reaches config only when iomay runs.
    /// </summary>
    private void btResetFlexUdp_Click(object sender, EventArgs e)
    {
        spFlexUdpPort.Value = 62012;
    }

       /// <summary>
       /// Asks the provider for a firewall exception for the port currently in the spinner, which
       /// may differ from the saved one, and casts the DoCommand result to bool to pick the
       /// message. A missing provider returns silently. Any exception, including a result that is
       /// not a bool, is swallowed with no message.
       /// </summary>
       private void btAddToFirewallFlexUdp_Click(object sender, EventArgs e)
    {
        try
        {
               IDiagnoseProvider2 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
               if (provider == null) return;
               using (new WaitCursor())
               {
                   string port = NumericUpDownHelper.GetIntValue(spFlexUdpPort).ToString();
                   FirewallPortException exception = new FirewallPortException("cytaRio: qualelia flex UDP data", port, true);
                   if ((bool)provider.DoCommand(DiagCommandType.DCT_AddFirewallException, exception))
                   {
                       MessageBox.Show(iomjp.ape, iomf.ioma("AddFirewallExceptionOk"), btAddToFirewallFlexUdp.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                   }
                   else
                   {
                       MessageBox.Show(iomjp.ape, iomf.ioma("AddFirewallExceptionFail"), btAddToFirewallFlexUdp.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                   }
               }
        }
           catch (Exception) { }
    }

       /// <summary>
       /// The disconnect option applies only while the alive check is on.
       /// </summary>
       private void ckAlive_CheckedChanged(object sender, EventArgs e)
    {
           ckTCPClearOnDisconnect.Enabled = ckAlive.Checked;
    }

       /// <summary>
       /// Runs after the spinner validates, converting seconds back to config units: 0.0075 s
       /// becomes 75, and the cast to int truncates toward zero. When the value differs from ioccn,
       /// iomep.ioma decides using the current config. On success the timing page is refreshed;
       /// otherwise the old value is put back as text.
       /// </summary>
       private void spSlow_Validated(object sender, EventArgs e)
       {
           int interval = (int)(Convert.ToDouble(spSlow.Value) * 10000); //in 1/10 000 seconds

           if (interval != config.ioccn) //changed?
           {
               if (iomep.ioma(this, config, interval))
               {
                   timingPage.ActivatedConfig(config);
               }
               else
               {
                   //reset old value
                   spSlow.Text = (config.ioccn / 10000.0f).ToString();
               }
           }
       }

       /// <summary>
       /// The delay spinner is editable only while autostart is checked.
       /// </summary>
       private void ckAutostart_CheckedChanged(object sender, EventArgs e)
       {
           numAutoStartDelay.Enabled = ckAutostart.Checked;
       }

       /// <summary>
       /// Reads the FOB network address without showing dialogs. A missing result or missing
       /// settings fills both boxes with UnknownIp and leaves the warnings unchanged. Otherwise
       /// each box turns red on a problem, and the first matching problem becomes its tooltip
       /// warning: for the address, DHCP, then conflict, then invalid host part; for the subnet,
       /// DHCP, then invalid mask. With no problem both warnings are null, so no tooltip appears.
       /// </summary>
       private void CheckFobDNdisIp()
       {
           IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
           if (provider == null) return;
           try
           {
               FOBDIPCheckResult currentIpSettings = provider.DoCommandEx(DiagCommandType.DCT_FOBDCheckIP, null) as FOBDIPCheckResult;
               if (currentIpSettings == null || currentIpSettings.CurrentSettings == null)
               {
                   tbFobDNdisIP.Text = UnknownIp;
                   tbFobDNdisSubnet.Text = UnknownIp;
                   return;
               }

               tbFobDNdisIP.Text = currentIpSettings.CurrentSettings.IPAddress == null ? UnknownIp : currentIpSettings.CurrentSettings.IPAddress.ToString();
               tbFobDNdisSubnet.Text = currentIpSettings.CurrentSettings.SubnetMask == null ? UnknownIp : currentIpSettings.CurrentSettings.SubnetMask.ToString();

               // If either part is missing, both boxes turn red and get the same not-found
               // warning.
               if (currentIpSettings.CurrentSettings.IPAddress == null || currentIpSettings.CurrentSettings.SubnetMask == null)
               {
                   tbFobDNdisIP.BackColor = tbFobDNdisIP.BackColor;
                   tbFobDNdisIP.ForeColor = Color.Red;

                   tbFobDNdisSubnet.BackColor = tbFobDNdisSubnet.BackColor;
                   tbFobDNdisSubnet.ForeColor = Color.Red;

                   ipWarning = iomf.ioma("FobDNdisNotFound");
                   subnetWarning = iomf.ioma("FobDNdisNotFound");
               }
               else
               {
                   ipWarning = null;
                   subnetWarning = null;

                   tbFobDNdisIP.BackColor = tbFobDNdisIP.BackColor;
                   tbFobDNdisIP.ForeColor = currentIpSettings.CurrentSettings.DHCPEnabled || currentIpSettings.Conflicted || currentIpSettings.InvalidHostPart ? Color.Red : SystemColors.WindowText;

                   tbFobDNdisSubnet.BackColor = tbFobDNdisSubnet.BackColor;
                   tbFobDNdisSubnet.ForeColor = currentIpSettings.CurrentSettings.DHCPEnabled || currentIpSettings.InvalidSubnetMask ? Color.Red : SystemColors.WindowText;

                   if (currentIpSettings.CurrentSettings.DHCPEnabled)
                   {
                       if (string.IsNullOrEmpty(ipWarning))
                           ipWarning = iomf.ioma("FobDNdisDhcpEnabled");

                       if (string.IsNullOrEmpty(subnetWarning))
                           subnetWarning = iomf.ioma("FobDNdisDhcpEnabled");
                   }

                   if (currentIpSettings.Conflicted && string.IsNullOrEmpty(ipWarning))
                       ipWarning = iomf.ioma("FobDNdisIpConflict");

                   if (currentIpSettings.InvalidHostPart && string.IsNullOrEmpty(ipWarning))
                       ipWarning = iomf.ioma("FobDNdisInvalidHostPart");

                   if (currentIpSettings.InvalidSubnetMask && string.IsNullOrEmpty(subnetWarning))
                       subnetWarning = iomf.ioma("FobDNdisInvalidSubnetMask");
               }
           }
           catch (Exception) { }
       }

       /// <summary>
       /// Runs the same check as CheckFobDNdisIp, but reports through dialogs and can apply the
       /// provider's proposed address. The warnings keep the first matching problem, while error is
       /// overwritten by each later one. So with DHCP and a conflict, the dialog shows the conflict
       /// text and the address tooltip shows the DHCP text.
       /// </summary>
       private void btFobDNdisCheckIP_Click(object sender, EventArgs e)
       {
           IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
           if (provider == null) return;
           try
           {
               FOBDIPCheckResult conflictCheckResult = provider.DoCommandEx(DiagCommandType.DCT_FOBDCheckIP, null) as FOBDIPCheckResult;
               if (conflictCheckResult == null || conflictCheckResult.CurrentSettings == null)
               {
                   MessageBox.Show(iomjp.ape, iomf.ioma("FobDNdisGetIpInfoFailed"), btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                   return;
               }

               tbFobDNdisIP.Text = conflictCheckResult.CurrentSettings.IPAddress == null ? UnknownIp : conflictCheckResult.CurrentSettings.IPAddress.ToString();
               tbFobDNdisSubnet.Text = conflictCheckResult.CurrentSettings.SubnetMask == null ? UnknownIp : conflictCheckResult.CurrentSettings.SubnetMask.ToString();

               if (conflictCheckResult.CurrentSettings.IPAddress == null || conflictCheckResult.CurrentSettings.SubnetMask == null)
               {
                   tbFobDNdisIP.BackColor = tbFobDNdisIP.BackColor;
                   tbFobDNdisIP.ForeColor = Color.Red;

                   tbFobDNdisSubnet.BackColor = tbFobDNdisSubnet.BackColor;
                   tbFobDNdisSubnet.ForeColor = Color.Red;

                   ipWarning = iomf.ioma("FobDNdisNotFound");
                   subnetWarning = iomf.ioma("FobDNdisNotFound");

                   MessageBox.Show(iomjp.ape, iomf.ioma("FobDNdisNotFound"), btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
               else
               {
                   string error = null;

                   ipWarning = null;
                   subnetWarning = null;

                   tbFobDNdisIP.BackColor = tbFobDNdisIP.BackColor;
                   tbFobDNdisIP.ForeColor = conflictCheckResult.CurrentSettings.DHCPEnabled || conflictCheckResult.Conflicted || conflictCheckResult.InvalidHostPart ? Color.Red : SystemColors.WindowText;

                   tbFobDNdisSubnet.BackColor = tbFobDNdisSubnet.BackColor;
                   tbFobDNdisSubnet.ForeColor = conflictCheckResult.CurrentSettings.DHCPEnabled || conflictCheckResult.InvalidSubnetMask ? Color.Red : SystemColors.WindowText;

                   if (conflictCheckResult.CurrentSettings.DHCPEnabled)
                   {
                       error = iomf.ioma("FobDNdisDhcpEnabled");

                       if (string.IsNullOrEmpty(ipWarning))
                           ipWarning = error;

                       if (string.IsNullOrEmpty(subnetWarning))
                           subnetWarning = error;
                   }

                   if (conflictCheckResult.Conflicted)
                   {
                       error = iomf.ioma("FobDNdisIpConflict");

                       if (string.IsNullOrEmpty(ipWarning))
                           ipWarning = error;
                   }

                   if (conflictCheckResult.InvalidHostPart)
                   {
                       error = iomf.ioma("FobDNdisInvalidHostPart");

                       if (string.IsNullOrEmpty(ipWarning))
                           ipWarning = error;
                   }

                   if (conflictCheckResult.InvalidSubnetMask)
                   {
                       error = iomf.ioma("FobDNdisInvalidSubnetMask");

                       if (string.IsNullOrEmpty(subnetWarning))
                           subnetWarning = error;
                   }

                   // Without a proposal only OK is offered, which is not Yes, so nothing changes.
                   // With a proposal the user can accept it: DCT_FOBDSetIP is sent, its bool
                   // result picks the message, and CheckFobDNdisIp refreshes the boxes whatever
                   // the outcome.
                   if (error != null)
                   {
                       DialogResult answer;

                       if (conflictCheckResult.ProposedSettings == null || conflictCheckResult.ProposedSettings.IPAddress == null)
                       {
                           answer = MessageBox.Show(iomjp.ape, error, btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                       }
                       else
                       {
                           error = error + "." + Environment.NewLine + iomf.ioma("FobDNdisIpPromptChange", conflictCheckResult.ProposedSettings.IPAddress.ToString(),
                                                                                 conflictCheckResult.ProposedSettings.SubnetMask.ToString());

                           answer = MessageBox.Show(iomjp.ape, error, btFobDNdisCheckIP.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                       }

                       if (answer != DialogResult.Yes)
                           return;

                       if (!(bool)provider.DoCommandEx(DiagCommandType.DCT_FOBDSetIP, conflictCheckResult.ProposedSettings))
                       {
                           MessageBox.Show(iomjp.ape, iomf.ioma("FobDNdisIpSetFailed"), btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                       }
                       else
                       {
                           MessageBox.Show(iomjp.ape, iomf.ioma("FobDNdisIpSetSuccess"), btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                       }

                       CheckFobDNdisIp();
                   }
                   else
                   {
                       MessageBox.Show(iomjp.ape, iomf.ioma("FobDNdisIpNoConflict"), btFobDNdisCheckIP.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                   }
               }
           }
           catch (Exception) { }
       }

       /// <summary>
       /// Shows the stored warning for the focused address or subnet box as a tooltip 10 pixels to
       /// the right of the box. The position is converted from the parent's coordinates to screen
       /// coordinates and then to this control's, because the box sits inside a group box. A null
       /// or empty warning shows nothing, and other senders return early.
       /// </summary>
       private void FobDNdisTextBox_Enter(object sender, EventArgs e)
       {
           string hint = "";

           Control con = sender as Control;
           if (con == tbFobDNdisIP)
               hint = ipWarning;
           else if (con == tbFobDNdisSubnet)
               hint = subnetWarning;
           else
               return;

           if (con != null)
           {
               Point pos = PointToClient(con.Parent.PointToScreen(con.Location));
               Point location = new Point(pos.X + con.Width + 10, pos.Y);

               if (!string.IsNullOrEmpty(hint))
                   toolTip.Show(hint, this, location);
           }
       }

       /// <summary>
       /// Hides the tooltip shown on this control when focus leaves either box.
       /// </summary>
       private void FobDNdisTextBox_Leave(object sender, EventArgs e)
       {
           toolTip.Hide(this);
       }

       /// <summary>
       /// Fetches the adapter list from the provider under a wait cursor. With no provider or no
       /// usable result, an empty NetworkConfiguration is stored, so networkConfig is never null
       /// afterwards. Loopback adapters are left out, and an adapter is checked when its
       /// TcpAckFrequency is 1. btApplyItfAckFrequency_Click relies on the list order matching
       /// these items.
       /// </summary>
       private void UpdateNetworkAdapters()
       {
           using (new WaitCursor())
           {
               IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
               if (provider == null)
               {
                   networkConfig = new NetworkConfiguration();
               }
               else
               {
                   networkConfig = provider.DoCommandEx(DiagCommandType.DCT_GetNetworkConfig, null) as NetworkConfiguration;
                   if (networkConfig == null)
                       networkConfig = new NetworkConfiguration();
               }
           }

           cbItfs.Clear();
           if (networkConfig.Adapters != null)
           {
               foreach (NetworkAdapter na in networkConfig.Adapters)
               {
                   if (na.ItfType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                       cbItfs.ListBox.Items.Add(na, na.TcpAckFrequency == 1);
               }
           }
       }

       /// <summary>
       /// Sends only adapters whose check mark differs from the value read at the last refresh.
       /// Each change is a new NetworkAdapter carrying just Id and the new TcpAckFrequency, 1 or 0.
       /// Example: A read with 1, B with 0, and the user unchecks A; that makes one change, A with
       /// 0, and the prompt lists A. After a confirmed attempt, successful or not, the list is
       /// reloaded from the provider. Unlike most handlers here, this one shows exceptions to the
       /// user.
       /// </summary>
       private void btApplyItfAckFrequency_Click(object sender, EventArgs e)
       {
           try
           {
               IDiagnoseProvider3 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
               if (provider == null) return;
               if (networkConfig == null) return;

               List<NetworkAdapter> changes = new List<NetworkAdapter>();
               List<string> names = new List<string>();

               int count = cbItfs.ListBox.Items.Count;
               for (int i = 0; i < count; i++)
               {
                   NetworkAdapter na = cbItfs.ListBox.Items[i] as NetworkAdapter;
                   if (na == null)
                       continue;

                   bool oldvalue = na.TcpAckFrequency == 1;
                   bool newvalue = cbItfs.ListBox.GetItemChecked(i);

                   if (newvalue != oldvalue)
                   {
                       NetworkAdapter changed = new NetworkAdapter();
                       changed.Id = na.Id;
                       changed.TcpAckFrequency = (uint)(newvalue ? 1 : 0);
                       changes.Add(changed);
                       names.Add(na.ToString());
                   }
               }

               if (changes.Count == 0)
               {
                   MessageBox.Show(this, iomf.ioma("SetTcpAckFrequencyNoChange"), iomf.ioma("SetTcpAckFrequencyCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                   return;
               }

               NetworkConfiguration networkConfiguration = new NetworkConfiguration();
               networkConfiguration.Adapters = changes.ToArray();

               if (MessageBox.Show(this, iomf.ioma("SetTcpAckFrequencyPromptChange", string.Join(Environment.NewLine, names)),
                                   iomf.ioma("SetTcpAckFrequencyCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
               {
                   bool success = false;
                   using (new WaitCursor())
                   {
                       success = (bool)provider.DoCommandEx(DiagCommandType.DCT_SetNetworkConfig, networkConfiguration);
                   }

                   if (success)
                   {
                       MessageBox.Show(this, iomf.ioma("SetTcpAckFrequencySuccess"), iomf.ioma("SetTcpAckFrequencyCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                   }
                   else
                   {
                       MessageBox.Show(this, iomf.ioma("SetTcpAckFrequencyFailed"), iomf.ioma("SetTcpAckFrequencyCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                   }

                   UpdateNetworkAdapters();
               }
           }
           catch (Exception ec)
           {
               MessageBox.Show(this, ec.Message, iomf.ioma("SetTcpAckFrequencyCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
       }

       /// <summary>
       /// Row object for gridCpus; the Cpu and Interrupts properties match the column field names.
       /// The number passed in is zero-based, so CPU 0 is labelled CPU1.
       /// </summary>
       private class CpuInterrupt
       {
           public CpuInterrupt(int nr, string interrupts)
           {
               cpu = "CPU" + (nr + 1).ToString();
               irqs = interrupts;
           }

           public string Cpu { get { return cpu; } }
           public string Interrupts { get { return irqs; } }

           /// <summary>
           /// Changes the count in place; the grid shows it only after RefreshData.
           /// </summary>
           public void UpdateInfo(string irqs)
           {
               this.irqs = irqs;
           }

           private string cpu;
           private string irqs;
       }

       private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
       private Crownwood.DotNetMagic.Controls.TabPage tabProp;
       private Crownwood.DotNetMagic.Controls.TabPage tabDiag;

       private System.Windows.Forms.Label tbTimerRes;
       private System.Windows.Forms.Label tbTimerCorr;
       private System.Windows.Forms.Label tbTimerCounter;

       private System.Windows.Forms.Label tbNonQualeliaInt;
       private System.Windows.Forms.Label tbQualeliaInt;
       private System.Windows.Forms.TextBox tbDriverError;

       private System.Windows.Forms.Label label24;
       private System.Windows.Forms.Label label20;
       private System.Windows.Forms.Label label19;
       private System.Windows.Forms.Label label22;
       private DevExpress.XtraEditors.ProgressBarControl pbIntBufFill;

       private System.Windows.Forms.Label label21;
       private System.Windows.Forms.Label label23;
       private System.Windows.Forms.Label label16;

       private System.Windows.Forms.GroupBox groupBox4;
       private System.Windows.Forms.Label label15;
       private System.Windows.Forms.Label label17;
       private System.Windows.Forms.Label label18;
       private System.Windows.Forms.PictureBox picInt;
       private System.Windows.Forms.Label tbIntAct;
       private System.Windows.Forms.Label tbIntMin;
       private System.Windows.Forms.Label tbIntMax;
       private System.Windows.Forms.Label lblDriverStatus;

       private System.Windows.Forms.GroupBox groupBox5;
       private System.Windows.Forms.Label tbIntCycleMax;
       private System.Windows.Forms.Label tbIntCycleMin;
       private System.Windows.Forms.Label tbIntCycleAct;
       private System.Windows.Forms.Label label26;
       private System.Windows.Forms.Label label27;
       private System.Windows.Forms.Label label28;
       private System.Windows.Forms.PictureBox picCycle;

       private System.Windows.Forms.Button btResetCounters;

       private System.Windows.Forms.CheckBox ckAutoRestart;
       private System.Windows.Forms.CheckBox ckFobFastAutoDisable;
       private System.Windows.Forms.CheckBox ckFobFastBrokenLink;
       private Crownwood.DotNetMagic.Controls.TabPage tabFOB;

       private Crownwood.DotNetMagic.Controls.TabPage tabWatchdog;

       private System.Windows.Forms.CheckBox ckWDEnable;
       private System.Windows.Forms.Label label7;
       private System.Windows.Forms.Label label8;
       private System.Windows.Forms.Label label29;
       private System.Windows.Forms.RadioButton rbWDActive;
       private System.Windows.Forms.RadioButton rbWDPassive;
       private System.Windows.Forms.TextBox tbWDPortNr;
       private System.Windows.Forms.TextBox tbWDAddress;
       private System.Windows.Forms.Label label30;
       private System.Windows.Forms.TextBox tbWDStatus;
       private Crownwood.DotNetMagic.Controls.TabPage tabHPCi;

       private System.Windows.Forms.Label label37;
       private System.Windows.Forms.Label label38;
       private System.Windows.Forms.Label label39;
       private System.Windows.Forms.TextBox tbHPCiUserName;
       /// <summary>
       /// Placeholder that the constructor replaces with pwHPCiPassword.
       /// </summary>
       private System.Windows.Forms.TextBox tbHPCiPasswordDummy;
       private System.Windows.Forms.TextBox tbHPCiPath;
       private System.Windows.Forms.Button btHPCiApply;
       private System.Windows.Forms.Button btHPCiTestPath;
       private System.Windows.Forms.Button btOpenHPCiLog;
       private System.Windows.Forms.Button btBrowseHPCi;

       private Crownwood.DotNetMagic.Controls.TabControl tabControl2;
       private Crownwood.DotNetMagic.Controls.TabPage tabInterrupt;
       private Crownwood.DotNetMagic.Controls.TabPage tabAsync;

       private System.Windows.Forms.Label label46;
       private System.Windows.Forms.Label label47;
       private System.Windows.Forms.Label label48;
       private System.Windows.Forms.Label label49;
       private DevExpress.XtraGrid.GridControl gridTasks;
       private GridView gridViewTasks;
       private RepositoryItemTextEdit repositoryItemTextEdit1;
       private GridColumn gridColumn1;
       private GridColumn gridColumn2;
       private GridColumn gridColumn3;
       private GridColumn gridColumn4;
       private GridColumn gridColumn5;
       private GridColumn gridColumn6;

       private System.Windows.Forms.Button btResetAsync;
       private System.Windows.Forms.Label tbAsyncAct;
       private System.Windows.Forms.Label tbAsyncMin;
       private System.Windows.Forms.Label tbAsyncMax;
       private System.Windows.Forms.Label label50;

       private System.Windows.Forms.NumericUpDown spAlive;
       private System.Windows.Forms.NumericUpDown spWDCycle;
       /// <summary>
       /// Shows the interval in seconds; iomax sets its step, decimal places and minimum from
       /// config.
       /// </summary>
       private System.Windows.Forms.NumericUpDown spSlow;
       private iomfn fobPage;
       private qualelia.IOManager.Controls.GeneralTimingControl timingPage;



       private System.Windows.Forms.Panel panel1;
       private System.Windows.Forms.RadioButton rbWDUdp;
       private System.Windows.Forms.RadioButton rbWDTcp;

       private Crownwood.DotNetMagic.Controls.TabPage tabMultiProc;
       private DevExpress.XtraGrid.GridControl gridCpus;
       private GridView gridView1;
       private GridColumn gridColumn7;
       private RepositoryItemTextEdit repositoryItemTextEdit2;
       private GridColumn gridColumn8;
       private System.Windows.Forms.Label label55;
       private System.Windows.Forms.Label lbTiming;
       private System.Windows.Forms.Label label53;
       private System.Windows.Forms.Label lbQpc;
       private System.Windows.Forms.Label label51;
       private System.Windows.Forms.Label lbRdtsc;
       private System.Windows.Forms.Label lbQpc2;

       private System.Windows.Forms.Label lbRdtsc2;
       private System.Windows.Forms.Label tbInt;
       private System.Windows.Forms.Label label54;
       private System.Windows.Forms.CheckBox ckFobFastBufferOverflow;
       private System.Windows.Forms.CheckBox ckFobFastLinkReconnect;
       private System.Windows.Forms.NumericUpDown spIntBufSize;

       private System.Windows.Forms.Label label52;
       private System.Windows.Forms.Label label56;

       private System.Windows.Forms.GroupBox groupBox7;
       private System.Windows.Forms.CheckBox ckFobMBroken;
       private System.Windows.Forms.CheckBox ckFobMBufferOverflow;

       private System.Windows.Forms.Panel panel2;
       private System.Windows.Forms.Label label66;
       private System.Windows.Forms.RadioButton rbWDBin;
       private System.Windows.Forms.RadioButton rbWDAscii;

       private System.Windows.Forms.Panel panel3;
       private System.Windows.Forms.Label label65;
       private System.Windows.Forms.Label label64;
       private System.Windows.Forms.CheckBox ckFobFastReportStatus;
       private System.Windows.Forms.CheckBox ckTCPClearOnDisconnect;
       private System.Windows.Forms.Label label13;
       private System.Windows.Forms.Label tbDpcBusyCounter;
       private System.Windows.Forms.CheckBox ckFobMAsync;
       private System.Windows.Forms.CheckBox ckFobFastAsync;
       private System.Windows.Forms.CheckBox ckFobFastBufferEmpty;
       private System.Windows.Forms.CheckBox ckFobMBufferEmpty;
       private System.Windows.Forms.CheckBox ckFobMLinkReconnect;

       private System.Windows.Forms.GroupBox groupBox8;
       private System.Windows.Forms.CheckBox ckFobDEmpty;
       private System.Windows.Forms.CheckBox ckFobDReconnect;
       private System.Windows.Forms.CheckBox ckFobDBroken;
       private System.Windows.Forms.CheckBox ckFobDClearValues;
       private System.Windows.Forms.Button btOpenLog;

       private System.Windows.Forms.Label tbRecoveredInts;
       private System.Windows.Forms.Label tbMaxMissedInts;
       private System.Windows.Forms.Label label69;
       private System.Windows.Forms.Label label70;
       private System.Windows.Forms.RadioButton rbWDBinBig;

       private System.Windows.Forms.GroupBox groupBox6;
       private System.Windows.Forms.ListView lvLicOptions;
       private ColumnHeader colLicOption;
       private Crownwood.DotNetMagic.Controls.TabPage tabInterfaces;
       private System.Windows.Forms.GroupBox groupBox9;
       private System.Windows.Forms.NumericUpDown spS7Timeout;
       private System.Windows.Forms.Label label14;
       private System.Windows.Forms.Label label25;
       private System.Windows.Forms.NumericUpDown spFlexUdpPort;
       private System.Windows.Forms.Button btAddToFirewallFlexUdp;
       private System.Windows.Forms.NumericUpDown numAutoStartDelay;
       private System.Windows.Forms.Label label31;
       private Crownwood.DotNetMagic.Controls.TabPage tabTiming;

       private System.Windows.Forms.ToolTip toolTip;
       private System.Windows.Forms.CheckBox ckWriteEthProtsEventLog;
       private System.Windows.Forms.Label tbAcqCpu;
       private System.Windows.Forms.Label lbAcqThreadCpu;
       private System.Windows.Forms.GroupBox gbFobDNDis;
       private System.Windows.Forms.Button btFobDNdisCheckIP;
       private System.Windows.Forms.Label label34;
       private System.Windows.Forms.TextBox tbFobDNdisSubnet;
       private System.Windows.Forms.Label label33;
       private System.Windows.Forms.TextBox tbFobDNdisIP;
       /// <summary>
       /// Placeholder for layout only; the constructor removes it from groupBox3 and puts cbItfs in
       /// its place.
       /// </summary>
       private System.Windows.Forms.ComboBox cbItfsDummy;
       private System.Windows.Forms.Label label32;
       private System.Windows.Forms.Button btResetFlexUdp;
       private System.Windows.Forms.Button btApplyItfAckFrequency;
       private System.Windows.Forms.TextBox tbEupDate;

       private System.Windows.Forms.Label lbEupDate;
       private System.Windows.Forms.TextBox tbBuildDate;
       private System.Windows.Forms.Label lbBuildDate;
       private System.Windows.Forms.TextBox tbTrialPeriod;
       private System.Windows.Forms.Label lbTrialPeriod;
       /// <summary>
       /// Checked list of network adapters filled by UpdateNetworkAdapters; its item order matches
       /// the indexes read when applying.
       /// </summary>
       private CheckedCombobox cbItfs;
       private System.Windows.Forms.GroupBox groupBox10;
       private System.Windows.Forms.CheckBox ckPlusRestartOnNewAdb;
       private System.Windows.Forms.CheckBox ckPlusUpdatePreferred;
       private System.Windows.Forms.CheckBox ckPlusAllowBrokenLink;

       private System.Windows.Forms.CheckBox ckPlusSetValuesToZero;
       private PasswordEdit pwHPCiPassword;

       /// <summary>
       /// Set only by iomax and null until then; every method that writes settings dereferences it.
       /// </summary>
       private iocagx config = null;
       /// <summary>
       /// Refreshed in iomax from iomjp.ape.iomhv(); false shows question marks for interrupt
       /// times.
       /// </summary>
       private bool showInterruptTimes = false;

       /// <summary>
       /// Backs gridCpus and is replaced only when the CPU count changes; otherwise the grid stays
       /// bound to the same array.
       /// </summary>
       private CpuInterrupt[] cpuInterrupts = new CpuInterrupt[0];
       /// <summary>
       /// Id of the latest request posted by ionl; -1 until the first one succeeds.
       /// </summary>
       private int diagRequestId = -1;

       /// <summary>
       /// Text shown when the FOB address or subnet is unknown.
       /// </summary>
       private const string UnknownIp = "?.?.?.?";
       /// <summary>
       /// Both warnings are set by CheckFobDNdisIp and by the check button, and read by
       /// FobDNdisTextBox_Enter; null or empty means no tooltip.
       /// </summary>
       private string ipWarning; //explain warning for DNdis IP
       private string subnetWarning; //explain warning for DNdis IP
       /// <summary>
       /// Last adapter list read from the provider. It is null only before the first
       /// UpdateNetworkAdapters call, and the apply button returns early while it is null.
       /// </summary>
       private NetworkConfiguration networkConfig = null;
}
