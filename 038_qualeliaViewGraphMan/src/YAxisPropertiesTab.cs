/*
 * Provides the Y-axis settings page of a graph view, editing either a live YAxis or a stored
 * PrefYAxis preferences object. The constructor swaps the two placeholder text boxes for min and
 * max value editors: one editor kind when no HD signal-tree properties are given, another when
 * they are. LoadDatasource copies the axis configuration into the controls with change handling
 * muted, and it must run before SaveDatasource, which writes the controls back into the same
 * PrefYAxis. For a live axis, SaveDatasource can also copy the result into global preferences, and
 * it then reapplies the scale mode. Editing min or max selects manual scaling, and the manual tick
 * panel is enabled only for manual, linear scaling.
 */
using qualelia.Client.View;
using qualelia.HD.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.Properties;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
	internal class YAxisPropertiesTab : UserControl, GraphMan.Common.IViewPropertiesNode, Client.View.IViewPreferencesNode
	{
		private Label label1;
		private ComboBox cbDisplayMode;
		private Label label2;
		private RadioButton rbAutoscale;
		private RadioButton rbManualscale;
		private TextBox tbMinTemp;
		private TextBox tbMaxTemp;
		private RadioButton rbDynAutoscale;
		private RadioButton rbDynAutoIncrOnly;
		private Label lbMin;
		private Label lbMax;
		private Control ctrlMin;
		private Control ctrlMax;
		private CheckBox ckUseManual;
		private Label label3;
		private TextBox tbManualRef;
		private NumericUpDown spManualMinor;
		private TextBox tbManualMajor;
		private Label label4;
		private Label label5;
		private Panel pnlManualGrid;
		private RadioButton rbVisual;

		/// <summary>
		/// Gives the new control the old one's bounds, tab index and anchor, swaps it into the same
		/// parent, then disposes the old control; ctrlOld must already sit in a parent.
		/// </summary>
		private static void Replace(Control ctrlOld, Control CtrlNew)
		{
			CtrlNew.Bounds = ctrlOld.Bounds;
			CtrlNew.TabIndex = ctrlOld.TabIndex;
			CtrlNew.Anchor = ctrlOld.Anchor;
			Control parent = ctrlOld.Parent;
			parent.Controls.Remove(ctrlOld);
			parent.Controls.Add(CtrlNew);
			ctrlOld.Dispose();
		}

		private IContainer components;
		private CheckBox ckFlip;
		private CheckBox ckShowUnit;
		private Label label6;
		private ComboBox cbScaleType;
		private CheckBox ckShowMinorTickGridLines;

		private List<Client.View.IViewPreferencesNode> nodes = new List<Client.View.IViewPreferencesNode>();

		/// <summary>
		/// InitializeComponent must run first so the placeholder text boxes exist and have a parent
		/// for Replace.
		/// </summary>
		public YAxisPropertiesTab(IViewHost host, HdSignalTree.Properties hdProp)
		{
			InitializeComponent();
			InitializeDisplayMode(cbDisplayMode);

			// ctrlMin and ctrlMax keep whichever editor type is chosen here, and LoadDatasource
			// and SaveDatasource test that type to pick the matching API.
			if (hdProp == null)
			{
				DynamicValueEditor value1 = new DynamicValueEditor(host as IViewHost2, null);
				value1.Tree.Filter = ChannelTreeFilter.CF_ALL_SIGNALS;				
				value1.ValueChanged += OnMinMaxValueChanged;
				Replace(tbMinTemp, value1);
				ctrlMin = value1;

				value1 = new DynamicValueEditor(host as IViewHost2, null);
				value1.Tree.Filter = ChannelTreeFilter.CF_ALL_SIGNALS;				
				value1.ValueChanged += OnMinMaxValueChanged;
				Replace(tbMaxTemp, value1);
				ctrlMax = value1;
			}
			else
			{
				DynValueEdit valueMin = HdDynValueEdit.CreateEditor(host as IViewHost3, hdProp);
				valueMin.EditValueChanged += OnMinMaxValueChanged;
				Replace(tbMinTemp, valueMin);
				ctrlMin = valueMin;

				DynValueEdit valueMax = HdDynValueEdit.CreateEditor(host as IViewHost3, hdProp);
				valueMax.EditValueChanged += OnMinMaxValueChanged;
				Replace(tbMaxTemp, valueMax);
				ctrlMax = valueMax;
			}

			// Sets the panel's starting state, since the CheckedChanged handler has not run yet.
			pnlManualGrid.Enabled = rbManualscale.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Like Replace, but it copies Location and Size instead of Bounds and Anchor, and it sets
		/// the channel filter on the new editor.
		/// </summary>
		private DynamicValueEditor ReplaceWithDynamicValueEditor(Control ctrl, ChannelTreeFilter filter, IViewHost host)
		{
			DynamicValueEditor newCtrl = new DynamicValueEditor(host as IViewHost2, null);
			newCtrl.Location = ctrl.Location;
			newCtrl.Size = ctrl.Size;
			newCtrl.TabIndex = ctrl.TabIndex;
			newCtrl.Tree.Filter = filter;

			Control parent = ctrl.Parent;
			parent.Controls.Remove(ctrl);
			parent.Controls.Add(newCtrl);
			ctrl.Dispose();
			return newCtrl;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YAxisPropertiesTab));
			this.label1 = new System.Windows.Forms.Label();
			this.cbDisplayMode = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rbAutoscale = new System.Windows.Forms.RadioButton();
			this.rbManualscale = new System.Windows.Forms.RadioButton();
			this.lbMin = new System.Windows.Forms.Label();
			this.lbMax = new System.Windows.Forms.Label();
			this.tbMinTemp = new System.Windows.Forms.TextBox();
			this.tbMaxTemp = new System.Windows.Forms.TextBox();
			this.rbDynAutoscale = new System.Windows.Forms.RadioButton();
			this.rbDynAutoIncrOnly = new System.Windows.Forms.RadioButton();
			this.ckUseManual = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbManualRef = new System.Windows.Forms.TextBox();
			this.spManualMinor = new System.Windows.Forms.NumericUpDown();
			this.tbManualMajor = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.pnlManualGrid = new System.Windows.Forms.Panel();
			this.ckShowMinorTickGridLines = new System.Windows.Forms.CheckBox();
			this.rbVisual = new System.Windows.Forms.RadioButton();
			this.ckFlip = new System.Windows.Forms.CheckBox();
			this.ckShowUnit = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cbScaleType = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.spManualMinor)).BeginInit();
			this.pnlManualGrid.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbDisplayMode
			// 
			this.cbDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDisplayMode, "cbDisplayMode");
			this.cbDisplayMode.Items.AddRange(new object[] {
            resources.GetString("cbDisplayMode.Items"),
            resources.GetString("cbDisplayMode.Items1"),
            resources.GetString("cbDisplayMode.Items2")});
			this.cbDisplayMode.Name = "cbDisplayMode";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// rbAutoscale
			// 
			resources.ApplyResources(this.rbAutoscale, "rbAutoscale");
			this.rbAutoscale.Name = "rbAutoscale";
			// 
			// rbManualscale
			// 
			resources.ApplyResources(this.rbManualscale, "rbManualscale");
			this.rbManualscale.Name = "rbManualscale";
			this.rbManualscale.CheckedChanged += new System.EventHandler(this.rbManualscale_CheckedChanged);
			// 
			// lbMin
			// 
			resources.ApplyResources(this.lbMin, "lbMin");
			this.lbMin.Name = "lbMin";
			// 
			// lbMax
			// 
			resources.ApplyResources(this.lbMax, "lbMax");
			this.lbMax.Name = "lbMax";
			// 
			// tbMinTemp
			// 
			resources.ApplyResources(this.tbMinTemp, "tbMinTemp");
			this.tbMinTemp.Name = "tbMinTemp";
			// 
			// tbMaxTemp
			// 
			resources.ApplyResources(this.tbMaxTemp, "tbMaxTemp");
			this.tbMaxTemp.Name = "tbMaxTemp";
			// 
			// rbDynAutoscale
			// 
			resources.ApplyResources(this.rbDynAutoscale, "rbDynAutoscale");
			this.rbDynAutoscale.Name = "rbDynAutoscale";
			// 
			// rbDynAutoIncrOnly
			// 
			resources.ApplyResources(this.rbDynAutoIncrOnly, "rbDynAutoIncrOnly");
			this.rbDynAutoIncrOnly.Name = "rbDynAutoIncrOnly";
			// 
			// ckUseManual
			// 
			resources.ApplyResources(this.ckUseManual, "ckUseManual");
			this.ckUseManual.Name = "ckUseManual";
			this.ckUseManual.UseVisualStyleBackColor = true;
			this.ckUseManual.CheckedChanged += new System.EventHandler(this.ckUseManual_CheckedChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbManualRef
			// 
			resources.ApplyResources(this.tbManualRef, "tbManualRef");
			this.tbManualRef.Name = "tbManualRef";
			// 
			// spManualMinor
			// 
			resources.ApplyResources(this.spManualMinor, "spManualMinor");
			this.spManualMinor.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.spManualMinor.Name = "spManualMinor";
			// 
			// tbManualMajor
			// 
			resources.ApplyResources(this.tbManualMajor, "tbManualMajor");
			this.tbManualMajor.Name = "tbManualMajor";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// pnlManualGrid
			// 
			this.pnlManualGrid.Controls.Add(this.ckShowMinorTickGridLines);
			this.pnlManualGrid.Controls.Add(this.label5);
			this.pnlManualGrid.Controls.Add(this.ckUseManual);
			this.pnlManualGrid.Controls.Add(this.label4);
			this.pnlManualGrid.Controls.Add(this.label3);
			this.pnlManualGrid.Controls.Add(this.tbManualMajor);
			this.pnlManualGrid.Controls.Add(this.tbManualRef);
			this.pnlManualGrid.Controls.Add(this.spManualMinor);
			resources.ApplyResources(this.pnlManualGrid, "pnlManualGrid");
			this.pnlManualGrid.Name = "pnlManualGrid";
			// 
			// ckShowMinorTickGridLines
			// 
			resources.ApplyResources(this.ckShowMinorTickGridLines, "ckShowMinorTickGridLines");
			this.ckShowMinorTickGridLines.Name = "ckShowMinorTickGridLines";
			this.ckShowMinorTickGridLines.UseVisualStyleBackColor = true;
			// 
			// rbVisual
			// 
			resources.ApplyResources(this.rbVisual, "rbVisual");
			this.rbVisual.Name = "rbVisual";
			// 
			// ckFlip
			// 
			resources.ApplyResources(this.ckFlip, "ckFlip");
			this.ckFlip.Name = "ckFlip";
			this.ckFlip.UseVisualStyleBackColor = true;
			// 
			// ckShowUnit
			// 
			resources.ApplyResources(this.ckShowUnit, "ckShowUnit");
			this.ckShowUnit.Name = "ckShowUnit";
			this.ckShowUnit.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cbScaleType
			// 
			this.cbScaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbScaleType, "cbScaleType");
			this.cbScaleType.Items.AddRange(new object[] {
            resources.GetString("cbScaleType.Items"),
            resources.GetString("cbScaleType.Items1")});
			this.cbScaleType.Name = "cbScaleType";
			this.cbScaleType.SelectedIndexChanged += new System.EventHandler(this.cbScaleType_SelectedIndexChanged);
			// 
			// YAxisPropertiesTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label6);
			this.Controls.Add(this.ckShowUnit);
			this.Controls.Add(this.ckFlip);
			this.Controls.Add(this.rbVisual);
			this.Controls.Add(this.tbMinTemp);
			this.Controls.Add(this.rbDynAutoIncrOnly);
			this.Controls.Add(this.rbDynAutoscale);
			this.Controls.Add(this.tbMaxTemp);
			this.Controls.Add(this.lbMax);
			this.Controls.Add(this.lbMin);
			this.Controls.Add(this.rbManualscale);
			this.Controls.Add(this.rbAutoscale);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbScaleType);
			this.Controls.Add(this.cbDisplayMode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pnlManualGrid);
			this.Name = "YAxisPropertiesTab";
			((System.ComponentModel.ISupportInitialize)(this.spManualMinor)).EndInit();
			this.pnlManualGrid.ResumeLayout(false);
			this.pnlManualGrid.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Replaces the designer items with resource strings; the index order 0 Auto, 1 Standard, 2
		/// Scientific must match SetDisplayMode and GetDisplayMode.
		/// </summary>
		public static void InitializeDisplayMode(ComboBox cbDisplayMode)
		{
			cbDisplayMode.Items.Clear();
			cbDisplayMode.Items.AddRange(new object[]{
														 Resources.strAuto, 
														 Resources.strStandard,
														 Resources.strScientific});
		}

		/// <summary>
		/// Any value not matched here falls through to index 0 (Auto).
		/// </summary>
		public static void SetDisplayMode(ComboBox cbDisplayMode, ScientificMode mod)
		{
			switch (mod)
			{
				case ScientificMode.Always:
					cbDisplayMode.SelectedIndex = 2;
					break;
				case ScientificMode.Never:
					cbDisplayMode.SelectedIndex = 1;
					break;
				case ScientificMode.Auto:
				default:
					cbDisplayMode.SelectedIndex = 0;
					break;
			}
		}

		/// <summary>
		/// Any index other than 1 or 2, including -1 when nothing is selected, yields Auto.
		/// </summary>
		public static ScientificMode GetDisplayMode(ComboBox cbDisplayMode)
		{
			switch (cbDisplayMode.SelectedIndex)
			{
				case 1: return ScientificMode.Never;
				case 2: return ScientificMode.Always;
			}
			return ScientificMode.Auto;
		}

		/// <summary>
		/// True when editing a preferences object; yAxis is then null.
		/// </summary>
		private bool bPreferences = false;
		private YAxis yAxis = null;
		private PrefYAxis prefAxis = null;
		/// <summary>
		/// Set while LoadDatasource fills the controls, so editor change events do not force manual
		/// scaling.
		/// </summary>
		private bool bIgnoreChanges = false;

		/// <summary>
		/// In axis mode prefAxis is the axis's own Config object, so SaveDatasource writes straight
		/// into the live axis configuration.
		/// </summary>
		public void LoadDatasource(object datasource, bool bPreferences)
		{
			bIgnoreChanges = true;

			this.bPreferences = bPreferences;
			if (bPreferences)
			{
				this.yAxis = null;
				prefAxis = datasource as PrefYAxis;
				// Preferences never store a logarithmic scale; disabling the combo also makes
				// SaveDatasource skip writing Logarithmic.
				prefAxis.Logarithmic = false;
				cbScaleType.Enabled = false;
			}
			else
			{
				yAxis = datasource as YAxis;
				prefAxis = yAxis.Config;
				DynamicValueEditor min = ctrlMin as DynamicValueEditor;
				if (min != null)
				{
					yAxis.Manager.UpdateChannelTreeProviders(min.Tree);
					yAxis.Manager.UpdateChannelTreeProviders((ctrlMax as DynamicValueEditor).Tree);
				}
			}

			SetDisplayMode(cbDisplayMode, prefAxis.DisplayMode);

			cbScaleType.SelectedIndex = (prefAxis.Logarithmic) ? 1 : 0;

			rbAutoscale.Checked = (prefAxis.ScaleMode == ScaleModeEnum.Auto);
			rbManualscale.Checked = (prefAxis.ScaleMode == ScaleModeEnum.Manual);
			rbDynAutoscale.Checked = (prefAxis.ScaleMode == ScaleModeEnum.DynamicAuto);
			rbDynAutoIncrOnly.Checked = (prefAxis.ScaleMode == ScaleModeEnum.DynamicAutoIncrOnly);
			rbVisual.Checked = (prefAxis.ScaleMode == ScaleModeEnum.VisualRange);


			ckUseManual.Checked = prefAxis.UseManualTicks;
			tbManualRef.Text = prefAxis.ManualTickReference.ToString();
			tbManualMajor.Text = prefAxis.ManualTickMajorStep.ToString();
			// Clamps into the spinner's range, e.g. a stored 35 with Maximum 20 shows as 20.
			spManualMinor.Value = Math.Min(spManualMinor.Maximum, Math.Max(spManualMinor.Minimum, prefAxis.ManualTickNrMinor));

			ckShowMinorTickGridLines.Checked = prefAxis.ShowMinorTickGridLines;

			ckShowUnit.Checked = prefAxis.ShowUnit;
			ckFlip.Checked = prefAxis.FlipScale;

			PrefDynamicValue dvMin, dvMax;
			if (bPreferences)
			{
				dvMin = prefAxis.ManualScaleMin;
				dvMax = prefAxis.ManualScaleMax;
			}
			else
			{
				// For a non-Auto live axis, the editors show clones whose defaults come from the
				// current manual scale's X (min) and Y (max); cloning leaves the axis's own
				// configs unchanged until save.
				if (yAxis.ScaleMode != ScaleModeEnum.Auto)
				{
					ScaleDouble scaler = yAxis.ManualScale as ScaleDouble;
					dvMin = yAxis.DynamicMinConfig.Clone();
					dvMin.DefaultValue = scaler.X;
					dvMax = yAxis.DynamicMaxConfig.Clone();
					dvMax.DefaultValue = scaler.Y;
				}
				else
				{
					dvMin = yAxis.DynamicMinConfig.Clone();
					dvMax = yAxis.DynamicMaxConfig.Clone();
				}
			}
			// Matches the editor type chosen in the constructor.
			if (ctrlMin is DynValueEdit)
			{
				(ctrlMin as DynValueEdit).DynValue = dvMin.ToDynValueSettings();
				(ctrlMax as DynValueEdit).DynValue = dvMax.ToDynValueSettings();
			}
			else
			{
				(ctrlMin as DynamicValueEditor).DynamicValue = dvMin;
				(ctrlMax as DynamicValueEditor).DynamicValue = dvMax;
			}

			bIgnoreChanges = false;
		}

		/// <summary>
		/// Writes every control back into prefAxis; LoadDatasource must have set prefAxis first.
		/// </summary>
		public void SaveDatasource(bool bApplyToPreferences)
		{
			prefAxis.DisplayMode = GetDisplayMode(cbDisplayMode);

			if (ctrlMin is DynValueEdit)
			{
				prefAxis.ManualScaleMin = new PrefDynamicValue((ctrlMin as DynValueEdit).DynValue);
				prefAxis.ManualScaleMax = new PrefDynamicValue((ctrlMax as DynValueEdit).DynValue);
			}
			else
			{
				prefAxis.ManualScaleMin = (ctrlMin as DynamicValueEditor).DynamicValue;
				prefAxis.ManualScaleMax = (ctrlMax as DynamicValueEditor).DynamicValue;
			}


			// Radio buttons are tested in order; if none is checked the mode becomes
			// DynamicAutoIncrOnly.
			if (rbAutoscale.Checked)
				prefAxis.ScaleMode = ScaleModeEnum.Auto;
			else if (rbManualscale.Checked)
				prefAxis.ScaleMode = ScaleModeEnum.Manual;
			else if (rbDynAutoscale.Checked)
				prefAxis.ScaleMode = ScaleModeEnum.DynamicAuto;
			else if (rbVisual.Checked)
				prefAxis.ScaleMode = ScaleModeEnum.VisualRange;
			else prefAxis.ScaleMode = ScaleModeEnum.DynamicAutoIncrOnly;

			prefAxis.UseManualTicks = ckUseManual.Checked;
			double dValue;
			// Text that fails to parse leaves the stored value unchanged; parsing uses the current
			// culture.
			if (Double.TryParse(tbManualRef.Text, out dValue))
				prefAxis.ManualTickReference = dValue;
			if (Double.TryParse(tbManualMajor.Text, out dValue))
			{
				// A major step that is zero or negative becomes 1, e.g. "-5" saves as 1.
				if (dValue <= 0)
				{
					dValue = 1;
				}
				prefAxis.ManualTickMajorStep = dValue;
			}
			prefAxis.ManualTickNrMinor = Convert.ToInt32(spManualMinor.Value);
			prefAxis.ShowMinorTickGridLines = ckShowMinorTickGridLines.Checked;

			prefAxis.ShowUnit = ckShowUnit.Checked;
			prefAxis.FlipScale = ckFlip.Checked;
			// Skipped in preferences mode, where LoadDatasource disabled the combo.
			if (cbScaleType.Enabled) 
				prefAxis.Logarithmic = this.cbScaleType.SelectedIndex == 1;

			// Copies a clone into one of three global preference slots: provider id -2 uses
			// HdYAxis, PLR mode uses PlrYAxis, otherwise YAxis.
			if (bApplyToPreferences && !bPreferences)
			{
				if (yAxis.Manager.ProviderId == -2)
					Preferences.HdYAxis = prefAxis.Clone();
				else if (yAxis.Manager.PlrMode)
					Preferences.PlrYAxis = prefAxis.Clone();
				else Preferences.YAxis = prefAxis.Clone();
			}
			// Only a live axis is refreshed; in preferences mode yAxis is null.
			if (yAxis != null)
				yAxis.ApplyScaleMode();
		}

		public string NodeName
		{
			get
			{
				return DisplayName;
			}
		}

		public Image NodeImage
		{
			get
			{
				return Image;
			}
		}

		public Control PreferencesControl
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Returns the same list instance on every call.
		/// </summary>
		public List<Client.View.IViewPreferencesNode> Nodes
		{
			get
			{
				return nodes;
			}
		}

		internal static string DisplayName
		{
			get
			{
				return Resources.Recorder_YAxis;
			}
		}

		internal static Image Image
		{
			get
			{
				return Preferences.ImageList.Images[1];
			}
		}

		internal static string HelpTopic
		{
			get
			{
				return "632.htm";
			}
		}

		/// <summary>
		/// A user edit to either bound selects manual scaling, which in turn updates the panel
		/// through rbManualscale_CheckedChanged.
		/// </summary>
		private void OnMinMaxValueChanged(object sender, EventArgs e)
		{
			if (bIgnoreChanges)
				return;
			rbManualscale.Checked = true;
		}

		private void rbManualscale_CheckedChanged(object sender, EventArgs e)
		{
			// The manual tick panel is usable only for manual scaling on a linear scale (index 0).
			pnlManualGrid.Enabled = rbManualscale.Checked && cbScaleType.SelectedIndex == 0;
		}

		private void cbScaleType_SelectedIndexChanged(object sender, EventArgs e)
		{
			pnlManualGrid.Enabled = rbManualscale.Checked && cbScaleType.SelectedIndex == 0;
			// Switching to logarithmic unchecks manual ticks, and ckUseManual_CheckedChanged then
			// disables the tick inputs.
			if (cbScaleType.SelectedIndex != 0)
				ckUseManual.Checked = false;
		}

		private void ckUseManual_CheckedChanged(object sender, EventArgs e)
		{
			// Enables the tick inputs one by one; the panel's own Enabled state still gates them
			// all.
			bool bState = ckUseManual.Checked;
			label3.Enabled = bState;
			tbManualRef.Enabled = bState;
			label4.Enabled = bState;
			tbManualMajor.Enabled = bState;
			label5.Enabled = bState;
			spManualMinor.Enabled = bState;
			ckShowMinorTickGridLines.Enabled = bState;
		}
	}
}
