/*
 * A WinForms property page that edits a graph's x-axis, in one of three modes picked from hdProp:
 * PDA time (hdProp null), HD time-based or HD length-based. The constructor shows the matching
 * panels and swaps placeholder controls for the pause-channel tree and range editors.
 * LoadDatasource fills the controls from a preference object or from a live axis, and records
 * which one it was. SaveDatasource then writes back to the preferences and to the live axis, so
 * LoadDatasource must run first. Live changes run between SuspendRealTime and ResumeRealTime, and
 * a relayout happens only when a setting that changes the layout has changed.
 */
using qualelia.View.GraphMan.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.View.GraphMan.Utility;
using static qualelia.HD.View.HdSignalTree;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Exposed to the preferences tree through the NodeName, NodeImage, PreferencesControl and
	/// Nodes members below.
	/// </summary>
	class XAxisPropertiesTab : UserControl, IViewPropertiesNode
	{
		private Label label1;
		private TextBox tbTimeRange;
		private Label lblSeconds;
		private CheckBox ckButtons;
		private CheckBox ckDate;
		private PictureBox pbSmall;
		private Panel panel1;
		private DateTimePicker dtAbsSmall;
		private Label label3;
		private NumericUpDown spFactorSmall;
		private RadioButton rbAbsSmall;
		private RadioButton rbRelSmall;
		private Panel panel2;
		private DateTimePicker dtAbsLarge;
		private Label label4;
		private NumericUpDown spFactorLarge;
		private RadioButton rbAbsLarge;
		private RadioButton rbRelLarge;
		private PictureBox pbLarge;
		private Panel panel3;
		private Label label5;
		private NumericUpDown spZoomFactor;
		private PictureBox pbZoom;
		private PictureBox pictureBox1;
		private PictureBox pictureBox2;
		private PictureBox pictureBox3;
		private CheckBox ckTwoDigitYears;
		private ComboBox cbPauseTemp;
		private CheckBox ckPause;
		private ComboBox cbTimeUnit;
		private Panel pnlTime;
		private Panel pnlLength;
		private Label label2;
		private TextBox tbLengthRange;
		private Label lblLengthUnit;
		private TextBox tbLengthUnit;
		private Label label6;
		private Control ctrlRange;
		private ChannelTreeEdit ctrlPause;
		private Label lblAbsSmall;
		private NumericUpDown spAbsSmall;
		private Label lblAbsLarge;
		private NumericUpDown spAbsLarge;
		private Label label8;
		private NumericUpDown udLengthGap;
		private Label label7;
		private RadioButton rbLengthFixedScroll;
		private RadioButton rbLengthFixedIncrease;
		private RadioButton rbLengthFixedClear;
		private RadioButton rbLengthScrolling;
		private Label label9;
		private Panel pnlCommon;
		private NumericUpDown spIncrementLength;
		private Label lbLength4;
		private RadioButton rbLengthFixedIncrement;
		private HD.View.HdSignalTree.Properties hdProp;
		private RadioButton rbTimeFixed;
		private RadioButton rbTimeScrolling;
		private Label label10;

		/// <summary>
		/// hdProp is null exactly when the axis is a PDA time axis; the other Showing* properties
		/// are derived from hdProp the same way.
		/// </summary>
		private bool ShowingPdaTime
		{
			get { return hdProp == null; }
		}

		private bool ShowingHd
		{
			get { return !(hdProp == null); }
		}

		/// <summary>
		/// True for PDA time and for HD time-based, so code guarded by it covers both time modes.
		/// </summary>
		private bool ShowingTime
		{
			get { return hdProp == null || hdProp.StoreTypeFilter == HD.Client.Interfaces.HdTreeTypeFilter.TimeBased; }
		}

		private bool ShowingHdTime
		{
			get { return !(hdProp == null) && hdProp.StoreTypeFilter == HD.Client.Interfaces.HdTreeTypeFilter.TimeBased; }
		}

		/// <summary>
		/// An HD filter other than TimeBased or LengthBased makes every HD-specific check here
		/// false.
		/// </summary>
		private bool ShowingHdLength
		{
			get { return !(hdProp == null) && hdProp.StoreTypeFilter == HD.Client.Interfaces.HdTreeTypeFilter.LengthBased; }
		}

		/// <summary>
		/// Maps the length radio buttons to a PlrLengthScrollMode. The getter falls back to Scroll
		/// when no fixed-mode button is checked, and the setter sends any unlisted value to
		/// FixedScroll.
		/// </summary>
		private PlrLengthScrollMode ScrollMode
		{
			get
			{
				PlrLengthScrollMode mode = PlrLengthScrollMode.Scroll;
				if (rbLengthFixedClear.Checked) mode = PlrLengthScrollMode.FixedClear;
				else if (rbLengthFixedIncrease.Checked) mode = PlrLengthScrollMode.FixedIncrease;
				else if (rbLengthFixedScroll.Checked) mode = PlrLengthScrollMode.FixedScroll;
				else if (rbLengthFixedIncrement.Checked) mode = PlrLengthScrollMode.FixedIncrement;
				return mode;
			}
			set
			{
				switch (value)
				{
					case PlrLengthScrollMode.Scroll:
						rbLengthScrolling.Checked = true;
						break;
					case PlrLengthScrollMode.FixedClear:
						rbLengthFixedClear.Checked = true;
						break;
					case PlrLengthScrollMode.FixedIncrease:
						rbLengthFixedIncrease.Checked = true;
						break;
					case PlrLengthScrollMode.FixedIncrement:
						rbLengthFixedIncrement.Checked = true;
						break;
					case PlrLengthScrollMode.FixedScroll:
					default:
						rbLengthFixedScroll.Checked = true;
						break;
				}
			}
		}

		public XAxisPropertiesTab(IViewHost host, HD.View.HdSignalTree.Properties hdProp)
		{
			InitializeComponent();
			// hdProp must be stored before the Showing* checks below, since they all read it.
			this.hdProp = hdProp;

			if (ShowingPdaTime)
			{
				lblSeconds.Visible = true;
				cbTimeUnit.Visible = false;
			}
			else if (ShowingHdTime)
			{
				lblSeconds.Visible = false;
				cbTimeUnit.Visible = true;
				pnlLength.Visible = false;
			}
			else if (ShowingHdLength)
			{
				pnlTime.Visible = false;
				pnlLength.Visible = true;
				// Length mode enters pan steps as numbers in the length unit, so the time pickers
				// give way to the spinners and unit labels.
				dtAbsLarge.Visible = dtAbsSmall.Visible = false;
				lblAbsLarge.Visible = lblAbsSmall.Visible = true;
				spAbsLarge.Visible = spAbsSmall.Visible = true;
			}

			// The pause editor is created for every mode but starts hidden; LoadDatasource shows
			// it only when the axis manager is in PlrMode.
			ctrlPause = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.Signal | ChannelTreeFilter.Graph2DPdaData, host as IViewHost3, hdProp);
			ReplaceUtil.ReplaceControl(cbPauseTemp, ctrlPause);
			ckPause.Visible = ctrlPause.Visible = false;

			// ctrlRange holds a DynamicValueEditor in PDA mode and a DynValueEdit in HD mode; the
			// casts in Load/SaveDatasource rely on this pairing.
			if (ShowingPdaTime)
			{
				DynamicValueEditor dv = new DynamicValueEditor(host as IViewHost2);
				dv.Tree.Filter = ChannelTreeFilter.Signal | ChannelTreeFilter.GlobalArraySamples;
				dv.OnlyPositive = true;
				ReplaceUtil.ReplaceControl(tbTimeRange, dv);
				ctrlRange = dv;
			}
			else if (ShowingHd)
			{
				DynValueEdit dv = HD.View.HdDynValueEdit.CreateEditor(host as qualelia.Client.View.IViewHost3, hdProp);
				// Spans below 1 are rejected by the HD editor.
				dv.MinValue = 1;

				if (ShowingHdTime)
				{
					ReplaceUtil.ReplaceControl(tbTimeRange, dv);
				}
				else if (ShowingHdLength)
				{
					ReplaceUtil.ReplaceControl(tbLengthRange, dv);
				}

				ctrlRange = dv;
			}
			// Both unit labels are bound to the unit text so they follow it as it is typed.
			lblLengthUnit.DataBindings.Add(new Binding("Text", tbLengthUnit, "Text"));
			lbLength4.DataBindings.Add(new Binding("Text", tbLengthUnit, "Text"));

			// The increment spinner is enabled only while the FixedIncrement mode is selected.
			spIncrementLength.DataBindings.Add("Enabled", rbLengthFixedIncrement, "Checked");

			ckDate.CheckedChanged += CkDate_OnCheckedChanged;
		}

		/// <summary>
		/// Limits the HD range editor by time-unit index: 999999 for index 0, a factor of ten less
		/// for each following index, and 999 for index 3 or higher. In PDA mode ctrlRange is not a
		/// DynValueEdit, so nothing changes.
		/// </summary>
		void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			double maxValue;
			DynValueEdit dv = ctrlRange as DynValueEdit;

			switch (cbTimeUnit.SelectedIndex)
			{
				case 0:
					maxValue = 999999;
					break;
				case 1:
					maxValue = 99999;
					break;
				case 2:
					maxValue = 9999;
					break;
				default:
					maxValue = 999;
					break;
			}

			if (dv != null) dv.MaxValue = maxValue;
		}

		private List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();

		static internal string DisplayName
		{
			get { return Properties.Resources.Recorder_XAxis; }
		}
		static internal Image Image
		{
			// The tab icon is entry 2 of the shared preferences image list.
			get { return Preferences.ImageList.Images[2]; }
		}
		static internal string HelpTopic
		{
			get { return "631.htm"; }
		}

		/// <summary>
		/// Copies the unit text to the range label and to both pan-step labels.
		/// </summary>
		void tbLengthUnit_TextChanged(object sender, EventArgs e)
		{
			lblLengthUnit.Text = tbLengthUnit.Text;
			lblAbsLarge.Text = tbLengthUnit.Text;
			lblAbsSmall.Text = tbLengthUnit.Text;
		}

		/// <summary>
		/// Two-digit years only matter when the date is shown, so that box is enabled only with
		/// ckDate checked.
		/// </summary>
		void CkDate_OnCheckedChanged(object sender, EventArgs e)
		{
			ckTwoDigitYears.Enabled = ckDate.Checked;
		}

		/// <summary>
		/// Builds and nests the controls and applies localized resources. In the decimal(int[])
		/// values, bits 16–23 of the fourth int hold the scale: 65536 means 0.1 steps, and a
		/// Minimum of 101 with 131072 gives 1.01 for the zoom factor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XAxisPropertiesTab));
			this.label1 = new System.Windows.Forms.Label();
			this.tbTimeRange = new System.Windows.Forms.TextBox();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.ckButtons = new System.Windows.Forms.CheckBox();
			this.ckDate = new System.Windows.Forms.CheckBox();
			this.pbSmall = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dtAbsSmall = new System.Windows.Forms.DateTimePicker();
			this.lblAbsSmall = new System.Windows.Forms.Label();
			this.spAbsSmall = new System.Windows.Forms.NumericUpDown();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.spFactorSmall = new System.Windows.Forms.NumericUpDown();
			this.rbAbsSmall = new System.Windows.Forms.RadioButton();
			this.rbRelSmall = new System.Windows.Forms.RadioButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.dtAbsLarge = new System.Windows.Forms.DateTimePicker();
			this.lblAbsLarge = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.spAbsLarge = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.spFactorLarge = new System.Windows.Forms.NumericUpDown();
			this.rbAbsLarge = new System.Windows.Forms.RadioButton();
			this.rbRelLarge = new System.Windows.Forms.RadioButton();
			this.pbLarge = new System.Windows.Forms.PictureBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.label5 = new System.Windows.Forms.Label();
			this.spZoomFactor = new System.Windows.Forms.NumericUpDown();
			this.pbZoom = new System.Windows.Forms.PictureBox();
			this.ckTwoDigitYears = new System.Windows.Forms.CheckBox();
			this.cbPauseTemp = new System.Windows.Forms.ComboBox();
			this.ckPause = new System.Windows.Forms.CheckBox();
			this.cbTimeUnit = new System.Windows.Forms.ComboBox();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.rbTimeFixed = new System.Windows.Forms.RadioButton();
			this.rbTimeScrolling = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.pnlLength = new System.Windows.Forms.Panel();
			this.spIncrementLength = new System.Windows.Forms.NumericUpDown();
			this.lbLength4 = new System.Windows.Forms.Label();
			this.rbLengthFixedIncrement = new System.Windows.Forms.RadioButton();
			this.rbLengthFixedScroll = new System.Windows.Forms.RadioButton();
			this.rbLengthFixedIncrease = new System.Windows.Forms.RadioButton();
			this.rbLengthFixedClear = new System.Windows.Forms.RadioButton();
			this.rbLengthScrolling = new System.Windows.Forms.RadioButton();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.udLengthGap = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.tbLengthUnit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbLengthRange = new System.Windows.Forms.TextBox();
			this.lblLengthUnit = new System.Windows.Forms.Label();
			this.pnlCommon = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pbSmall)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spAbsSmall)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spFactorSmall)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spAbsLarge)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spFactorLarge)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLarge)).BeginInit();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spZoomFactor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbZoom)).BeginInit();
			this.pnlTime.SuspendLayout();
			this.pnlLength.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spIncrementLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udLengthGap)).BeginInit();
			this.pnlCommon.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.tbTimeRange, "tbTimeRange");
			this.tbTimeRange.Name = "tbTimeRange";
			resources.ApplyResources(this.lblSeconds, "lblSeconds");
			this.lblSeconds.Name = "lblSeconds";
			resources.ApplyResources(this.ckButtons, "ckButtons");
			this.ckButtons.Name = "ckButtons";
			resources.ApplyResources(this.ckDate, "ckDate");
			this.ckDate.Name = "ckDate";
			this.pbSmall.Image = global::qualelia.View.Properties.Resources.PanRight;
			resources.ApplyResources(this.pbSmall, "pbSmall");
			this.pbSmall.Name = "pbSmall";
			this.pbSmall.TabStop = false;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.dtAbsSmall);
			this.panel1.Controls.Add(this.lblAbsSmall);
			this.panel1.Controls.Add(this.spAbsSmall);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.spFactorSmall);
			this.panel1.Controls.Add(this.rbAbsSmall);
			this.panel1.Controls.Add(this.rbRelSmall);
			this.panel1.Controls.Add(this.pbSmall);
			this.panel1.Name = "panel1";
			this.dtAbsSmall.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtAbsSmall, "dtAbsSmall");
			this.dtAbsSmall.Name = "dtAbsSmall";
			this.dtAbsSmall.ShowUpDown = true;
			this.dtAbsSmall.Value = new System.DateTime(2010, 10, 19, 0, 10, 0, 0);
			resources.ApplyResources(this.lblAbsSmall, "lblAbsSmall");
			this.lblAbsSmall.Name = "lblAbsSmall";
			this.spAbsSmall.DecimalPlaces = 3;
			this.spAbsSmall.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spAbsSmall, "spAbsSmall");
			this.spAbsSmall.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.spAbsSmall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.spAbsSmall.Name = "spAbsSmall";
			this.spAbsSmall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.pictureBox1.Image = global::qualelia.View.Properties.Resources.PanLeft;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.spFactorSmall.DecimalPlaces = 2;
			this.spFactorSmall.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spFactorSmall, "spFactorSmall");
			this.spFactorSmall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.spFactorSmall.Name = "spFactorSmall";
			this.spFactorSmall.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			resources.ApplyResources(this.rbAbsSmall, "rbAbsSmall");
			this.rbAbsSmall.Name = "rbAbsSmall";
			this.rbAbsSmall.TabStop = true;
			this.rbAbsSmall.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbRelSmall, "rbRelSmall");
			this.rbRelSmall.Name = "rbRelSmall";
			this.rbRelSmall.TabStop = true;
			this.rbRelSmall.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.dtAbsLarge);
			this.panel2.Controls.Add(this.lblAbsLarge);
			this.panel2.Controls.Add(this.pictureBox2);
			this.panel2.Controls.Add(this.spAbsLarge);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.spFactorLarge);
			this.panel2.Controls.Add(this.rbAbsLarge);
			this.panel2.Controls.Add(this.rbRelLarge);
			this.panel2.Controls.Add(this.pbLarge);
			this.panel2.Name = "panel2";
			this.dtAbsLarge.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtAbsLarge, "dtAbsLarge");
			this.dtAbsLarge.Name = "dtAbsLarge";
			this.dtAbsLarge.ShowUpDown = true;
			this.dtAbsLarge.Value = new System.DateTime(2010, 10, 19, 0, 10, 0, 0);
			resources.ApplyResources(this.lblAbsLarge, "lblAbsLarge");
			this.lblAbsLarge.Name = "lblAbsLarge";
			this.pictureBox2.Image = global::qualelia.View.Properties.Resources.PanLeftFast;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			this.spAbsLarge.DecimalPlaces = 3;
			resources.ApplyResources(this.spAbsLarge, "spAbsLarge");
			this.spAbsLarge.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.spAbsLarge.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spAbsLarge.Name = "spAbsLarge";
			this.spAbsLarge.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			this.spFactorLarge.DecimalPlaces = 2;
			this.spFactorLarge.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spFactorLarge, "spFactorLarge");
			this.spFactorLarge.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.spFactorLarge.Name = "spFactorLarge";
			this.spFactorLarge.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			resources.ApplyResources(this.rbAbsLarge, "rbAbsLarge");
			this.rbAbsLarge.Name = "rbAbsLarge";
			this.rbAbsLarge.TabStop = true;
			this.rbAbsLarge.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbRelLarge, "rbRelLarge");
			this.rbRelLarge.Name = "rbRelLarge";
			this.rbRelLarge.TabStop = true;
			this.rbRelLarge.UseVisualStyleBackColor = true;
			this.pbLarge.Image = global::qualelia.View.Properties.Resources.PanRightFast;
			resources.ApplyResources(this.pbLarge, "pbLarge");
			this.pbLarge.Name = "pbLarge";
			this.pbLarge.TabStop = false;
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.pictureBox3);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.spZoomFactor);
			this.panel3.Controls.Add(this.pbZoom);
			this.panel3.Name = "panel3";
			this.pictureBox3.Image = global::qualelia.View.Properties.Resources.ZoomOut;
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.spZoomFactor.DecimalPlaces = 2;
			this.spZoomFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.spZoomFactor, "spZoomFactor");
			this.spZoomFactor.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.spZoomFactor.Minimum = new decimal(new int[] {
            101,
            0,
            0,
            131072});
			this.spZoomFactor.Name = "spZoomFactor";
			this.spZoomFactor.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.pbZoom.Image = global::qualelia.View.Properties.Resources.ZoomIn;
			resources.ApplyResources(this.pbZoom, "pbZoom");
			this.pbZoom.Name = "pbZoom";
			this.pbZoom.TabStop = false;
			resources.ApplyResources(this.ckTwoDigitYears, "ckTwoDigitYears");
			this.ckTwoDigitYears.Name = "ckTwoDigitYears";
			this.cbPauseTemp.FormattingEnabled = true;
			resources.ApplyResources(this.cbPauseTemp, "cbPauseTemp");
			this.cbPauseTemp.Name = "cbPauseTemp";
			resources.ApplyResources(this.ckPause, "ckPause");
			this.ckPause.Name = "ckPause";
			this.ckPause.UseVisualStyleBackColor = true;
			this.cbTimeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeUnit.FormattingEnabled = true;
			this.cbTimeUnit.Items.AddRange(new object[] {
            resources.GetString("cbTimeUnit.Items"),
            resources.GetString("cbTimeUnit.Items1"),
            resources.GetString("cbTimeUnit.Items2"),
            resources.GetString("cbTimeUnit.Items3")});
			resources.ApplyResources(this.cbTimeUnit, "cbTimeUnit");
			this.cbTimeUnit.Name = "cbTimeUnit";
			this.cbTimeUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
			this.pnlTime.Controls.Add(this.rbTimeFixed);
			this.pnlTime.Controls.Add(this.rbTimeScrolling);
			this.pnlTime.Controls.Add(this.label10);
			this.pnlTime.Controls.Add(this.label1);
			this.pnlTime.Controls.Add(this.lblSeconds);
			this.pnlTime.Controls.Add(this.tbTimeRange);
			this.pnlTime.Controls.Add(this.cbTimeUnit);
			this.pnlTime.Controls.Add(this.ckDate);
			this.pnlTime.Controls.Add(this.ckTwoDigitYears);
			resources.ApplyResources(this.pnlTime, "pnlTime");
			this.pnlTime.Name = "pnlTime";
			resources.ApplyResources(this.rbTimeFixed, "rbTimeFixed");
			this.rbTimeFixed.Name = "rbTimeFixed";
			this.rbTimeFixed.TabStop = true;
			this.rbTimeFixed.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbTimeScrolling, "rbTimeScrolling");
			this.rbTimeScrolling.Name = "rbTimeScrolling";
			this.rbTimeScrolling.TabStop = true;
			this.rbTimeScrolling.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			this.pnlLength.Controls.Add(this.spIncrementLength);
			this.pnlLength.Controls.Add(this.lbLength4);
			this.pnlLength.Controls.Add(this.rbLengthFixedIncrement);
			this.pnlLength.Controls.Add(this.rbLengthFixedScroll);
			this.pnlLength.Controls.Add(this.rbLengthFixedIncrease);
			this.pnlLength.Controls.Add(this.rbLengthFixedClear);
			this.pnlLength.Controls.Add(this.rbLengthScrolling);
			this.pnlLength.Controls.Add(this.label9);
			this.pnlLength.Controls.Add(this.label8);
			this.pnlLength.Controls.Add(this.udLengthGap);
			this.pnlLength.Controls.Add(this.label7);
			this.pnlLength.Controls.Add(this.tbLengthUnit);
			this.pnlLength.Controls.Add(this.label6);
			this.pnlLength.Controls.Add(this.label2);
			this.pnlLength.Controls.Add(this.tbLengthRange);
			this.pnlLength.Controls.Add(this.lblLengthUnit);
			resources.ApplyResources(this.pnlLength, "pnlLength");
			this.pnlLength.Name = "pnlLength";
			resources.ApplyResources(this.spIncrementLength, "spIncrementLength");
			this.spIncrementLength.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.spIncrementLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spIncrementLength.Name = "spIncrementLength";
			this.spIncrementLength.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			resources.ApplyResources(this.lbLength4, "lbLength4");
			this.lbLength4.Name = "lbLength4";
			resources.ApplyResources(this.rbLengthFixedIncrement, "rbLengthFixedIncrement");
			this.rbLengthFixedIncrement.Name = "rbLengthFixedIncrement";
			this.rbLengthFixedIncrement.TabStop = true;
			this.rbLengthFixedIncrement.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbLengthFixedScroll, "rbLengthFixedScroll");
			this.rbLengthFixedScroll.Name = "rbLengthFixedScroll";
			this.rbLengthFixedScroll.TabStop = true;
			this.rbLengthFixedScroll.Tag = "";
			this.rbLengthFixedScroll.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbLengthFixedIncrease, "rbLengthFixedIncrease");
			this.rbLengthFixedIncrease.Name = "rbLengthFixedIncrease";
			this.rbLengthFixedIncrease.TabStop = true;
			this.rbLengthFixedIncrease.Tag = "";
			this.rbLengthFixedIncrease.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbLengthFixedClear, "rbLengthFixedClear");
			this.rbLengthFixedClear.Name = "rbLengthFixedClear";
			this.rbLengthFixedClear.TabStop = true;
			this.rbLengthFixedClear.Tag = "";
			this.rbLengthFixedClear.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.rbLengthScrolling, "rbLengthScrolling");
			this.rbLengthScrolling.Name = "rbLengthScrolling";
			this.rbLengthScrolling.TabStop = true;
			this.rbLengthScrolling.Tag = "";
			this.rbLengthScrolling.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			resources.ApplyResources(this.udLengthGap, "udLengthGap");
			this.udLengthGap.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.udLengthGap.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.udLengthGap.Name = "udLengthGap";
			this.udLengthGap.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			resources.ApplyResources(this.tbLengthUnit, "tbLengthUnit");
			this.tbLengthUnit.Name = "tbLengthUnit";
			this.tbLengthUnit.TextChanged += new System.EventHandler(this.tbLengthUnit_TextChanged);
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.tbLengthRange, "tbLengthRange");
			this.tbLengthRange.Name = "tbLengthRange";
			resources.ApplyResources(this.lblLengthUnit, "lblLengthUnit");
			this.lblLengthUnit.Name = "lblLengthUnit";
			this.pnlCommon.Controls.Add(this.ckButtons);
			this.pnlCommon.Controls.Add(this.panel1);
			this.pnlCommon.Controls.Add(this.panel2);
			this.pnlCommon.Controls.Add(this.cbPauseTemp);
			this.pnlCommon.Controls.Add(this.panel3);
			this.pnlCommon.Controls.Add(this.ckPause);
			resources.ApplyResources(this.pnlCommon, "pnlCommon");
			this.pnlCommon.Name = "pnlCommon";
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlCommon);
			this.Controls.Add(this.pnlLength);
			this.Controls.Add(this.pnlTime);
			this.Name = "XAxisPropertiesTab";
			((System.ComponentModel.ISupportInitialize)(this.pbSmall)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spAbsSmall)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spFactorSmall)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spAbsLarge)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spFactorLarge)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLarge)).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spZoomFactor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbZoom)).EndInit();
			this.pnlTime.ResumeLayout(false);
			this.pnlTime.PerformLayout();
			this.pnlLength.ResumeLayout(false);
			this.pnlLength.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spIncrementLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udLengthGap)).EndInit();
			this.pnlCommon.ResumeLayout(false);
			this.pnlCommon.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Fills the zoom/pan controls from stored options, clamping every value into its spinner's
		/// range. Step signs are dropped with Math.Abs because SaveButtonOptions stores relative
		/// steps as negative numbers.
		/// </summary>
		private void LoadButtonOptions(AxisZoomButtonOptions options)
		{
			ckButtons.Checked = options.Enabled;
			rbRelSmall.Checked = !options.PanAbsolute;
			rbAbsSmall.Checked = options.PanAbsolute;
			rbRelLarge.Checked = !options.PanLargeAbsolute;
			rbAbsLarge.Checked = options.PanLargeAbsolute;
			spZoomFactor.Value = Math.Max(spZoomFactor.Minimum, Math.Min(spZoomFactor.Maximum, (decimal)options.ZoomFactor));
			spFactorSmall.Value = Math.Max(spFactorSmall.Minimum, Math.Min(spFactorSmall.Maximum, (decimal)options.PanFactor));
			spFactorLarge.Value = Math.Max(spFactorLarge.Minimum, Math.Min(spFactorLarge.Maximum, (decimal)options.PanLargeFactor));

			if (ShowingTime)
			{
				// A step in seconds becomes a time of day on today's date so the picker can show
				// it; for example, PanStep -90 is shown as 00:01:30.
				dtAbsSmall.Value = new DateTime(DateTime.Today.Ticks) + TimeSpan.FromSeconds(Math.Abs(options.PanStep));
				dtAbsLarge.Value = new DateTime(DateTime.Today.Ticks) + TimeSpan.FromSeconds(Math.Abs(options.PanLargeStep));
			}
			else if (ShowingHdLength)
			{
				// Length steps are stored in thousandths. For example, 2500 is shown as 2.5, and
				// the small step is clamped to 0.001–50.
				spAbsSmall.Value = Math.Max(spAbsSmall.Minimum, Math.Min(spAbsSmall.Maximum, (Decimal)Math.Abs(options.PanStep) / 1000m));
				spAbsLarge.Value = Math.Max(spAbsLarge.Minimum, Math.Min(spAbsLarge.Maximum, (Decimal)Math.Abs(options.PanLargeStep) / 1000m));
			}
		}

		/// <summary>
		/// These are set by LoadDatasource and read by SaveDatasource: whether preferences are
		/// being edited, the live axis, and the preference object to write.
		/// </summary>
		bool bPreferences;
		XAxis xAxis;
		PrefTimeAxis prefAxis;

		public void LoadDatasource(object datasource, bool bPreferences)
		{
			this.bPreferences = bPreferences;

			if (bPreferences)
			{
				// In HD length mode this object is cast further to PrefHdAxis below.
				prefAxis = datasource as PrefTimeAxis;

				if (ShowingTime)
				{
					ckDate.Checked = prefAxis.ShowDate;
					rbTimeScrolling.Checked = prefAxis.Scrolling;
					rbTimeFixed.Checked = !rbTimeScrolling.Checked;
					ckTwoDigitYears.Checked = prefAxis.TwoDigitYears;
					// The combo index follows the RangeUnit enum order; setting it raises
					// cbUnit_SelectedIndexChanged, which sets the range maximum.
					cbTimeUnit.SelectedIndex = (int)prefAxis.Unit;
					ckTwoDigitYears.Enabled = prefAxis.ShowDate;

					LoadButtonOptions(prefAxis.xAxisZoomButtonOptions);

					if (ShowingPdaTime)
					{
						(ctrlRange as DynamicValueEditor).DynamicValue = new PrefDynamicValue(prefAxis.Seconds);
					}
					else if (ShowingHdTime)
					{
						(ctrlRange as DynValueEdit).EditValue = new DynValueSettings(TimeAxis.FromSeconds(prefAxis.Seconds, prefAxis.Unit));
					}
				}
				else if (ShowingHdLength)
				{
					PrefHdAxis pref = prefAxis as PrefHdAxis;
					ScrollMode = pref.ScrollMode;
					spIncrementLength.Value = Math.Max(spIncrementLength.Minimum, Math.Min(spIncrementLength.Maximum, Convert.ToDecimal(pref.LengthIncrement)));
					tbLengthUnit.Text = pref.LengthUnit;
					// The gap spinner shows the pixel width minus one and SaveDatasource adds the
					// one back; for example, 9 px is shown as 8.
					udLengthGap.Value = Math.Max(udLengthGap.Minimum, Math.Min(udLengthGap.Maximum, pref.LengthGapPx - 1));

					// After the buttons, the stored span is divided by 1000 for the editor, the
					// reverse of the *1000 in SaveDatasource.
					LoadButtonOptions(pref.LengthButtonOptions);

					(ctrlRange as DynValueEdit).EditValue = new DynValueSettings(pref.LengthSpan / 1000);
				}
			}
			else
			{
				xAxis = datasource as XAxis;

				if (ShowingPdaTime)
				{
					// Points the pause and range channel trees at this axis manager's channel
					// providers before values are shown.
					xAxis.Manager.UpdateChannelTreeProviders(((ctrlPause.Properties) as RepositoryItemChannelTreeEdit).ChannelTree);
					xAxis.Manager.UpdateChannelTreeProviders((ctrlRange as DynamicValueEditor).Tree);

					// Even for a live axis, prefAxis points at the global preferences, so
					// SaveDatasource(true) writes there.
					prefAxis = Preferences.TimeAxis;
				}
				else if (ShowingHd)
				{
					prefAxis = Preferences.HdAxis;
				}

				// A live axis is either a TimeAxis or an HdLengthAxis; any other type leaves the
				// controls unchanged.
				TimeAxis tdatasource = xAxis as TimeAxis;
				if (tdatasource != null)
				{
					if (ShowingPdaTime)
					{
						(ctrlRange as DynamicValueEditor).DynamicValue = tdatasource.RangeConfig.Clone();
					}
					else if (ShowingHdTime)
					{
						// The pause channel is offered only when the manager is in PlrMode.
						ckPause.Visible = tdatasource.Manager.PlrMode;
						ctrlPause.Visible = tdatasource.Manager.PlrMode;
						(ctrlRange as DynValueEdit).DynValue = tdatasource.RangeConfig.ToDynValueSettings();
					}

					// Fixed versus scrolling is read from the axis's runtime type.
					rbTimeFixed.Checked = tdatasource is FixedTimeAxis;
					rbTimeScrolling.Checked = !rbTimeFixed.Checked;
					ckDate.Checked = tdatasource.ShowDate;
					ckTwoDigitYears.Checked = tdatasource.TwoDigitYears;
					ckTwoDigitYears.Enabled = tdatasource.ShowDate;
					LoadButtonOptions(tdatasource.ZoomButtonOptions);
					ckPause.Checked = tdatasource.UsePauseChannel;
					ctrlPause.EditValue = tdatasource.PauseChannelId;
					cbTimeUnit.SelectedIndex = (int)tdatasource.DynamicScaleUnit;
				}
				else
				{
					HdLengthAxis ldatasource = xAxis as HdLengthAxis;

					if (ldatasource != null)
					{
						ScrollMode = ldatasource.ScrollMode;
						spIncrementLength.Value = Math.Max(spIncrementLength.Minimum, Math.Min(spIncrementLength.Maximum, Convert.ToDecimal(ldatasource.LengthIncrement)));
						tbLengthUnit.Text = ldatasource.Unit;

						LoadButtonOptions(ldatasource.ZoomButtonOptions);
						(ctrlRange as DynValueEdit).DynValue = ldatasource.SpanConfig.ToDynValueSettings();
						udLengthGap.Value = Math.Max(udLengthGap.Minimum, Math.Min(udLengthGap.Maximum, ldatasource.GapWidthPx - 1));

						ckPause.Visible = ldatasource.Manager.PlrMode;
						ctrlPause.Visible = ldatasource.Manager.PlrMode;

						ckPause.Checked = ldatasource.UsePauseChannel;
						ctrlPause.EditValue = ldatasource.PauseChannelId;

					}
				}
			}
		}

		/// <summary>
		/// Builds options from the controls. A relative pan is stored as a negative step, so with
		/// relative selected, 30 s becomes -30, and a length step of 2.5 becomes 2500 before
		/// negation.
		/// </summary>
		AxisZoomButtonOptions SaveButtonOptions()
		{
			AxisZoomButtonOptions m_xAxisZoomButtonOptions = new AxisZoomButtonOptions();
			m_xAxisZoomButtonOptions.Enabled = ckButtons.Checked;
			m_xAxisZoomButtonOptions.ZoomFactor = Convert.ToDouble(spZoomFactor.Value);
			m_xAxisZoomButtonOptions.PanFactor = Convert.ToDouble(spFactorSmall.Value);
			m_xAxisZoomButtonOptions.PanLargeFactor = Convert.ToDouble(spFactorLarge.Value);

			if (ShowingTime)
			{
				// Only the time-of-day part of the picker counts, truncated to whole seconds.
				m_xAxisZoomButtonOptions.PanStep = (long)dtAbsSmall.Value.TimeOfDay.TotalSeconds;
				m_xAxisZoomButtonOptions.PanLargeStep = (long)dtAbsLarge.Value.TimeOfDay.TotalSeconds;
			}
			else if (ShowingHdLength)
			{
				m_xAxisZoomButtonOptions.PanStep = Decimal.ToInt64(this.spAbsSmall.Value * 1000m);
				m_xAxisZoomButtonOptions.PanLargeStep = Decimal.ToInt64(this.spAbsLarge.Value * 1000m);
			}

			if (rbRelSmall.Checked) m_xAxisZoomButtonOptions.PanStep = -m_xAxisZoomButtonOptions.PanStep;
			if (rbRelLarge.Checked) m_xAxisZoomButtonOptions.PanLargeStep = -m_xAxisZoomButtonOptions.PanLargeStep;
			return m_xAxisZoomButtonOptions;
		}

		public void SaveDatasource(bool bApplyToPreferences)
		{
			// Read once here and used for both the preference and the live-axis writes.
			bool scrolling = rbTimeScrolling.Checked;
			AxisZoomButtonOptions m_xAxisZoomButtonOptions = SaveButtonOptions();

			// Preferences are written when this tab edits them, or when the caller asks to apply
			// the changes there too.
			if ((bPreferences) || bApplyToPreferences)
			{
				if (ShowingTime)
				{
					//Save to preferences
					double seconds = 40;
					prefAxis.Unit = (TimeAxis.RangeUnit)cbTimeUnit.SelectedIndex;

					if (ShowingPdaTime)
					{
						seconds = (ctrlRange as DynamicValueEditor).DynamicValue.DefaultValue;
						// PDA spans are clamped to 0.001–86400 seconds.
						seconds = Math.Max(0.001, Math.Min(86400,seconds));
					}
					else if (ShowingHdTime)
					{
						// The HD editor value is in the selected unit, so it is converted to
						// seconds for storage.
						seconds = TimeAxis.ToSeconds((ctrlRange as DynValueEdit).DynValue.DefaultValue, prefAxis.Unit);
					}

					prefAxis.Seconds = seconds;
					prefAxis.Scrolling = scrolling;
					prefAxis.ShowDate = ckDate.Checked;
					prefAxis.TwoDigitYears = ckTwoDigitYears.Checked;
					prefAxis.xAxisZoomButtonOptions = m_xAxisZoomButtonOptions.Clone();
				}
				else if (ShowingHdLength)
				{
					PrefHdAxis pref = prefAxis as PrefHdAxis;
					pref.ScrollMode = ScrollMode;
					pref.LengthIncrement = Convert.ToDouble(spIncrementLength.Value);
					pref.LengthUnit = tbLengthUnit.Text;
					// Stored gap = spinner value + 1, the reverse of the -1 in LoadDatasource.
					pref.LengthGapPx = (int)udLengthGap.Value + 1;
					pref.LengthSpan = (ctrlRange as DynValueEdit).DynValue.DefaultValue * 1000;
					pref.LengthButtonOptions = m_xAxisZoomButtonOptions.Clone();
				}


			}

			// At most one of these casts succeeds; when the tab edits preferences xAxis is null
			// and neither branch runs.
			TimeAxis tdatasource = xAxis as TimeAxis;
			HdLengthAxis ldatasource = xAxis as HdLengthAxis;

			if (tdatasource?.Manager != null)
			{
				// Real-time updates are held off while the axis is changed and resumed at the end
				// of the branch.
				tdatasource.Manager.SuspendRealTime();

				tdatasource.UsePauseChannel = ckPause.Checked;
				tdatasource.PauseChannelId = ctrlPause.EditValue as string;
				tdatasource.DynamicScaleUnit = (TimeAxis.RangeUnit)cbTimeUnit.SelectedIndex;

				if (ShowingPdaTime)
				{
					tdatasource.RangeConfig = (ctrlRange as DynamicValueEditor).DynamicValue;
				}
				else if (ShowingHdTime)
				{
					tdatasource.RangeConfig = new PrefDynamicValue((ctrlRange as DynValueEdit).DynValue);
				}

				// Compared before the new values are assigned, so it detects real changes to
				// buttons, date or year format, the settings that need a relayout.
				bool doLayout = (tdatasource.ZoomButtonOptions.Enabled != m_xAxisZoomButtonOptions.Enabled || tdatasource.ShowDate != ckDate.Checked ||
					(tdatasource.TwoDigitYears != ckTwoDigitYears.Checked));

				// SetScrollingMode returns the axis to keep using, and the assignments after it go
				// to that returned object.
				tdatasource = TimeAxis.SetScrollingMode(tdatasource, scrolling);
				tdatasource.ZoomButtonOptions = m_xAxisZoomButtonOptions.Clone();
				tdatasource.ShowDate = ckDate.Checked;
				tdatasource.TwoDigitYears = ckTwoDigitYears.Checked;

				if (doLayout)
					tdatasource.Manager.DoLayout();

				tdatasource.Manager.ResumeRealTime();
			}
			else if (ldatasource?.Manager != null)
			{
				ldatasource.Manager.SuspendRealTime();

				// For length axes, a relayout is needed when the gap width or the buttons' enabled
				// state changes.
				bool doLayout = ldatasource.GapWidthPx != ((int)this.udLengthGap.Value + 1) || ldatasource.ZoomButtonOptions.Enabled != m_xAxisZoomButtonOptions.Enabled;
				ldatasource.GapWidthPx = (int)this.udLengthGap.Value + 1;
				ldatasource.ScrollMode = ScrollMode;
				ldatasource.LengthIncrement = Convert.ToDouble(spIncrementLength.Value);
				ldatasource.Unit = tbLengthUnit.Text;

				ldatasource.UsePauseChannel = ckPause.Checked;
				ldatasource.PauseChannelId = ctrlPause.EditValue as string;

				ldatasource.SpanConfig = new PrefDynamicValue((ctrlRange as DynValueEdit).DynValue);

				ldatasource.ZoomButtonOptions = m_xAxisZoomButtonOptions.Clone();

				if (doLayout)
					ldatasource.Manager.DoLayout();

				ldatasource.Manager.ResumeRealTime();
			}
		}

		#region IViewPropertiesNode Members

		/// <summary>
		/// Tree label for this tab, taken from the localized x-axis resource string.
		/// </summary>
		public string NodeName
		{
			get { return DisplayName; }
		}

		public Image NodeImage
		{
			get { return Image; }
		}

		/// <summary>
		/// The tab is itself the control shown in the preferences dialog.
		/// </summary>
		public Control PreferencesControl
		{
			get { return this; }
		}

		#endregion

		#region IViewPreferencesNode Members

		/// <summary>
		/// Child preference nodes of this tab, held in the nodes list.
		/// </summary>
		public List<IViewPreferencesNode> Nodes
		{
			get { return nodes; }
		}

		#endregion
	}
}
