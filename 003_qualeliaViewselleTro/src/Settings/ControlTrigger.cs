/*
 * Edits trigger settings through a type selector, a label with a left and right arrow button, plus
 * controls for the fixed type. These are a signal combo, mode and slope combos, and numeric fields
 * for trigger value, memory percentage, auto interval and holdoff. LoadProperties copies the
 * stored active type into selectedType, and LoadType fills the controls from
 * settings.triggerSettings.fixedTriggerSettings. SaveType copies them back, and SaveProperties
 * records the shown type, saves the fields and, in defaults mode only, writes the trigger settings
 * to the registry. Stepping the type with the arrows saves the current fields before reloading.
 * The signal combo is owner-drawn in curve colors.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using qualelia.Client.Data;

namespace qualelia.View.selleTro.Settings
{
	/// <summary>
	/// Edits settings.triggerSettings in place; the caller owns the settings object and the timing
	/// of LoadProperties and SaveProperties.
	/// </summary>
	internal class ControlTrigger : System.Windows.Forms.UserControl, qualelia.View.Utility.IViewPropertyControl
	{
        #region Data Members
        /// <summary>
        /// In defaults mode the signal combo is disabled and SaveProperties also writes to the
        /// registry.
        /// </summary>
        private bool showingDefaults = false;
        /// <summary>
        /// Type currently shown; it reaches settings.triggerSettings.activeType only when
        /// SaveProperties runs.
        /// </summary>
        private TriggerType selectedType = TriggerType.Fixed;
        /// <summary>
        /// May be null, in which case the signal combo lists raw SignalId strings instead of
        /// display names.
        /// </summary>
        private IChannelIdParser idParser;
        private ScopeManagerSettings settings;
        #endregion Data Members

        #region Windows Designer
        private Label lblType;
        private Button btnRight;
        private Button btnLeft;
        private GroupBox gbFixedGeneral;
        private Label lblSignal;
        private ComboBox comboFixedMode;
        private Label label2;
        private ComboBox comboFixedSignal;
        private ComboBox comboFixedSlope;
        private Label label3;
        private GroupBox gbFixedData;
        private Label label4;
        private Label label5;
        private NumericUpDown udFixedMemPct;
        private NumericUpDown udFixedAuto;
        private Label label7;
        private Label label6;
        private qualelia.View.Utility.FormattedNumericUpDown udFixedValue;
        private Label label10;
        private NumericUpDown udFixedHoldoff;
        private Label label9;
        private Label label8;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTrigger));
            this.gbFixedData = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.udFixedHoldoff = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.udFixedAuto = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.udFixedValue = new qualelia.View.Utility.FormattedNumericUpDown();
            this.udFixedMemPct = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.gbFixedGeneral = new System.Windows.Forms.GroupBox();
            this.comboFixedSlope = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboFixedMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboFixedSignal = new System.Windows.Forms.ComboBox();
            this.lblSignal = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.gbFixedData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedHoldoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedAuto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedMemPct)).BeginInit();
            this.gbFixedGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFixedData
            // 
            resources.ApplyResources(this.gbFixedData, "gbFixedData");
            this.gbFixedData.Controls.Add(this.label10);
            this.gbFixedData.Controls.Add(this.udFixedHoldoff);
            this.gbFixedData.Controls.Add(this.label9);
            this.gbFixedData.Controls.Add(this.label8);
            this.gbFixedData.Controls.Add(this.udFixedAuto);
            this.gbFixedData.Controls.Add(this.label7);
            this.gbFixedData.Controls.Add(this.label6);
            this.gbFixedData.Controls.Add(this.udFixedValue);
            this.gbFixedData.Controls.Add(this.udFixedMemPct);
            this.gbFixedData.Controls.Add(this.label5);
            this.gbFixedData.Controls.Add(this.label4);
            this.gbFixedData.Name = "gbFixedData";
            this.gbFixedData.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // udFixedHoldoff
            // 
            resources.ApplyResources(this.udFixedHoldoff, "udFixedHoldoff");
            this.udFixedHoldoff.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.udFixedHoldoff.Name = "udFixedHoldoff";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // udFixedAuto
            // 
            this.udFixedAuto.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.udFixedAuto, "udFixedAuto");
            this.udFixedAuto.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.udFixedAuto.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udFixedAuto.Name = "udFixedAuto";
            this.udFixedAuto.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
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
            // udFixedValue
            // 
            resources.ApplyResources(this.udFixedValue, "udFixedValue");
            this.udFixedValue.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.udFixedValue.Minimum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            -2147483648});
            this.udFixedValue.Name = "udFixedValue";
            this.udFixedValue.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Automatic;
            // 
            // udFixedMemPct
            // 
            this.udFixedMemPct.DecimalPlaces = 2;
            resources.ApplyResources(this.udFixedMemPct, "udFixedMemPct");
            this.udFixedMemPct.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.udFixedMemPct.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udFixedMemPct.Name = "udFixedMemPct";
            this.udFixedMemPct.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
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
            // gbFixedGeneral
            // 
            resources.ApplyResources(this.gbFixedGeneral, "gbFixedGeneral");
            this.gbFixedGeneral.Controls.Add(this.comboFixedSlope);
            this.gbFixedGeneral.Controls.Add(this.label3);
            this.gbFixedGeneral.Controls.Add(this.comboFixedMode);
            this.gbFixedGeneral.Controls.Add(this.label2);
            this.gbFixedGeneral.Controls.Add(this.comboFixedSignal);
            this.gbFixedGeneral.Controls.Add(this.lblSignal);
            this.gbFixedGeneral.Name = "gbFixedGeneral";
            this.gbFixedGeneral.TabStop = false;
            // 
            // comboFixedSlope
            // 
            this.comboFixedSlope.FormattingEnabled = true;
            resources.ApplyResources(this.comboFixedSlope, "comboFixedSlope");
            this.comboFixedSlope.Name = "comboFixedSlope";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboFixedMode
            // 
            this.comboFixedMode.FormattingEnabled = true;
            resources.ApplyResources(this.comboFixedMode, "comboFixedMode");
            this.comboFixedMode.Name = "comboFixedMode";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboFixedSignal
            // 
            this.comboFixedSignal.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboFixedSignal.FormattingEnabled = true;
            resources.ApplyResources(this.comboFixedSignal, "comboFixedSignal");
            this.comboFixedSignal.Name = "comboFixedSignal";
            this.comboFixedSignal.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboFixedSignal_DrawItem);
            this.comboFixedSignal.SelectedIndexChanged += new System.EventHandler(this.comboFixedSignal_SelectedIndexChanged);
            // 
            // lblSignal
            // 
            resources.ApplyResources(this.lblSignal, "lblSignal");
            this.lblSignal.Name = "lblSignal";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.BackColor = System.Drawing.SystemColors.Window;
            this.lblType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblType.Image = qualelia.View.selleTro.Properties.Resources.trigger_small;
            this.lblType.MinimumSize = new System.Drawing.Size(150, 20);
            this.lblType.Name = "lblType";
            // 
            // btnRight
            // 
            resources.ApplyResources(this.btnRight, "btnRight");
            this.btnRight.Name = "btnRight";
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnLeft
            // 
            resources.ApplyResources(this.btnLeft, "btnLeft");
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // ControlTrigger
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbFixedData);
            this.Controls.Add(this.gbFixedGeneral);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.btnRight);
            this.Name = "ControlTrigger";
            this.Resize += new System.EventHandler(this.ControlTrigger_Resize);
            this.gbFixedData.ResumeLayout(false);
            this.gbFixedData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedHoldoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedAuto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFixedMemPct)).EndInit();
            this.gbFixedGeneral.ResumeLayout(false);
            this.gbFixedGeneral.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion Windows Designer generated code

		#region Constructors

		public ControlTrigger(bool showingDefaults, ScopeManagerSettings settings, qualelia.Client.Data.IChannelIdParser idParser)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // Replaces the designer's limits with the full decimal range, so the clamp in LoadType
            // leaves any stored trigger value that converts to decimal unchanged.
            udFixedValue.Minimum = Decimal.MinValue;
            udFixedValue.Maximum = Decimal.MaxValue;
            // Item positions are the enum values: SaveType casts SelectedIndex to FixedTriggerMode
            // and LoadType sets SelectedIndex from the cast enum, so this order has to match that
            // enum.
            this.comboFixedMode.Items.AddRange(new object[] { qualelia.View.selleTro.Properties.Resources.Normal, qualelia.View.selleTro.Properties.Resources.Single, qualelia.View.selleTro.Properties.Resources.Auto, qualelia.View.selleTro.Properties.Resources.Autolevel });
            // The same index-to-enum mapping applies to TriggerSlope.
            this.comboFixedSlope.Items.AddRange(new object[] { qualelia.View.selleTro.Properties.Resources.Rising, qualelia.View.selleTro.Properties.Resources.Falling, qualelia.View.selleTro.Properties.Resources.Alternating, qualelia.View.selleTro.Properties.Resources.Either });
            // In defaults mode the signal combo and its label are disabled.
            comboFixedSignal.Enabled = !showingDefaults;
            lblSignal.Enabled = !showingDefaults;
            this.showingDefaults = showingDefaults;
            this.settings = settings;
            this.idParser = idParser;
        }

		#endregion Constructors


        /// <summary>
        /// Saves the shown type's fields first so they survive the switch, then steps selectedType
        /// one enum value down and reloads the controls.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            SaveType();
            selectedType = (TriggerType)(selectedType - 1);
            LoadType();
        }

        /// <summary>
        /// Mirror of btnLeft_Click, stepping one enum value up.
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            SaveType();
            selectedType = (TriggerType)(selectedType + 1);
            LoadType();
        }

        private void ControlTrigger_Resize(object sender, EventArgs e)
        {
            // Centers the label horizontally: a width of 400 and a label width of 150 give X =
            // 125.
            lblType.Location = new Point((this.Width - lblType.Width) / 2, lblType.Location.Y);
            // The buttons sit 1 px above the label, the left one starting 17 px before it and the
            // right one starting 3 px inside its right edge.
            btnLeft.Location = new Point(lblType.Left - 17, lblType.Top - 1);
            btnRight.Location = new Point(lblType.Right - 3, lblType.Top - 1);
        }

        #region IViewPropertyControl Members
        public void LoadProperties()
        {
            selectedType = settings.triggerSettings.activeType;
            LoadType();
        }

        public void SaveProperties()
        {
            // The type shown at save time becomes the active type before its fields are written.
            settings.triggerSettings.activeType = selectedType;
            SaveType();
            if (showingDefaults)
            {
                // Registry persistence happens only when editing defaults.
                settings.triggerSettings.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion

        private void LoadType()
        {
            // Only Fixed and Delayed have captions; for any other value the label text is left
            // unchanged.
            if (selectedType == TriggerType.Fixed) lblType.Text = qualelia.View.selleTro.Properties.Resources.Fixed;
            else if (selectedType == TriggerType.Delayed) lblType.Text = qualelia.View.selleTro.Properties.Resources.Delayed;
            btnLeft.Enabled = selectedType > TriggerType.Fixed;
            btnRight.Enabled = selectedType < TriggerType.Fixed;
            if (selectedType == TriggerType.Fixed)
            {
                // One entry per curve, in list order, so a combo index is a curve index as stored
                // in curveIndex.
                foreach (CurveSettings curve in settings.curveSettingsList)
                {
                    string id = curve.SignalId;
                    if (idParser != null) id = idParser.GetDisplayName(curve.SignalId);
                    comboFixedSignal.Items.Add(id);
                }
                comboFixedSignal.SelectedIndex = settings.triggerSettings.fixedTriggerSettings.curveIndex;
                comboFixedMode.SelectedIndex = (int)settings.triggerSettings.fixedTriggerSettings.mode;
                comboFixedSlope.SelectedIndex = (int)settings.triggerSettings.fixedTriggerSettings.slope;
                // Each stored value is clamped into its control's range, because NumericUpDown
                // throws on out-of-range values. fctBase is a fraction shown as a percentage: 0.25
                // becomes 25.00, while 0.05 becomes 5 and is raised to the minimum of 10.
                udFixedMemPct.Value = Math.Min(udFixedMemPct.Maximum, Math.Max(udFixedMemPct.Minimum,
                    (decimal)(settings.triggerSettings.fixedTriggerSettings.fctBase * 100f)));
                udFixedValue.Value = Math.Min(udFixedValue.Maximum, Math.Max(udFixedValue.Minimum,
                    (decimal)(settings.triggerSettings.fixedTriggerSettings.value)));
                // The auto interval runs from 50 to 60000 ms in steps of 10, and the holdoff runs
                // from 0 to 2000 ms.
                udFixedAuto.Value = Math.Min(udFixedAuto.Maximum, Math.Max(udFixedAuto.Minimum,
                    (decimal)(settings.triggerSettings.fixedTriggerSettings.AutoIntervalMs)));
                udFixedHoldoff.Value = Math.Min(udFixedHoldoff.Maximum, Math.Max(udFixedHoldoff.Minimum,
                    (decimal)(settings.triggerSettings.fixedTriggerSettings.HoldoffMs)));
            }
        }

        private void SaveType()
        {
            // Only the fixed type has fields here; for other types nothing is written.
            if (selectedType == TriggerType.Fixed)
            {
                settings.triggerSettings.fixedTriggerSettings.curveIndex = comboFixedSignal.SelectedIndex;
                settings.triggerSettings.fixedTriggerSettings.mode = (FixedTriggerMode)comboFixedMode.SelectedIndex;
                settings.triggerSettings.fixedTriggerSettings.slope = (TriggerSlope)comboFixedSlope.SelectedIndex;
                settings.triggerSettings.fixedTriggerSettings.value = (float)udFixedValue.Value;
                // Turns the percentage back into a fraction, so 25.00 gives 0.25.
                settings.triggerSettings.fixedTriggerSettings.fctBase = (float)udFixedMemPct.Value * 0.01f;
                settings.triggerSettings.fixedTriggerSettings.AutoIntervalMs = (int)udFixedAuto.Value;
                settings.triggerSettings.fixedTriggerSettings.HoldoffMs = (int)udFixedHoldoff.Value;
            }
        }

        private void comboFixedSignal_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // An index of -1 is drawn when no item is selected, and nothing is painted for it.
            if (e.Index < 0)
                return;
            // The color is the palette entry at the ColorIndex of the curve at e.Index modulo
            // NrSupportedColors, so item 2 with, say, four supported colors uses curve 2's color.
            Brush b = new SolidBrush(settings.resourcesSettings.curveColors[settings.curveSettingsList[e.Index % ResourcesSettings.NrSupportedColors].ColorIndex]);
            e.Graphics.DrawString(comboFixedSignal.Items[e.Index].ToString(), e.Font, b, e.Bounds);
            // A new brush is created for each draw call and disposed right after drawing.
            b.Dispose();
        }

        private void comboFixedSignal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The text color is the palette entry at SelectedIndex modulo NrSupportedColors; it
            // indexes the palette directly, not through the curve's ColorIndex as DrawItem does.
            comboFixedSignal.ForeColor = settings.resourcesSettings.curveColors[comboFixedSignal.SelectedIndex % ResourcesSettings.NrSupportedColors];
        }
	}
}
