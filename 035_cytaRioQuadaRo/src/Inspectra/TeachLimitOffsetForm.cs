/*
 * Lets the user edit a copy of a TeachLimitPercentages object through two groups of numeric
 * fields, one per limit, and hands the edited copy back on OK. The constructor clones the input
 * and calls Init, which picks the Lower/Upper fields for Page mode or the Alert/Alarm fields for
 * any other mode, converts percentages into factors and labels the rows. Save runs the same
 * conversions in reverse and only runs from the OK handler, so cancelling leaves the copy as it
 * was loaded. UpdateVisibility shows the advanced rows only in Advanced mode and the noise-level
 * controls only in Alert mode.
 */
using System;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Inspectra
{
    public partial class TeachLimitOffsetForm : Form
    {
        /// <summary>
        /// Private clone of the caller's object; all edits go here and are exposed through the
        /// TeachLimitPercentages property.
        /// </summary>
        private TeachLimitPercentages teachLimitPercentages;
        /// <summary>
        /// Chooses both which property set the two groups map to and whether the reference-noise
        /// controls appear.
        /// </summary>
        private InspectraEventMode eventMode;
        /// <summary>
        /// True only while Init fills the controls, so radioSimple_CheckedChanged does not react to
        /// those programmatic changes.
        /// </summary>
        private bool bInitializing;

        public TeachLimitOffsetForm(TeachLimitPercentages teachLimitPercentages, InspectraEventMode eventMode)
        {
            InitializeComponent();

            this.eventMode = eventMode;

            // Cloning keeps the caller's object untouched until the caller reads the property
            // after an OK result.
            this.teachLimitPercentages = teachLimitPercentages.Clone();

            Init();
        }

        /// <summary>
        /// Field pairs are reused for both modes: group 1 holds the lower or alert limit, group 2
        /// the upper or alarm limit.
        /// </summary>
        private void Init()
        {
            bInitializing = true;

            if (eventMode == InspectraEventMode.Page)
            {
                nud_offset1.SetValue(teachLimitPercentages.LowerLimitOffset);
                nud_offset2.SetValue(teachLimitPercentages.UpperLimitOffset);

                // The lower percentage is shown as a negative distance from 100 %, e.g. 90 gives
                // -(90 - 100) / 100 = 0.1, matching the " - |ref|" label; Save reverses it to -0.1
                // * 100 + 100 = 90.
                nud_percentual1.SetValue(-(teachLimitPercentages.LowerLimitPercentage - 100) / 100);
                nud_percentual2.SetValue((teachLimitPercentages.UpperLimitPercentage - 100) / 100);
                lb_percentual1.Text = @" - |ref|";
                lb_percentual2.Text = @" + |ref|";

                // Stored as a percentage and shown as a factor, e.g. 50 becomes 0.5.
                nud_std1.SetValue(teachLimitPercentages.LowerStdPercentage / 100);
                nud_std2.SetValue(teachLimitPercentages.UpperStdPercentage / 100);
                lb_std1.Text = @" - std";
                lb_std2.Text = @" + std";

                nud_distancetoavg_1.SetValue(teachLimitPercentages.LowerDistanceToAverageFactor);
                nud_distancetoavg_2.SetValue(teachLimitPercentages.UpperDistanceToAverageFactor);
                lb_distancetoavg1.Text = @" - (avg - min)";
                lb_distancetoavg2.Text = @" + (max - avg)";

                nud_range1.SetValue(teachLimitPercentages.LowerLimitRangeFactor);
                nud_range2.SetValue(teachLimitPercentages.UpperLimitRangeFactor);
                lb_range1.Text = @" - (max - min)";
                lb_range2.Text = @" + (max - min)";

                groupBox1.Text = Resources.LowerLimit;
                groupBox2.Text = Resources.UpperLimit;

                label1.Text = @"= ref -";
                label7.Text = @"= ref +";
            }
            else
            {
                nud_offset1.SetValue(teachLimitPercentages.AlertLimitOffset);
                nud_offset2.SetValue(teachLimitPercentages.AlarmLimitOffset);

                // Both alert and alarm limits sit above the reference, so both use the positive
                // form, e.g. 120 gives 0.2 and Save turns 0.2 back into 120.
                nud_percentual1.SetValue((teachLimitPercentages.AlertLimitPercentage - 100) / 100);
                nud_percentual2.SetValue((teachLimitPercentages.AlarmLimitPercentage - 100) / 100);
                lb_percentual1.Text = @" + |ref|";
                lb_percentual2.Text = @" + |ref|";

                nud_std1.SetValue(teachLimitPercentages.AlertStdPercentage / 100);
                nud_std2.SetValue(teachLimitPercentages.AlarmStdPercentage / 100);
                lb_std1.Text = @" + std";
                lb_std2.Text = @" + std";

                nud_distancetoavg_1.SetValue(teachLimitPercentages.AlertDistanceToAverageFactor);
                nud_distancetoavg_2.SetValue(teachLimitPercentages.AlarmDistanceToAverageFactor);
                lb_distancetoavg1.Text = @" + (max - avg)";
                lb_distancetoavg2.Text = @" + (max - avg)";

                nud_range1.SetValue(teachLimitPercentages.AlertLimitRangeFactor);
                nud_range2.SetValue(teachLimitPercentages.AlarmLimitRangeFactor);
                lb_range1.Text = @" + (max - min)";
                lb_range2.Text = @" + (max - min)";

                groupBox1.Text = Resources.AlertLimit;
                groupBox2.Text = Resources.AlarmLimit;

                label1.Text = @"= ref +";
                label7.Text = @"= ref +";

                nud_ReferenceNoise.SetValue(teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculation);
                // cbNoiseLevel_CheckedChanged is not guarded by bInitializing, so this can run
                // UpdateVisibility early; the call after the flag is cleared sets the final state.
                cbNoiseLevel.Checked = teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled;
            }

            radioSimple.Checked = teachLimitPercentages.Mode == TeachLimitMode.Simple;
            // Set explicitly so that both buttons reflect the stored mode before UpdateVisibility
            // reads radioAdvanced.
            radioAdvanced.Checked = !radioSimple.Checked;

            bInitializing = false;


            UpdateVisibility();
            UpdatePositions();
        }

        /// <summary>
        /// Holds the edited values only after OK; after Cancel it still equals the clone made in
        /// the constructor.
        /// </summary>
        public TeachLimitPercentages TeachLimitPercentages { get { return teachLimitPercentages; } }

        /// <summary>
        /// Writes every field back into the clone, converting decimal control values to double and
        /// undoing the factor conversions made in Init.
        /// </summary>
        void Save()
        {
            if (eventMode == InspectraEventMode.Page)
            {
                teachLimitPercentages.LowerLimitOffset = (double)nud_offset1.Value;
                teachLimitPercentages.UpperLimitOffset = (double)nud_offset2.Value;

                // Inverse of the lower-limit conversion in Init: a factor of 0.1 becomes 90 %.
                teachLimitPercentages.LowerLimitPercentage = (double)(-nud_percentual1.Value * 100 + 100);
                teachLimitPercentages.UpperLimitPercentage = (double)(nud_percentual2.Value * 100 + 100);

                teachLimitPercentages.LowerStdPercentage = (double)(nud_std1.Value * 100);
                teachLimitPercentages.UpperStdPercentage = (double)(nud_std2.Value * 100);

                teachLimitPercentages.LowerLimitRangeFactor = (double)nud_range1.Value;
                teachLimitPercentages.UpperLimitRangeFactor = (double)nud_range2.Value;

                teachLimitPercentages.LowerDistanceToAverageFactor = (double)nud_distancetoavg_1.Value;
                teachLimitPercentages.UpperDistanceToAverageFactor = (double)nud_distancetoavg_2.Value;
            }
            else
            {
                teachLimitPercentages.AlertLimitOffset = (double)nud_offset1.Value;
                teachLimitPercentages.AlarmLimitOffset = (double)nud_offset2.Value;

                teachLimitPercentages.AlertLimitPercentage = (double)(nud_percentual1.Value * 100 + 100);
                teachLimitPercentages.AlarmLimitPercentage = (double)(nud_percentual2.Value * 100 + 100);

                teachLimitPercentages.AlertStdPercentage = (double)(nud_std1.Value * 100);
                teachLimitPercentages.AlarmStdPercentage = (double)(nud_std2.Value * 100);

                teachLimitPercentages.AlertLimitRangeFactor = (double)nud_range1.Value;
                teachLimitPercentages.AlarmLimitRangeFactor = (double)nud_range2.Value;

                teachLimitPercentages.AlertDistanceToAverageFactor = (double)nud_distancetoavg_1.Value;
                teachLimitPercentages.AlarmDistanceToAverageFactor = (double)nud_distancetoavg_2.Value;

                teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculation = (double)nud_ReferenceNoise.Value;
                teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled = cbNoiseLevel.Checked;
            }

            // Any state other than Simple checked is saved as Advanced.
            teachLimitPercentages.Mode = radioSimple.Checked ? TeachLimitMode.Simple : TeachLimitMode.Advanced;
        }

        /// <summary>
        /// Saves before setting the result, so a caller that sees OK always gets the edited values.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Save();
            // Set explicitly here so the dialog reports OK after Save.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes without Save, so the clone keeps the values loaded in Init.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The two radio buttons share one container, so toggling either one fires this handler on
        /// radioSimple.
        /// </summary>
        private void radioSimple_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing)
                return;

            UpdateVisibility();
        }

        /// <summary>
        /// Offset fields stay visible in both modes; the percentage, std, range and distance rows
        /// with their labels appear only when Advanced is checked.
        /// </summary>
        private void UpdateVisibility()
        {
            nud_percentual1.Visible = radioAdvanced.Checked;
            nud_percentual2.Visible = radioAdvanced.Checked;
            nud_std1.Visible = radioAdvanced.Checked;
            nud_std2.Visible = radioAdvanced.Checked;
            nud_range1.Visible = radioAdvanced.Checked;
            nud_range2.Visible = radioAdvanced.Checked;
            nud_distancetoavg_1.Visible = radioAdvanced.Checked;
            nud_distancetoavg_2.Visible = radioAdvanced.Checked;
            lb_percentual1.Visible = radioAdvanced.Checked;
            lb_percentual2.Visible = radioAdvanced.Checked;
            lb_std1.Visible = radioAdvanced.Checked;
            lb_std2.Visible = radioAdvanced.Checked;
            lb_range1.Visible = radioAdvanced.Checked;
            lb_range2.Visible = radioAdvanced.Checked;
            lb_distancetoavg1.Visible = radioAdvanced.Checked;
            lb_distancetoavg2.Visible = radioAdvanced.Checked;
            label3.Visible = radioAdvanced.Checked;
            label4.Visible = radioAdvanced.Checked;
            label5.Visible = radioAdvanced.Checked;
            label6.Visible = radioAdvanced.Checked;
            label8.Visible = radioAdvanced.Checked;
            label9.Visible = radioAdvanced.Checked;
            label10.Visible = radioAdvanced.Checked;
            label11.Visible = radioAdvanced.Checked;

            // The noise value is editable only while its checkbox is checked.
            nud_ReferenceNoise.Enabled = cbNoiseLevel.Checked;

            // Shown only in Alert mode, although Init loads the noise values for every non-Page
            // mode.
            nud_ReferenceNoise.Visible = eventMode == InspectraEventMode.Alert;
            cbNoiseLevel.Visible = eventMode == InspectraEventMode.Alert;
        }
        /// <summary>
        /// Keeps the noise field 30 pixels right of the checkbox's right edge at its existing
        /// height, whatever width the resources give the checkbox.
        /// </summary>
        private void UpdatePositions()
        {
            if (eventMode == InspectraEventMode.Alert)
            {
                nud_ReferenceNoise.Location = new System.Drawing.Point(cbNoiseLevel.Right + 30, nud_ReferenceNoise.Location.Y);
            }
        }
        /// <summary>
        /// Re-evaluates visibility so the noise field's Enabled state follows the checkbox.
        /// </summary>
        private void cbNoiseLevel_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }
    }
}
