/*
 * Lets the user edit a slave graph's base-axis settings: scale type, inversion, manual min/max
 * range and scale sync. Selected raises a flag and copies settings.abSettings into the controls,
 * and UnSelected writes them back before lowering it; LoadProperties and SaveProperties do nothing
 * while the flag is down. The propertiesLoading flag keeps values set during loading from ticking
 * the manual box. The manual and sync check boxes clear each other, and the validating handlers
 * keep the maximum above the minimum.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlAxesBaseSlave : UserControl, IViewPropertyControl2
    {
        private ControlDialogInfo info;
        private SlaveGraphManager slaveManager;
        private SlaveGraphManagerSettings settings;
        private bool propertiesLoading = false;
        private bool selected = false;

        /// <summary>
        /// The invert option is hidden outside FFT view mode, and in preferences mode the
        /// manual-range controls are disabled.
        /// </summary>
        public ControlAxesBaseSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings, SlaveGraphManager slaveManager)
        {
            InitializeComponent();
            this.info = info;
            this.settings = settings;
            this.slaveManager = slaveManager;
            if (info.ViewMode != FFTView.ViewMode.FFT)
                cbInvertScale.Visible = false;
            if (info.Preferences)
            {
                checkManual.Enabled = false;
                udManualMin.Enabled = false;
                udManualMax.Enabled = false;
            }
        }

        #region IViewPropertyControl2 Members

        public void Selected()
        {
            selected = true;
            LoadProperties();
        }

        public void UnSelected()
        {
            SaveProperties();
            selected = false;
        }

        public void LoadProperties()
        {
            if (!selected) return;
            propertiesLoading = true;

            AbSettings abSettings = settings.abSettings;

            // Each scale type sets one radio button plus the invert box, and SaveProperties
            // rebuilds the type from the same pair.
            radioLin.Checked = abSettings.scaleType == ScaleType.Linear ||
                abSettings.scaleType == ScaleType.LinearInverted;

            radioLog.Checked = abSettings.scaleType == ScaleType.Logarithmic ||
                abSettings.scaleType == ScaleType.LogarithmicInverted;

            cbInvertScale.Checked = abSettings.scaleType == ScaleType.LinearInverted ||
                abSettings.scaleType == ScaleType.LogarithmicInverted;

            checkManual.Checked = abSettings.manualScale;

            // Stored values are clamped into the spin box range because NumericUpDown throws when
            // Value falls outside Minimum..Maximum, so a stored 2,000,000 loads as 1,000,000.
            udManualMin.Value = Math.Min(udManualMin.Maximum, Math.Max(udManualMin.Minimum,
                                                                       (decimal)abSettings.manualMin.DefaultValue));
            udManualMax.Value = Math.Min(udManualMax.Maximum, Math.Max(udManualMax.Minimum,
                                                                       (decimal)abSettings.manualMax.DefaultValue));
            propertiesLoading = false;
            // This runs after loading ends, so a stored SyncScale of true fires the sync handler,
            // which unticks the manual box loaded just above.
            checkSyncScale.Checked = abSettings.SyncScale;
        }

        public void SaveProperties()
        {
            if (!selected) return;

            AbSettings abSettings = settings.abSettings;

            // If radioLin is unchecked, the scale is saved as logarithmic whatever radioLog shows.
            abSettings.scaleType = radioLin.Checked
                                ? cbInvertScale.Checked ? ScaleType.LinearInverted : ScaleType.Linear
                                : cbInvertScale.Checked ? ScaleType.LogarithmicInverted : ScaleType.Logarithmic;
            abSettings.manualScale = checkManual.Checked;
            abSettings.manualMin.SetStatic((double)udManualMin.Value);
            abSettings.manualMax.SetStatic((double)udManualMax.Value);
            abSettings.SyncScale = checkSyncScale.Checked;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        /// <summary>
        /// Changing either bound by hand selects manual scaling, which in turn clears sync.
        /// </summary>
        private void udManualMin_ValueChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseManual();
        }

        private void udManualMax_ValueChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseManual();
        }

        private void ChooseManual()
        {
            checkManual.Checked = true;
        }

        private void checkSyncScale_CheckedChanged(object sender, EventArgs e)
        {
            if (checkSyncScale.Checked)
                checkManual.Checked = false;
        }

        private void checkManual_CheckedChanged(object sender, EventArgs e)
        {
            if (checkManual.Checked)
                checkSyncScale.Checked = false;
        }

        /// <summary>
        /// Smallest gap the validating handlers allow between the maximum and the minimum.
        /// </summary>
        decimal tiny = 0.000001m;

        private void udManualMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (udManualMax.Value - udManualMin.Value < tiny)
            {
                // For example, with min and max both 5, max becomes 5.000001; if that would pass
                // the 1,000,000 ceiling, max stays at the ceiling and min drops to 999,999.999999.
                udManualMax.Value = Math.Min(udManualMax.Maximum, udManualMin.Value + tiny);
                if (udManualMax.Value == udManualMax.Maximum)
                    udManualMin.Value = udManualMax.Value - tiny;
            }
        }

        private void udManualMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (udManualMax.Value - udManualMin.Value < tiny)
            {
                // Min is pulled down to max minus the gap but not below Minimum; when it hits
                // Minimum, max is reset to the gap, so min 0 and max 0 become 0 and 0.000001.
                udManualMin.Value = Math.Max(udManualMin.Minimum, udManualMax.Value - tiny);
                if (udManualMin.Value == udManualMin.Minimum)
                    udManualMax.Value = tiny;
            }
        }
    }
}
