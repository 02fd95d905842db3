/*
 * Edits a copy of a TeachLimitPercentages in a dialog: the constructor clones the input, Init
 * copies its fields into the numeric controls (divided by 100) and picks simple or advanced mode,
 * and the OK handler calls Save to write the controls back (multiplied by 100) before closing with
 * OK. eventMode decides which fields are shown and saved: Value edits the lower/upper pair, and
 * any other mode edits alert/alarm plus the reference noise level. The caller reads the result
 * through the TeachLimitPercentages property. UpdatePositions lays out and sizes the form once,
 * while UpdateVisibility reruns whenever the mode radio or the noise checkbox changes.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra
{
    public partial class TeachLimitPercentagesForm : Form
    {
        private TeachLimitPercentages teachLimitPercentages;
        private InspectraEventMode eventMode;
        private bool bInitializing;


        public TeachLimitPercentagesForm(TeachLimitPercentages teachLimitPercentages, InspectraEventMode eventMode)
        {
            InitializeComponent();
            this.eventMode = eventMode;
            // Cloning keeps the caller's object untouched. On cancel, Save never runs, so the copy
            // still holds the original values.
            this.teachLimitPercentages = teachLimitPercentages.Clone();
            Init();
        }

        private void Init()
        {
            // Set while the controls are filled so radioSimple_CheckedChanged skips
            // UpdateVisibility; UpdateVisibility is called once at the end instead.
            bInitializing = true;

            if (eventMode == InspectraEventMode.Value)
            {
                // Stored values are divided by 100 for the controls: a stored 5 becomes 0.05, and
                // Save multiplies by 100 to give 5 again.
                nud1_limit_factor.SetValue(teachLimitPercentages.LowerLimitPercentage / 100);
                nud2_limit_factor.SetValue(teachLimitPercentages.UpperLimitPercentage / 100);
                nud1_std_factor.SetValue(teachLimitPercentages.LowerStdPercentage / 100);
                nud2_std_factor.SetValue(teachLimitPercentages.UpperStdPercentage / 100);

                lbLimit1.Text = Resources.LowerLimit + ":";
                lbLimit2.Text = Resources.UpperLimit + ":";
            }
            else
            {
                // Any mode other than Value takes this branch.
                nud1_limit_factor.SetValue(teachLimitPercentages.AlertLimitPercentage / 100);
                nud2_limit_factor.SetValue(teachLimitPercentages.AlarmLimitPercentage / 100);
                nud1_std_factor.SetValue(teachLimitPercentages.AlertStdPercentage / 100);
                nud2_std_factor.SetValue(teachLimitPercentages.AlarmStdPercentage / 100);

                lbLimit1.Text = Resources.AlertLimit + ":";
                lbLimit2.Text = Resources.AlarmLimit + ":";
                // cbNoiseLevel's handler has no bInitializing guard, so this may run
                // UpdateVisibility early; the call at the end of Init sets the final state.
                cbNoiseLevel.Checked = teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled;
                // The noise level is loaded without dividing by 100, and Save stores it without
                // multiplying.
                nud_ReferenceNoise.SetValue(teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculation);
            }

            lbLimitText1.Text = Resources.ReferenceCurveSmall;
            lbLimitText2.Text = Resources.ReferenceCurveSmall;

            radioSimple.Checked = (teachLimitPercentages.Mode == TeachLimitMode.Simple);
            radioAdvanced.Checked = !radioSimple.Checked;

            bInitializing = false;

            UpdatePositions();

            UpdateVisibility();
        }

        public TeachLimitPercentages TeachLimitPercentages
        {
            get { return teachLimitPercentages; }
        }

        private void Save()
        {
            if (eventMode == InspectraEventMode.Value)
            {
                // In Value mode, the alert/alarm and noise fields keep the values they had in the
                // clone.
                teachLimitPercentages.LowerLimitPercentage = (double) (nud1_limit_factor.Value * 100);
                teachLimitPercentages.UpperLimitPercentage = (double) (nud2_limit_factor.Value * 100);
                teachLimitPercentages.LowerStdPercentage   = (double) (nud1_std_factor.Value * 100);
                teachLimitPercentages.UpperStdPercentage   = (double) (nud2_std_factor.Value * 100);
            }
            else
            {
                teachLimitPercentages.AlertLimitPercentage = (double) (nud1_limit_factor.Value * 100);
                teachLimitPercentages.AlarmLimitPercentage = (double) (nud2_limit_factor.Value * 100);
                teachLimitPercentages.AlertStdPercentage   = (double) (nud1_std_factor.Value * 100);
                teachLimitPercentages.AlarmStdPercentage   = (double) (nud2_std_factor.Value * 100);
                teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculation = (double) nud_ReferenceNoise.Value;
                teachLimitPercentages.ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled = cbNoiseLevel.Checked;
            }

            teachLimitPercentages.Mode = radioSimple.Checked ? TeachLimitMode.Simple : TeachLimitMode.Advanced;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Save();

            // OK tells the caller to read TeachLimitPercentages; the cancel path keeps the Cancel
            // result set on btnCancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only radioSimple is wired. Both radios share the form as their container, so choosing
        /// radioAdvanced unchecks radioSimple and still raises this event.
        /// </summary>
        private void radioSimple_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing) { return; }

            UpdateVisibility();
        }

        private void UpdatePositions()
        {
            // Each control is placed 6 pixels to the right of the previous one. For example, text
            // labels ending at 120 and 130 put label3 and label8 at x = 136, so both rows line up.
            int xpos_nud = Math.Max(lbLimitText1.Right + 6, lbLimitText2.Right + 6);
            label3.Location = new System.Drawing.Point(xpos_nud, label3.Location.Y);
            label8.Location = new System.Drawing.Point(xpos_nud, label8.Location.Y);

            nud1_std_factor.Location = new System.Drawing.Point(label3.Right + 6, nud1_std_factor.Location.Y);
            nud2_std_factor.Location = new System.Drawing.Point(label3.Right + 6, nud2_std_factor.Location.Y);

            label4.Location = new System.Drawing.Point(nud1_std_factor.Right + 6, label4.Top);
            label11.Location = new System.Drawing.Point(nud2_std_factor.Right + 6, label11.Top);

            lbStdText1.Location = new System.Drawing.Point(label4.Right + 6, lbStdText1.Top);
            lbStdText2.Location = new System.Drawing.Point(label11.Right + 6, lbStdText2.Top);

            int minHeight = MinimumSize.Height;
            int minWidth = lbStdText1.Right + 30;
            if (eventMode == InspectraEventMode.Event)
            {
                minWidth = Math.Max(lbStdText1.Right + 30, nud_ReferenceNoise.Right + 30);
                nud_ReferenceNoise.Location = new System.Drawing.Point(cbNoiseLevel.Right + 30, nud_ReferenceNoise.Location.Y);
            }

            // Equal minimum and maximum sizes pin the form at this width and its current minimum
            // height, so it cannot be resized.
            MinimumSize = new System.Drawing.Size(minWidth, minHeight);
            MaximumSize = new System.Drawing.Size(minWidth, minHeight);
            this.Size = MaximumSize;
        }

        private void UpdateVisibility()
        {
            // Std-factor controls show only in advanced mode and noise controls only in Event
            // mode; the noise box is editable only while its checkbox is ticked.
            label3.Visible = radioAdvanced.Checked;
            label8.Visible = radioAdvanced.Checked;
            lbStdText1.Visible = radioAdvanced.Checked;
            lbStdText2.Visible = radioAdvanced.Checked;
            label4.Visible = radioAdvanced.Checked;
            label11.Visible = radioAdvanced.Checked;
            nud1_std_factor.Visible = radioAdvanced.Checked;
            nud2_std_factor.Visible = radioAdvanced.Checked;
            nud_ReferenceNoise.Visible = eventMode == InspectraEventMode.Event;
            cbNoiseLevel.Visible = eventMode == InspectraEventMode.Event;
            nud_ReferenceNoise.Enabled = cbNoiseLevel.Checked;
        }

        private void cbNoiseLevel_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }
    }
}
