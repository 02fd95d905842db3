/*
 * Three WinForms panels that each edit one configuration object taken from a GridObject, all
 * implementing IPropertiesControl. Each is used in the order init, then user edits, then Save.
 * init copies configuration values into the controls, clamping numbers into each spinner's range,
 * and disables editing when unit_m is true. m_updating stays true while init sets certain spinners
 * in code, so their ValueChanged handlers do not write back or notify GuiKernel during loading.
 * Outside loading, those handlers push the new value to the configuration and to GuiKernel at
 * once, without waiting for Save.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using qualelia.Client;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.View
{
	/// <summary>
	/// Edits only the Offset of an MLOffsetConfiguration; its spinner accepts 1 to 5000 with two
	/// decimals.
	/// </summary>
	internal class MLOffsetProperties : UserControl, IPropertiesControl
	{
		private System.ComponentModel.IContainer components;

		// main property
		private MLOffsetConfiguration m_config;

		private bool m_inited = false;
		/// <summary>
		/// Set only around the programmatic spOffset assignment in init, so ModeValueChanged
		/// ignores that change.
		/// </summary>
		private bool m_updating = false;

		#region UI
		internal TextBox tbName;
		private Label label5;
		private Label label6;
		private NumericUpDown spOffset;
		private Label lbLengthUnit;
		#endregion

		#region constructor/destructor

		public MLOffsetProperties()
		{			
			InitializeComponent();
		}
		#endregion
		#region public methods
		/// <summary>
		/// Title and Save dereference m_config, so init must run before either of them.
		/// </summary>
		public void init(GridObject gridObject, bool unit_m)
		{
			m_inited = unit_m;			
			lbLengthUnit.Text = gridObject.MainDataDefinition.UnitOfLength;
			m_config = gridObject.Configuration as MLOffsetConfiguration;

			m_updating = true;

			// NumericUpDown rejects values outside Minimum and Maximum, so the stored value is
			// clamped first: 0.5 shows as 1 and 6000 shows as 5000.
			spOffset.Value = Math.Max(spOffset.Minimum, Math.Min(spOffset.Maximum, Convert.ToDecimal(m_config.Offset)));
			spOffset.Enabled = !unit_m;

			m_updating = false;
		}

		/// <summary>
		/// Writes back even when the spinner was disabled, so a stored offset that was out of range
		/// is replaced by its clamped value, for example 6000 becomes 5000.
		/// </summary>
		public void Save()
		{
			m_config.Offset = (float)spOffset.Value;
		}

		public Control Control
		{
			get { return this; }
		}
		public TextBox TBName { get { return tbName; } }

		public string Title
		{
			get{return this.m_config.Name;}
			set{this.m_config.Name = value;}
		}
		#endregion
		#region private methods
		#region event handlers
		/// <summary>
		/// Applies each user change at once and reports the modified configuration to GuiKernel.
		/// </summary>
		private void ModeValueChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;
			m_config.Offset = (float)spOffset.Value;
			GuiKernel.Instance.ConfigurationModified(m_config);
		}
		#endregion
		/// <summary>
		/// Disposes the designer component container before base disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLOffsetProperties));
            this.tbName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.spOffset = new System.Windows.Forms.NumericUpDown();
            this.lbLengthUnit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // spOffset
            // 
            this.spOffset.DecimalPlaces = 2;
            resources.ApplyResources(this.spOffset, "spOffset");
            this.spOffset.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spOffset.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spOffset.Name = "spOffset";
            this.spOffset.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spOffset.ValueChanged += new System.EventHandler(this.ModeValueChanged);
            // 
            // lbLengthUnit
            // 
            resources.ApplyResources(this.lbLengthUnit, "lbLengthUnit");
            this.lbLengthUnit.Name = "lbLengthUnit";
            // 
            // MLOffsetProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbLengthUnit);
            this.Controls.Add(this.spOffset);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Name = "MLOffsetProperties";
            ((System.ComponentModel.ISupportInitialize)(this.spOffset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }

	/// <summary>
	/// Edits an MLPreWelderConfiguration: mode, three output signal names, offset and LBase.
	/// </summary>
	internal class MLPreWelderProperties : UserControl, IPropertiesControl
	{
		private IOMultiSelector SignalActive;
		private IOMultiSelector SignalSpeed1;
		private IOMultiSelector SignalSpeed2;

		// main property
		private MLPreWelderConfiguration m_config;

		private bool m_inited = false;
		private bool m_updating = false;

		private System.ComponentModel.IContainer components;

		#region UI
		internal TextBox tbName;
		private Label label5;
		private Label lbLengthUnit;
		private NumericUpDown spOffset;
		private Label label10;
		private Label lbActive;
		private Label lbSpeed1;
		private Label lbSpeed2;
		private ComboBox cbMode;
		private Label label1;
		private ComboBox cbActive;
		private ComboBox cbSpeed2;
		private ComboBox cbSpeed1;
        private Label lbLengthUnit2;
		private NumericUpDown spLBase;
		private Label lbLBase;
		private ToolTip tt_Info;
		private Label lbSpeedUnit1;
		private Label lbSpeedUnit2;
		#endregion

		#region constructor/destructor
		
		public MLPreWelderProperties()
		{
			InitializeComponent();
			// Each selector wraps its designer combo box and offers signals matching
			// GeneralDoubleOutput.
			SignalActive = IOMultiSelector.Create(cbActive, SignalTreeFilter.GeneralDoubleOutput, true, null, 53);
			SignalSpeed1 = IOMultiSelector.Create(cbSpeed1, SignalTreeFilter.GeneralDoubleOutput, true, null, 53);
			SignalSpeed2 = IOMultiSelector.Create(cbSpeed2, SignalTreeFilter.GeneralDoubleOutput, true, null, 53);
			// Copies the designer tooltip of spLBase onto its label, so hovering either control
			// shows the same text.
			tt_Info.SetToolTip(lbLBase, tt_Info.GetToolTip(spLBase));
			qualelia.View.Utility.ComboBoxAutoSizer.AutoSizeDropDown(cbMode, 20, 0);
		}
		#endregion
		#region public methods
		/// <summary>
		/// Signal trees are assigned before signal names so that the names resolve against the
		/// current tree.
		/// </summary>
		public void init(GridObject gridObject, bool unit_m)
		{
			m_inited = unit_m;
			SignalActive.SignalTree = gridObject.SignalTreeRoot;
			SignalSpeed1.SignalTree = gridObject.SignalTreeRoot;
			SignalSpeed2.SignalTree = gridObject.SignalTreeRoot;
            m_config = (MLPreWelderConfiguration)gridObject.Configuration;
			lbLengthUnit.Text = gridObject.MainDataDefinition.UnitOfLength;
            lbLengthUnit2.Text = gridObject.MainDataDefinition.UnitOfLength;
			// The speed unit is derived from the length unit; for example, "mm" becomes "mm/s".
			lbSpeedUnit1.Text = gridObject.MainDataDefinition.UnitOfLength + "/s";
			lbSpeedUnit2.Text = gridObject.MainDataDefinition.UnitOfLength + "/s";
			// Changing SelectedIndex raises cbMode_SelectedIndexChanged, which lays out the second
			// speed row for the loaded mode.
			cbMode.SelectedIndex = (int)m_config.Mode;
			SignalActive.SignalName = m_config.ML_Active;
			SignalSpeed1.SignalName = m_config.ML_Speed;
			SignalSpeed2.SignalName = m_config.ML_Speed2;				
			
			// Only spOffset needs this guard, because spLBase has no ValueChanged handler.
			m_updating = true;

			spOffset.Value = Math.Max(spOffset.Minimum, Math.Min(spOffset.Maximum, Convert.ToDecimal(m_config.Offset)));

			m_updating = false;

            spLBase.Value = Math.Max(spLBase.Minimum, Math.Min(spLBase.Maximum, Convert.ToDecimal(m_config.LBase)));
            cbMode.Enabled = !unit_m;
			SignalActive.Enabled = !unit_m;
			SignalSpeed1.Enabled = !unit_m;
			SignalSpeed2.Enabled = !unit_m;
			spOffset.Enabled = !unit_m;
			spLBase.Enabled = !unit_m;
		}
		
		/// <summary>
		/// Does nothing when init received unit_m true, so a disabled panel never overwrites the
		/// configuration.
		/// </summary>
		public void Save()
		{
			if (m_inited)
				return;
           
            // The mode is stored as the list index cast to PreWelderMode, so the order of the
            // items must match the enum order.
            m_config.Mode = (PreWelderMode)cbMode.SelectedIndex;
            m_config.ML_Active = SignalActive.SignalName;
			m_config.ML_Speed = SignalSpeed1.SignalName;
			m_config.ML_Speed2 = SignalSpeed2.SignalName;
			m_config.Offset = (float)spOffset.Value;
            m_config.LBase = (float)spLBase.Value;
		}

		public Control Control
		{
			get{return this;}
		}
		public TextBox TBName { get { return tbName; } }

		public string Title
		{
			get{return this.m_config.Name;}
			set{this.m_config.Name = value;}
		}
		#endregion
		#region private methods
		#region event handlers
		private void ModeValueChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;

			m_config.Offset = (float)spOffset.Value;
            GuiKernel.Instance.ConfigurationModified(m_config);
		}				
		/// <summary>
		/// In SlowMLSpeed mode it shows the second speed row and renames the first label, for
		/// example "Speed:" to "Speed 1:". The Contains check stops " 1" from being inserted twice.
		/// Other modes hide that row and undo the rename.
		/// </summary>
		private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
		{			
			PreWelderMode mode = (PreWelderMode)cbMode.SelectedIndex;			
			
			string info = null;
			if (mode == PreWelderMode.SlowMLSpeed)
			{
				lbSpeed2.Visible = true;
				lbSpeedUnit2.Visible = true;
				SignalSpeed2.Visible = true;

				if (!lbSpeed1.Text.Contains(" 1:"))
					lbSpeed1.Text = lbSpeed1.Text.Replace(":", " 1:");
				
				info = ClientResources.MLActiveToolTip;

				// This right-aligns the unit label to the mode box and leaves a 4-pixel gap. For
				// example, with Right 300 and a label width of 40, the label sits at 260; a
				// selector starting at 100 then gets width 156.
				this.lbSpeedUnit1.Left = this.cbMode.Right - this.lbSpeedUnit1.Width;
				this.SignalSpeed1.Width = this.lbSpeedUnit1.Left - this.SignalSpeed1.Left - 4;

				this.lbSpeedUnit2.Left = this.SignalActive.Right - this.lbSpeedUnit2.Width;
				this.SignalSpeed2.Width = this.lbSpeedUnit2.Left - this.SignalSpeed2.Left - 4;
			}
			else
			{
				lbSpeed2.Visible = false;
				lbSpeedUnit2.Visible = false;
				SignalSpeed2.Visible = false;

				if (lbSpeed1.Text.Contains(" 1:"))
					lbSpeed1.Text = lbSpeed1.Text.Replace(" 1:", ":");
				
				info = ClientResources.MLActiveToolTip2;

				// With no second row, the unit label moves to the lbActive column and the first
				// selector widens to the right edge of the mode box.
				this.lbSpeedUnit1.Left = this.lbActive.Left;
				this.SignalSpeed1.Width = this.cbMode.Right - this.SignalSpeed1.Left;
			}
			// The same mode-specific tooltip goes on the active selector, its label and the mode
			// box.
			tt_Info.SetToolTip(SignalActive, info);
			tt_Info.SetToolTip(lbActive, info);
			tt_Info.SetToolTip(cbMode, info);
        }
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLPreWelderProperties));
            this.lbLengthUnit = new System.Windows.Forms.Label();
            this.spOffset = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbSpeed1 = new System.Windows.Forms.Label();
            this.lbActive = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSpeed1 = new System.Windows.Forms.ComboBox();
            this.cbActive = new System.Windows.Forms.ComboBox();
            this.lbSpeed2 = new System.Windows.Forms.Label();
            this.cbSpeed2 = new System.Windows.Forms.ComboBox();
            this.lbLengthUnit2 = new System.Windows.Forms.Label();
            this.spLBase = new System.Windows.Forms.NumericUpDown();
            this.lbLBase = new System.Windows.Forms.Label();
            this.tt_Info = new System.Windows.Forms.ToolTip();
            this.lbSpeedUnit1 = new System.Windows.Forms.Label();
            this.lbSpeedUnit2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spLBase)).BeginInit();
            this.SuspendLayout();
            // 
            // lbLengthUnit
            // 
            resources.ApplyResources(this.lbLengthUnit, "lbLengthUnit");
            this.lbLengthUnit.Name = "lbLengthUnit";
            // 
            // spOffset
            // 
            this.spOffset.DecimalPlaces = 2;
            resources.ApplyResources(this.spOffset, "spOffset");
            this.spOffset.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spOffset.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spOffset.Name = "spOffset";
            this.spOffset.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spOffset.ValueChanged += new System.EventHandler(this.ModeValueChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lbSpeed1
            // 
            resources.ApplyResources(this.lbSpeed1, "lbSpeed1");
            this.lbSpeed1.Name = "lbSpeed1";
            // 
            // lbActive
            // 
            resources.ApplyResources(this.lbActive, "lbActive");
            this.lbActive.Name = "lbActive";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            this.cbMode.Items.AddRange(new object[] {
            resources.GetString("cbMode.Items"),
            resources.GetString("cbMode.Items1")});
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbSpeed1
            // 
            this.cbSpeed1.FormattingEnabled = true;
            resources.ApplyResources(this.cbSpeed1, "cbSpeed1D");
            this.cbSpeed1.Name = "cbSpeed1D";
            // 
            // cbActive
            // 
            resources.ApplyResources(this.cbActive, "cbActiveD");
            this.cbActive.FormattingEnabled = true;
            this.cbActive.Name = "cbActiveD";
            // 
            // lbSpeed2
            // 
            resources.ApplyResources(this.lbSpeed2, "lbSpeed2");
            this.lbSpeed2.Name = "lbSpeed2";
            // 
            // cbSpeed2
            // 
            resources.ApplyResources(this.cbSpeed2, "cbSpeed2D");
            this.cbSpeed2.FormattingEnabled = true;
            this.cbSpeed2.Name = "cbSpeed2D";
            // 
            // lbLengthUnit2
            // 
            resources.ApplyResources(this.lbLengthUnit2, "lbLengthUnit2");
            this.lbLengthUnit2.Name = "lbLengthUnit2";
            // 
            // spLBase
            // 
            this.spLBase.DecimalPlaces = 3;
            resources.ApplyResources(this.spLBase, "spLBase");
            this.spLBase.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spLBase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spLBase.Name = "spLBase";
            this.tt_Info.SetToolTip(this.spLBase, resources.GetString("spLBase.ToolTip"));
            this.spLBase.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbLBase
            // 
            resources.ApplyResources(this.lbLBase, "lbLBase");
            this.lbLBase.Name = "lbLBase";
            // 
            // lbSpeedUnit1
            // 
            resources.ApplyResources(this.lbSpeedUnit1, "lbSpeedUnit1");
            this.lbSpeedUnit1.Name = "lbSpeedUnit1";
            // 
            // lbSpeedUnit2
            // 
            resources.ApplyResources(this.lbSpeedUnit2, "lbSpeedUnit2");
            this.lbSpeedUnit2.Name = "lbSpeedUnit2";
            // 
            // MLPreWelderProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbSpeedUnit2);
            this.Controls.Add(this.lbSpeedUnit1);
            this.Controls.Add(this.lbLengthUnit2);
            this.Controls.Add(this.spLBase);
            this.Controls.Add(this.lbLBase);
            this.Controls.Add(this.cbActive);
            this.Controls.Add(this.cbSpeed2);
            this.Controls.Add(this.lbSpeed2);
            this.Controls.Add(this.cbSpeed1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.lbLengthUnit);
            this.Controls.Add(this.spOffset);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbSpeed1);
            this.Controls.Add(this.lbActive);
            this.Name = "MLPreWelderProperties";
            ((System.ComponentModel.ISupportInitialize)(this.spOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spLBase)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }

    #region ML
    /// <summary>
    /// Extends the analog ML panel with pass-number and last-pass signals, maximum passes, module
    /// offset and a Combined flag, all stored on the base's m_ML_Config as
    /// MLReversingConfiguration.
    /// </summary>
    internal class MLReversingProperties : MLAnalogRTProperties
	{
		#region UI
		protected Label lbPassNumber;
		protected Label label1;
		protected NumericUpDown spMaxPass;
		protected Label label2;
		protected Label lbLastPass;
		protected Label label4;
		protected NumericUpDown spModOffset;
		protected Label label3;
        private CheckBox ckCombined;

		protected IOMultiSelector SignalPassNumber;
		protected IOMultiSelector SignalLastPass;

		/// <summary>
		/// This is separate from any flag in the base class and guards only spMaxPass during init.
		/// </summary>
		private bool m_updating = false;

		private System.ComponentModel.IContainer components;
		#endregion
		#region constructor/destructor
		
		public MLReversingProperties()
		{			
			InitializeComponent();

			// The selectors are created over the two labels and brought to the front so other
			// controls do not cover them; pass number uses integer signals and last pass uses
			// boolean ones.
			SignalPassNumber = IOMultiSelector.Create(lbPassNumber,
				SignalTreeFilter.GeneralIntegerDigital, true, null, 53);
			SignalPassNumber.BringToFront();

			SignalLastPass = IOMultiSelector.Create(lbLastPass,
				SignalTreeFilter.UnitBoolean, true, null, 53);
			SignalLastPass.BringToFront();
			
			this.lbModName.Text = ClientResources.lbModName2;
		}
		#endregion
		#region public methods
		
		/// <summary>
		/// base.init must run first because it sets the m_ML_Config that is read below.
		/// </summary>
		public override void init(GridObject gridObject, bool m_unit)
		{
			base.init (gridObject, m_unit);

			SignalPassNumber.SignalTree = gridObject.SignalTreeRoot;
			SignalLastPass.SignalTree = gridObject.SignalTreeRoot;
			
			MLReversingConfiguration mcm = m_ML_Config as MLReversingConfiguration;

			SignalPassNumber.SignalName = mcm.PassNumber;
			SignalLastPass.SignalName = mcm.LastPass;
			
			m_updating = true;

			NumericUpDownHelper.SetIntValue(spMaxPass, mcm.MaxPasses);

			m_updating = false;

			NumericUpDownHelper.SetIntValue(spModOffset, mcm.ModuleOffset);

            // Combined is offered only when the preceding ML in QdrLevel.MLs is also reversing. In
            // [Reversing, Reversing] the second one is enabled; index 0 or -1 leaves it unchecked
            // and disabled.
            bool combinedEnabled = false;
            int index = gridObject.MainDataDefinition.QdrLevel.MLs.IndexOf(mcm);
            if (index > 0)
                combinedEnabled = gridObject.MainDataDefinition.QdrLevel.MLs[index - 1] is MLReversingConfiguration;

            if (combinedEnabled)
            {
                ckCombined.Checked = mcm.Combined;
                ckCombined.Enabled = true;
            }
            else
            {
                ckCombined.Checked = false;
                ckCombined.Enabled = false;
            }
		}

		/// <summary>
		/// Base fields are saved first; a disabled Combined box saves false.
		/// </summary>
		public override void Save()
		{
			base.Save();

			MLReversingConfiguration mcm = m_ML_Config as MLReversingConfiguration; 

			mcm.PassNumber = SignalPassNumber.SignalName;
			mcm.LastPass = SignalLastPass.SignalName;
            mcm.MaxPasses = NumericUpDownHelper.GetIntValue(spMaxPass);
            mcm.ModuleOffset = NumericUpDownHelper.GetIntValue(spModOffset);
            mcm.Combined = ckCombined.Checked;
		}
		#endregion
		#region private methods
		#region event handlers
		/// <summary>
		/// Only MaxPasses is pushed immediately, and GuiKernel is told through ConfigurationChanged
		/// rather than ConfigurationModified.
		/// </summary>
		private void ConfigurationParameterChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;

			MLReversingConfiguration mcm = m_ML_Config as MLReversingConfiguration;

			mcm.MaxPasses = NumericUpDownHelper.GetIntValue(spMaxPass);
            GuiKernel.Instance.ConfigurationChanged();
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLReversingProperties));
			this.lbPassNumber = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.spMaxPass = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.lbLastPass = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.spModOffset = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.ckCombined = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.spElong)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxPass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spModOffset)).BeginInit();
			this.SuspendLayout();
            // 
            // cbEntryLength
            // 
            resources.ApplyResources(this.cbEntryLength, "cbEntryLength");
            // 
            // cbExitLength
            // 
            resources.ApplyResources(this.cbExitLength, "cbExitLength");
            // 
            // spElong
            // 
            resources.ApplyResources(this.spElong, "spElong");
            // 
            // lbPassNumber
            // 
            resources.ApplyResources(this.lbPassNumber, "lbPassNumber");
            this.lbPassNumber.Name = "lbPassNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // spMaxPass
            // 
            resources.ApplyResources(this.spMaxPass, "spMaxPass");
            this.spMaxPass.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spMaxPass.Name = "spMaxPass";
            this.spMaxPass.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spMaxPass.ValueChanged += new System.EventHandler(this.ConfigurationParameterChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lbLastPass
            // 
            resources.ApplyResources(this.lbLastPass, "lbLastPass");
            this.lbLastPass.Name = "lbLastPass";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spModOffset
            // 
            this.spModOffset.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.spModOffset, "spModOffset");
            this.spModOffset.Maximum = new decimal(new int[] {
            300000,
            0,
            0,
            0});
            this.spModOffset.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spModOffset.Name = "spModOffset";
            this.spModOffset.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ckCombined
            // 
            resources.ApplyResources(this.ckCombined, "ckCombined");
            this.ckCombined.Name = "ckCombined";
            this.ckCombined.UseVisualStyleBackColor = true;
            // 
            // MLReversingProperties
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ckCombined);
            this.Controls.Add(this.spModOffset);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbLastPass);
            this.Controls.Add(this.spMaxPass);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbPassNumber);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Name = "MLReversingProperties";
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label16, 0);
            this.Controls.SetChildIndex(this.label15, 0);
            this.Controls.SetChildIndex(this.label14, 0);
            this.Controls.SetChildIndex(this.label13, 0);
            this.Controls.SetChildIndex(this.label12, 0);
            this.Controls.SetChildIndex(this.label11, 0);
            this.Controls.SetChildIndex(this.label18, 0);
            this.Controls.SetChildIndex(this.spElong, 0);
            this.Controls.SetChildIndex(this.lbModName, 0);
            this.Controls.SetChildIndex(this.label17, 0);
            this.Controls.SetChildIndex(this.cbExitLength, 0);
            this.Controls.SetChildIndex(this.cbEntryLength, 0);
            this.Controls.SetChildIndex(this.lbPath, 0);
            this.Controls.SetChildIndex(this.lbPassNumber, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.spMaxPass, 0);
            this.Controls.SetChildIndex(this.lbLastPass, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.spModOffset, 0);
            this.Controls.SetChildIndex(this.ckCombined, 0);
            ((System.ComponentModel.ISupportInitialize)(this.spElong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxPass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spModOffset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
    #endregion
}
