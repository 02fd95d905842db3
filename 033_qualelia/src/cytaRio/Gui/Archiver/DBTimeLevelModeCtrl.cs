/*
 * Edits the recording settings of a time/level archive configuration. These cover the start
 * condition (unconditional, signal level or edge, periodic, or single sample on signal change),
 * the stop condition, the maximum recording time, pre/post-trigger and dead times, and how
 * repeated start triggers are handled. OnUpdateIoConfig takes an UpdateParam, keeps either its
 * DBTimeLevelConfiguration or its MindSphereLevelConfiguration (clearing the other), and loads
 * that configuration's Recording into the controls. OnGetIoConfig writes the control values back
 * into the same Recording unless it is locked, and OnUpdateDbConfig enables the control from that
 * lock flag. Signal and radio handlers show or hide level inputs, the stop group and the start
 * options, and the seconds/minutes handlers carry a value of 60 into the next unit.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.Archiver;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;

namespace cytaRio.Gui.Archiver
{
	partial class DBTimeLevelModeCtrl : UserControl, IIoConfigUpdatable, IDbConfigUpdatable
	{
		#region Member
        private RadioButton rbStartUncond;
        private RadioButton rbStartTrigger;

        /// <summary>
        /// Designer placeholder handed to SignalCombo.Create in the constructor; the start signal
        /// is read through iStart, not through this combo.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDummyStart;
		private System.Windows.Forms.ComboBox cbStartType;
		private SignalCombo iStart;
        private Label label1;

		private System.Windows.Forms.ComboBox cbDummyStop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton rbStopTrigger;
		private System.Windows.Forms.RadioButton rbStopUncond;

        private System.Windows.Forms.ComboBox cbStopType;
		private SignalCombo iStop;
        private Label label3;

        private Label label16;
        private Label label11;
        private Label lbStartUnit;
        private Panel pnlMaxTime;
        private CheckBox ckTriggerAtStart;
        private Label lbStopUnit;
        private RadioButton rbPeriodicTrigger;
        private NumericUpDown spStartLevel;
        private NumericUpDown spStopLevel;
        private NumericUpDown spPeriod;
        private DateTimePicker dtStartTime;
        private NumericUpDown spHour;
        private NumericUpDown spMin;
        private Label label7;
        private NumericUpDown spSec;
        private Label label8;
        private Label label9;
        private Label label2;

        private NumericUpDown spPre;
        private NumericUpDown spPost;
        private Label label10;
        private NumericUpDown spDead;
        private Label label13;
        private Label label15;
        private Label label14;
        private Panel pnlStartTriggerOptions;
        private Panel panel1;
        private RadioButton rbSTExpand;
        private RadioButton rbSTIgnore;
        private NumericUpDown spExpandLimit;
        private Label label5;
        private ComboBox cbDummySignalChangeTrigger;
        private RadioButton rbSignalChangeTrigger;
        private SignalCombo iSignalChangeTrigger;
        /// <summary>
        /// IO configuration from the latest UpdateParam; it is assigned to the three signal combos
        /// and searched by the signal-changed handlers for a signal's digital flag and unit.
        /// </summary>
        protected global::qualelia.IoConfiguration.CIoConfig m_ioConfig;
        /// <summary>
        /// Seconds value last loaded from the configuration or reset by the rollover;
        /// OnSecValueChanged compares spSec against it to spot an upward step to 60.
        /// </summary>
        private decimal m_dSec;
        private decimal m_dMin;
        private GroupBoxLine gbStartTrigger;
        private GroupBoxLine gbStopTrigger;
        private Panel pnlSampleInfo;
        private Panel pnlStartTimeLevelSampleInfo;
        private Label lbDummySignalChangeTriggerInfo;

        /// <summary>
        /// OnUpdateIoConfig clears this when it takes a MindSphere configuration, and clears
        /// m_cfgMindSphere when it takes this; while both are null, nothing is read or written and
        /// the control is disabled.
        /// </summary>
        private DBTimeLevelConfiguration m_cfgDBEvent = null;
        private MindSphereLevelConfiguration m_cfgMindSphere = null;
        /// <summary>
        /// Built from lbDummySignalChangeTriggerInfo in the constructor and shown only while
        /// rbSignalChangeTrigger is checked.
        /// </summary>
        private CustomLabel lbDummySignalChangeSampleInfo;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor
        public DBTimeLevelModeCtrl()
		{
			InitializeComponent();

            // Docking at Top lets the remaining sections close up when gbStopTrigger is hidden by
            // UpdateTriggerModeControls.
            gbStartTrigger.Dock = DockStyle.Top;
            gbStopTrigger.Dock = DockStyle.Top;

            pnlSampleInfo.Dock = DockStyle.Top;

            iStart = SignalCombo.Create(cbDummyStart, Shared.Gui.Controls.Tree.SignalTreeFilter.ShowAnalogAndDigital, true, null, 53);
            // Selecting a start signal runs OnStartValueChanged, which shows the level spinner
            // only for analog signals and rebuilds cbStartType.
            iStart.ValueChanged += new CustomCombo.ValueChangedHandler(OnStartValueChanged);

            // Elsewhere, SelectedIndex is converted to and from TriggerType by a plain cast, so
            // the order of these rows is what maps a row to a trigger type.
            TriggerTypeComboItem[] startItems = new TriggerTypeComboItem[4];
            startItems[0] = new TriggerTypeComboItem(TriggerType.AboveLevel);
            startItems[1] = new TriggerTypeComboItem(TriggerType.BelowLevel);
            startItems[2] = new TriggerTypeComboItem(TriggerType.RisingEdge);
            startItems[3] = new TriggerTypeComboItem(TriggerType.FallingEdge);
            cbStartType.DataSource = startItems;
            cbStartType.ValueMember = "ValueItem";
            cbStartType.DisplayMember = "DisplayItem";

            iStop = SignalCombo.Create(cbDummyStop, Shared.Gui.Controls.Tree.SignalTreeFilter.ShowAnalogAndDigital, true, null, 53);
            iStop.ValueChanged += new CustomCombo.ValueChangedHandler(OnStopValueChanged);

            // The stop list offers only the two level rows. OnUpdateIoConfig clamps the stop index
            // into 0..1, so a stored stop type casting to 3 shows as row 1 (BelowLevel).
            TriggerTypeComboItem[] stopItems = new TriggerTypeComboItem[2];
            stopItems[0] = startItems[0];
            stopItems[1] = startItems[1];
            cbStopType.DataSource = stopItems;
            cbStopType.ValueMember = "ValueItem";
            cbStopType.DisplayMember = "DisplayItem";

            // Keeps the extension-limit spinner enabled only while "expand" handling is selected.
            spExpandLimit.DataBindings.Add("Enabled", rbSTExpand, "Checked");


            // No handler is attached here; this signal is only read back in OnGetIoConfig.
            iSignalChangeTrigger = SignalCombo.Create(cbDummySignalChangeTrigger, Shared.Gui.Controls.Tree.SignalTreeFilter.ShowAnalogAndDigital, true, null, 53);

            Point location = lbDummySignalChangeTriggerInfo.Location;
            location.Offset(0, -gbStopTrigger.Size.Height);
            lbDummySignalChangeSampleInfo = CustomLabel.Create(lbDummySignalChangeTriggerInfo);
            lbDummySignalChangeSampleInfo.SignalMode = Gui.Controls.SignalMode.ShowSampleInfo;
            

        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
        }
        #endregion

        #region Win FormDesigner generated Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBTimeLevelModeCtrl));
            this.lbDummySignalChangeTriggerInfo = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.spDead = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.pnlSampleInfo = new System.Windows.Forms.Panel();
            this.gbStopTrigger = new global::qualelia.View.Utility.GroupBoxLine();
            this.label16 = new System.Windows.Forms.Label();
            this.cbDummyStop = new System.Windows.Forms.ComboBox();
            this.spPost = new System.Windows.Forms.NumericUpDown();
            this.lbStopUnit = new System.Windows.Forms.Label();
            this.rbStopTrigger = new System.Windows.Forms.RadioButton();
            this.rbStopUncond = new System.Windows.Forms.RadioButton();
            this.cbStopType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.spStopLevel = new System.Windows.Forms.NumericUpDown();
            this.pnlMaxTime = new System.Windows.Forms.Panel();
            this.spSec = new System.Windows.Forms.NumericUpDown();
            this.spHour = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.spMin = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.gbStartTrigger = new global::qualelia.View.Utility.GroupBoxLine();
            this.cbDummySignalChangeTrigger = new System.Windows.Forms.ComboBox();
            this.rbSignalChangeTrigger = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.cbDummyStart = new System.Windows.Forms.ComboBox();
            this.spStartLevel = new System.Windows.Forms.NumericUpDown();
            this.spPeriod = new System.Windows.Forms.NumericUpDown();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.rbPeriodicTrigger = new System.Windows.Forms.RadioButton();
            this.lbStartUnit = new System.Windows.Forms.Label();
            this.rbStartTrigger = new System.Windows.Forms.RadioButton();
            this.rbStartUncond = new System.Windows.Forms.RadioButton();
            this.cbStartType = new System.Windows.Forms.ComboBox();
            this.pnlStartTriggerOptions = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.spExpandLimit = new System.Windows.Forms.NumericUpDown();
            this.rbSTExpand = new System.Windows.Forms.RadioButton();
            this.rbSTIgnore = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.ckTriggerAtStart = new System.Windows.Forms.CheckBox();
            this.spPre = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.spDead)).BeginInit();
            this.pnlSampleInfo.SuspendLayout();
            this.gbStopTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).BeginInit();
            this.pnlMaxTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMin)).BeginInit();
            this.gbStartTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPeriod)).BeginInit();
            this.pnlStartTriggerOptions.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spExpandLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPre)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDummySignalChangeTriggerInfo
            // 
            this.lbDummySignalChangeTriggerInfo.BackColor = System.Drawing.SystemColors.ActiveBorder;
            resources.ApplyResources(this.lbDummySignalChangeTriggerInfo, "lbDummySignalChangeTriggerInfo");
            this.lbDummySignalChangeTriggerInfo.Name = "lbDummySignalChangeTriggerInfo";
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
            this.toolTip.SetToolTip(this.spDead, resources.GetString("spDead.ToolTip"));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.toolTip.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // pnlSampleInfo
            // 
            this.pnlSampleInfo.Controls.Add(this.lbDummySignalChangeTriggerInfo);
            resources.ApplyResources(this.pnlSampleInfo, "pnlSampleInfo");
            this.pnlSampleInfo.Name = "pnlSampleInfo";
            // 
            // gbStopTrigger
            // 
            this.gbStopTrigger.Controls.Add(this.label16);
            this.gbStopTrigger.Controls.Add(this.cbDummyStop);
            this.gbStopTrigger.Controls.Add(this.spPost);
            this.gbStopTrigger.Controls.Add(this.lbStopUnit);
            this.gbStopTrigger.Controls.Add(this.rbStopTrigger);
            this.gbStopTrigger.Controls.Add(this.rbStopUncond);
            this.gbStopTrigger.Controls.Add(this.cbStopType);
            this.gbStopTrigger.Controls.Add(this.label4);
            this.gbStopTrigger.Controls.Add(this.label11);
            this.gbStopTrigger.Controls.Add(this.spStopLevel);
            this.gbStopTrigger.Controls.Add(this.pnlMaxTime);
            resources.ApplyResources(this.gbStopTrigger, "gbStopTrigger");
            this.gbStopTrigger.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.gbStopTrigger.LineWidth = 1F;
            this.gbStopTrigger.Name = "gbStopTrigger";
            this.gbStopTrigger.TabStop = false;
            this.gbStopTrigger.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // cbDummyStop
            // 
            resources.ApplyResources(this.cbDummyStop, "cbDummyStop");
            this.cbDummyStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            resources.ApplyResources(this.cbStopType, "cbStopType");
            this.cbStopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            resources.ApplyResources(this.spStopLevel, "spStopLevel");
            this.spStopLevel.DecimalPlaces = 3;
            this.spStopLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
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
            // pnlMaxTime
            // 
            this.pnlMaxTime.Controls.Add(this.spSec);
            this.pnlMaxTime.Controls.Add(this.spHour);
            this.pnlMaxTime.Controls.Add(this.label7);
            this.pnlMaxTime.Controls.Add(this.spMin);
            this.pnlMaxTime.Controls.Add(this.label8);
            this.pnlMaxTime.Controls.Add(this.label9);
            resources.ApplyResources(this.pnlMaxTime, "pnlMaxTime");
            this.pnlMaxTime.Name = "pnlMaxTime";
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
            this.spSec.ValueChanged += new System.EventHandler(this.OnSecValueChanged);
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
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
            this.spMin.ValueChanged += new System.EventHandler(this.OnMinValueChanged);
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
            // gbStartTrigger
            // 
            this.gbStartTrigger.Controls.Add(this.cbDummySignalChangeTrigger);
            this.gbStartTrigger.Controls.Add(this.rbSignalChangeTrigger);
            this.gbStartTrigger.Controls.Add(this.label15);
            this.gbStartTrigger.Controls.Add(this.cbDummyStart);
            this.gbStartTrigger.Controls.Add(this.spStartLevel);
            this.gbStartTrigger.Controls.Add(this.spPeriod);
            this.gbStartTrigger.Controls.Add(this.dtStartTime);
            this.gbStartTrigger.Controls.Add(this.label1);
            this.gbStartTrigger.Controls.Add(this.rbPeriodicTrigger);
            this.gbStartTrigger.Controls.Add(this.lbStartUnit);
            this.gbStartTrigger.Controls.Add(this.rbStartTrigger);
            this.gbStartTrigger.Controls.Add(this.rbStartUncond);
            this.gbStartTrigger.Controls.Add(this.cbStartType);
            this.gbStartTrigger.Controls.Add(this.pnlStartTriggerOptions);
            resources.ApplyResources(this.gbStartTrigger, "gbStartTrigger");
            this.gbStartTrigger.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.gbStartTrigger.LineWidth = 1F;
            this.gbStartTrigger.Name = "gbStartTrigger";
            this.gbStartTrigger.TabStop = false;
            this.gbStartTrigger.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // cbDummySignalChangeTrigger
            // 
            resources.ApplyResources(this.cbDummySignalChangeTrigger, "cbDummySignalChangeTrigger");
            this.cbDummySignalChangeTrigger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDummySignalChangeTrigger.Name = "cbDummySignalChangeTrigger";
            // 
            // rbSignalChangeTrigger
            // 
            resources.ApplyResources(this.rbSignalChangeTrigger, "rbSignalChangeTrigger");
            this.rbSignalChangeTrigger.Name = "rbSignalChangeTrigger";
            this.rbSignalChangeTrigger.TabStop = true;
            this.rbSignalChangeTrigger.UseVisualStyleBackColor = true;
            this.rbSignalChangeTrigger.CheckedChanged += new System.EventHandler(this.OnStartTypeChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // cbDummyStart
            // 
            resources.ApplyResources(this.cbDummyStart, "cbDummyStart");
            this.cbDummyStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDummyStart.Name = "cbDummyStart";
            // 
            // spStartLevel
            // 
            resources.ApplyResources(this.spStartLevel, "spStartLevel");
            this.spStartLevel.DecimalPlaces = 3;
            this.spStartLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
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
            this.rbPeriodicTrigger.CheckedChanged += new System.EventHandler(this.OnStartTypeChanged);
            // 
            // lbStartUnit
            // 
            resources.ApplyResources(this.lbStartUnit, "lbStartUnit");
            this.lbStartUnit.Name = "lbStartUnit";
            // 
            // rbStartTrigger
            // 
            resources.ApplyResources(this.rbStartTrigger, "rbStartTrigger");
            this.rbStartTrigger.Name = "rbStartTrigger";
            this.rbStartTrigger.TabStop = true;
            this.rbStartTrigger.CheckedChanged += new System.EventHandler(this.OnStartTypeChanged);
            // 
            // rbStartUncond
            // 
            resources.ApplyResources(this.rbStartUncond, "rbStartUncond");
            this.rbStartUncond.Name = "rbStartUncond";
            this.rbStartUncond.TabStop = true;
            this.rbStartUncond.CheckedChanged += new System.EventHandler(this.OnStartTypeChanged);
            // 
            // cbStartType
            // 
            resources.ApplyResources(this.cbStartType, "cbStartType");
            this.cbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartType.Name = "cbStartType";
            this.cbStartType.SelectedIndexChanged += new System.EventHandler(this.NewCbStartType_SelectedIndexChanged);
            // 
            // pnlStartTriggerOptions
            // 
            resources.ApplyResources(this.pnlStartTriggerOptions, "pnlStartTriggerOptions");
            this.pnlStartTriggerOptions.Controls.Add(this.label2);
            this.pnlStartTriggerOptions.Controls.Add(this.spDead);
            this.pnlStartTriggerOptions.Controls.Add(this.label10);
            this.pnlStartTriggerOptions.Controls.Add(this.label13);
            this.pnlStartTriggerOptions.Controls.Add(this.panel1);
            this.pnlStartTriggerOptions.Controls.Add(this.label14);
            this.pnlStartTriggerOptions.Controls.Add(this.ckTriggerAtStart);
            this.pnlStartTriggerOptions.Controls.Add(this.spPre);
            this.pnlStartTriggerOptions.Name = "pnlStartTriggerOptions";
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
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.spExpandLimit);
            this.panel1.Controls.Add(this.rbSTExpand);
            this.panel1.Controls.Add(this.rbSTIgnore);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label5);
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
            // rbSTExpand
            // 
            resources.ApplyResources(this.rbSTExpand, "rbSTExpand");
            this.rbSTExpand.Name = "rbSTExpand";
            this.rbSTExpand.TabStop = true;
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
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ckTriggerAtStart
            // 
            resources.ApplyResources(this.ckTriggerAtStart, "ckTriggerAtStart");
            this.ckTriggerAtStart.Name = "ckTriggerAtStart";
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlSampleInfo);
            this.Controls.Add(this.gbStopTrigger);
            this.Controls.Add(this.gbStartTrigger);
            this.Name = "DBTimeLevelModeCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.spDead)).EndInit();
            this.pnlSampleInfo.ResumeLayout(false);
            this.gbStopTrigger.ResumeLayout(false);
            this.gbStopTrigger.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).EndInit();
            this.pnlMaxTime.ResumeLayout(false);
            this.pnlMaxTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMin)).EndInit();
            this.gbStartTrigger.ResumeLayout(false);
            this.gbStartTrigger.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPeriod)).EndInit();
            this.pnlStartTriggerOptions.ResumeLayout(false);
            this.pnlStartTriggerOptions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spExpandLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPre)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion



        #region IIoConfigUpdatable Members
        /// <summary>
        /// Reloads the controls only when the IO config reference changes, the held configuration
        /// changes, or the held configuration is Locked. A locked one is therefore reloaded on
        /// every call, discarding edits. Dbtle takes precedence when both are set. When both are
        /// null, the previous configuration is kept and reloaded only if the IO config changed.
        /// </summary>
        public virtual void OnUpdateIoConfig(object Param)
        {

            UpdateParam up = (UpdateParam) Param;
            bool bConfigChanged = false;

            if (m_ioConfig != up.Config)
            {
                m_ioConfig = up.Config;
                bConfigChanged = true;
            }
            if (up.Dbtle != null)
            {
                m_cfgMindSphere = null;
                if (m_cfgDBEvent != up.Dbtle)
                {
                    m_cfgDBEvent = up.Dbtle as DBTimeLevelConfiguration;
                    bConfigChanged = true;
                }
                // Locked forces a reload even when the same configuration object is passed again.
                bConfigChanged |= m_cfgDBEvent.Locked;
            }
            else if (up.Mindsphere != null)
            {
                m_cfgDBEvent = null;
                if (m_cfgMindSphere != up.Mindsphere)
                {
                    m_cfgMindSphere = up.Mindsphere;
                    bConfigChanged = true;
                }
                bConfigChanged |= m_cfgMindSphere.Locked;
            }
            if (!bConfigChanged)
                return;

            if (m_cfgDBEvent != null)
            {
                OnUpdateIoConfig(m_cfgDBEvent.Recording);
            }
            else if (m_cfgMindSphere != null)
            {
                OnUpdateIoConfig(m_cfgMindSphere.Recording);
            }
        }

        /// <summary>
        /// Hours come from TotalHours truncated and clamped to spHour's range. For example, 1 day 2
        /// h 5 min 30.25 s gives 26 h, 5 min, 30.25 s, while 9 days gives 216 h, clamped to 168.
        /// m_dMin and m_dSec are set before the spinners so the ValueChanged handlers see equal
        /// values and return without rolling over.
        /// </summary>
        protected void OnUpdateIoConfig(DBLevelRecordingConfiguration cfgRecording)
        {
            m_dMin = cfgRecording.MaxRecordTime.Minutes;
            // Milliseconds divided by 1000.0 adds the fraction that spSec shows with three
            // decimals.
            m_dSec = (decimal) (cfgRecording.MaxRecordTime.Seconds + cfgRecording.MaxRecordTime.Milliseconds / 1000.0);

            spHour.Value = Math.Max(spHour.Minimum, Math.Min(spHour.Maximum, (decimal) (int) cfgRecording.MaxRecordTime.TotalHours));
            spMin.Value = m_dMin;
            spSec.Value = m_dSec;

            // These radios and rbSignalChangeTrigger share gbStartTrigger, so checking one
            // unchecks the others. Because rbSignalChangeTrigger is set last, a true
            // SingleSampleOnSignalChange wins over these three.
            rbStartUncond.Checked = cfgRecording.UnconditionalStart;
            rbStartTrigger.Checked = !cfgRecording.UnconditionalStart && !cfgRecording.StartTrigger.UsePeriodicTrigger;
            rbPeriodicTrigger.Checked = !cfgRecording.UnconditionalStart && cfgRecording.StartTrigger.UsePeriodicTrigger;
            
            iStart.IoConfig = m_ioConfig;
            iStart.SignalId = cfgRecording.StartTrigger.TriggerSignal;
            // Set after iStart.SignalId, so if the signal change rebuilt the list through
            // SetCbStartType, the stored type is applied afterwards.
            cbStartType.SelectedIndex = (int) cfgRecording.StartTrigger.Type;
            NumericControlHelper.SetNumericdControl_Value(spStartLevel, cfgRecording.StartTrigger.Level);

            NumericControlHelper.SetNumericdControl_Value(spPeriod, cfgRecording.StartTrigger.PeriodicTrigger.PeriodMinutes);
            // Only the time of day is stored; today's date just gives the picker a full DateTime.
            dtStartTime.Value = DateTime.Today + cfgRecording.StartTrigger.PeriodicTrigger.StartTime;

            ckTriggerAtStart.Checked = cfgRecording.TriggerAtStart;
            NumericControlHelper.SetNumericdControl_Value(spPre, cfgRecording.PreTriggerTime.TotalSeconds);
            NumericControlHelper.SetNumericdControl_Value(spDead, cfgRecording.StartTriggerDeadTime.TotalSeconds);
            // If the stored mode is neither Ignore nor Extend, both radios end up unchecked and
            // OnGetIoConfig leaves the mode unchanged.
            rbSTIgnore.Checked = cfgRecording.StartTriggerHandlingMode == TriggerHandlingMode.Ignore;
            rbSTExpand.Checked = cfgRecording.StartTriggerHandlingMode == TriggerHandlingMode.Extend;
            NumericControlHelper.SetNumericdControl_Value(spExpandLimit, cfgRecording.ExtensionLimit);

            rbStopUncond.Checked = cfgRecording.UnconditionalStop;
            rbStopTrigger.Checked = !cfgRecording.UnconditionalStop;
            iStop.IoConfig = m_ioConfig;
            iStop.SignalId = cfgRecording.StopTrigger.TriggerSignal;
            cbStopType.SelectedIndex = Math.Max(0, Math.Min(cbStopType.Items.Count - 1, (int)cfgRecording.StopTrigger.Type));
            NumericControlHelper.SetNumericdControl_Value(spStopLevel, cfgRecording.StopTrigger.Level);
            NumericControlHelper.SetNumericdControl_Value(spPost, cfgRecording.PostTriggerTime.TotalSeconds);

            //data for change trigger
            rbSignalChangeTrigger.Checked = cfgRecording.SingleSampleOnSignalChange;
            iSignalChangeTrigger.IoConfig = m_ioConfig;
            iSignalChangeTrigger.SignalId = cfgRecording.SignalChangeTriggerSignalId;
        }

        /// <summary>
        /// Writes nothing while the held configuration is locked or when no configuration is held.
        /// </summary>
        public virtual void OnGetIoConfig()
        {
            if ((m_cfgDBEvent != null && m_cfgDBEvent.Locked) ||
                ((m_cfgMindSphere != null && m_cfgMindSphere.Locked)))
                return;

            if (m_cfgDBEvent != null)
            {
                OnGetIoConfig(m_cfgDBEvent.Recording);
            }
            else if (m_cfgMindSphere != null)
            {
                OnGetIoConfig(m_cfgMindSphere.Recording);
            }

        }

        protected void OnGetIoConfig(DBLevelRecordingConfiguration cfgRecording)
        {
            // One tick is 100 ns, so an hour is 10*3600*10^6 ticks. For example, 2 h 5 min 30.25 s
            // gives 72,000,000,000 + 3,000,000,000 + 302,500,000 = 75,302,500,000 ticks.
            cfgRecording.MaxRecordTime = System.TimeSpan.FromTicks(
                                                 Convert.ToInt32(spHour.Value)*10L*3600L*1000L*1000L +
                                                 Convert.ToInt32(spMin.Value)*10L*60L*1000L*1000L +
                                                 (long) (Convert.ToDouble(spSec.Value)*1E7));

            cfgRecording.PreTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPre.Value));
            cfgRecording.StartTriggerDeadTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spDead.Value));
            cfgRecording.PostTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPost.Value));

            cfgRecording.UnconditionalStart = rbStartUncond.Checked;
            cfgRecording.StartTrigger.UsePeriodicTrigger = rbPeriodicTrigger.Checked;
            cfgRecording.StartTrigger.TriggerSignal = iStart.SignalId;
            cfgRecording.StopTrigger.TriggerSignal = iStop.SignalId;
            cfgRecording.StartTrigger.Type = (TriggerType)cbStartType.SelectedIndex;
            // Visible also reads false while a parent is hidden, so the stored level is left
            // untouched for a digital signal and, for the stop level below, while gbStopTrigger is
            // hidden.
            if (spStartLevel.Visible)
                cfgRecording.StartTrigger.Level = Convert.ToDouble(spStartLevel.Value);

            cfgRecording.ExtensionLimit = Convert.ToInt32(spExpandLimit.Value);

            // An unconditional start always stores an unconditional stop, whatever the stop radios
            // show.
            cfgRecording.UnconditionalStop = (rbStopUncond.Checked || cfgRecording.UnconditionalStart);
            cfgRecording.StopTrigger.Type = (TriggerType)cbStopType.SelectedIndex;
            if (spStopLevel.Visible)
                cfgRecording.StopTrigger.Level = Convert.ToDouble(spStopLevel.Value);

            cfgRecording.StartTrigger.PeriodicTrigger.PeriodMinutes = Convert.ToInt32(spPeriod.Value);
            cfgRecording.StartTrigger.PeriodicTrigger.StartTime = dtStartTime.Value.TimeOfDay;

            cfgRecording.TriggerAtStart = ckTriggerAtStart.Checked;
            // With neither radio checked, the stored handling mode is kept.
            if (rbSTIgnore.Checked)
                cfgRecording.StartTriggerHandlingMode = TriggerHandlingMode.Ignore;
            else if (rbSTExpand.Checked)
                cfgRecording.StartTriggerHandlingMode = TriggerHandlingMode.Extend;

            //signal change trigger mode
            cfgRecording.SingleSampleOnSignalChange = rbSignalChangeTrigger.Checked;
            cfgRecording.SignalChangeTriggerSignalId = iSignalChangeTrigger.SignalId;
        }

        /// <summary>
        /// The control is disabled when the held configuration is locked or when none is held.
        /// </summary>
        public virtual void OnUpdateDbConfig()
        {
            if (m_cfgDBEvent != null)
            {
                Enabled = !m_cfgDBEvent.Locked;
            }
            else if (m_cfgMindSphere != null)
            {
                Enabled = !m_cfgMindSphere.Locked;
            }
            else
            {
                Enabled = false;
            }
        }


        #endregion

        /// <summary>
        /// Stepping seconds up to 60 (its maximum) carries into minutes. For example, 4 min 59.5 s
        /// plus one step is clamped to 60 s, giving 5 min 0 s. m_dSec is reset before spSec so the
        /// re-entered handler returns. The minute change can cascade through OnMinValueChanged into
        /// hours. Downward steps never borrow.
        /// </summary>
        private void OnSecValueChanged(object sender, EventArgs e)
        {
            decimal dSec = spSec.Value;
            if (dSec == m_dSec)
                return;
            if (dSec > m_dSec)
            {
                if (dSec == 60)
                {
                    spMin.Value = spMin.Value + 1;
                    m_dSec = 0;
                    spSec.Value = m_dSec;
                }
            }
        }

        /// <summary>
        /// Minutes reaching 60 add an hour, but hours are capped at spHour's maximum, so 168 h 59
        /// min stepped up becomes 168 h 0 min.
        /// </summary>
        private void OnMinValueChanged(object sender, EventArgs e)
        {
            decimal dMin = spMin.Value;
            if (dMin == m_dMin)
                return;
            if (dMin > m_dMin)
            {
                if (dMin == 60)
                {
                    spHour.Value = Math.Min(spHour.Maximum, spHour.Value + 1);
                    m_dMin = 0;
                    spMin.Value = m_dMin;
                }
            }
        }

        private void NewCbStartType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All four start radios route here, and it runs for both the button being unchecked and
        /// the one being checked.
        /// </summary>
        private void OnStartTypeChanged(object sender, EventArgs e)
        {
            UpdateTriggerModeControls();
        }

        /// <summary>
        /// In signal-change mode, the stop group is hidden and the start options stay visible, with
        /// pre-trigger time, trigger-at-start and ignore/extend handling disabled; dead time stays
        /// editable. Otherwise, the stop group and start options are shown only for a triggered or
        /// periodic start.
        /// </summary>
        private void UpdateTriggerModeControls()
        {
            bool sampleInfo = rbSignalChangeTrigger.Checked;

            lbDummySignalChangeSampleInfo.Visible = sampleInfo;
            
            foreach (Control c in new Control[] { label2, spPre, label10, ckTriggerAtStart, panel1 })
                c.Enabled = !sampleInfo;

            if (sampleInfo)
            {
                gbStopTrigger.Visible = false;
                pnlStartTriggerOptions.Visible = true;
            }
            else
            {
                gbStopTrigger.Visible = !rbStartUncond.Checked;
                pnlStartTriggerOptions.Visible = !rbStartUncond.Checked;
            }
        }

        #region Implementierung CustomCombo

        /// <summary>
        /// A signal that is not found, or is digital, hides the level spinner and unit and switches
        /// the edge rows to their digital text.
        /// </summary>
        private void OnStartValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            SignalId sid = iStart.SignalId;
            global::qualelia.IoConfiguration.CSignal sig = this.m_ioConfig.Search(sid);
            if (sig != null && !sig.Digital)
            {
                spStartLevel.Visible = true;
                lbStartUnit.Text = sig.Unit;
                lbStartUnit.Visible = true;
                SetCbStartType(cbStartType, true, false);
            }
            else
            {
                spStartLevel.Visible = false;
                lbStartUnit.Visible = false;
                SetCbStartType(cbStartType, false, false);
            }
        }


        /// <summary>
        /// Same as the start handler, but the rebuilt list keeps only the two level rows.
        /// </summary>
        void OnStopValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId sid = iStop.SignalId;
			global::qualelia.IoConfiguration.CSignal sig = this.m_ioConfig.Search(sid);
            if (sig != null && !sig.Digital)
            {
                spStopLevel.Visible = true;
                lbStopUnit.Text = sig.Unit;
                lbStopUnit.Visible = true;
                SetCbStartType(cbStopType, true, true);
            }
            else
            {
                spStopLevel.Visible = false;
                lbStopUnit.Visible = false;
                SetCbStartType(cbStopType, false, true);
            }
            
		}




        #endregion

        /// <summary>
        /// Assigning a new DataSource can move the selection, so the index is saved first and
        /// restored. This stays valid because each combo always gets a list of the same length: 4
        /// rows for start, 2 for stop. The extra argument on the edge rows picks between the analog
        /// and digital strings.
        /// </summary>
        private void SetCbStartType(ComboBox oCombobox, bool ShowAnalogSignals, bool OnlyLevel)
        {
            int iSel = oCombobox.SelectedIndex;

            TriggerTypeComboItem[] items;
            if (OnlyLevel == true)
            {
                items = new TriggerTypeComboItem[2];
            }
            else
            {
                items = new TriggerTypeComboItem[4];
            }
            items[0] = new TriggerTypeComboItem(TriggerType.AboveLevel);
            items[1] = new TriggerTypeComboItem(TriggerType.BelowLevel);
            if (OnlyLevel == false)
            {
                items[2] = new TriggerTypeComboItem(TriggerType.RisingEdge, ShowAnalogSignals ? "AboveLevel" : "AboveLevelDigital");
                items[3] = new TriggerTypeComboItem(TriggerType.FallingEdge, ShowAnalogSignals ? "BelowLevel" : "BelowLevelDigital");
            }
            oCombobox.DataSource = items;
            oCombobox.SelectedIndex = iSel;
        }
	}
}
