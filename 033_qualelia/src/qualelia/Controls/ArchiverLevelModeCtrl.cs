/*
 * A user control that edits the start, stop and timing settings of an ArchiverLevelConfiguration.
 * iomax takes the configuration and signal set from its source and fills every control from them.
 * iomay writes the controls back unless the configuration is locked, and ibaby disables the whole
 * control when it is locked. The signal selectors decide whether level inputs show and how the
 * trigger type lists read. ioConfig and config are both set in iomax, so iomax must run before
 * iomay, ibaby or the selector handlers, which dereference them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia;
using qualelia.Client.Archiver;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Controls
{
	/// <summary>
	/// Summary description for LevelArchiverModeCtrl.
	/// </summary>
	internal class ArchiverLevelModeCtrl : UserControl, ibagl, iomeg
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private RadioButton rbStartTrigger;
		private RadioButton rbStartUncond;
		private dorraDor.SignalTreeComboBox startSignalSelector;
		private System.Windows.Forms.ComboBox cbStartType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private RadioButton rbStopTrigger;
		private RadioButton rbStopUncond;
		private ComboBox cbStopType;
		private Label label4;
		private dorraDor.SignalTreeComboBox stopSignalSelector;
		private Label label3;
		private Panel panel1;
		private RadioButton rbSTIgnore;
		private RadioButton rbSTOverlapped;
		private RadioButton rbSTExpand;
		private Label label5;
		/// <summary>
		/// Signal set used to look up the selected start and stop signals. Both it and config are
		/// replaced only by iomax.
		/// </summary>
		private CIoConfig ioConfig;
		private Label label6;
		private RadioButton rbStopTechno;
		private ArchiverLevelConfiguration config;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private Label label11;
		private Label label12;
		private Label lbStartUnit;
		private Label lbStopUnit;
		private RadioButton rbSTStartNew;
		private Label label1;
		private RadioButton rbPeriodicTrigger;
		private CheckBox ckTriggerAtStart;
		private System.Windows.Forms.DateTimePicker dtStartTime;
		private NumericUpDown spHour;
		private NumericUpDown spMin;
		private NumericUpDown spSec;
		private NumericUpDown spPeriod;
		private NumericUpDown spStartLevel;
		private NumericUpDown spPre;
		private NumericUpDown spStopLevel;
		private NumericUpDown spPost;
		private NumericUpDown spMaxOverlappedFiles;
		private NumericUpDown spExpandLimit;
		private CheckBox ckPreTriggerInMemory;
		private ComboBox cbDummyStart;
		private ComboBox cbDummyTechno;
		private ComboBox cbDummyStop;
		private System.Windows.Forms.RadioButton rbStartPool;
		private System.Windows.Forms.NumericUpDown spDead;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.RadioButton rbStopPool;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ToolTip toolTip1;
		private dorraDor.SignalTreeComboBox technoSelector;
		/// <summary>
		/// Last seconds and minutes values set by code. The rollover handlers compare against these
		/// to tell a programmatic change from the user stepping up to 60.
		/// </summary>
		private decimal lastSeconds;
		private decimal lastMinutes;

		/// <summary>
		/// Swaps the designer's placeholder combo boxes for signal tree selectors. Start and stop
		/// accept digital and analog signals, and the techno selector accepts text signals.
		/// </summary>
		public ArchiverLevelModeCtrl()
		{
			InitializeComponent();

			// create the controls
			startSignalSelector = dorraDor.SignalTreeComboBox.Replace(cbDummyStart, SignalTreeFilter.Digital | SignalTreeFilter.Analog, true, null, 53);
			startSignalSelector.ValueChanged += startSignalSelector_ValueChanged;

			TriggerTypeComboItem[] levels = new TriggerTypeComboItem[]
			{
				new TriggerTypeComboItem(TriggerType.RisingEdge),
				new TriggerTypeComboItem(TriggerType.FallingEdge),
				new TriggerTypeComboItem(TriggerType.AboveLevel),
				new TriggerTypeComboItem(TriggerType.BelowLevel)
			};
			// The list index stands for the TriggerType value. iomax writes (int)Type into
			// SelectedIndex and iomay casts SelectedIndex back.
			cbStartType.DataSource = levels;
			cbStartType.ValueMember = "ValueItem";
			cbStartType.DisplayMember = "DisplayItem";

			stopSignalSelector = dorraDor.SignalTreeComboBox.Replace(cbDummyStop, SignalTreeFilter.Digital | SignalTreeFilter.Analog, true, null, 53);
			stopSignalSelector.ValueChanged += stopSignalSelector_ValueChanged;

			// The stop list reuses only the first two items (rising and falling edge), so stop
			// triggers offer edges only.
			TriggerTypeComboItem[] stoplevels = new TriggerTypeComboItem[] { levels[0], levels[1] };
			cbStopType.DataSource = stoplevels;
			cbStopType.ValueMember = "ValueItem";
			cbStopType.DisplayMember = "DisplayItem";

			technoSelector = dorraDor.SignalTreeComboBox.Replace(cbDummyTechno, SignalTreeFilter.Text, true, null, 53);
			
			// Each limit spin box becomes enabled only while its handling mode radio button is
			// checked.
			spExpandLimit.DataBindings.Add("Enabled", rbSTExpand, "Checked");
			spMaxOverlappedFiles.DataBindings.Add("Enabled", rbSTOverlapped, "Checked");
			technoSelector.DataBindings.Add("Enabled", rbStopTechno, "Enabled");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelModeCtrl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.spDead = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.rbStartPool = new System.Windows.Forms.RadioButton();
			this.cbDummyStart = new System.Windows.Forms.ComboBox();
			this.ckPreTriggerInMemory = new System.Windows.Forms.CheckBox();
			this.spPre = new System.Windows.Forms.NumericUpDown();
			this.spStartLevel = new System.Windows.Forms.NumericUpDown();
			this.spPeriod = new System.Windows.Forms.NumericUpDown();
			this.dtStartTime = new System.Windows.Forms.DateTimePicker();
			this.ckTriggerAtStart = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rbPeriodicTrigger = new System.Windows.Forms.RadioButton();
			this.lbStartUnit = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.spExpandLimit = new System.Windows.Forms.NumericUpDown();
			this.spMaxOverlappedFiles = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.rbSTExpand = new System.Windows.Forms.RadioButton();
			this.rbSTOverlapped = new System.Windows.Forms.RadioButton();
			this.rbSTIgnore = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.rbSTStartNew = new System.Windows.Forms.RadioButton();
			this.rbStartTrigger = new System.Windows.Forms.RadioButton();
			this.rbStartUncond = new System.Windows.Forms.RadioButton();
			this.cbStartType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.rbStopPool = new System.Windows.Forms.RadioButton();
			this.cbDummyTechno = new System.Windows.Forms.ComboBox();
			this.cbDummyStop = new System.Windows.Forms.ComboBox();
			this.spPost = new System.Windows.Forms.NumericUpDown();
			this.lbStopUnit = new System.Windows.Forms.Label();
			this.rbStopTechno = new System.Windows.Forms.RadioButton();
			this.rbStopTrigger = new System.Windows.Forms.RadioButton();
			this.rbStopUncond = new System.Windows.Forms.RadioButton();
			this.cbStopType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.spStopLevel = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.spHour = new System.Windows.Forms.NumericUpDown();
			this.spMin = new System.Windows.Forms.NumericUpDown();
			this.spSec = new System.Windows.Forms.NumericUpDown();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spDead)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spPre)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spPeriod)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spExpandLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxOverlappedFiles)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spHour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spSec)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label15);
			this.groupBox1.Controls.Add(this.spDead);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.label14);
			this.groupBox1.Controls.Add(this.rbStartPool);
			this.groupBox1.Controls.Add(this.cbDummyStart);
			this.groupBox1.Controls.Add(this.ckPreTriggerInMemory);
			this.groupBox1.Controls.Add(this.spPre);
			this.groupBox1.Controls.Add(this.spStartLevel);
			this.groupBox1.Controls.Add(this.spPeriod);
			this.groupBox1.Controls.Add(this.dtStartTime);
			this.groupBox1.Controls.Add(this.ckTriggerAtStart);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.rbPeriodicTrigger);
			this.groupBox1.Controls.Add(this.lbStartUnit);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.rbStartTrigger);
			this.groupBox1.Controls.Add(this.rbStartUncond);
			this.groupBox1.Controls.Add(this.cbStartType);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// spDead
			// 
			this.spDead.DecimalPlaces = 3;
			resources.ApplyResources(this.spDead, "spDead");
			this.spDead.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.spDead.Name = "spDead";
			this.toolTip1.SetToolTip(this.spDead, resources.GetString("spDead.ToolTip"));
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			this.toolTip1.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// rbStartPool
			// 
			resources.ApplyResources(this.rbStartPool, "rbStartPool");
			this.rbStartPool.Name = "rbStartPool";
			this.rbStartPool.TabStop = true;
			// 
			// cbDummyStart
			// 
			this.cbDummyStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDummyStart, "cbDummyStart");
			this.cbDummyStart.Name = "cbDummyStart";
			// 
			// ckPreTriggerInMemory
			// 
			resources.ApplyResources(this.ckPreTriggerInMemory, "ckPreTriggerInMemory");
			this.ckPreTriggerInMemory.Name = "ckPreTriggerInMemory";
			// 
			// spPre
			// 
			this.spPre.DecimalPlaces = 3;
			resources.ApplyResources(this.spPre, "spPre");
			this.spPre.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
			this.spPre.Name = "spPre";
			// 
			// spStartLevel
			// 
			this.spStartLevel.DecimalPlaces = 3;
			this.spStartLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spStartLevel, "spStartLevel");
			this.spStartLevel.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
			this.spStartLevel.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
			this.spStartLevel.Name = "spStartLevel";
			// 
			// spPeriod
			// 
			resources.ApplyResources(this.spPeriod, "spPeriod");
			this.spPeriod.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
			this.spPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spPeriod.Name = "spPeriod";
			this.spPeriod.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
			// 
			// dtStartTime
			// 
			resources.ApplyResources(this.dtStartTime, "dtStartTime");
			this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtStartTime.Name = "dtStartTime";
			this.dtStartTime.ShowUpDown = true;
			// 
			// ckTriggerAtStart
			// 
			resources.ApplyResources(this.ckTriggerAtStart, "ckTriggerAtStart");
			this.ckTriggerAtStart.Name = "ckTriggerAtStart";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// rbPeriodicTrigger
			// 
			resources.ApplyResources(this.rbPeriodicTrigger, "rbPeriodicTrigger");
			this.rbPeriodicTrigger.Name = "rbPeriodicTrigger";
			this.rbPeriodicTrigger.TabStop = true;
			this.rbPeriodicTrigger.CheckedChanged += new System.EventHandler(this.rbStart_CheckedChanged);
			// 
			// lbStartUnit
			// 
			resources.ApplyResources(this.lbStartUnit, "lbStartUnit");
			this.lbStartUnit.Name = "lbStartUnit";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.spExpandLimit);
			this.panel1.Controls.Add(this.spMaxOverlappedFiles);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.rbSTExpand);
			this.panel1.Controls.Add(this.rbSTOverlapped);
			this.panel1.Controls.Add(this.rbSTIgnore);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.rbSTStartNew);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// spExpandLimit
			// 
			resources.ApplyResources(this.spExpandLimit, "spExpandLimit");
			this.spExpandLimit.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spExpandLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spExpandLimit.Name = "spExpandLimit";
			this.spExpandLimit.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			// 
			// spMaxOverlappedFiles
			// 
			resources.ApplyResources(this.spMaxOverlappedFiles, "spMaxOverlappedFiles");
			this.spMaxOverlappedFiles.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spMaxOverlappedFiles.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.spMaxOverlappedFiles.Name = "spMaxOverlappedFiles";
			this.spMaxOverlappedFiles.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// rbSTExpand
			// 
			resources.ApplyResources(this.rbSTExpand, "rbSTExpand");
			this.rbSTExpand.Name = "rbSTExpand";
			this.rbSTExpand.TabStop = true;
			// 
			// rbSTOverlapped
			// 
			resources.ApplyResources(this.rbSTOverlapped, "rbSTOverlapped");
			this.rbSTOverlapped.Name = "rbSTOverlapped";
			this.rbSTOverlapped.TabStop = true;
			// 
			// rbSTIgnore
			// 
			resources.ApplyResources(this.rbSTIgnore, "rbSTIgnore");
			this.rbSTIgnore.Name = "rbSTIgnore";
			this.rbSTIgnore.TabStop = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// rbSTStartNew
			// 
			resources.ApplyResources(this.rbSTStartNew, "rbSTStartNew");
			this.rbSTStartNew.Name = "rbSTStartNew";
			this.rbSTStartNew.TabStop = true;
			// 
			// rbStartTrigger
			// 
			resources.ApplyResources(this.rbStartTrigger, "rbStartTrigger");
			this.rbStartTrigger.Name = "rbStartTrigger";
			this.rbStartTrigger.TabStop = true;
			this.rbStartTrigger.CheckedChanged += new System.EventHandler(this.rbStart_CheckedChanged);
			// 
			// rbStartUncond
			// 
			resources.ApplyResources(this.rbStartUncond, "rbStartUncond");
			this.rbStartUncond.Name = "rbStartUncond";
			this.rbStartUncond.TabStop = true;
			this.rbStartUncond.CheckedChanged += new System.EventHandler(this.rbStart_CheckedChanged);
			// 
			// cbStartType
			// 
			this.cbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbStartType, "cbStartType");
			this.cbStartType.Name = "cbStartType";
			this.cbStartType.SelectedIndexChanged += new System.EventHandler(this.cbStartType_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.rbStopPool);
			this.groupBox2.Controls.Add(this.cbDummyTechno);
			this.groupBox2.Controls.Add(this.cbDummyStop);
			this.groupBox2.Controls.Add(this.spPost);
			this.groupBox2.Controls.Add(this.lbStopUnit);
			this.groupBox2.Controls.Add(this.rbStopTechno);
			this.groupBox2.Controls.Add(this.rbStopTrigger);
			this.groupBox2.Controls.Add(this.rbStopUncond);
			this.groupBox2.Controls.Add(this.cbStopType);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.spStopLevel);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// rbStopPool
			// 
			resources.ApplyResources(this.rbStopPool, "rbStopPool");
			this.rbStopPool.Name = "rbStopPool";
			this.rbStopPool.TabStop = true;
			// 
			// cbDummyTechno
			// 
			this.cbDummyTechno.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDummyTechno, "cbDummyTechno");
			this.cbDummyTechno.Name = "cbDummyTechno";
			// 
			// cbDummyStop
			// 
			this.cbDummyStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDummyStop, "cbDummyStop");
			this.cbDummyStop.Name = "cbDummyStop";
			// 
			// spPost
			// 
			this.spPost.DecimalPlaces = 3;
			resources.ApplyResources(this.spPost, "spPost");
			this.spPost.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
			this.spPost.Name = "spPost";
			// 
			// lbStopUnit
			// 
			resources.ApplyResources(this.lbStopUnit, "lbStopUnit");
			this.lbStopUnit.Name = "lbStopUnit";
			// 
			// rbStopTechno
			// 
			resources.ApplyResources(this.rbStopTechno, "rbStopTechno");
			this.rbStopTechno.Name = "rbStopTechno";
			this.rbStopTechno.TabStop = true;
			// 
			// rbStopTrigger
			// 
			resources.ApplyResources(this.rbStopTrigger, "rbStopTrigger");
			this.rbStopTrigger.Name = "rbStopTrigger";
			this.rbStopTrigger.TabStop = true;
			// 
			// rbStopUncond
			// 
			resources.ApplyResources(this.rbStopUncond, "rbStopUncond");
			this.rbStopUncond.Name = "rbStopUncond";
			this.rbStopUncond.TabStop = true;
			// 
			// cbStopType
			// 
			this.cbStopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbStopType, "cbStopType");
			this.cbStopType.Name = "cbStopType";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// spStopLevel
			// 
			this.spStopLevel.DecimalPlaces = 3;
			this.spStopLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spStopLevel, "spStopLevel");
			this.spStopLevel.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
			this.spStopLevel.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
			this.spStopLevel.Name = "spStopLevel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// spHour
			// 
			resources.ApplyResources(this.spHour, "spHour");
			this.spHour.Maximum = new decimal(new int[] {
            168,
            0,
            0,
            0});
			this.spHour.Name = "spHour";
			// 
			// spMin
			// 
			resources.ApplyResources(this.spMin, "spMin");
			this.spMin.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.spMin.Name = "spMin";
			this.spMin.ValueChanged += new System.EventHandler(this.spMin_ValueChanged);
			// 
			// spSec
			// 
			this.spSec.DecimalPlaces = 3;
			resources.ApplyResources(this.spSec, "spSec");
			this.spSec.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.spSec.Name = "spSec";
			this.spSec.ValueChanged += new System.EventHandler(this.spSec_ValueChanged);
			// 
			// ArchiverLevelModeCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.spSec);
			this.Controls.Add(this.spMin);
			this.Controls.Add(this.spHour);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Name = "ArchiverLevelModeCtrl";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spDead)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spPre)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spPeriod)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spExpandLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxOverlappedFiles)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spHour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spSec)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Local Event Handlers

		/// <summary>
		/// An analog signal (found and not Digital) shows the level box and the unit, and uses
		/// high-precision level labels. A digital or unknown signal hides both. ioConfig must
		/// already be set, or Search is called on null.
		/// </summary>
		private void startSignalSelector_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId startsignal = startSignalSelector.Value;
			CSignal sign = ioConfig.Search(startsignal);
			if (sign != null && !sign.Digital)
			{
				spStartLevel.Visible = true;
				lbStartUnit.Text = sign.Unit;
				lbStartUnit.Visible = true;

				UpdateTriggerTypeCombo(cbStartType, true, false);
			}
			else
			{
				spStartLevel.Visible = false;
				lbStartUnit.Visible = false;
				UpdateTriggerTypeCombo(cbStartType, false, false);
			}
		}

		/// <summary>
		/// Same as the start handler, but the rebuilt list keeps only the two edge entries. The
		/// level box and unit still show for an analog signal.
		/// </summary>
		private void stopSignalSelector_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId stopsignal = stopSignalSelector.Value;
			CSignal sign = ioConfig.Search(stopsignal);
			if (sign != null && !sign.Digital)
			{
				spStopLevel.Visible = true;
				lbStopUnit.Text = sign.Unit;
				lbStopUnit.Visible = true;

				UpdateTriggerTypeCombo(cbStopType, true, true);
			}
			else
			{
				spStopLevel.Visible = false;
				lbStopUnit.Visible = false;
				UpdateTriggerTypeCombo(cbStopType, false, true);
			}
		}

		#endregion // Local Event Handlers

		#region IArchiverParameters Members

		/// <summary>
		/// The cast throws InvalidCastException if the source is not an ibagr. Controls reload only
		/// when the signal set or configuration object changed, or when the configuration is
		/// locked.
		/// </summary>
		public void iomax(object source)
		{
			ibagr access = (ibagr)source;

			bool refresh = false;

			if (!ReferenceEquals(this.ioConfig, access.amk))
			{
				this.ioConfig = access.amk;
				refresh = true;
			}

			if (!ReferenceEquals(this.config, access.ibac))
			{
				this.config = access.ibac;
				refresh = true;
			}

            // rel 3.5: Always refresh since the locked status can change at any time
            refresh |= config.Locked;

			if (!refresh)
				return;

			// set maxRecordtime minutes:seconds automatically this way
			lastMinutes = config.MaxRecordTime.Minutes;
			lastSeconds = config.MaxRecordTime.Seconds + (decimal)(config.MaxRecordTime.Milliseconds) / 1000;

			// hours > 24 are possible so:
			spHour.Value = Math.Max(spHour.Minimum, Math.Min(spHour.Maximum, (int)config.MaxRecordTime.TotalHours));
			spMin.Value = lastMinutes;
			spSec.Value = lastSeconds;
			
			rbStartUncond.Checked = config.UnconditionalStart;
			// Unconditional start wins. Trigger is checked only when neither periodic nor pool is
			// set.
			rbStartTrigger.Checked = !config.UnconditionalStart && !config.StartTrigger.UsePeriodicTrigger && !config.StartTrigger.UseTriggerPool;
			rbPeriodicTrigger.Checked = !config.UnconditionalStart && config.StartTrigger.UsePeriodicTrigger;
			rbStartPool.Checked = !config.UnconditionalStart && config.StartTrigger.UseTriggerPool;

			// Config is assigned before Value, and the ValueChanged handler that Value may raise
			// reads the ioConfig field set above.
			startSignalSelector.Config = ioConfig;
			startSignalSelector.Value = config.StartTrigger.TriggerSignal;
			cbStartType.SelectedIndex = (int)config.StartTrigger.Type;
			iomao.ioma(spStartLevel, config.StartTrigger.Level);    
			iomao.ioma(spPeriod, config.StartTrigger.PeriodicTrigger.PeriodMinutes);
			// Today's date is added only because the picker needs a DateTime. iomay reads back
			// just TimeOfDay.
			dtStartTime.Value = DateTime.Today + config.StartTrigger.PeriodicTrigger.StartTime;
			ckTriggerAtStart.Checked = config.TriggerAtStart;

			iomao.ioma(spPre, config.PreTriggerTime.TotalSeconds);
			ckPreTriggerInMemory.Checked = config.PreTriggerInMemory;
            iomao.ioma(spDead, config.StartTriggerDeadTime.TotalSeconds);
			rbSTIgnore.Checked = config.StartTriggerHandlingMode == TriggerHandlingMode.Ignore;
			rbSTOverlapped.Checked = config.StartTriggerHandlingMode == TriggerHandlingMode.Overlapped;
			rbSTExpand.Checked = config.StartTriggerHandlingMode == TriggerHandlingMode.Extend;
			rbSTStartNew.Checked = config.StartTriggerHandlingMode == TriggerHandlingMode.StartNew;
			iomao.ioma(spExpandLimit, config.ExtensionLimit);
			iomao.ioma(spMaxOverlappedFiles, config.MaxOverlappedFiles);

			rbStopUncond.Checked = config.UnconditionalStop;
			rbStopTrigger.Checked = !config.UnconditionalStop && !config.StopTrigger.UseTechno && !config.StopTrigger.UseTriggerPool;
			rbStopTechno.Checked = !config.UnconditionalStop && config.StopTrigger.UseTechno;
			rbStopPool.Checked = !config.UnconditionalStop && config.StopTrigger.UseTriggerPool;

			stopSignalSelector.Config = ioConfig;
			stopSignalSelector.Value = config.StopTrigger.TriggerSignal;
			// The stop list has two entries, so a stored level type is clamped. BelowLevel at
			// index 3 becomes min(1, 3) = 1, falling edge.
			cbStopType.SelectedIndex = Math.Max(0, Math.Min(cbStopType.Items.Count - 1, (int)config.StopTrigger.Type));
			iomao.ioma(spStopLevel, config.StopTrigger.Level);
			iomao.ioma(spPost, config.PostTriggerTime.TotalSeconds);

			technoSelector.Config = ioConfig;
			technoSelector.Value = config.StopTrigger.TechnoId;
		}

		/// <summary>
		/// Copies every control back into config. A locked configuration is left untouched.
		/// </summary>
		public void iomay()
		{
            if (config.Locked)
                return; // locked configurations cannot change at all...
           
            // convert hours:minutes:seconds to ticks
			config.MaxRecordTime =
				TimeSpan.FromTicks(Convert.ToInt32(spHour.Value) * TimeSpan.TicksPerHour +
								   Convert.ToInt32(spMin.Value) * TimeSpan.TicksPerMinute +
								   (long)(Convert.ToDouble(spSec.Value) * TimeSpan.TicksPerSecond));

			config.PreTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPre.Value));
			config.PreTriggerInMemory = ckPreTriggerInMemory.Checked;
			config.StartTriggerDeadTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spDead.Value));
			config.PostTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPost.Value));

			config.UnconditionalStop = rbStopUncond.Checked;
			config.StopTrigger.UseTechno = rbStopTechno.Checked;

			config.UnconditionalStart = rbStartUncond.Checked;
			config.StartTrigger.UsePeriodicTrigger = rbPeriodicTrigger.Checked;
            config.StartTrigger.UseTriggerPool = rbStartPool.Checked;

			config.StartTrigger.TriggerSignal = startSignalSelector.Value;
			config.StopTrigger.TriggerSignal = stopSignalSelector.Value;

			config.StopTrigger.TechnoId = technoSelector.Value;

            config.StopTrigger.UseTriggerPool = rbStopPool.Checked;

			config.StartTrigger.Type = (TriggerType)cbStartType.SelectedIndex;

			// The level is stored only while the box is visible, meaning an analog signal is
			// selected. A digital selection keeps the previously stored level.
			if (spStartLevel.Visible)
				config.StartTrigger.Level = Convert.ToDouble(spStartLevel.Value);

			config.ExtensionLimit = Convert.ToInt32(spExpandLimit.Value);
			config.MaxOverlappedFiles = Convert.ToInt32(spMaxOverlappedFiles.Value);

			config.StopTrigger.Type = (TriggerType)cbStopType.SelectedIndex;

			if (spStopLevel.Visible)
				config.StopTrigger.Level = Convert.ToDouble(spStopLevel.Value);        
            
			config.StartTrigger.PeriodicTrigger.PeriodMinutes = Convert.ToInt32(spPeriod.Value);            
			config.StartTrigger.PeriodicTrigger.StartTime = dtStartTime.Value.TimeOfDay;
			config.TriggerAtStart = ckTriggerAtStart.Checked;

			// If no handling mode button is checked, the stored mode stays as it was.
			if (rbSTIgnore.Checked)
				config.StartTriggerHandlingMode = TriggerHandlingMode.Ignore;
			else if (rbSTOverlapped.Checked)
				config.StartTriggerHandlingMode = TriggerHandlingMode.Overlapped;
			else if (rbSTExpand.Checked)
				config.StartTriggerHandlingMode = TriggerHandlingMode.Extend;
			else if (rbSTStartNew.Checked)
				config.StartTriggerHandlingMode = TriggerHandlingMode.StartNew;
		}

		/// <summary>
		/// Disabling the user control also disables all its child controls.
		/// </summary>
		public void ibaby()
		{
			Enabled = !config.Locked;
		}
		#endregion

		/// <summary>
		/// When the user steps seconds up to 60, one minute is added and seconds reset to 0. The
		/// reset raises this handler again, but lastSeconds is already 0, so it returns at once.
		/// </summary>
		private void spSec_ValueChanged(object sender, System.EventArgs e)
		{
			decimal sec = spSec.Value;
			if (sec == lastSeconds)
				return; // repetetive message from setting control from program, continue
			if ( sec > lastSeconds && sec == 60 )
			{
				spMin.Value = spMin.Value + 1;
				lastSeconds = 0;
				spSec.Value = lastSeconds;
			}
		}

		/// <summary>
		/// Same rollover for minutes into hours. The hour is capped at spHour.Maximum (168).
		/// </summary>
		private void spMin_ValueChanged(object sender, System.EventArgs e)
		{
			decimal min = spMin.Value;
			if (min == lastMinutes)
				return; // repetetive message from setting control from program, continue
			if (min > lastMinutes && min == 60)
			{
				spHour.Value = Math.Min(spHour.Maximum, spHour.Value + 1);
				lastMinutes = 0;
				spMin.Value = lastMinutes;
			}
		}

		#region Event Handlers

		/// <summary>
		/// Both handlers re-check whether StartNew is allowed whenever the start trigger type or
		/// start mode changes.
		/// </summary>
		private void cbStartType_SelectedIndexChanged(object o, EventArgs e) { UpdateTriggerHandlingModes(); }

		/// <summary>
		/// Wired to the unconditional, trigger and periodic start buttons. It fires on both check
		/// and uncheck.
		/// </summary>
		private void rbStart_CheckedChanged(object sender, EventArgs e)
		{
			UpdateTriggerHandlingModes();
		}
		            

		/// <summary>
		/// StartNew is disabled for an edge-less level start trigger (Above or Below level). If
		/// StartNew was selected, the choice moves to Ignore. Any other start mode or type
		/// re-enables StartNew.
		/// </summary>
		private void UpdateTriggerHandlingModes()
		{
			TriggerType triggerType = (TriggerType)cbStartType.SelectedIndex;

			if (rbStartTrigger.Checked && (triggerType == TriggerType.AboveLevel || triggerType == TriggerType.BelowLevel))
			{
				// Start New archiver mode is not available in combination with Above/Below Level
				// fallback to Ignore trigger mode if Above/Below Level used
				rbSTStartNew.Enabled = false;
				if (rbSTStartNew.Checked)
				{
					rbSTIgnore.Checked = true;
				}
			}
			else
			{
				rbSTStartNew.Enabled = true;
			}
		}

		/// <summary>
		/// Rebuilds the trigger type list with two or four entries. The level entries get a second
		/// argument chosen by precision. The selected index is saved first because replacing
		/// DataSource changes the selection, then it is restored so the chosen type stays the same.
		/// </summary>
		private void UpdateTriggerTypeCombo(ComboBox combo, bool fHighPrecision, bool onlyStrict)
		{
			int idx = combo.SelectedIndex;
			
			TriggerTypeComboItem[] items = new TriggerTypeComboItem[onlyStrict ? 2 : 4];
			items[0] = new TriggerTypeComboItem(TriggerType.RisingEdge);
			items[1] = new TriggerTypeComboItem(TriggerType.FallingEdge);

			if (!onlyStrict)
			{
				items[2] = new TriggerTypeComboItem(TriggerType.AboveLevel, fHighPrecision ? "AboveLevel" : "AboveLevelDigital");
				items[3] = new TriggerTypeComboItem(TriggerType.BelowLevel, fHighPrecision ? "BelowLevel" : "BelowLevelDigital");
			}
			
			combo.DataSource = items;
			combo.SelectedIndex = idx;
		}
		#endregion // Event Handlers
	}
}
