/*
 * Edits the value-axis options of a slave graph held in
 * settings.acSettings.slaveAxisValueSettings: notation, axis position, scaling mode with manual
 * limits, optionally the scale type, and, for spectrum settings, whether events show on dynamic
 * autoscale. Built with curve indices, it also adds a tab per slave curve, each hosting a
 * ControlSlaveCurve. Selected and UnSelected forward to every curve control first, then load or
 * save this page with bDoNotLoadCurves or bDoNotSaveCurves set, so LoadProperties and
 * SaveProperties skip the curves. Loading and saving do nothing unless the page is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlAxisValueSlave : UserControl, IViewPropertyControl2
    {
        /// <summary>
        /// Builds the page without curve tabs; bAllowMainWindowStyles keeps its default false.
        /// </summary>
        public ControlAxisValueSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings, bool bShowScaling)
        {
            InitializeComponent();
            this.info = info;
            this.bShowScaling = bShowScaling;
            this.settings = settings;
            Init(false, new List<int>(), -1);
        }

        /// <summary>
        /// Builds the page with one tab per curve setting, labelled with the matching entry of
        /// curveVisualizationIndices.
        /// </summary>
        public ControlAxisValueSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings,
                                     bool bShowScaling, bool bAllowMainWindowStyles,
                                     List<int> curveVisualizationIndices, int curveIndexToSelect)
        {
            InitializeComponent();
            this.info = info;
            this.bShowScaling = bShowScaling;
            this.settings = settings;
            this.bAllowMainWindowStyles = bAllowMainWindowStyles;
            Init(true, curveVisualizationIndices, curveIndexToSelect);
        }

        private void Init(bool bAddSpectrumSettings, List<int> curveVisualizationIndices, int curveIndexToSelect)
        {
            // The spinners span the whole decimal range, so the clamping in LoadProperties leaves
            // values unchanged and the caps in the Validating handlers are only reached at
            // decimal.MinValue or decimal.MaxValue.
            udManualMax.Maximum = decimal.MaxValue;
            udManualMax.Minimum = decimal.MinValue;
            udManualMin.Minimum = decimal.MinValue;
            udManualMin.Maximum = decimal.MaxValue;
            controlCurves = new List<ControlSlaveCurve>();
            // The type of acSettings decides whether the events checkbox is shown and whether
            // LoadProperties and SaveProperties touch the spectrum-only option.
            showingSpectrumSettings = settings.acSettings is SpectrumSlaveAcSettings;
            if (!showingSpectrumSettings)
            {
                cbShowEventsOnDynScale.Visible = false;
            }
            // Fills the position list before any LoadProperties call assigns its SelectedIndex.
            Adjust();
            // Without scale-type editing, its group is hidden and the scale-mode group moves up to
            // the hidden group's vertical position.
            if (!bShowScaling)
            {
                groupBox1.Visible = false;
                gbScalemode.Location = new Point(gbScalemode.Location.X, groupBox1.Location.Y);
            }
            // Tabs are built only by the fuller constructor and only when at least one curve
            // setting exists; otherwise the empty tab control is hidden.
            if (bAddSpectrumSettings && settings.acSettings.slaveCurveSettingsList.Count > 0)
            {
                InitTabControl(curveVisualizationIndices, curveIndexToSelect);
            }
            else
            {
                tabControl.Visible = false;
            }
        }

        /// <summary>
        /// Creates one tab for each index up to the shorter of the curve-settings list and
        /// curveVisualizationIndices, skipping null settings, and each curve control gets its
        /// settings-list index. Example: three settings and indices 1, 2, 5, 7 give tabs titled
        /// with 1, 2 and 5; if the second setting is null, only two tabs exist and the one titled 5
        /// sits at tab index 1 while its control gets settings index 2.
        /// </summary>
        private void InitTabControl(List<int> curveVisualizationIndices, int curveIndexToSelect)
        {
            controlCurves.Clear();
            string prefix = (info.ViewMode == FFTView.ViewMode.Spectrum) ? Properties.Resources.Spectrum : Properties.Resources.DataCycle;
            for (int i = 0; i < Math.Min(settings.acSettings.slaveCurveSettingsList.Count, curveVisualizationIndices.Count); i++)
            {
                if (settings.acSettings.slaveCurveSettingsList[i] == null)
                    continue;

                int index = i;
                TabPage page = new TabPage();
                string sCurveNr = prefix + " " + curveVisualizationIndices[i];
                page.Text = sCurveNr;
                ControlSlaveCurve control = new ControlSlaveCurve(info, index, bAllowMainWindowStyles, settings);
                control.Dock = DockStyle.Fill;
                controlCurves.Add(control);
                page.Controls.Add(control);
                tabControl.TabPages.Add(page);
            }
            // A selection index outside the built tabs is ignored and the first tab stays
            // selected.
            if (curveIndexToSelect >= 0 && curveIndexToSelect < tabControl.TabPages.Count)
            {
                tabControl.SelectedIndex = curveIndexToSelect;
            }
        }

        /// <summary>
        /// Rebuilds the position list with the localized Left and Right entries and restores the
        /// earlier selection; item order decides which Position value each index maps to, since
        /// SaveProperties casts the index straight to Position.
        /// </summary>
        private void Adjust()
        {
            int selectedIndex = comboPosition.SelectedIndex;
            comboPosition.Items.Clear();
            comboPosition.Items.Add(Properties.Resources.Left);
            comboPosition.Items.Add(Properties.Resources.Right);
            comboPosition.SelectedIndex = selectedIndex;
        }

        #region IViewPropertyControl Members

        /// <summary>
        /// Curve controls are selected first; the flag then keeps LoadProperties from also calling
        /// LoadProperties on each of them.
        /// </summary>
        public void Selected()
        {
            selected = true;
            foreach (ControlSlaveCurve curveSettings in controlCurves)
                curveSettings.Selected();
            bDoNotLoadCurves = true;
            LoadProperties();
            bDoNotLoadCurves = false;
        }

        /// <summary>
        /// Curve controls are unselected first, the page saves its own values without also calling
        /// SaveProperties on them, and selected is cleared last because SaveProperties returns
        /// early once it is false.
        /// </summary>
        public void UnSelected()
        {
            foreach (ControlSlaveCurve curveSettings in controlCurves)
                curveSettings.UnSelected();
            bDoNotSaveCurves = true;
            SaveProperties();
            bDoNotSaveCurves = false;
            selected = false;
        }

        public void LoadProperties()
        {
            if (!selected)
                return;
            // Keeps the ValueChanged handlers from forcing the Manual radio button while loaded
            // limits are assigned.
            propertiesLoading = true;
            AxisValueSettings settings = this.settings.acSettings.slaveAxisValueSettings;
            // Combo indices map directly to the Notation and Position enum values, in item order.
            comboNotation.SelectedIndex = (int)settings.notation;
            comboPosition.SelectedIndex = (int)settings.prefPosition;
            radioMan.Checked = settings.scalingMode == ScalingMode.Manual;
            radioDynAuto.Checked = settings.scalingMode == ScalingMode.DynAuto;
            radioDynAutoInc.Checked = settings.scalingMode == ScalingMode.DynAutoInc;
            udManualMin.Value = Math.Min(udManualMin.Maximum, Math.Max(udManualMin.Minimum, (decimal)settings.minManual.DefaultValue));
            udManualMax.Value = Math.Min(udManualMax.Maximum, Math.Max(udManualMax.Minimum, (decimal)settings.maxManual.DefaultValue));
            if (showingSpectrumSettings)
            {
                SpectrumSlaveAcSettings spectrumSettings = this.settings.acSettings as SpectrumSlaveAcSettings;
                if (spectrumSettings != null)
                {
                    cbShowEventsOnDynScale.Checked = spectrumSettings.ShowEventsOnDynamicAutoscale;
                }
            }

            if (bShowScaling)
            {
                radioScaleTypeDecibel.Checked = settings.scaleType == ScaleType.DecibelAmpl;
                radioScaleTypeLinear.Checked = settings.scaleType == ScaleType.Linear;
                radioScaleTypeLogarithmic.Checked = settings.scaleType == ScaleType.Logarithmic;
            }

            // Curve controls are loaded here only on a direct call, not while Selected is running.
            if (!bDoNotLoadCurves)
            {
                foreach (ControlSlaveCurve controlCurve in controlCurves)
                    controlCurve.LoadProperties();
            }
            propertiesLoading = false;
        }

        public void SaveProperties()
        {
            if (!selected)
                return;
            AxisValueSettings settings = this.settings.acSettings.slaveAxisValueSettings;
            settings.notation = (Notation)comboNotation.SelectedIndex;
            settings.prefPosition = (Position)comboPosition.SelectedIndex;
            // Any state with neither Manual nor DynAuto checked, including none checked, is saved
            // as DynAutoInc.
            if (radioMan.Checked)
                settings.scalingMode = ScalingMode.Manual;
            else if (radioDynAuto.Checked)
                settings.scalingMode = ScalingMode.DynAuto;
            else
                settings.scalingMode = ScalingMode.DynAutoInc;
            settings.minManual.SetStatic(decimal.ToDouble(udManualMin.Value));
            settings.maxManual.SetStatic(decimal.ToDouble(udManualMax.Value));

            if (showingSpectrumSettings)
            {
                SpectrumSlaveAcSettings spectrumSettings = this.settings.acSettings as SpectrumSlaveAcSettings;
                if (spectrumSettings != null)
                {
                    spectrumSettings.ShowEventsOnDynamicAutoscale = cbShowEventsOnDynScale.Checked;
                }
            }

            if (bShowScaling)
            {
                // Likewise, anything other than Linear or Decibel is saved as Logarithmic.
                if (radioScaleTypeLinear.Checked)
                    settings.scaleType = ScaleType.Linear;
                else if (radioScaleTypeDecibel.Checked)
                    settings.scaleType = ScaleType.DecibelAmpl;
                else
                    settings.scaleType = ScaleType.Logarithmic;

            }

            if (!bDoNotSaveCurves)
            {
                foreach (ControlSlaveCurve slaveCurveSettings in controlCurves)
                    slaveCurveSettings.SaveProperties();
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// The position list is rebuilt each time the control is shown or hidden, keeping its
        /// selected index.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            Adjust();
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// A user edit of either limit switches the scaling mode to Manual.
        /// </summary>
        private void udManualMin_ValueChanged_1(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseRadioMan();
        }

        /// <summary>
        /// Keeps maximum minus minimum at least minRangeDifference by raising the maximum. Example:
        /// min 10 and max 5 give max 10.000001; the minimum is pulled down only if the maximum
        /// reaches decimal.MaxValue.
        /// </summary>
        private void udManualMin_Validating(object sender, CancelEventArgs e)
        {
            if (udManualMax.Value - udManualMin.Value < minRangeDifference)
            {
                udManualMax.Value = Math.Min(udManualMax.Maximum, udManualMin.Value + minRangeDifference);
                if (udManualMax.Value == udManualMax.Maximum)
                {
                    udManualMin.Value = udManualMax.Value - minRangeDifference;
                }
            }
        }

        private void udManualMax_ValueChanged_1(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseRadioMan();
        }

        /// <summary>
        /// Same rule from the other side, lowering the minimum. Example: max 5 and min 10 give min
        /// 4.999999; the maximum is reset to minRangeDifference only if the minimum reaches
        /// decimal.MinValue.
        /// </summary>
        private void udManualMax_Validating(object sender, CancelEventArgs e)
        {
            if (udManualMax.Value - udManualMin.Value < minRangeDifference)
            {
                udManualMin.Value = Math.Max(udManualMin.Minimum, udManualMax.Value - minRangeDifference);
                if (udManualMin.Value == udManualMin.Minimum)
                {
                    udManualMax.Value = minRangeDifference;
                }
            }
        }

        #endregion

        #region Internal

        private void ChooseRadioMan()
        {
            radioDynAuto.Checked = false;
            radioDynAutoInc.Checked = false;
            radioMan.Checked = true;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Fields

        private const decimal minRangeDifference = 0.000001m;

        private ControlDialogInfo info;
        private SlaveGraphManagerSettings settings;
        private bool propertiesLoading = false;

        private bool bShowScaling;
        private bool showingSpectrumSettings;
        private bool bAllowMainWindowStyles;
        private List<ControlSlaveCurve> controlCurves;
        private bool selected;
        /// <summary>
        /// Set only during Selected and UnSelected, to stop LoadProperties and SaveProperties from
        /// reaching the curve controls.
        /// </summary>
        private bool bDoNotLoadCurves;
        private bool bDoNotSaveCurves;

        #endregion
    }
}
