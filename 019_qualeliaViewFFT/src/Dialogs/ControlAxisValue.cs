/*
 * A settings page for one value axis of an FFT view: it edits notation, position, scaling mode,
 * manual limits, scale type, amplitude scaling and color schemes, and holds one tab per curve
 * assigned to that axis. The page moves values between the shared ManagerSettings and its widgets
 * through LoadProperties and SaveProperties. Both do nothing until Selected has been called.
 * Selected and UnSelected first pass the call to the curve controls, then load or save this page
 * without repeating the curve step. ApplyToPreferences saves into cloned settings and writes them
 * to the registry, so the live settings object is left untouched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
	internal class ControlAxisValue : System.Windows.Forms.UserControl , IViewPropertyControl2, IApplyToPreferencesControl
    	{
		#region member vars
		/// <summary>
		/// Dialog context; supplies the host for the dynamic value editors, the view mode that
		/// picks the curve control type, and the preferences flag.
		/// </summary>
		ControlDialogInfo info;
		/// <summary>
		/// Position of this axis in acSettings.order and axisSettingsList; every lookup below uses
		/// it.
		/// </summary>
		int index;
		ManagerSettings settings;
		/// <summary>
		/// True while LoadProperties fills the widgets. Value-change handlers check it so that
		/// filling the editors does not switch the scaling mode to manual.
		/// </summary>
		bool propertiesLoading;
		/// <summary>
		/// One curve control per tab, in tab order. Only curves with non-null settings get an
		/// entry, so a position here can differ from the same position in the order list.
		/// </summary>
		List<System.Windows.Forms.UserControl> controlCurves;
		DynValueEditor manualMaxEditor, manualMinEditor;
		/// <summary>
		/// Set by Selected and cleared by UnSelected. While false, LoadProperties and
		/// SaveProperties return at once.
		/// </summary>
		bool selected;
		/// <summary>
		/// Set only while Selected runs, because the curve controls have just been told to select
		/// themselves.
		/// </summary>
		bool bDoNotLoadCurves;
		bool bDoNotSaveCurves;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RadioButton radioDynAutoInc;
		private System.Windows.Forms.RadioButton radioDynAuto;
		private System.Windows.Forms.Label lbMax;
		private System.Windows.Forms.Label lbMin;
		private System.Windows.Forms.RadioButton radioMan;
		private System.Windows.Forms.ComboBox comboNotation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbType;
		private System.Windows.Forms.ComboBox comboPosition;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox gbScalemode;
		private qualelia.View.Utility.FormattedNumericUpDown udManualMax;
		private qualelia.View.Utility.FormattedNumericUpDown udManualMin;
		private Label unitLabelMax;
		private Label unitLabelMin;
		private GroupBox groupBox1;
		private Label maxDecibel;
		private Label minDecibel;
		private TabControl tabControl;
		private Label lbAmplitudeScaling;
		private ComboBox comboAmplitudeScaling;
		private Label lbColorScheme;
		private Button btnEditColorSchemes;
		private ComboBox cbColorScheme;
		private RadioButton radioScaleTypeLogarithmic;
		private RadioButton radioScaleTypeDecibel;
		private RadioButton radioScaleTypeLinear;
		private CheckBox cbAutomaticColorBands;
		private Label lbNrColorBands;
		private FormattedNumericUpDown nudNumberAutomaticColorBands;
		#endregion

	        /// <summary>
	        /// The dynamic value editors take over the bounds, anchor and tab index of the
	        /// designer's numeric up-downs and replace them inside gbScalemode. This has to happen
	        /// after InitializeComponent, which creates those placeholders.
	        /// </summary>
	        public ControlAxisValue(ControlDialogInfo info, ManagerSettings settings, int index, int curveIndexToSelect)
		{
		    InitializeComponent();
		    this.info = info; 
		    manualMaxEditor = new DynValueEditor(info.Host, false);
		    manualMaxEditor.Tree.Filter = ChannelTreeFilter.GroupDataSources;
		    manualMaxEditor.Bounds = udManualMax.Bounds;
		    manualMaxEditor.Anchor = udManualMax.Anchor;
		    manualMaxEditor.TabIndex = udManualMax.TabIndex;
		    manualMaxEditor.Validating += udManualMax_Validating;
		    manualMaxEditor.ValueChanged += udManualMax_ValueChanged;
		    gbScalemode.Controls.Remove(udManualMax);
		    gbScalemode.Controls.Add(manualMaxEditor);
		    udManualMax.Dispose();

		    manualMinEditor = new DynValueEditor(info.Host, false);
		    manualMinEditor.Tree.Filter = ChannelTreeFilter.GroupDataSources;
		    manualMinEditor.Bounds = udManualMin.Bounds;
		    manualMinEditor.Anchor = udManualMin.Anchor;
		    manualMinEditor.TabIndex = udManualMin.TabIndex;
		    manualMinEditor.Validating += udManualMin_Validating;
		    manualMinEditor.ValueChanged += udManualMin_ValueChanged;
		    gbScalemode.Controls.Remove(udManualMin);
		    gbScalemode.Controls.Add(manualMinEditor);
		    udManualMin.Dispose();

		    this.settings = settings;
		    this.index = index;

		    // Amplitude scaling cannot be edited when the general settings describe a band
		    // spectrum. LoadProperties applies the same rule again on every load.
		    comboAmplitudeScaling.Enabled = !settings.generalSettings.bandSpectrum;
		   
		    comboAmplitudeScaling.DropDownStyle = ComboBoxStyle.DropDownList;
		    cbColorScheme.DropDownStyle = ComboBoxStyle.DropDownList;

		    controlCurves = new List<System.Windows.Forms.UserControl>();
             
		    UpdateComboPosition();
		    InitializeComboColorScheme();
		    InitTabControl(curveIndexToSelect);
	        }

		/// <summary>
		/// Fills the combo with three fixed entries (PeakToPeak, SingleAmplitude, Peak) and selects
		/// the one matching the argument. If the argument is none of these, nothing is selected,
		/// and SaveProperties then leaves the stored value as it was.
		/// </summary>
		private void InitComboAmplitudeScaling(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling inspectraAmplitudeScalingToSelect)
		{
			comboAmplitudeScaling.Items.Clear();
			
			EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling> item =  new EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling>(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.PeakToPeak, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.PeakToPeak));
			comboAmplitudeScaling.Items.Add(item);
			if (inspectraAmplitudeScalingToSelect == cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.PeakToPeak)
				comboAmplitudeScaling.SelectedItem = item;

			item =  new EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling>(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.SingleAmplitude, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.SingleAmplitude));
			comboAmplitudeScaling.Items.Add(item);
			if (inspectraAmplitudeScalingToSelect == cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.SingleAmplitude)
				comboAmplitudeScaling.SelectedItem = item;

			item =  new EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling>(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.Peak, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.Peak));
			comboAmplitudeScaling.Items.Add(item);
			if (inspectraAmplitudeScalingToSelect == cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.Peak)
				comboAmplitudeScaling.SelectedItem = item;
		}

		/// <summary>
		/// Builds one tab per curve index in this axis's order list and skips curves whose settings
		/// are null. If the axis index lies past the order array, no tabs are built.
		/// </summary>
		private void InitTabControl(int curveIndexToSelect)
		{
		    controlCurves.Clear();

		    if (index >= settings.acSettings.order.Length)
			return;

		    AxisValueSettings avs = settings.acSettings.axisSettingsList[index];
		    List<int> vec = settings.acSettings.order[index];
			// The tab caption prefix depends on the view mode. The number after it is the 1-based
			// curve index, so curve 0 gets the caption "prefix 1".
			string prefix = info.ViewMode == FFTView.ViewMode.Spectrum ? Properties.Resources.Spectrum : Properties.Resources.DataCycle;
		    for (int i = 0; i < vec.Count; ++i)
		    {
		        int curveIndex = vec[i];
		        if (settings.acSettings.curveSettingsList[curveIndex] != null)
		        {

		            TabPage page = new TabPage();
		            string name = prefix + " " + (curveIndex + 1);
		            page.Text = name;

                    UserControl control;

			    if (info.ViewMode == FFTView.ViewMode.Spectrum)
		                control = new ControlCurve(info, settings, curveIndex);
	                else
	                    control = new ControlCurveCycle(info, settings, curveIndex);

		            control.Dock = DockStyle.Fill;
		            controlCurves.Add(control);
		            page.Controls.Add(control);
            		    tabControl.TabPages.Add(page);
		        }
		    }

		    // A selection index outside the built tabs is ignored, and the tab control keeps its
		    // own default.
		    if (curveIndexToSelect >= 0 && curveIndexToSelect < tabControl.TabPages.Count)
		    {
		        tabControl.SelectedIndex = curveIndexToSelect;
		    }
		}

		/// <summary>
		/// Rebuilds the position choices and restores the earlier index. Index 0 and 1 map to
		/// Left/Right for a horizontal base, or to Top/Bottom otherwise. Contour layout with
		/// bApplyBaseAlignmentToValueAxis swaps the orientation. Example: horizontal base plus
		/// contour with the flag set gives Top/Bottom.
		/// </summary>
		private void UpdateComboPosition()
		{

		    int cursel = comboPosition.SelectedIndex;
		    comboPosition.Items.Clear();
		    bool horiz = settings.layoutSettings.baseAlign == Alignment.Horizontal;
		    if (settings.layoutSettings.LayoutMode == LayoutMode.Contour &&
			settings.layoutSettings.bApplyBaseAlignmentToValueAxis) 
			horiz = !horiz;
		    if (horiz)
		    {
		        comboPosition.Items.Add(Properties.Resources.Left);
		        comboPosition.Items.Add(Properties.Resources.Right);
		    }
		    else
		    {
		        comboPosition.Items.Add(Properties.Resources.Top);
		        comboPosition.Items.Add(Properties.Resources.Bottom);
		    }

		    comboPosition.SelectedIndex = cursel;

		}

		/// <summary>
		/// Copies the color schemes from the shared color settings into the combo, then selects the
		/// current scheme.
		/// </summary>
		private void InitializeComboColorScheme()
		{
		    ColorSettings cs = settings.colorSettings;
		    cbColorScheme.Items.Clear();
		    for (int i = 0; i < cs.ColorSchemes.Count; ++i)
		    {
		        cbColorScheme.Items.Add(cs.ColorSchemes[i]);
		    }

		    SetSelectedColorScheme(cs.CurrentColorScheme);
		}

		/// <summary>
		/// Selects the given scheme if the combo holds it, otherwise the first entry. An empty
		/// combo gets no selection.
		/// </summary>
		private void SetSelectedColorScheme(ColorScheme cs)
		{
		    if (cbColorScheme.Items.Contains(cs))
		    {
		        cbColorScheme.SelectedItem = cs;
		    }
		    else if (cbColorScheme.Items.Count > 0)
		    {
		        cbColorScheme.SelectedItem = cbColorScheme.Items[0];
		    }
            else
            {
                cbColorScheme.SelectedIndex = -1;
            }
		}

	        #region IViewPropertyControl2 members

	        /// <summary>
	        /// Curve controls are selected first. The flag then stops LoadProperties from loading
	        /// them a second time.
	        /// </summary>
	        public void Selected()
	        {
		    selected = true;
		    foreach (UserControl control in controlCurves)
		    {
			((IViewPropertyControl2)control).Selected();
		    }
		    bDoNotLoadCurves = true;
		    LoadProperties();
		    bDoNotLoadCurves = false;
	        }

	        /// <summary>
	        /// Mirrors Selected: the curve controls are unselected first, then this page saves
	        /// without saving the curves again. selected is cleared last, because SaveProperties
	        /// returns early once it is false.
	        /// </summary>
	        public void UnSelected()
	        {
		    foreach (UserControl control in controlCurves)
		    {
			((IViewPropertyControl2)control).UnSelected();
		    }
		    bDoNotSaveCurves = true;
		    SaveProperties();
		    bDoNotSaveCurves = false;
		    selected = false;
	        }

	        public void LoadProperties()
	        {
		    if (!selected) return;

		    propertiesLoading = true;
		    AxisValueSettings avs = settings.acSettings.axisSettingsList[index];

		    // The combo indexes are the enum values cast to int, so the item order in each combo
		    // must follow the Notation and Position enums.
		    comboNotation.SelectedIndex = (int)avs.notation;
		    comboPosition.SelectedIndex = (int)avs.prefPosition;

		    radioMan.Checked = avs.scalingMode == ScalingMode.Manual;
		    radioDynAuto.Checked = avs.scalingMode == ScalingMode.DynAuto;
		    radioDynAutoInc.Checked = avs.scalingMode == ScalingMode.DynAutoInc;

			// Setting these raises ValueChanged. propertiesLoading is already true at this point,
			// so the handlers only refresh the decibel labels and leave the scaling mode alone.
			manualMinEditor.DynamicValue = avs.minManual;
			manualMaxEditor.DynamicValue = avs.maxManual;
			
			radioScaleTypeDecibel.Checked = avs.scaleType == ScaleType.DecibelAmpl;
			radioScaleTypeLinear.Checked = avs.scaleType == ScaleType.Linear;
			radioScaleTypeLogarithmic.Checked = avs.scaleType == ScaleType.Logarithmic;
			UpdateDecibelLabels();

			InitComboAmplitudeScaling(avs.amplitudeScaling);
			comboAmplitudeScaling.Enabled = !settings.generalSettings.bandSpectrum;

			// The color scheme list is rebuilt from settings on each load, which drops any combo
			// edits that were not saved.
			InitializeComboColorScheme();
			
		    if (!bDoNotLoadCurves)
		    {
		        foreach (UserControl control in controlCurves)
		        {
		            ((IViewPropertyControl)control).LoadProperties();
		        }
		    }

		    nudNumberAutomaticColorBands.SetValue(settings.colorSettings.NrAutomaticColorBands);
		    cbAutomaticColorBands.Checked = settings.colorSettings.EnableAutomaticColorBands;
		    // Automatic color band controls are disabled in contour layout. Their values are still
		    // loaded here and saved later.
		    this.nudNumberAutomaticColorBands.Enabled = !(settings.layoutSettings.LayoutMode == LayoutMode.Contour);
		    this.cbAutomaticColorBands.Enabled = !(settings.layoutSettings.LayoutMode == LayoutMode.Contour);

		    propertiesLoading = false;
	        }

	        public void SaveProperties()
	        {
		    if (!selected) return;

		    // The page's own fields are written into the live settings. The preferences flag
		    // decides whether they also go to the registry.
		    SaveProperties(settings.acSettings, settings.colorSettings, info.Preferences);

		    if (!bDoNotSaveCurves)
		    {
		        foreach (UserControl control in controlCurves)
		        {
		            ((IViewPropertyControl2)control).SaveProperties();
		        }
		    }
	        }

		/// <summary>
		/// Writes every widget value into the given settings objects. If no scaling radio is
		/// checked, the mode falls back to DynAutoInc, and if no scale-type radio is checked, the
		/// scale type falls back to Logarithmic. The color scheme list in cs is replaced entirely
		/// with the combo's items.
		/// </summary>
		public void SaveProperties(AcSettings acSettings, ColorSettings cs, bool applyToPreferences)
		{
			AxisValueSettings avs = acSettings.axisSettingsList[index];

		    avs.notation = (Notation)comboNotation.SelectedIndex;
		    avs.prefPosition = (Position)comboPosition.SelectedIndex;

		    if (radioMan.Checked)
		        avs.scalingMode = ScalingMode.Manual;
		    else if (radioDynAuto.Checked)
		        avs.scalingMode = ScalingMode.DynAuto;
		    else
		        avs.scalingMode = ScalingMode.DynAutoInc;

			avs.minManual = manualMinEditor.DynamicValue;
			avs.maxManual = manualMaxEditor.DynamicValue;

		    if (radioScaleTypeLinear.Checked)
		        avs.scaleType = ScaleType.Linear;
		    else if (radioScaleTypeDecibel.Checked)
		        avs.scaleType = ScaleType.DecibelAmpl;
		    else
		        avs.scaleType = ScaleType.Logarithmic;

		    EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling> selItem = comboAmplitudeScaling.SelectedItem as EnumWithName<cytaRio.Shared.Inspectra.InspectraAmplitudeScaling>;
		    if (selItem != null)
		    {
			avs.amplitudeScaling = selItem.Value;
		    }
		    
		    cs.ColorSchemes.Clear();
		    foreach (ColorScheme c in cbColorScheme.Items)
		    {
		        cs.ColorSchemes.Add(c);
		    }

		    if (cbColorScheme.SelectedItem != null)
		    {
		        cs.UpdateCurrentColorScheme(cbColorScheme.SelectedItem as ColorScheme);
		    }

		    cs.EnableAutomaticColorBands = cbAutomaticColorBands.Checked;
		    cs.NrAutomaticColorBands = (int)nudNumberAutomaticColorBands.Value;

		    // Only the axis settings at this index and the color settings are written to the
		    // registry. Curve settings are not.
		    if (applyToPreferences)
		    {
		        acSettings.axisSettingsList[index].SaveToRegistry();
		        cs.SaveToRegistry();
		    }
		}

		public void CancelProperties()
	        {
	        }

	        public void CloseProperties()
	        {
	        }

	        #endregion

		/// <summary>
		/// The base alignment or layout mode may have changed while the page was hidden, so the
		/// position labels are rebuilt each time visibility changes.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
		    UpdateComboPosition();
		    base.OnVisibleChanged (e);
		}
		
		/// <summary>
		/// When the user edits a manual limit, the page switches to manual scaling. Filling the
		/// editor during a load does not cause that switch.
		/// </summary>
		private void udManualMax_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
		    if (!propertiesLoading)
		    {
		        ChooseRadioMan();
		    }
		    UpdateDecibelLabels();
		}

		private void udManualMin_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
		    if (!propertiesLoading)
		    {
		        ChooseRadioMan();
		    }
		    UpdateDecibelLabels();
		}

		private void udManualMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		    UpdateDecibelLabels();

		}

		private void udManualMax_Validating(object sender, System.EventArgs e)
		{
		    UpdateDecibelLabels();
		}

		/// <summary>
		/// While loading, the label refresh is skipped here, because LoadProperties calls
		/// UpdateDecibelLabels after setting all three radios.
		/// </summary>
		private void radioScaleType_CheckedChanged(object sender, System.EventArgs e)
		{
		    if (!propertiesLoading)
		    {
		        UpdateDecibelLabels();
		    }
		}

		/// <summary>
		/// Shows each manual limit in decibels. The factor is 10 when the first curve of this axis
		/// computes the power component, and 20 otherwise. Example: an amplitude limit of 100 gives
		/// 20*log10(100) = 40. A limit that is not static, or is zero or less, shows -∞.
		/// </summary>
		private void UpdateDecibelLabels()
		{
			List<int> curveIdx = index < settings.acSettings.order.Length ? settings.acSettings.order[index] : null;

            // Only the first curve in the order list decides the factor. If there is no curve, the
            // factor is 20.
            var curveSettings = curveIdx != null && curveIdx.Count > 0 ? settings.acSettings.curveSettingsList[curveIdx[0]] as FFTCurveSettings : null;
            var isPowerSpectrum = curveSettings != null && curveSettings.CalcSettings.Component == qualelia.FFT.Managed.FFTComponent.Power;
            double multiplier = isPowerSpectrum ? 10 : 20;

            if (radioScaleTypeDecibel.Checked)
		    {

                if (manualMaxEditor.DynamicValue.IsStatic() && manualMaxEditor.DynamicValue.DefaultValue > 0)
                {
                    maxDecibel.Text = $"{FormatDouble(multiplier * System.Math.Log10(manualMaxEditor.DynamicValue.DefaultValue))}";
                }
                else
                {
                    maxDecibel.Text = $"{"-∞"}";
                }

                if (manualMinEditor.DynamicValue.IsStatic() && manualMinEditor.DynamicValue.DefaultValue > 0)
                {
                    minDecibel.Text = $"{FormatDouble(multiplier * System.Math.Log10(manualMinEditor.DynamicValue.DefaultValue))}";
                }
                else
                {
                    minDecibel.Text = $"{"-∞"}";
                }

                minDecibel.Text += " " + Properties.Resources.Decibel;
                maxDecibel.Text += " " + Properties.Resources.Decibel;
		    }
		    else
		    {
		        maxDecibel.Text = "";
		        minDecibel.Text = "";
		    }
		}

		/// <summary>
		/// Zero gives "0". Magnitudes below 0.01 or at least 1000 use scientific form with argument
		/// 2. Other values get 4 minus the digit count before the point, with a floor of 0 digits.
		/// Example: 40 gives exp ceil(1.60) = 2, so 2 is passed. 0.5 gives a negative log, so exp
		/// is 0 and 4 is passed.
		/// </summary>
		public string FormatDouble(double d)
		{
			if (d == 0.0)
				return "0";
			if (System.Math.Abs(d) < 0.01)
			{
				return ScaleDouble.FormatScientific(d, 2);
			}

			//avoid too many decimal places
			if (System.Math.Abs(d) >= 1000)
			{
				return ScaleDouble.FormatScientific(d, 2);
			}
	    
			//determine exponent
			int exp = System.Math.Max(0, (int)System.Math.Ceiling(System.Math.Log10(System.Math.Abs(d))));

			return ScaleDouble.FormatStandard(d, 4 - exp);
		}

		/// <summary>
		/// All three mode radios are set explicitly instead of relying on radio grouping.
		/// </summary>
		private void ChooseRadioMan()
		{
		    radioDynAuto.Checked = false;
		    radioDynAutoInc.Checked = false;
		    radioMan.Checked = true;
		}

		/// <summary>
		/// Sends a copy of the combo's schemes to the editor form. Without a current selection
		/// nothing opens. On OK, the combo items are replaced with the form's result. A new scheme
		/// is selected if the form returns one that is in the result. Otherwise the earlier scheme
		/// is selected, or the first entry if the earlier one was removed.
		/// </summary>
		private void btnEditColorSchemes_Click(object sender, System.EventArgs e)
		{
		    List<ColorScheme> schemes = new List<ColorScheme>();
		    foreach (ColorScheme cs in cbColorScheme.Items)
		    {
		        schemes.Add(cs);
		    }

		    ColorScheme cur = cbColorScheme.SelectedItem as ColorScheme;

		    if (cur == null)
			return;

		    ManagerColorSchemesForm form = new ManagerColorSchemesForm(info.Preferences, schemes, cur);
		    form.StartPosition = FormStartPosition.CenterParent;
		    form.ShowDialog(this);
		    if (form.DialogResult == DialogResult.OK)
		    {
		        cbColorScheme.Items.Clear();
		        foreach (ColorScheme dirty in form.Result)
		        {
		            cbColorScheme.Items.Add(dirty);
		        }

		        if (form.NewColorScheme != null && form.Result.Contains(form.NewColorScheme))
		        {
		            SetSelectedColorScheme(form.NewColorScheme);
		        }
		        else
		        {
		            SetSelectedColorScheme(cur);
		        }
		    }
		    form.Dispose();

		}

		/// <summary>
		/// Saves into clones so the live settings stay as they are while preferences are written.
		/// The request is then passed to the curve control of the selected tab, if that control
		/// supports it.
		/// </summary>
		public void ApplyToPreferences()
		{
		    AcSettings acSettings = settings.acSettings.Clone();
		    ColorSettings cs = settings.colorSettings.Clone();
		    SaveProperties(acSettings, cs, true);

		    List<int> curveIdx = index < settings.acSettings.order.Length ? settings.acSettings.order[index] : new List<int>();
		    int ti = tabControl.SelectedIndex;
		    // The tab index is checked against the order list's count, and controlCurves is then
		    // indexed with it.
		    if (ti >= 0 && ti < curveIdx.Count)
		    {
		        IApplyToPreferencesControl control = controlCurves[ti] as IApplyToPreferencesControl;
		        if (control != null)
		        {
		            control.ApplyToPreferences();
		        }
		    }
		}

		public bool CanApplyToPreferences()
		{
		    return true;
		}

		/// <summary>
		/// Disposes designer components. Child controls, including the two dynamic value editors,
		/// are released by the base class.
		/// </summary>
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
		/// Designer layout. The two manual-limit numeric up-downs built here exist only as
		/// placeholders, which the constructor replaces and disposes.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisValue));
		    this.radioDynAutoInc = new System.Windows.Forms.RadioButton();
		    this.radioDynAuto = new System.Windows.Forms.RadioButton();
		    this.lbMax = new System.Windows.Forms.Label();
		    this.lbMin = new System.Windows.Forms.Label();
		    this.radioMan = new System.Windows.Forms.RadioButton();
		    this.comboNotation = new System.Windows.Forms.ComboBox();
		    this.label1 = new System.Windows.Forms.Label();
		    this.gbType = new System.Windows.Forms.GroupBox();
		    this.comboPosition = new System.Windows.Forms.ComboBox();
		    this.label4 = new System.Windows.Forms.Label();
		    this.gbScalemode = new System.Windows.Forms.GroupBox();
		    this.lbNrColorBands = new System.Windows.Forms.Label();
		    this.nudNumberAutomaticColorBands = new qualelia.View.Utility.FormattedNumericUpDown();
		    this.cbAutomaticColorBands = new System.Windows.Forms.CheckBox();
		    this.lbColorScheme = new System.Windows.Forms.Label();
		    this.btnEditColorSchemes = new System.Windows.Forms.Button();
		    this.cbColorScheme = new System.Windows.Forms.ComboBox();
		    this.maxDecibel = new System.Windows.Forms.Label();
		    this.minDecibel = new System.Windows.Forms.Label();
		    this.unitLabelMax = new System.Windows.Forms.Label();
		    this.unitLabelMin = new System.Windows.Forms.Label();
		    this.udManualMax = new qualelia.View.Utility.FormattedNumericUpDown();
		    this.udManualMin = new qualelia.View.Utility.FormattedNumericUpDown();
		    this.groupBox1 = new System.Windows.Forms.GroupBox();
		    this.radioScaleTypeLogarithmic = new System.Windows.Forms.RadioButton();
		    this.radioScaleTypeDecibel = new System.Windows.Forms.RadioButton();
		    this.radioScaleTypeLinear = new System.Windows.Forms.RadioButton();
		    this.lbAmplitudeScaling = new System.Windows.Forms.Label();
		    this.comboAmplitudeScaling = new System.Windows.Forms.ComboBox();
		    this.tabControl = new System.Windows.Forms.TabControl();
		    this.gbType.SuspendLayout();
		    this.gbScalemode.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.nudNumberAutomaticColorBands)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).BeginInit();
		    this.groupBox1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // radioDynAutoInc
		    // 
		    resources.ApplyResources(this.radioDynAutoInc, "radioDynAutoInc");
		    this.radioDynAutoInc.Name = "radioDynAutoInc";
		    // 
		    // radioDynAuto
		    // 
		    resources.ApplyResources(this.radioDynAuto, "radioDynAuto");
		    this.radioDynAuto.Name = "radioDynAuto";
		    // 
		    // lbMax
		    // 
		    resources.ApplyResources(this.lbMax, "lbMax");
		    this.lbMax.Name = "lbMax";
		    // 
		    // lbMin
		    // 
		    resources.ApplyResources(this.lbMin, "lbMin");
		    this.lbMin.Name = "lbMin";
		    // 
		    // radioMan
		    // 
		    resources.ApplyResources(this.radioMan, "radioMan");
		    this.radioMan.Name = "radioMan";
		    // 
		    // comboNotation
		    // 
		    this.comboNotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    resources.ApplyResources(this.comboNotation, "comboNotation");
		    this.comboNotation.Items.AddRange(new object[] {
		        resources.GetString("comboNotation.Items"),
		        resources.GetString("comboNotation.Items1"),
		        resources.GetString("comboNotation.Items2")});
		    this.comboNotation.Name = "comboNotation";
		    // 
		    // label1
		    // 
		    resources.ApplyResources(this.label1, "label1");
		    this.label1.Name = "label1";
		    // 
		    // gbType
		    // 
		    resources.ApplyResources(this.gbType, "gbType");
		    this.gbType.Controls.Add(this.comboPosition);
		    this.gbType.Controls.Add(this.label4);
		    this.gbType.Controls.Add(this.label1);
		    this.gbType.Controls.Add(this.comboNotation);
		    this.gbType.Name = "gbType";
		    this.gbType.TabStop = false;
		    // 
		    // comboPosition
		    // 
		    this.comboPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.comboPosition.FormattingEnabled = true;
		    resources.ApplyResources(this.comboPosition, "comboPosition");
		    this.comboPosition.Name = "comboPosition";
		    // 
		    // label4
		    // 
		    resources.ApplyResources(this.label4, "label4");
		    this.label4.Name = "label4";
		    // 
		    // gbScalemode
		    // 
		    resources.ApplyResources(this.gbScalemode, "gbScalemode");
		    this.gbScalemode.Controls.Add(this.lbNrColorBands);
		    this.gbScalemode.Controls.Add(this.nudNumberAutomaticColorBands);
		    this.gbScalemode.Controls.Add(this.cbAutomaticColorBands);
		    this.gbScalemode.Controls.Add(this.lbColorScheme);
		    this.gbScalemode.Controls.Add(this.btnEditColorSchemes);
		    this.gbScalemode.Controls.Add(this.cbColorScheme);
		    this.gbScalemode.Controls.Add(this.maxDecibel);
		    this.gbScalemode.Controls.Add(this.minDecibel);
		    this.gbScalemode.Controls.Add(this.unitLabelMax);
		    this.gbScalemode.Controls.Add(this.unitLabelMin);
		    this.gbScalemode.Controls.Add(this.udManualMax);
		    this.gbScalemode.Controls.Add(this.udManualMin);
		    this.gbScalemode.Controls.Add(this.radioDynAuto);
		    this.gbScalemode.Controls.Add(this.radioDynAutoInc);
		    this.gbScalemode.Controls.Add(this.radioMan);
		    this.gbScalemode.Controls.Add(this.lbMin);
		    this.gbScalemode.Controls.Add(this.lbMax);
		    this.gbScalemode.Name = "gbScalemode";
		    this.gbScalemode.TabStop = false;
		    // 
		    // lbNrColorBands
		    // 
		    resources.ApplyResources(this.lbNrColorBands, "lbNrColorBands");
		    this.lbNrColorBands.Name = "lbNrColorBands";
		    // 
		    // nudNumberAutomaticColorBands
		    // 
		    resources.ApplyResources(this.nudNumberAutomaticColorBands, "nudNumberAutomaticColorBands");
		    this.nudNumberAutomaticColorBands.Maximum = new decimal(new int[] {
		        50,
		        0,
		        0,
		        0});
		    this.nudNumberAutomaticColorBands.Minimum = new decimal(new int[] {
		        10,
		        0,
		        0,
		        0});
		    this.nudNumberAutomaticColorBands.Name = "nudNumberAutomaticColorBands";
		    this.nudNumberAutomaticColorBands.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
		    this.nudNumberAutomaticColorBands.Value = new decimal(new int[] {
		        10,
		        0,
		        0,
		        0});
		    // 
		    // cbAutomaticColorBands
		    // 
		    resources.ApplyResources(this.cbAutomaticColorBands, "cbAutomaticColorBands");
		    this.cbAutomaticColorBands.Name = "cbAutomaticColorBands";
		    this.cbAutomaticColorBands.UseVisualStyleBackColor = true;
		    // 
		    // lbColorScheme
		    // 
		    resources.ApplyResources(this.lbColorScheme, "lbColorScheme");
		    this.lbColorScheme.Name = "lbColorScheme";
		    // 
		    // btnEditColorSchemes
		    // 
		    resources.ApplyResources(this.btnEditColorSchemes, "btnEditColorSchemes");
		    this.btnEditColorSchemes.Name = "btnEditColorSchemes";
		    this.btnEditColorSchemes.UseVisualStyleBackColor = true;
		    this.btnEditColorSchemes.Click += new System.EventHandler(this.btnEditColorSchemes_Click);
		    // 
		    // cbColorScheme
		    // 
		    this.cbColorScheme.FormattingEnabled = true;
		    resources.ApplyResources(this.cbColorScheme, "cbColorScheme");
		    this.cbColorScheme.Name = "cbColorScheme";
		    // 
		    // maxDecibel
		    // 
		    resources.ApplyResources(this.maxDecibel, "maxDecibel");
		    this.maxDecibel.Name = "maxDecibel";
		    // 
		    // minDecibel
		    // 
		    resources.ApplyResources(this.minDecibel, "minDecibel");
		    this.minDecibel.Name = "minDecibel";
		    // 
		    // unitLabelMax
		    // 
		    resources.ApplyResources(this.unitLabelMax, "unitLabelMax");
		    this.unitLabelMax.Name = "unitLabelMax";
		    // 
		    // unitLabelMin
		    // 
		    resources.ApplyResources(this.unitLabelMin, "unitLabelMin");
		    this.unitLabelMin.Name = "unitLabelMin";
		    // 
		    // udManualMax
		    // 
		    resources.ApplyResources(this.udManualMax, "udManualMax");
		    this.udManualMax.Name = "udManualMax";
		    this.udManualMax.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
		    this.udManualMax.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMax_Validating);
		    // 
		    // udManualMin
		    // 
		    resources.ApplyResources(this.udManualMin, "udManualMin");
		    this.udManualMin.Minimum = new decimal(new int[] {
		        1,
		        0,
		        0,
		        -2147483648});
		    this.udManualMin.Name = "udManualMin";
		    this.udManualMin.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Standard;
		    this.udManualMin.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMin_Validating);
		    // 
		    // groupBox1
		    // 
		    resources.ApplyResources(this.groupBox1, "groupBox1");
		    this.groupBox1.Controls.Add(this.radioScaleTypeLogarithmic);
		    this.groupBox1.Controls.Add(this.radioScaleTypeDecibel);
		    this.groupBox1.Controls.Add(this.radioScaleTypeLinear);
		    this.groupBox1.Controls.Add(this.lbAmplitudeScaling);
		    this.groupBox1.Controls.Add(this.comboAmplitudeScaling);
		    this.groupBox1.Name = "groupBox1";
		    this.groupBox1.TabStop = false;
		    // 
		    // radioScaleTypeLogarithmic
		    // 
		    resources.ApplyResources(this.radioScaleTypeLogarithmic, "radioScaleTypeLogarithmic");
		    this.radioScaleTypeLogarithmic.Name = "radioScaleTypeLogarithmic";
		    this.radioScaleTypeLogarithmic.TabStop = true;
		    this.radioScaleTypeLogarithmic.UseVisualStyleBackColor = true;
		    this.radioScaleTypeLogarithmic.CheckedChanged += new System.EventHandler(this.radioScaleType_CheckedChanged);
		    // 
		    // radioScaleTypeDecibel
		    // 
		    resources.ApplyResources(this.radioScaleTypeDecibel, "radioScaleTypeDecibel");
		    this.radioScaleTypeDecibel.Name = "radioScaleTypeDecibel";
		    this.radioScaleTypeDecibel.TabStop = true;
		    this.radioScaleTypeDecibel.UseVisualStyleBackColor = true;
		    this.radioScaleTypeDecibel.CheckedChanged += new System.EventHandler(this.radioScaleType_CheckedChanged);
		    // 
		    // radioScaleTypeLinear
		    // 
		    resources.ApplyResources(this.radioScaleTypeLinear, "radioScaleTypeLinear");
		    this.radioScaleTypeLinear.Name = "radioScaleTypeLinear";
		    this.radioScaleTypeLinear.TabStop = true;
		    this.radioScaleTypeLinear.UseVisualStyleBackColor = true;
		    this.radioScaleTypeLinear.CheckedChanged += new System.EventHandler(this.radioScaleType_CheckedChanged);
		    // 
		    // lbAmplitudeScaling
		    // 
		    resources.ApplyResources(this.lbAmplitudeScaling, "lbAmplitudeScaling");
		    this.lbAmplitudeScaling.Name = "lbAmplitudeScaling";
		    // 
		    // comboAmplitudeScaling
		    // 
		    this.comboAmplitudeScaling.FormattingEnabled = true;
		    resources.ApplyResources(this.comboAmplitudeScaling, "comboAmplitudeScaling");
		    this.comboAmplitudeScaling.Name = "comboAmplitudeScaling";
		    // 
		    // tabControl
		    // 
		    resources.ApplyResources(this.tabControl, "tabControl");
		    this.tabControl.Name = "tabControl";
		    this.tabControl.SelectedIndex = 0;
		    // 
		    // ControlAxisValue
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.tabControl);
		    this.Controls.Add(this.groupBox1);
		    this.Controls.Add(this.gbType);
		    this.Controls.Add(this.gbScalemode);
		    this.Name = "ControlAxisValue";
		    this.gbType.ResumeLayout(false);
		    this.gbType.PerformLayout();
		    this.gbScalemode.ResumeLayout(false);
		    this.gbScalemode.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.nudNumberAutomaticColorBands)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).EndInit();
		    this.groupBox1.ResumeLayout(false);
		    this.groupBox1.PerformLayout();
		    this.ResumeLayout(false);
		}

		#endregion
		}
}
