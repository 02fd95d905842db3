/*
 * Edits the axis settings held in settings.axes: LoadProperties copies them into the controls and
 * SaveProperties copies them back. The defaults flag picks how the Y range is edited: plain
 * numeric boxes that write the DefaultValue of scaleYMin and scaleYMax, or DynValueEditor
 * instances that replace those values whole. Choosing relative or absolute X steps, the band width
 * and the zero-center box also write to settings.axes as soon as they change, before
 * SaveProperties runs. Other handlers only enable, disable or re-range controls, so the Y step
 * controls are editable only when both Y limits are static.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.View;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    using Label = System.Windows.Forms.Label;

    /// <summary>
    /// Property page for the axes; the host drives it through the IViewPropertyControl calls
    /// LoadProperties, SaveProperties, CancelProperties and CloseProperties.
    /// </summary>
    [ToolboxItem(false)]
    internal class ControlAxes : System.Windows.Forms.UserControl, IViewPropertyControl
    {
        /// <summary>
        /// Shared settings object; load and save go through its axes member, and several event
        /// handlers write to it directly.
        /// </summary>
        private Settings settings = null;
        /// <summary>
        /// True when the page edits default settings; it picks the Y range editors and the save
        /// path.
        /// </summary>
        private bool defaults;
        System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkXMinTick;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbXName;
        private System.Windows.Forms.Label lbXMajStep;
        private System.Windows.Forms.Label lbMill;
        private System.Windows.Forms.Label lblUnitX;
        private System.Windows.Forms.TextBox tbXUnit;
        private System.Windows.Forms.CheckBox checkXFlip;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.NumericUpDown numYMax;
        private System.Windows.Forms.NumericUpDown numYMin;
        private System.Windows.Forms.CheckBox checkYMinTick;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbYName;
        private System.Windows.Forms.Label lbYMajStep;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbYUnit;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.CheckBox checkYFlip;
        private qualelia.View.Utility.FormattedNumericUpDown numXMinTick;
        private qualelia.View.Utility.FormattedNumericUpDown numXMajTick;
        private qualelia.View.Utility.FormattedNumericUpDown numBandWidth;
        private qualelia.View.Utility.FormattedNumericUpDown numYMinTick;
        private qualelia.View.Utility.FormattedNumericUpDown numYMajTick;
        private System.Windows.Forms.Label lbXTickDec;
        private System.Windows.Forms.NumericUpDown numXMajDec;
        private System.Windows.Forms.Label lbYTickDec;
        private System.Windows.Forms.NumericUpDown numYMajDec;
        private System.Windows.Forms.CheckBox checkXZeroCenter;
        private System.Windows.Forms.RadioButton radioRelative;
        private System.Windows.Forms.RadioButton radioAbsolute;
        /// <summary>
        /// Built in the constructor rather than the designer, because they need the host passed to
        /// the constructor.
        /// </summary>
        private DynValueEditor edYMin;
        private DynValueEditor edYMax;
        private Label label1;
        /// <summary>
        /// Stand in for the designer text boxes tbXName and tbYName through
        /// ReplaceUtil.ReplaceControl.
        /// </summary>
        private UserStringCombobox axisXNameEditor;
        private CheckBox checkXGrid;
        private CheckBox checkYGrid;
        private UserStringCombobox axisYNameEditor;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ControlAxes(Settings settings, bool defaults, IViewHost3 viewHost3)
        {
            // Must run first: the steps below read the Bounds and Parent of numYMin and numYMax,
            // which exist only after it.
            InitializeComponent();
            this.settings = settings;
            this.defaults = defaults;
            edYMin = new DynValueEditor(viewHost3);
            // Taking the numeric box's Bounds places the dynamic editor on the same spot; the
            // Visible settings at the end make sure only one of the two is shown.
            edYMin.Bounds = numYMin.Bounds;
            edYMin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            numYMin.Parent.Controls.Add(edYMin);
            edYMax = new DynValueEditor(viewHost3);
            edYMax.Bounds = numYMax.Bounds;
            edYMax.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            numYMax.Parent.Controls.Add(edYMax);
            axisXNameEditor = ReplaceUtil.ReplaceControl(tbXName, new UserStringCombobox(viewHost3));
            axisYNameEditor = ReplaceUtil.ReplaceControl(tbYName, new UserStringCombobox(viewHost3));
            // Both editors share one handler, which reads both values, so a change to either limit
            // updates the Y step controls.
            edYMin.Tree.AfterSelectionChanged += ed_AfterSelectionChanged;
            edYMax.Tree.AfterSelectionChanged += ed_AfterSelectionChanged;
            edYMax.Visible = !defaults;
            edYMin.Visible = !defaults;
            numYMax.Visible = defaults;
            numYMin.Visible = defaults;
        }

        public void LoadProperties()
        {
            SettingsAxes set = settings.axes;
            // Checking a radio button raises radio_CheckedChanged, which sets the range and value
            // of numXMajTick; that is why this method never sets numXMajTick itself.
            radioRelative.Checked = set.baseRelative;
            radioAbsolute.Checked = !set.baseRelative;
            axisXNameEditor.UserString = new UserString(set.axisXName);
            tbXUnit.Text = set.axisXUnit;
            checkXFlip.Checked = set.flipXScale;
            checkXZeroCenter.Checked = set.bandWidthDivided;
            checkXGrid.Checked = set.showXGrid;
            checkXMinTick.Checked = set.showXMinorTick;
            // Each value is clamped into the control's range first, since NumericUpDown rejects a
            // Value outside Minimum..Maximum. Setting numBandWidth also raises
            // numBandWidth_ValueChanged, which writes the clamped value back to bandWidth.
            numBandWidth.Value = Math.Min(numBandWidth.Maximum, Math.Max(numBandWidth.Minimum, (decimal)set.bandWidth));
            numXMinTick.Value = Math.Min(numXMinTick.Maximum, Math.Max(numXMinTick.Minimum, (decimal)set.scaleXMinorStep));
            numXMajDec.Value = Math.Min(numXMajDec.Maximum, Math.Max(numXMajDec.Minimum, (decimal)set.scaleXDecimals));

            axisYNameEditor.UserString = new UserString(set.axisYName);
            tbYUnit.Text = set.axisYUnit;
            checkYFlip.Checked = set.flipYScale;
            checkYGrid.Checked = set.showYGrid;
            checkYMinTick.Checked = set.showYMinorTick;
            // Set directly because checkMinTick_CheckedChanged only runs when the check state
            // actually changes.
            numYMinTick.Enabled = set.showYMinorTick;
            // The numeric boxes get the DefaultValue and the dynamic editors get the whole
            // objects; only one pair is visible, depending on defaults.
            numYMin.Value = Math.Min(numYMin.Maximum, Math.Max(numYMin.Minimum, (decimal)set.scaleYMin.DefaultValue));
            numYMax.Value = Math.Min(numYMax.Maximum, Math.Max(numYMax.Minimum, (decimal)set.scaleYMax.DefaultValue));
            edYMin.DynamicValue = set.scaleYMin;
            edYMax.DynamicValue = set.scaleYMax;
            numYMajTick.Value = Math.Min(numYMajTick.Maximum, Math.Max(numYMajTick.Minimum, (decimal)set.scaleYMajorStep));
            numYMinTick.Value = Math.Min(numYMinTick.Maximum, Math.Max(numYMinTick.Minimum, (decimal)set.scaleYMinorStep));
            numYMajDec.Value = Math.Min(numYMajDec.Maximum, Math.Max(numYMajDec.Minimum, (decimal)set.scaleYDecimals));

        }

        public void SaveProperties()
        {
            SettingsAxes set = settings.axes;
            set.baseRelative = radioRelative.Checked;
            set.axisXName = axisXNameEditor.UserString;
            set.axisXUnit = tbXUnit.Text;
            set.flipXScale = checkXFlip.Checked;
            set.showXMinorTick = checkXMinTick.Checked;
            set.bandWidthDivided = checkXZeroCenter.Checked;
            set.showXGrid = checkXGrid.Checked;
            set.bandWidth = Decimal.ToDouble(numBandWidth.Value);
            // Relative mode keeps an integer step, so the box value is truncated. For example, 2.7
            // becomes 2, and the range set in radio_CheckedChanged keeps it at 1 or more. Absolute
            // mode keeps the double in scaleXMajorStep.
            if (radioRelative.Checked)
                set.scaleXRelStep = Decimal.ToInt32(numXMajTick.Value);
            else
                set.scaleXMajorStep = Decimal.ToDouble(numXMajTick.Value);
            set.scaleXMinorStep = Decimal.ToDouble(numXMinTick.Value);
            set.scaleXDecimals = Decimal.ToInt32(numXMajDec.Value);

            set.axisYName = axisYNameEditor.UserString;
            set.axisYUnit = tbYUnit.Text;
            set.flipYScale = checkYFlip.Checked;
            set.showYMinorTick = checkYMinTick.Checked;
            set.showYGrid = checkYGrid.Checked;
            // Y steps and decimals are saved even when ed_AfterSelectionChanged has disabled their
            // controls.
            set.scaleYMajorStep = Decimal.ToDouble(numYMajTick.Value);
            set.scaleYMinorStep = Decimal.ToDouble(numYMinTick.Value);
            set.scaleYDecimals = Decimal.ToInt32(numYMajDec.Value);
            // In defaults mode only the DefaultValue of the existing range objects changes, and
            // SaveToRegistry is called only on this path. Otherwise the objects from the editors
            // replace the stored ones.
            if (defaults)
            {
                set.scaleYMin.DefaultValue = Decimal.ToDouble(numYMin.Value);
                set.scaleYMax.DefaultValue = Decimal.ToDouble(numYMax.Value);
                set.SaveToRegistry();
            }
            else
            {
                set.scaleYMin = edYMin.DynamicValue;
                set.scaleYMax = edYMax.DynamicValue;
            }

        }

        /// <summary>
        /// Both calls do nothing, so values that handlers already wrote to settings.axes stay as
        /// they are.
        /// </summary>
        public void CancelProperties() { }

        public void CloseProperties() { }

        private void checkMinTick_CheckedChanged(object sender, System.EventArgs e)
        {
            if (sender == checkXMinTick)
            {
                // The X minor step can be edited only in absolute mode with minor ticks checked.
                // Any sender other than checkXMinTick is treated as the Y box.
                numXMinTick.Enabled = (radioAbsolute.Checked && checkXMinTick.Checked);
            }
            else
            {
                numYMinTick.Enabled = checkYMinTick.Checked;
            }
        }

        private void radio_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = sender as RadioButton;
            if (r == null) return;
            // A switch raises this event on both buttons; the one being unchecked returns here, so
            // the update below runs once.
            if (!(r.Checked)) return;
            bool abs = r == radioAbsolute;
            settings.axes.baseRelative = !abs;
            lbMill.Enabled = abs;
            lbXTickDec.Enabled = abs;
            lblUnitX.Enabled = abs;
            // Minimum and Maximum are set before Value so that the clamp below uses the new mode's
            // range. For example, switching to relative with scaleXRelStep 0 gives 1, and an
            // absolute step of 50000000 gives 10000000.
            numXMajTick.Minimum = (abs ? 0.0000001m : 1.0m);
            numXMajTick.Maximum = (abs ? 10000000.0m : 10000.0m);
            // Reloads from the stored step of the chosen mode, so any unsaved value in the box is
            // dropped on a switch.
            numXMajTick.Value = Math.Min(numXMajTick.Maximum, Math.Max(numXMajTick.Minimum, (decimal)(abs ? settings.axes.scaleXMajorStep : settings.axes.scaleXRelStep)));
            tbXUnit.Enabled = abs;
            numBandWidth.Enabled = abs;
            numXMajDec.Enabled = abs;
            // Mirrors the rule in checkMinTick_CheckedChanged, so that a change of mode and a
            // change of the check box agree.
            numXMinTick.Enabled = abs && checkXMinTick.Checked;
            checkXMinTick.Enabled = abs;
            checkXGrid.Enabled = abs;
        }

        private void ed_AfterSelectionChanged(object sender, EventArgs e)
        {
            // With no maximum value yet there is nothing to compare, so the enabled states are
            // left unchanged.
            if (edYMax.DynamicValue == null) return;
            // The Y step and decimal controls stay enabled only if both limits are static. If
            // either one is dynamic, for example a static minimum with a dynamic maximum, all six
            // controls are disabled.
            bool isStatic = edYMin.DynamicValue.IsStatic() && edYMax.DynamicValue.IsStatic();
            numYMajDec.Enabled = isStatic;
            numYMajTick.Enabled = isStatic;
            numYMinTick.Enabled = isStatic;
            checkYMinTick.Enabled = isStatic;
            lbYMajStep.Enabled = isStatic;
            lbYTickDec.Enabled = isStatic;
        }

        private void checkXZeroCenter_CheckedChanged(object sender, EventArgs e)
        {
            // Written immediately rather than on save, so settings.axes follows the check box at
            // once.
            settings.axes.bandWidthDivided = checkXZeroCenter.Checked;
        }

        private void numBandWidth_ValueChanged(object sender, EventArgs e)
        {
            // Also runs when LoadProperties sets the value, which stores the clamped band width.
            settings.axes.bandWidth = Decimal.ToDouble(numBandWidth.Value);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only releases designer components on an explicit dispose; the base class cleans up
            // the child controls.
            if (disposing)
            {
                if (components != null)
                {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxes));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkXGrid = new System.Windows.Forms.CheckBox();
            this.radioRelative = new System.Windows.Forms.RadioButton();
            this.radioAbsolute = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lbXTickDec = new System.Windows.Forms.Label();
            this.numXMajDec = new System.Windows.Forms.NumericUpDown();
            this.numXMinTick = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numXMajTick = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numBandWidth = new qualelia.View.Utility.FormattedNumericUpDown();
            this.checkXMinTick = new System.Windows.Forms.CheckBox();
            this.checkXZeroCenter = new System.Windows.Forms.CheckBox();
            this.checkXFlip = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbXName = new System.Windows.Forms.TextBox();
            this.lbXMajStep = new System.Windows.Forms.Label();
            this.lbMill = new System.Windows.Forms.Label();
            this.lblUnitX = new System.Windows.Forms.Label();
            this.tbXUnit = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.numYMax = new System.Windows.Forms.NumericUpDown();
            this.numYMin = new System.Windows.Forms.NumericUpDown();
            this.checkYGrid = new System.Windows.Forms.CheckBox();
            this.lbYTickDec = new System.Windows.Forms.Label();
            this.numYMinTick = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numYMajDec = new System.Windows.Forms.NumericUpDown();
            this.numYMajTick = new qualelia.View.Utility.FormattedNumericUpDown();
            this.checkYMinTick = new System.Windows.Forms.CheckBox();
            this.checkYFlip = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbYName = new System.Windows.Forms.TextBox();
            this.lbYMajStep = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.tbYUnit = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numXMajDec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMinTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMajTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBandWidth)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMinTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMajDec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMajTick)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.numXMajDec);
            this.groupBox3.Controls.Add(this.numXMinTick);
            this.groupBox3.Controls.Add(this.numXMajTick);
            this.groupBox3.Controls.Add(this.numBandWidth);
            this.groupBox3.Controls.Add(this.checkXGrid);
            this.groupBox3.Controls.Add(this.radioRelative);
            this.groupBox3.Controls.Add(this.radioAbsolute);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.checkXMinTick);
            this.groupBox3.Controls.Add(this.checkXZeroCenter);
            this.groupBox3.Controls.Add(this.checkXFlip);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.tbXName);
            this.groupBox3.Controls.Add(this.lbXMajStep);
            this.groupBox3.Controls.Add(this.lbMill);
            this.groupBox3.Controls.Add(this.lblUnitX);
            this.groupBox3.Controls.Add(this.tbXUnit);
            this.groupBox3.Controls.Add(this.lbXTickDec);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // checkXGrid
            // 
            resources.ApplyResources(this.checkXGrid, "checkXGrid");
            this.checkXGrid.Name = "checkXGrid";
            this.checkXGrid.UseVisualStyleBackColor = true;
            // 
            // radioRelative
            // 
            resources.ApplyResources(this.radioRelative, "radioRelative");
            this.radioRelative.Name = "radioRelative";
            this.radioRelative.TabStop = true;
            this.radioRelative.UseVisualStyleBackColor = true;
            this.radioRelative.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // radioAbsolute
            // 
            resources.ApplyResources(this.radioAbsolute, "radioAbsolute");
            this.radioAbsolute.Name = "radioAbsolute";
            this.radioAbsolute.TabStop = true;
            this.radioAbsolute.UseVisualStyleBackColor = true;
            this.radioAbsolute.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbXTickDec
            // 
            resources.ApplyResources(this.lbXTickDec, "lbXTickDec");
            this.lbXTickDec.Name = "lbXTickDec";
            // 
            // numXMajDec
            // 
            resources.ApplyResources(this.numXMajDec, "numXMajDec");
            this.numXMajDec.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numXMajDec.Name = "numXMajDec";
            // 
            // numXMinTick
            // 
            resources.ApplyResources(this.numXMinTick, "numXMinTick");
            this.numXMinTick.Maximum = new decimal(new int[] {
            -402653184,
            -1613725636,
            54210108,
            0});
            this.numXMinTick.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            this.numXMinTick.Name = "numXMinTick";
            this.numXMinTick.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.numXMinTick.Value = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            // 
            // numXMajTick
            // 
            resources.ApplyResources(this.numXMajTick, "numXMajTick");
            this.numXMajTick.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numXMajTick.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            458752});
            this.numXMajTick.Name = "numXMajTick";
            this.numXMajTick.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.numXMajTick.Value = new decimal(new int[] {
            1,
            0,
            0,
            458752});
            // 
            // numBandWidth
            // 
            resources.ApplyResources(this.numBandWidth, "numBandWidth");
            this.numBandWidth.Maximum = new decimal(new int[] {
            -402653184,
            -1613725636,
            54210108,
            0});
            this.numBandWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            this.numBandWidth.Name = "numBandWidth";
            this.numBandWidth.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.numBandWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            this.numBandWidth.ValueChanged += new System.EventHandler(this.numBandWidth_ValueChanged);
            // 
            // checkXMinTick
            // 
            resources.ApplyResources(this.checkXMinTick, "checkXMinTick");
            this.checkXMinTick.Name = "checkXMinTick";
            this.checkXMinTick.UseVisualStyleBackColor = true;
            this.checkXMinTick.CheckedChanged += new System.EventHandler(this.checkMinTick_CheckedChanged);
            // 
            // checkXZeroCenter
            // 
            resources.ApplyResources(this.checkXZeroCenter, "checkXZeroCenter");
            this.checkXZeroCenter.Name = "checkXZeroCenter";
            this.checkXZeroCenter.UseVisualStyleBackColor = true;
            this.checkXZeroCenter.CheckedChanged += new System.EventHandler(this.checkXZeroCenter_CheckedChanged);
            // 
            // checkXFlip
            // 
            resources.ApplyResources(this.checkXFlip, "checkXFlip");
            this.checkXFlip.Name = "checkXFlip";
            this.checkXFlip.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbXName
            // 
            resources.ApplyResources(this.tbXName, "tbXName");
            this.tbXName.Name = "tbXName";
            // 
            // lbXMajStep
            // 
            resources.ApplyResources(this.lbXMajStep, "lbXMajStep");
            this.lbXMajStep.Name = "lbXMajStep";
            // 
            // lbMill
            // 
            resources.ApplyResources(this.lbMill, "lbMill");
            this.lbMill.Name = "lbMill";
            // 
            // lblUnitX
            // 
            resources.ApplyResources(this.lblUnitX, "lblUnitX");
            this.lblUnitX.Name = "lblUnitX";
            // 
            // tbXUnit
            // 
            resources.ApplyResources(this.tbXUnit, "tbXUnit");
            this.tbXUnit.Name = "tbXUnit";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.numYMax);
            this.groupBox4.Controls.Add(this.numYMin);
            this.groupBox4.Controls.Add(this.numYMinTick);
            this.groupBox4.Controls.Add(this.numYMajDec);
            this.groupBox4.Controls.Add(this.numYMajTick);
            this.groupBox4.Controls.Add(this.checkYGrid);
            this.groupBox4.Controls.Add(this.checkYMinTick);
            this.groupBox4.Controls.Add(this.checkYFlip);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.tbYName);
            this.groupBox4.Controls.Add(this.lbYMajStep);
            this.groupBox4.Controls.Add(this.label23);
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Controls.Add(this.tbYUnit);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.lbYTickDec);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // numYMax
            // 
            resources.ApplyResources(this.numYMax, "numYMax");
            this.numYMax.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numYMax.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numYMax.Name = "numYMax";
            // 
            // numYMin
            // 
            resources.ApplyResources(this.numYMin, "numYMin");
            this.numYMin.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numYMin.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numYMin.Name = "numYMin";
            // 
            // checkYGrid
            // 
            resources.ApplyResources(this.checkYGrid, "checkYGrid");
            this.checkYGrid.Name = "checkYGrid";
            this.checkYGrid.UseVisualStyleBackColor = true;
            // 
            // lbYTickDec
            // 
            resources.ApplyResources(this.lbYTickDec, "lbYTickDec");
            this.lbYTickDec.Name = "lbYTickDec";
            // 
            // numYMinTick
            // 
            resources.ApplyResources(this.numYMinTick, "numYMinTick");
            this.numYMinTick.Maximum = new decimal(new int[] {
            -402653184,
            -1613725636,
            54210108,
            0});
            this.numYMinTick.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            this.numYMinTick.Name = "numYMinTick";
            this.numYMinTick.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.numYMinTick.Value = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            // 
            // numYMajDec
            // 
            resources.ApplyResources(this.numYMajDec, "numYMajDec");
            this.numYMajDec.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numYMajDec.Name = "numYMajDec";
            // 
            // numYMajTick
            // 
            resources.ApplyResources(this.numYMajTick, "numYMajTick");
            this.numYMajTick.Maximum = new decimal(new int[] {
            -402653184,
            -1613725636,
            54210108,
            0});
            this.numYMajTick.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            this.numYMajTick.Name = "numYMajTick";
            this.numYMajTick.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.numYMajTick.Value = new decimal(new int[] {
            1,
            0,
            0,
            983040});
            // 
            // checkYMinTick
            // 
            resources.ApplyResources(this.checkYMinTick, "checkYMinTick");
            this.checkYMinTick.Name = "checkYMinTick";
            this.checkYMinTick.UseVisualStyleBackColor = true;
            this.checkYMinTick.CheckedChanged += new System.EventHandler(this.checkMinTick_CheckedChanged);
            // 
            // checkYFlip
            // 
            resources.ApplyResources(this.checkYFlip, "checkYFlip");
            this.checkYFlip.Name = "checkYFlip";
            this.checkYFlip.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // tbYName
            // 
            resources.ApplyResources(this.tbYName, "tbYName");
            this.tbYName.Name = "tbYName";
            // 
            // lbYMajStep
            // 
            resources.ApplyResources(this.lbYMajStep, "lbYMajStep");
            this.lbYMajStep.Name = "lbYMajStep";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // tbYUnit
            // 
            resources.ApplyResources(this.tbYUnit, "tbYUnit");
            this.tbYUnit.Name = "tbYUnit";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // ControlAxes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Name = "ControlAxes";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numXMajDec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMinTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMajTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBandWidth)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMinTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMajDec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMajTick)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
