/*
 * Moves drift settings between an iocbnx object and nine numeric fields plus two check boxes.
 * LoadSettings pins each value into its control's Minimum..Maximum range before assigning it,
 * because NumericUpDown.Value throws ArgumentOutOfRangeException outside that range. SaveSettings
 * narrows each decimal back to the field's own type. The config changes only when the caller calls
 * SaveSettings, since the buttons just set DialogResult.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace View.jallaNex {
    public partial class qualeliaNetEDebugDriftSettingsForm : Form {
        public qualeliaNetEDebugDriftSettingsForm() {
            InitializeComponent();
        }

        public void LoadSettings(iocbnx config) {
            // Math.Min and then Math.Max pin the value into the range. The designer sets no
            // Minimum, so it stays at the default 0, and an sbyte of -5 loads as 0.
            nudOffsetFilterCoeff.Value = Math.Max(Math.Min(config.ioca, nudOffsetFilterCoeff.Maximum), nudOffsetFilterCoeff.Minimum);
            nudPPBFilterCoeff.Value = Math.Max(Math.Min(config.iocb, nudPPBFilterCoeff.Maximum), nudPPBFilterCoeff.Minimum);
            nudNumOfFramesInitFilter.Value = Math.Max(Math.Min(config.iocc, nudNumOfFramesInitFilter.Maximum), nudNumOfFramesInitFilter.Minimum);
            // The long fields get the same clamp. Their controls have a larger designer Maximum
            // than the first three.
            nudTimeToFirstCalc.Value = Math.Max(Math.Min(config.iocd, nudTimeToFirstCalc.Maximum), nudTimeToFirstCalc.Minimum);
            nudTimeToFirstSwitch.Value = Math.Max(Math.Min(config.ioce, nudTimeToFirstSwitch.Maximum), nudTimeToFirstSwitch.Minimum);
            nudTimeToOngoingSwitch.Value = Math.Max(Math.Min(config.iocf, nudTimeToOngoingSwitch.Maximum), nudTimeToOngoingSwitch.Minimum);
            nudPPBCapMax.Value = Math.Max(Math.Min(config.iocg, nudPPBCapMax.Maximum), nudPPBCapMax.Minimum);
            nudFramesIgnoreCntMax.Value = Math.Max(Math.Min(config.ioch, nudFramesIgnoreCntMax.Maximum), nudFramesIgnoreCntMax.Minimum);
            nudExpectedReadJitter_ns.Value = Math.Max(Math.Min(config.ioci, nudExpectedReadJitter_ns.Maximum), nudExpectedReadJitter_ns.Minimum);
            // The booleans map directly to the check boxes and need no clamping.
            ckUseRecTimeFilter.Checked = config.iocj;
            ckUseFeedBackFilter.Checked = config.iock;
        }

        /// <summary>
        /// Writes the controls back; the sbyte fields are clamped to their range, and the other
        /// casts rely on the designer maxima.
        /// </summary>
        public void SaveSettings(iocbnx config) {
            // The control allows up to 100000000, so a value above 127 will not fit in sbyte; it is
            // clamped first because the conversion from decimal throws OverflowException rather than wrapping.
            config.ioca = (sbyte)Math.Max(Math.Min(nudOffsetFilterCoeff.Value, sbyte.MaxValue), sbyte.MinValue);
            config.iocb = (sbyte)Math.Max(Math.Min(nudPPBFilterCoeff.Value, sbyte.MaxValue), sbyte.MinValue);
            // Converting decimal to uint drops any fractional part.
            config.iocc = (uint)nudNumOfFramesInitFilter.Value;
            config.iocd = (long)nudTimeToFirstCalc.Value;
            config.ioce = (long)nudTimeToFirstSwitch.Value;
            config.iocf = (long)nudTimeToOngoingSwitch.Value;
            config.iocg = (long)nudPPBCapMax.Value;
            config.ioch = (uint)nudFramesIgnoreCntMax.Value;
            config.ioci = (uint)nudExpectedReadJitter_ns.Value;
            config.iocj = ckUseRecTimeFilter.Checked;
            config.iock = ckUseFeedBackFilter.Checked;
        }

        private void btOK_Click(object sender, EventArgs e) {
            // Setting DialogResult closes a form shown with ShowDialog.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e) {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
