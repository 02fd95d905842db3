/*
 * A WinForms property page that edits one XY pair item's settings: name, colour, two axes, draw
 * position, four signal channels, tracked pair count, dot size, track width, sampling method and
 * period, and trajectory mode. The constructor builds the designer controls and then swaps four
 * placeholder combo boxes for channel-tree pickers. LoadProperties copies settings into the
 * controls, and SaveProperties copies them back. Colour, name and draw position are also written
 * into settings as soon as their controls change, and the name and draw-position handlers ask a
 * hosting FDPropertiesForm to refresh the selected node's label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.Utility;

namespace FlexibleDiagram.Settings
{
	internal class ControlXYPair : UserControl, qualelia.View.Utility.IViewPropertyControl, IControlItem
	{
		private qualelia.View.Utility.ChannelTreeCombobox cbTriggerTree;
		private qualelia.View.Utility.ChannelTreeCombobox cbResetTree;
		private qualelia.View.Utility.ChannelTreeCombobox cbXSignalTree;
		private qualelia.View.Utility.ChannelTreeCombobox cbYSignalTree;
	    private ManagerSettings managerSettings;
	    private ItemXYPairSettings settings;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private GroupBox gbOverview;
        private GroupBox gbGeneral;
        private Label lbBaseRange;
        private ComboBox cbxAxis;
        private ComboBox cbColor;
        private Label lbBaseAxis;
        private Label lbColor;
        private TextBox tbName;
        private Label lbName;
        private Label lbDrawPosition;
        private Label lbValueAxis;
        private ComboBox cbyAxis;
        private Label lbYSignal;
        private Label lbXSignal;
        private FormattedNumericUpDown numUpDownTrackedValues;
        private Label lbTrackedValues;
        private FormattedNumericUpDown numUpDownDotSize;
        private Label lbDotSize;
        private FormattedNumericUpDown numUpDownTrackWidth;
        private Label lbTrackWidth;
        private ImmediateNumericUpDown numUpDownDrawPosition;
        private ComboBox cbEnableSignal;
        private Label lbEnableSignal;
        private ComboBox cbySignal;
        private ComboBox cbxSignal;
        private GroupBox gbData;
        private GroupBox gbAppearance;
        private Label lbMs;
        private RadioButton radioEveryPeriod;
        private RadioButton radioEverySample;
        private Label label1;
        private FormattedNumericUpDown numUpDownPeriod;
        private ComboBox cbResetSignal;
        private Label lbResetSignal;
        private CheckBox cbTrajectoryMode;

		public ControlXYPair(ManagerSettings managerSettings, ItemXYPairSettings settings, qualelia.Client.View.IViewHost host)
			: base()
		{
			// Must run first, because the replacements below read each placeholder's Parent,
			// Location and Size, which exist only once the designer code has built and placed the
			// controls.
			InitializeComponent();

			this.managerSettings = managerSettings;
			this.settings = settings;

			// From here on the tree pickers occupy the placeholders' slots. Each has a special
			// node with an empty id, labelled by the Always resource for the enable signal and by
			// Unassigned for the other three.
			cbTriggerTree = ReplaceWithChannelTreeCombobox(cbEnableSignal, ChannelTreeFilter.AnalogValues, Properties.Resources.Always, Properties.Resources.staticValueImage, host as IViewHost2);
			cbResetTree = ReplaceWithChannelTreeCombobox(cbResetSignal, ChannelTreeFilter.AnalogValues, Properties.Resources.Unassigned, Properties.Resources.error_smaller, host as IViewHost2);
			cbXSignalTree = ReplaceWithChannelTreeCombobox(cbxSignal, ChannelTreeFilter.AIArray, Properties.Resources.Unassigned, Properties.Resources.error_smaller, host as IViewHost2);
			cbYSignalTree = ReplaceWithChannelTreeCombobox(cbySignal, ChannelTreeFilter.AIArray, Properties.Resources.Unassigned, Properties.Resources.error_smaller, host as IViewHost2);

			// initialize this combobox with the choices from ManagerSettings
			cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
			cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;
			cbxAxis.DropDownStyle = ComboBoxStyle.DropDownList;
			cbyAxis.DropDownStyle = ComboBoxStyle.DropDownList;

			cbColor.DrawItem += new DrawItemEventHandler(cbColor_DrawItem);
			cbColor.SelectedIndexChanged += new EventHandler(cbColor_SelectedIndexChanged);
			// One blank item per pool colour keeps item indices equal to pool indices, which
			// cbColor_DrawItem and ColorIndex rely on; a pool of 8 colours gives items 0 to 7.
			for(int i=0; i < managerSettings.resourceSettings.colorPool.Length; i++)
				cbColor.Items.Add(""); // cb.DrawMode needs to be SET to Owner Drawn (read Microsoft SDK samples)

			// These ranges replace the designer's, since this runs after InitializeComponent:
			// tracked pairs become 1 to 10000 instead of up to 100000, and draw position becomes
			// -4000 to 4000 instead of -100000 to 100000.
			numUpDownTrackedValues.Minimum = 1;
			numUpDownTrackedValues.Maximum = 10000;
			numUpDownTrackedValues.Increment = 1;

			numUpDownDrawPosition.Maximum = 4000;
			numUpDownDrawPosition.Minimum = -4000;
			numUpDownDrawPosition.Increment = 1;

			// Only lower bounds are set for dot size and track width; their upper bounds stay as
			// the designer resources or the control left them.
			numUpDownDotSize.Minimum = 0;
			numUpDownDotSize.Increment = 1;

			numUpDownTrackWidth.Minimum = 0;
			numUpDownTrackWidth.Increment = 1;
		}

        /// <summary>
        /// Creates a channel tree picker that takes ctrl's place. It copies position, size, tab
        /// order and anchoring, applies the tree filter, adds a special node whose id is the empty
        /// string, swaps the picker into ctrl's parent and disposes ctrl. ctrl must already have a
        /// parent, or reading its parent's Controls throws. The caller keeps the returned picker as
        /// the live control.
        /// </summary>
        private ChannelTreeCombobox ReplaceWithChannelTreeCombobox(Control ctrl, ChannelTreeFilter filter, string specialNodeString, Image image, IViewHost host)
        {
            ChannelTreeCombobox ctb = new ChannelTreeCombobox(host as IViewHost2);
            ctb.AddSpecialNode(string.Empty, specialNodeString, image);
            ctb.Location = ctrl.Location;
            ctb.Size = ctrl.Size;
            ctb.TabIndex = ctrl.TabIndex;
            ctb.Anchor = ctrl.Anchor;
            ctb.Tree.Filter = filter;
            ctb.MultiSource = true;
            System.Windows.Forms.Control r = ctrl.Parent;
            r.Controls.Remove(ctrl);
            r.Controls.Add(ctb);
            ctrl.Dispose();
            return ctb;
        }

		private DynValueEditor ReplaceWithDynamicValueEditor(Control ctrl, qualelia.Client.View.IViewHost host)
		{
			DynValueEditor dve = new DynValueEditor(host as qualelia.Client.View.IViewHost2);
			dve.Location = ctrl.Location;
			dve.Size = ctrl.Size;
			dve.TabIndex = ctrl.TabIndex;

			System.Windows.Forms.Control cont = ctrl.Parent;
			cont.Controls.Remove(ctrl);
			cont.Controls.Add(dve);
			ctrl.Dispose();
			return dve;
		}

	    /// <summary>
	    /// Pushes settings into the controls. Some assignments fire change handlers that write the
	    /// same value back into settings, such as the colour index, the draw position and a changed
	    /// name.
	    /// </summary>
	    public void LoadProperties()
	    {
            numUpDownDrawPosition.SetValue(settings.DrawPosition);
			numUpDownTrackedValues.SetValue(settings.TrackedPairs);
		    numUpDownDotSize.SetValue(settings.DotSize);
		    numUpDownTrackWidth.SetValue(settings.TrackWidth);

			cbColor.SelectedIndex = settings.ColorIndex;
			// Setting DataSource to null and back makes each axis list reload, so axes added or
			// removed since construction appear.
			cbxAxis.DataSource = null;
			cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
			cbyAxis.DataSource = null;
			cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;

			// Clamps an out-of-range axis index in settings itself: with 3 x axes, an XAxis of 5
			// becomes 2. With no axes the index becomes -1, which leaves the combo box with no
			// selection.
			if (settings.XAxis > cbxAxis.Items.Count - 1)
				settings.XAxis = cbxAxis.Items.Count - 1;
			cbxAxis.SelectedIndex = settings.XAxis;
			if (settings.YAxis > cbyAxis.Items.Count - 1)
				settings.YAxis = cbyAxis.Items.Count - 1;
			cbyAxis.SelectedIndex = settings.YAxis;
			
		    cbTriggerTree.ChannelId = settings.EnableID;
            cbResetTree.ChannelId = settings.ResetId;
            cbXSignalTree.ChannelId = settings.XSignalID;
			cbYSignalTree.ChannelId = settings.YSignalID;

		    tbName.Text = settings.Name;

            // Checking one radio button clears the other, as both sit in the same group box.
            if (settings.SamplingMethod == XYSamplingMethod.EverySample)
                radioEverySample.Checked = true;
            else
                radioEveryPeriod.Checked = true;
            numUpDownPeriod.SetValue(settings.SamplingPeriod);

            cbTrajectoryMode.Checked = settings.TrajectoryMode;
        }

	    /// <summary>
	    /// Copies control values back into settings. The numeric boxes are rounded up with
	    /// Math.Ceiling, so 2.3 stores 3, while the sampling period goes through Decimal.ToInt32,
	    /// which drops the fraction, so 2.7 stores 2. An axis box with no selection stores -1.
	    /// </summary>
	    public void SaveProperties()
	    {
			settings.XAxis = cbxAxis.SelectedIndex;
			settings.YAxis = cbyAxis.SelectedIndex;
			settings.ColorIndex = cbColor.SelectedIndex;
			
		    settings.EnableID = cbTriggerTree.ChannelId;
            settings.ResetId = cbResetTree.ChannelId;
            settings.XSignalID = cbXSignalTree.ChannelId;
		    settings.YSignalID = cbYSignalTree.ChannelId;

		    settings.DrawPosition = (int)Math.Ceiling(numUpDownDrawPosition.Value);
		    settings.TrackedPairs = (int)Math.Ceiling(numUpDownTrackedValues.Value);
		    settings.DotSize      = (int)Math.Ceiling(numUpDownDotSize.Value);
		    settings.TrackWidth   = (int)Math.Ceiling(numUpDownTrackWidth.Value);

		    settings.SamplingMethod = radioEveryPeriod.Checked ? XYSamplingMethod.EveryPeriod : XYSamplingMethod.EverySample;
            settings.SamplingPeriod = Decimal.ToInt32(numUpDownPeriod.Value);
            settings.TrajectoryMode = cbTrajectoryMode.Checked;
        }

	    /// <summary>
	    /// Both are empty; changes already written by the colour, name and draw-position handlers
	    /// remain in settings after either call.
	    /// </summary>
	    public void CancelProperties()
	    {

	    }
        public void CloseProperties()
	    {
		    
	    }

        /// <summary>
        /// Paints each entry as a swatch of the pool colour at the same index, inset by 2 pixels on
        /// every side, so bounds of 100 by 16 give a 96 by 12 rectangle. Index is -1 when there is
        /// no entry, and that case draws nothing.
        /// </summary>
        private void cbColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            using (Brush brush = new SolidBrush(managerSettings.resourceSettings.colorPool[e.Index]))
                e.Graphics.FillRectangle(brush, Rectangle.Inflate(e.Bounds, -2, -2));
        }

        private void cbColor_SelectedIndexChanged(object sender, EventArgs e)
        {
			settings.ColorIndex = cbColor.SelectedIndex;
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
			settings.Name = tbName.Text;
			// Ampersands are doubled because group box text reads a single & as a mnemonic marker:
			// a name A&B is passed as A&&B and shown as A&B.
			gbOverview.Text = Properties.Resources.XYPairString + " '" + settings.Name.Replace("&", "&&") + "'";
            FDPropertiesForm parentForm = this.ParentForm as FDPropertiesForm;
            if (parentForm != null) parentForm.UpdateItemNameOfSelectedNode();
        }

        /// <summary>
        /// Shows the manual minimum and maximum of the chosen x axis through the Range resource
        /// format; the value axis has no such label.
        /// </summary>
        private void cbxAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            int itemIndex = cbxAxis.SelectedIndex;
            if (itemIndex < 0) return; // this occurs when the control is loaded and no item is selected

            AxisBaseSettings bSettings = managerSettings.abSettings.AxisSettingsList[itemIndex];
            lbBaseRange.Text = string.Format(Properties.Resources.Range, bSettings.ManualMin, bSettings.ManualMax);
        }

        private void numDrawPosition_ValueChanged(object sender, EventArgs e)
        {
            // The cast drops any fraction while SaveProperties rounds up, so a value of 2.5 would
            // be 2 here and 3 after saving.
            settings.DrawPosition = (int)numUpDownDrawPosition.Value;
            FDPropertiesForm parentForm = this.ParentForm as FDPropertiesForm;
            if (parentForm != null) parentForm.UpdateItemNameOfSelectedNode();
        }

	    #region IControlItem Members

	    /// <summary>
	    /// Returns the same settings object this page edits, so readers see the live edits.
	    /// </summary>
	    public IItemSettings ItemSettings
	    {
		    get { return settings; }
	    }

	    #endregion

	    /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here; the base class disposes the child
			// controls, including the swapped-in tree pickers.
			if( disposing )
			{
				if(components  != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlXYPair));
			this.gbOverview = new System.Windows.Forms.GroupBox();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.lbTrackWidth = new System.Windows.Forms.Label();
            this.numUpDownDotSize = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numUpDownTrackWidth = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbDotSize = new System.Windows.Forms.Label();
            this.gbData = new System.Windows.Forms.GroupBox();
            this.lbMs = new System.Windows.Forms.Label();
            this.radioEveryPeriod = new System.Windows.Forms.RadioButton();
            this.radioEverySample = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lbYSignal = new System.Windows.Forms.Label();
            this.lbXSignal = new System.Windows.Forms.Label();
            this.cbySignal = new System.Windows.Forms.ComboBox();
            this.cbResetSignal = new System.Windows.Forms.ComboBox();
            this.cbxSignal = new System.Windows.Forms.ComboBox();
            this.cbEnableSignal = new System.Windows.Forms.ComboBox();
            this.lbTrackedValues = new System.Windows.Forms.Label();
            this.numUpDownPeriod = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbResetSignal = new System.Windows.Forms.Label();
            this.lbEnableSignal = new System.Windows.Forms.Label();
            this.numUpDownTrackedValues = new qualelia.View.Utility.FormattedNumericUpDown();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.numUpDownDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.lbDrawPosition = new System.Windows.Forms.Label();
            this.lbValueAxis = new System.Windows.Forms.Label();
            this.cbyAxis = new System.Windows.Forms.ComboBox();
            this.lbBaseAxis = new System.Windows.Forms.Label();
            this.cbColor = new System.Windows.Forms.ComboBox();
            this.cbxAxis = new System.Windows.Forms.ComboBox();
            this.lbBaseRange = new System.Windows.Forms.Label();
            this.lbColor = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.cbTrajectoryMode = new System.Windows.Forms.CheckBox();
            this.gbOverview.SuspendLayout();
            this.gbAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDotSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTrackWidth)).BeginInit();
            this.gbData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTrackedValues)).BeginInit();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDrawPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // gbOverview
            // 
            resources.ApplyResources(this.gbOverview, "gbOverview");
            this.gbOverview.Controls.Add(this.gbAppearance);
            this.gbOverview.Controls.Add(this.gbData);
            this.gbOverview.Controls.Add(this.gbGeneral);
            this.gbOverview.Name = "gbOverview";
            this.gbOverview.TabStop = false;
            // 
            // gbAppearance
            // 
            this.gbAppearance.Controls.Add(this.lbTrackWidth);
            this.gbAppearance.Controls.Add(this.numUpDownDotSize);
            this.gbAppearance.Controls.Add(this.numUpDownTrackWidth);
            this.gbAppearance.Controls.Add(this.lbDotSize);
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // lbTrackWidth
            // 
            resources.ApplyResources(this.lbTrackWidth, "lbTrackWidth");
            this.lbTrackWidth.Name = "lbTrackWidth";
            // 
            // numUpDownDotSize
            // 
            resources.ApplyResources(this.numUpDownDotSize, "numUpDownDotSize");
            this.numUpDownDotSize.Name = "numUpDownDotSize";
            this.numUpDownDotSize.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
            this.numUpDownDotSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numUpDownTrackWidth
            // 
            resources.ApplyResources(this.numUpDownTrackWidth, "numUpDownTrackWidth");
            this.numUpDownTrackWidth.Name = "numUpDownTrackWidth";
            this.numUpDownTrackWidth.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
            // 
            // lbDotSize
            // 
            resources.ApplyResources(this.lbDotSize, "lbDotSize");
            this.lbDotSize.Name = "lbDotSize";
            // 
            // gbData
            // 
            this.gbData.Controls.Add(this.cbTrajectoryMode);
            this.gbData.Controls.Add(this.lbMs);
            this.gbData.Controls.Add(this.radioEveryPeriod);
            this.gbData.Controls.Add(this.radioEverySample);
            this.gbData.Controls.Add(this.label1);
            this.gbData.Controls.Add(this.lbYSignal);
            this.gbData.Controls.Add(this.lbXSignal);
            this.gbData.Controls.Add(this.cbySignal);
            this.gbData.Controls.Add(this.cbResetSignal);
            this.gbData.Controls.Add(this.cbxSignal);
            this.gbData.Controls.Add(this.cbEnableSignal);
            this.gbData.Controls.Add(this.lbTrackedValues);
            this.gbData.Controls.Add(this.numUpDownPeriod);
            this.gbData.Controls.Add(this.lbResetSignal);
            this.gbData.Controls.Add(this.lbEnableSignal);
            this.gbData.Controls.Add(this.numUpDownTrackedValues);
            resources.ApplyResources(this.gbData, "gbData");
            this.gbData.Name = "gbData";
            this.gbData.TabStop = false;
            // 
            // lbMs
            // 
            resources.ApplyResources(this.lbMs, "lbMs");
            this.lbMs.Name = "lbMs";
            // 
            // radioEveryPeriod
            // 
            resources.ApplyResources(this.radioEveryPeriod, "radioEveryPeriod");
            this.radioEveryPeriod.Name = "radioEveryPeriod";
            this.radioEveryPeriod.TabStop = true;
            this.radioEveryPeriod.UseVisualStyleBackColor = true;
            // 
            // radioEverySample
            // 
            resources.ApplyResources(this.radioEverySample, "radioEverySample");
            this.radioEverySample.Name = "radioEverySample";
            this.radioEverySample.TabStop = true;
            this.radioEverySample.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbYSignal
            // 
            resources.ApplyResources(this.lbYSignal, "lbYSignal");
            this.lbYSignal.Name = "lbYSignal";
            // 
            // lbXSignal
            // 
            resources.ApplyResources(this.lbXSignal, "lbXSignal");
            this.lbXSignal.Name = "lbXSignal";
            // 
            // cbySignal
            // 
            this.cbySignal.FormattingEnabled = true;
            resources.ApplyResources(this.cbySignal, "cbySignal");
            this.cbySignal.Name = "cbySignal";
            // 
            // cbResetSignal
            // 
            this.cbResetSignal.FormattingEnabled = true;
            resources.ApplyResources(this.cbResetSignal, "cbResetSignal");
            this.cbResetSignal.Name = "cbResetSignal";
            // 
            // cbxSignal
            // 
            this.cbxSignal.FormattingEnabled = true;
            resources.ApplyResources(this.cbxSignal, "cbxSignal");
            this.cbxSignal.Name = "cbxSignal";
            // 
            // cbEnableSignal
            // 
            this.cbEnableSignal.FormattingEnabled = true;
            resources.ApplyResources(this.cbEnableSignal, "cbEnableSignal");
            this.cbEnableSignal.Name = "cbEnableSignal";
            // 
            // lbTrackedValues
            // 
            resources.ApplyResources(this.lbTrackedValues, "lbTrackedValues");
            this.lbTrackedValues.Name = "lbTrackedValues";
            // 
            // numUpDownPeriod
            // 
            resources.ApplyResources(this.numUpDownPeriod, "numUpDownPeriod");
            this.numUpDownPeriod.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numUpDownPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDownPeriod.Name = "numUpDownPeriod";
            this.numUpDownPeriod.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
            this.numUpDownPeriod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbResetSignal
            // 
            resources.ApplyResources(this.lbResetSignal, "lbResetSignal");
            this.lbResetSignal.Name = "lbResetSignal";
            // 
            // lbEnableSignal
            // 
            resources.ApplyResources(this.lbEnableSignal, "lbEnableSignal");
            this.lbEnableSignal.Name = "lbEnableSignal";
            // 
            // numUpDownTrackedValues
            // 
            resources.ApplyResources(this.numUpDownTrackedValues, "numUpDownTrackedValues");
            this.numUpDownTrackedValues.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numUpDownTrackedValues.Name = "numUpDownTrackedValues";
            this.numUpDownTrackedValues.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.numUpDownDrawPosition);
            this.gbGeneral.Controls.Add(this.lbDrawPosition);
            this.gbGeneral.Controls.Add(this.lbValueAxis);
            this.gbGeneral.Controls.Add(this.cbyAxis);
            this.gbGeneral.Controls.Add(this.lbBaseAxis);
            this.gbGeneral.Controls.Add(this.cbColor);
            this.gbGeneral.Controls.Add(this.cbxAxis);
            this.gbGeneral.Controls.Add(this.lbBaseRange);
            this.gbGeneral.Controls.Add(this.lbColor);
            this.gbGeneral.Controls.Add(this.tbName);
            this.gbGeneral.Controls.Add(this.lbName);
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // numUpDownDrawPosition
            // 
            resources.ApplyResources(this.numUpDownDrawPosition, "numUpDownDrawPosition");
            this.numUpDownDrawPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numUpDownDrawPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.numUpDownDrawPosition.Name = "numUpDownDrawPosition";
            this.numUpDownDrawPosition.ValueChanged += new System.EventHandler(this.numDrawPosition_ValueChanged);
            // 
            // lbDrawPosition
            // 
            resources.ApplyResources(this.lbDrawPosition, "lbDrawPosition");
            this.lbDrawPosition.Name = "lbDrawPosition";
            // 
            // lbValueAxis
            // 
            resources.ApplyResources(this.lbValueAxis, "lbValueAxis");
            this.lbValueAxis.Name = "lbValueAxis";
            // 
            // cbyAxis
            // 
            this.cbyAxis.FormattingEnabled = true;
            resources.ApplyResources(this.cbyAxis, "cbyAxis");
            this.cbyAxis.Name = "cbyAxis";
            // 
            // lbBaseAxis
            // 
            resources.ApplyResources(this.lbBaseAxis, "lbBaseAxis");
            this.lbBaseAxis.Name = "lbBaseAxis";
            // 
            // cbColor
            // 
            this.cbColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColor.FormattingEnabled = true;
            resources.ApplyResources(this.cbColor, "cbColor");
            this.cbColor.Name = "cbColor";
            // 
            // cbxAxis
            // 
            this.cbxAxis.FormattingEnabled = true;
            resources.ApplyResources(this.cbxAxis, "cbxAxis");
            this.cbxAxis.Name = "cbxAxis";
            this.cbxAxis.SelectedIndexChanged += new System.EventHandler(this.cbxAxis_SelectedIndexChanged);
            // 
            // lbBaseRange
            // 
            resources.ApplyResources(this.lbBaseRange, "lbBaseRange");
            this.lbBaseRange.Name = "lbBaseRange";
            // 
            // lbColor
            // 
            resources.ApplyResources(this.lbColor, "lbColor");
            this.lbColor.Name = "lbColor";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // cbTrajectoryMode
            // 
            resources.ApplyResources(this.cbTrajectoryMode, "cbTrajectoryMode");
            this.cbTrajectoryMode.Name = "cbTrajectoryMode";
            this.cbTrajectoryMode.UseVisualStyleBackColor = true;
            // 
            // ControlXYPair
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbOverview);
            this.Name = "ControlXYPair";
            this.gbOverview.ResumeLayout(false);
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTrackWidth)).EndInit();
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTrackedValues)).EndInit();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownDrawPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
