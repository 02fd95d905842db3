/*
 * Edits the base-axis options of a slave graph held in settings.abSettings: unit display, manual
 * scaling and the manual minimum and maximum. Selected raises the selected flag before loading,
 * and UnSelected clears it only after saving, because LoadProperties and SaveProperties return at
 * once while it is false. The propertiesLoading flag lets a load set the spinners without the
 * ValueChanged handlers ticking the manual checkbox. The two Validating handlers keep maximum
 * minus minimum at least minRangeDifference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlAxesBaseSlaveLimited : UserControl,
                                          IViewPropertyControl2
    {
        public ControlAxesBaseSlaveLimited(ControlDialogInfo info, SlaveGraphManagerSettings settings, SlaveGraphManager slaveManager)
        {
            InitializeComponent();
            this.info = info;
            this.settings = settings;
            this.slaveManager = slaveManager;
            // In preferences mode the manual-scale checkbox and both limit spinners are disabled;
            // only the unit checkbox stays editable.
            if (info.Preferences)
            {
                checkManual.Enabled = false;
                udManualMin.Enabled = false;
                udManualMax.Enabled = false;
                
            }
        }

        private void GetStringToShow(string channelId, out string output)
        {
            output = slaveManager.View.GetStringToShow(channelId);
        }

        #region IViewPropertyControl Members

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
            if (!selected)
                return;
            propertiesLoading = true;
            
            AbSettings settings = this.settings.abSettings;
            checkBaseUnits.Checked = settings.showUnits;
            checkManual.Checked = settings.manualScale;
            // Stored limits are clamped into the spinner's Minimum..Maximum before assignment;
            // with Maximum set to 1000000 by InitializeComponent, a stored 2500000 loads as
            // 1000000.
            udManualMin.Value = Math.Min(udManualMin.Maximum, Math.Max(udManualMin.Minimum, (decimal)settings.manualMin.DefaultValue));
            udManualMax.Value = Math.Min(udManualMax.Maximum, Math.Max(udManualMax.Minimum, (decimal)settings.manualMax.DefaultValue));
            propertiesLoading = false;
        }

        public void SaveProperties()
        {
            if (!selected)
                return;
            AbSettings settings = this.settings.abSettings;
            settings.showUnits = checkBaseUnits.Checked;
            settings.manualScale = checkManual.Checked;
            settings.manualMin.SetStatic(decimal.ToDouble(udManualMin.Value));
            settings.manualMax.SetStatic(decimal.ToDouble(udManualMax.Value));
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        #region Events

        private void udManualMin_ValueChanged(object sender, EventArgs e)
        {
            // Only a user edit, not LoadProperties, switches the axis to manual scaling.
            if (!propertiesLoading)
                ChooseManual();
        }

        private void udManualMax_ValueChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseManual();
        }

        /// <summary>
        /// When the gap is below minRangeDifference, the maximum is pushed up to minimum plus that
        /// gap, capped at Maximum; if the cap was hit, the minimum is pulled down instead. Example:
        /// min 1000000 and max 5 give max 1000000, which equals Maximum, so min becomes
        /// 999999.999999.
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

        /// <summary>
        /// Mirror of the minimum check: the minimum is pulled down to maximum minus the gap,
        /// floored at Minimum; if the floor was hit, the maximum is set to minRangeDifference.
        /// Example with Minimum at 0: max 0 and min 3 give min 0, which equals the floor, so max
        /// becomes 0.000001.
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

        private void ChooseManual()
        {
            checkManual.Checked = true;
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

        #region Private Fields

        /// <summary>
        /// Smallest allowed distance between the manual maximum and minimum.
        /// </summary>
        private const decimal minRangeDifference = 0.000001m;

        private ControlDialogInfo info;
        private SlaveGraphManager slaveManager;
        private SlaveGraphManagerSettings settings;
        private bool propertiesLoading = false;
        private bool selected;

        #endregion
    }
}
