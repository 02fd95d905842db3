/*
 * A property page that edits time-axis settings for the view: plane count, whether planes are
 * chosen by number or by time, axis position, plane sync or automatic plane count, and fading out
 * old plane colors. Selected copies the shared settings objects into the controls, and UnSelected
 * writes them back; both do nothing unless the page is marked selected. ApplyToPreferences sends
 * the same control state into newly built settings objects and saves those to the registry. Every
 * plane count passes through LoadPlanecount, which clamps it to a limit based on memory. The
 * data-used label multiplies the memory per plane by the plane count.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.FFT.Properties;
using qualelia.View.Utility;

// ReSharper disable InconsistentNaming


namespace qualelia.View.FFT.Dialogs
{
    internal class ControlAxisTime : UserControl, IViewPropertyControl2, IApplyToPreferencesControl
    {
        #region Data

        /// <summary>
        /// Supplies Offline, Preferences and ViewMode, which decide which controls show, which
        /// limits apply and which settings get built.
        /// </summary>
        private ControlDialogInfo info;
        /// <summary>
        /// This field and the next four are the ManagerSettings objects themselves, so saving the
        /// page changes the live settings directly.
        /// </summary>
        private GeneralSettings generalSettings;
        private LayoutSettings layoutSettings;
        private AtSettings atSettings;
        private AcSettings acSettings;
        private ColorSettings colorSettings;
        /// <summary>
        /// Set by Selected and cleared by UnSelected; LoadProperties and the parameterless
        /// SaveProperties return early while it is false.
        /// </summary>
        private bool selected = false;
        /// <summary>
        /// True only while SaveProperties runs, so that changes made to udPlaneCount during a save
        /// do not start the LostFocus clamp or its message box.
        /// </summary>
        private bool bBlockPlanecount_LostFocus;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox gbGeneral;
        private Label lbPlaneCount;
        private RadioButton radioPlaneByNumber;
        private RadioButton radioPlaneByTime;
        private FormattedNumericUpDown udManualNrPlanes;
        private FormattedNumericUpDown udPlaneCount;
        private FormattedNumericUpDown udManualNrSeconds;
        private Label lbMs;
        private Label lbTimeAxis;
        private Label label1;
        private CheckBox checkSyncPlane;
        private GroupBox gbTimeAxis;
        private Label label4;
        private ComboBox comboPosition;
        private Label lbDataUsed;
        private RadioButton radioPlaneByNumber_automatic;
        private RadioButton radioPlaneByNumber_manual;
        private CheckBox cbUpdatePlanecountAutomatically;
        private Panel panel1;
        private GroupBox gbColors;
        private CheckBox cbFadeOut;

        #endregion

        #region Life cycle

        /// <summary>
        /// InitializeComponent must run first, because every line after it uses the
        /// designer-created controls.
        /// </summary>
        public ControlAxisTime(ControlDialogInfo info, ManagerSettings ms)
        {
            InitializeComponent();
            this.info = info;

            generalSettings = ms.generalSettings;
            layoutSettings = ms.layoutSettings;
            atSettings = ms.atSettings;
            acSettings = ms.acSettings;
            colorSettings = ms.colorSettings;

            // Offline mode offers the automatic plane count option, and online mode offers plane
            // synchronization; the two are never shown together.
            cbUpdatePlanecountAutomatically.Visible = info.Offline;
            checkSyncPlane.Visible = !info.Offline;

            UpdateCombo();
            udPlaneCount.LostFocus += UdPlaneCount_LostFocus;
        }

        #endregion

        #region Clean up

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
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

        #endregion

        #region General

        /// <summary>
        /// Rebuilds the position items to match the base alignment and restores the previous index.
        /// Both pairs share indices 0 and 1, so a saved Position still maps to the same slot. On
        /// the first call nothing is selected, and -1 is restored.
        /// </summary>
        private void UpdateCombo()
        {
            // save position
            var nIndex = comboPosition.SelectedIndex;

            // clear
            comboPosition.Items.Clear();

            // add items
            if (layoutSettings.baseAlign == Alignment.Horizontal)
            {
                // A horizontal base puts the axis left or right; any other alignment puts it top
                // or bottom.
                comboPosition.Items.Add(qualelia.View.FFT.Properties.Resources.Left);
                comboPosition.Items.Add(qualelia.View.FFT.Properties.Resources.Right);
            }
            else
            {
                comboPosition.Items.Add(qualelia.View.FFT.Properties.Resources.Top);
                comboPosition.Items.Add(qualelia.View.FFT.Properties.Resources.Bottom);
            }

            // restore position
            comboPosition.SelectedIndex = nIndex;
        }

        /// <summary>
        /// The flag is set before loading, because LoadProperties does nothing while it is false.
        /// </summary>
        public void Selected()
        {
            selected = true;

            LoadProperties();
        }

        public void UnSelected()
        {
            // The save must come before the flag is cleared, or SaveProperties would return
            // without writing anything.
            SaveProperties();

            selected = false;
        }

        public void LoadProperties()
        {
            if (!selected)
                return;

            if (!info.Offline)
                checkSyncPlane.Checked = (generalSettings.synchronizePlanes == 1);
            else
            {
                cbUpdatePlanecountAutomatically.Checked = generalSettings.adaptPlaneCount;
            }

            UpdateCombo();

            // The Position enum value serves directly as the combo index; SaveProperties casts the
            // index back the same way.
            comboPosition.SelectedIndex = (int) atSettings.AxisTimeSettings.prefPosition;

            // Clamps silently here: no message box appears when the page is only being filled in.
            LoadPlanecount(layoutSettings.planeCount, info.Preferences, false);

            // Keeps the stored value inside the control's range; for example, a stored 800 shows
            // as the designer maximum of 500.
            udManualNrPlanes.Value = Math.Min(udManualNrPlanes.Maximum, Math.Max(udManualNrPlanes.Minimum, atSettings.AxisTimeSettings.manualNrPlanes));
            // The setting is kept in milliseconds but shown in seconds; SaveProperties multiplies
            // by 1000 again.
            udManualNrSeconds.Value = Math.Min(udManualNrSeconds.Maximum, Math.Max(udManualNrSeconds.Minimum, atSettings.AxisTimeSettings.manualTimeRangeMs / 1000));
            
            radioPlaneByNumber.Checked = atSettings.AxisTimeSettings.axisTimeType == AxisTimeType.TimePlanes;
            radioPlaneByTime.Checked = atSettings.AxisTimeSettings.axisTimeType == AxisTimeType.TimeStamps;

            // The two radio buttons are always set opposite to each other from the single
            // manualNrPlanesAutomatic flag.
            radioPlaneByNumber_manual.Checked = !atSettings.AxisTimeSettings.manualNrPlanesAutomatic;
            radioPlaneByNumber_automatic.Checked = atSettings.AxisTimeSettings.manualNrPlanesAutomatic;

            cbFadeOut.Checked = colorSettings.FadeOutColorsForOldPlanes;

            // Refreshed last, so both use the plane count and layout that were just loaded.
            UpdateDataUsedLabel();
            UpdateVisiblity();
        }

        public void SaveProperties()
        {
            if (!selected)
                return;

            SaveProperties(generalSettings, layoutSettings, atSettings, colorSettings, info.Preferences);
        }

        /// <summary>
        /// Writes the control state into whichever settings objects it is given. The page save
        /// passes the live objects; ApplyToPreferences passes fresh ones and sets
        /// bApplyToPreferences to true.
        /// </summary>
        public void SaveProperties(GeneralSettings gs, LayoutSettings ls, AtSettings ats, ColorSettings cols, bool bApplyToPreferences)
        {
            bBlockPlanecount_LostFocus = true;
            // common
            if (!info.Offline)
                gs.synchronizePlanes = (checkSyncPlane.Checked ? 1 : 0);
            else
            {
                // Offline, synchronization is always turned off, whatever checkSyncPlane shows.
                gs.synchronizePlanes = 0;
                gs.adaptPlaneCount = cbUpdatePlanecountAutomatically.Checked;
            }

            ats.AxisTimeSettings.prefPosition = (Position) comboPosition.SelectedIndex;
            
            // general
            LoadPlanecount((int) udPlaneCount.Value, info.Preferences, false);
            // Read after the clamp above, so a typed value over the memory limit is stored at that
            // limit.
            ls.planeCount = Decimal.ToInt32(udPlaneCount.Value);

            ats.AxisTimeSettings.manualNrPlanes = (int)udManualNrPlanes.Value;
            // The cast drops the fraction the control can show: 2.5 seconds is saved as 2000 ms.
            ats.AxisTimeSettings.manualTimeRangeMs = 1000 * (int)udManualNrSeconds.Value;
            ats.AxisTimeSettings.axisTimeType = (radioPlaneByNumber.Checked ? AxisTimeType.TimePlanes : AxisTimeType.TimeStamps);

            ats.AxisTimeSettings.manualNrPlanesAutomatic = (radioPlaneByNumber_automatic.Checked);

            cols.FadeOutColorsForOldPlanes = cbFadeOut.Checked;

            // Only the preferences path writes to the registry; the page save just updates the
            // objects in memory.
            if (bApplyToPreferences)
            {
                gs.SaveToRegistryAxisTime();
                ls.SaveToRegistryAxisTime();
                ats.SaveToRegistry();
                cols.SaveFadeOutToRegistry();
            }
            // Re-enables the LostFocus clamp; if an exception skips this line, it stays blocked.
            bBlockPlanecount_LostFocus = false;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        /// <summary>
        /// Builds default settings for the current ViewMode and overwrites them with this page's
        /// values before saving them as preferences.
        /// </summary>
        public void ApplyToPreferences()
        {
            GeneralSettings gsPreferences = new GeneralSettings(info.ViewMode);
            LayoutSettings lsPreferences = new LayoutSettings(info.ViewMode);
            AtSettings atsPreferences = new AtSettings(info.ViewMode);
            ColorSettings colsPreferences = new ColorSettings(info.ViewMode);
            SaveProperties(gsPreferences, lsPreferences, atsPreferences, colsPreferences, true);
        }

        public bool CanApplyToPreferences()
        {
            return true;
        }

        #endregion

        #region Plane count

        /// <summary>
        /// Clamps a typed plane count when the up-down loses focus, and shows a message if the
        /// count had to be reduced.
        /// </summary>
        private void UdPlaneCount_LostFocus(object sender, System.EventArgs e)
        {
            if (bBlockPlanecount_LostFocus)
                return;

            // Ignores the event while focus is still inside the up-down or its child controls.
            if (udPlaneCount.ContainsFocus)
                return;

            if (udPlaneCount.Value > 0)
            {
                LoadPlanecount((int) udPlaneCount.Value, info.Preferences, true);
            }
        }

        /// <summary>
        /// Clamps in two steps: first to the control's Minimum..Maximum, then to the memory limit.
        /// For example, a proposal of 300 with a limit of 120 sets Value to 120, and the message
        /// shows 120; a limit of 0 gives the Minimum, 1. The result is also returned, but the
        /// callers here do not use it.
        /// </summary>
        private int LoadPlanecount(int planecountProposal, bool applyToPreferences, bool bAllowMessagebox)
        {
            planecountProposal = (int) Math.Min(udPlaneCount.Maximum, Math.Max(udPlaneCount.Minimum, planecountProposal));
            var nMaximumPlanecount = GetMaximumPlanecount(applyToPreferences);

            if (planecountProposal > nMaximumPlanecount)
            {
                udPlaneCount.Value = Math.Max(udPlaneCount.Minimum, nMaximumPlanecount);

                if (bAllowMessagebox)
                {
                    string message;

                    // The message wording depends on whether the view is offline.
                    if (info.Offline)
                        message = string.Format(qualelia.View.FFT.Properties.Resources.PlanecountLimitedAnalyzer,
                            udPlaneCount.Value);
                    else
                        message = string.Format(qualelia.View.FFT.Properties.Resources.PlanecountLimitedPda,
                            udPlaneCount.Value);

                    // Uses the hosting form as owner, so the message box stays on top of the
                    // dialog.
                    MessageBox.Show(FindForm(), message, qualelia.View.FFT.Properties.Resources.Planecount);
                }
            }
            else
            {
                udPlaneCount.Value = Math.Max(udPlaneCount.Minimum, planecountProposal);
            }

            return (int) udPlaneCount.Value;
        }

        /// <summary>
        /// When editing preferences, the limit is a fixed 500, the same as the up-down's maximum.
        /// Otherwise LayoutManager works it out from the maximum samples (FFT) or values (cycle) of
        /// the current acquisition settings, the memory budget and the offline flag.
        /// </summary>
        private int GetMaximumPlanecount(bool applyToPreferences)
        {
            int nMaximumPlanecount;
            if (info.ViewMode == FFTView.ViewMode.FFT)
            {
                if (!applyToPreferences)
                    nMaximumPlanecount = LayoutManager.GetMaxPlanecount_FFT(AcManager.GetMaxNumberOfSamples_FFT(acSettings),
                        generalSettings.maxDataMemoryMegabytes, info.Offline);
                else
                    nMaximumPlanecount = 500;
            }
            else
            {
                if (!applyToPreferences)
                    nMaximumPlanecount = LayoutManager.GetMaxPlanecount_Cycle(AcManager.GetMaxNumberOfValues_Cycle(acSettings),
                        generalSettings.maxDataMemoryMegabytes, info.Offline);
                else
                    nMaximumPlanecount = 500;
            }


            return nMaximumPlanecount;
        }

        /// <summary>
        /// Offline, choosing automatic plane count disables manual entry of the count.
        /// </summary>
        private void cbAdaptPlaneCount_CheckedChanged(object sender, EventArgs e)
        {
            if (info.Offline)
                udPlaneCount.Enabled = !cbUpdatePlanecountAutomatically.Checked;
        }

        private void udPlaneCount_Validated(object sender, EventArgs e)
        {
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps the memory estimate in step with every change, including those made by
        /// LoadPlanecount.
        /// </summary>
        private void udPlaneCount_ValueChanged(object sender, EventArgs e)
        {
            UpdateDataUsedLabel();
        }

        #endregion

        #region Memory

        /// <summary>
        /// Adds up the megabytes per plane for each curve, multiplies by the plane count and rounds
        /// up. Below 10 MB it rounds to one decimal, otherwise to a whole MB: for example, 2.34
        /// becomes 2.4 and 12.1 becomes 13.
        /// </summary>
        private void UpdateDataUsedLabel()
        {
            // plane count
            int nPlanes = (int) udPlaneCount.Value;
            // size of 1 plane

            double nMB = 0;
            foreach (CurveSettings cs in acSettings.curveSettingsList)
            {
                // FFT curves are sized by their ResData; any other curve is treated as a cycle
                // curve and sized by its ValueLength.
                if (cs is FFTCurveSettings)
                    nMB += LayoutManager.GetMaxMB_FFT((cs as FFTCurveSettings).CalcSettings.ResData);
                else
                    nMB += LayoutManager.GetMaxMB_Cycle((cs as CycleCurveSettings).ValueLength);
            }

            nMB *= nPlanes;

            if (nMB < 10)
                nMB = Math.Ceiling(nMB*10)/10;
            else
                nMB = Math.Ceiling(nMB);

            lbDataUsed.Text = qualelia.View.FFT.Properties.Resources.EstimatedMemory + ": " + nMB + " " + "MB";
        }

        #endregion

        #region Internal

        /// <summary>
        /// Fading out old planes cannot be switched on in the Contour layout mode.
        /// </summary>
        private void UpdateVisiblity()
        {
            // set colors
            cbFadeOut.Enabled = (layoutSettings.LayoutMode != LayoutMode.Contour);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisTime));
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.lbDataUsed = new System.Windows.Forms.Label();
            this.cbUpdatePlanecountAutomatically = new System.Windows.Forms.CheckBox();
            this.checkSyncPlane = new System.Windows.Forms.CheckBox();
            this.lbPlaneCount = new System.Windows.Forms.Label();
            this.udPlaneCount = new qualelia.View.Utility.FormattedNumericUpDown();
            this.udManualNrSeconds = new qualelia.View.Utility.FormattedNumericUpDown();
            this.udManualNrPlanes = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbMs = new System.Windows.Forms.Label();
            this.lbTimeAxis = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.radioPlaneByTime = new System.Windows.Forms.RadioButton();
            this.radioPlaneByNumber = new System.Windows.Forms.RadioButton();
            this.gbTimeAxis = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioPlaneByNumber_automatic = new System.Windows.Forms.RadioButton();
            this.radioPlaneByNumber_manual = new System.Windows.Forms.RadioButton();
            this.comboPosition = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gbColors = new System.Windows.Forms.GroupBox();
            this.cbFadeOut = new System.Windows.Forms.CheckBox();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udPlaneCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualNrSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualNrPlanes)).BeginInit();
            this.gbTimeAxis.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbColors.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGeneral
            // 
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Controls.Add(this.lbDataUsed);
            this.gbGeneral.Controls.Add(this.cbUpdatePlanecountAutomatically);
            this.gbGeneral.Controls.Add(this.checkSyncPlane);
            this.gbGeneral.Controls.Add(this.lbPlaneCount);
            this.gbGeneral.Controls.Add(this.udPlaneCount);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // lbDataUsed
            // 
            resources.ApplyResources(this.lbDataUsed, "lbDataUsed");
            this.lbDataUsed.Name = "lbDataUsed";
            // 
            // cbUpdatePlanecountAutomatically
            // 
            resources.ApplyResources(this.cbUpdatePlanecountAutomatically, "cbUpdatePlanecountAutomatically");
            this.cbUpdatePlanecountAutomatically.Name = "cbUpdatePlanecountAutomatically";
            this.cbUpdatePlanecountAutomatically.UseVisualStyleBackColor = true;
            // 
            // checkSyncPlane
            // 
            resources.ApplyResources(this.checkSyncPlane, "checkSyncPlane");
            this.checkSyncPlane.Name = "checkSyncPlane";
            this.checkSyncPlane.UseVisualStyleBackColor = true;
            // 
            // lbPlaneCount
            // 
            resources.ApplyResources(this.lbPlaneCount, "lbPlaneCount");
            this.lbPlaneCount.Name = "lbPlaneCount";
            // 
            // udPlaneCount
            // 
            resources.ApplyResources(this.udPlaneCount, "udPlaneCount");
            this.udPlaneCount.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.udPlaneCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPlaneCount.Name = "udPlaneCount";
            this.udPlaneCount.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Plaincount;
            this.udPlaneCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPlaneCount.ValueChanged += new System.EventHandler(this.udPlaneCount_ValueChanged);
            this.udPlaneCount.Validated += new System.EventHandler(this.udPlaneCount_Validated);
            // 
            // udManualNrSeconds
            // 
            this.udManualNrSeconds.DecimalPlaces = 1;
            resources.ApplyResources(this.udManualNrSeconds, "udManualNrSeconds");
            this.udManualNrSeconds.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.udManualNrSeconds.Name = "udManualNrSeconds";
            this.udManualNrSeconds.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Plaincount;
            // 
            // udManualNrPlanes
            // 
            resources.ApplyResources(this.udManualNrPlanes, "udManualNrPlanes");
            this.udManualNrPlanes.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.udManualNrPlanes.Name = "udManualNrPlanes";
            this.udManualNrPlanes.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Plaincount;
            // 
            // lbMs
            // 
            resources.ApplyResources(this.lbMs, "lbMs");
            this.lbMs.Name = "lbMs";
            // 
            // lbTimeAxis
            // 
            resources.ApplyResources(this.lbTimeAxis, "lbTimeAxis");
            this.lbTimeAxis.Name = "lbTimeAxis";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioPlaneByTime
            // 
            resources.ApplyResources(this.radioPlaneByTime, "radioPlaneByTime");
            this.radioPlaneByTime.Name = "radioPlaneByTime";
            this.radioPlaneByTime.TabStop = true;
            this.radioPlaneByTime.UseVisualStyleBackColor = true;
            // 
            // radioPlaneByNumber
            // 
            resources.ApplyResources(this.radioPlaneByNumber, "radioPlaneByNumber");
            this.radioPlaneByNumber.Name = "radioPlaneByNumber";
            this.radioPlaneByNumber.TabStop = true;
            this.radioPlaneByNumber.UseVisualStyleBackColor = true;
            // 
            // gbTimeAxis
            // 
            resources.ApplyResources(this.gbTimeAxis, "gbTimeAxis");
            this.gbTimeAxis.Controls.Add(this.panel1);
            this.gbTimeAxis.Controls.Add(this.comboPosition);
            this.gbTimeAxis.Controls.Add(this.label4);
            this.gbTimeAxis.Controls.Add(this.radioPlaneByNumber);
            this.gbTimeAxis.Controls.Add(this.udManualNrSeconds);
            this.gbTimeAxis.Controls.Add(this.radioPlaneByTime);
            this.gbTimeAxis.Controls.Add(this.label1);
            this.gbTimeAxis.Controls.Add(this.lbMs);
            this.gbTimeAxis.Controls.Add(this.lbTimeAxis);
            this.gbTimeAxis.Name = "gbTimeAxis";
            this.gbTimeAxis.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioPlaneByNumber_automatic);
            this.panel1.Controls.Add(this.radioPlaneByNumber_manual);
            this.panel1.Controls.Add(this.udManualNrPlanes);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radioPlaneByNumber_automatic
            // 
            resources.ApplyResources(this.radioPlaneByNumber_automatic, "radioPlaneByNumber_automatic");
            this.radioPlaneByNumber_automatic.Name = "radioPlaneByNumber_automatic";
            this.radioPlaneByNumber_automatic.TabStop = true;
            this.radioPlaneByNumber_automatic.UseVisualStyleBackColor = true;
            // 
            // radioPlaneByNumber_manual
            // 
            resources.ApplyResources(this.radioPlaneByNumber_manual, "radioPlaneByNumber_manual");
            this.radioPlaneByNumber_manual.Name = "radioPlaneByNumber_manual";
            this.radioPlaneByNumber_manual.TabStop = true;
            this.radioPlaneByNumber_manual.UseVisualStyleBackColor = true;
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
            // gbColors
            // 
            resources.ApplyResources(this.gbColors, "gbColors");
            this.gbColors.Controls.Add(this.cbFadeOut);
            this.gbColors.Name = "gbColors";
            this.gbColors.TabStop = false;
            // 
            // cbFadeOut
            // 
            resources.ApplyResources(this.cbFadeOut, "cbFadeOut");
            this.cbFadeOut.Name = "cbFadeOut";
            this.cbFadeOut.UseVisualStyleBackColor = true;
            // 
            // ControlAxisTime
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbColors);
            this.Controls.Add(this.gbTimeAxis);
            this.Controls.Add(this.gbGeneral);
            this.Name = "ControlAxisTime";
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udPlaneCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualNrSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualNrPlanes)).EndInit();
            this.gbTimeAxis.ResumeLayout(false);
            this.gbTimeAxis.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbColors.ResumeLayout(false);
            this.gbColors.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
