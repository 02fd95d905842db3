/*
 * Edits the drawing settings of one orbit curve: a CurveSettings object plus the
 * SpecificOrbitSettings held in its SpecificSettings. Construct builds the designer widgets, hides
 * or replaces some of them depending on preferences and offline mode, binds the axis combos and
 * fills the color combos. LoadProperties copies settings into the widgets and SaveProperties
 * copies them back; Selected, UnSelected and the Leave event call these two. The name box and the
 * draw-position box also write straight into the shared settings object on every change. In
 * preferences mode, saving skips curve identity fields and persists the result with
 * SaveToRegistry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;

using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit.Settings
{
    /// <summary>
    /// Summary description for ControlCurves.
    /// </summary>
    class ControlCurvesOrbit : UserControl, qualelia.View.Utility.IViewPropertyControl2, qualelia.View.Utility.IViewPropertyControl, IControlItem, qualelia.Client.View.IApplyToPreferencesControl
    {
        public ControlCurvesOrbit(ControlDialogInfo info, ManagerSettings managerSettings, CurveSettings settings)
        {
            // info must be assigned before Construct, which reads info.Preferences, info.Offline
            // and info.Host at once; the null orbit info makes Construct query it through
            // RefreshOrbitInfo.
            this.info = info;
            Construct(managerSettings, settings, null);
        }

        /// <summary>
        /// The order is required: InitializeComponent creates every widget touched below, and
        /// settings must be stored before RefreshOrbitInfo and LoadXAxis/LoadYAxis read it.
        /// </summary>
        public void Construct(ManagerSettings managerSettings,
                              CurveSettings settings, OrbitInfo orbitInfo)
        {
            InitializeComponent();

            // disable events
            bConstructingOrLoading = true;

            // These widgets map to name, position and axis fields that SaveProperties leaves alone
            // when applying to preferences.
            if (info.Preferences)
            {
                cbyAxis.Visible = false;
                cbxAxis.Visible = false;
                lbValueAxis.Visible = false;
                lbBaseAxis.Visible = false;
                lbRange.Visible = false;
                numDrawPosition.Visible = false;
                lbDrawPos.Visible = false;
            }
            else
            {
                // DropDownList lets the user pick only an existing axis entry, never type free
                // text.
                cbyAxis.DropDownStyle = ComboBoxStyle.DropDownList;
                cbxAxis.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            // Offline mode also skips LoadOrbitCombo below, so comboOrbit stays null;
            // LoadProperties and SaveProperties test for that.
            if (info.Offline)
            {
                lbOrbitModule.Visible = false;
                tbOrbitModule.Visible = false;
            }

            // init data
            this.managerSettings = managerSettings;
            this.settings = settings;

            // obtain references to scales
            xAxisSettings = managerSettings.abSettings;
            yAxisSettings = managerSettings.acSettings;
            // resSettings.colorPool is the palette: its length sets the number of color items and
            // its entries are painted by cbColor_DrawItem.
            resSettings = managerSettings.resourceSettings;

            // A caller-supplied orbit info avoids a host lookup; otherwise it is built from the
            // current module id.
            if (orbitInfo != null)
                this.orbitInfo = orbitInfo;
            else
                RefreshOrbitInfo();

            if (!info.Offline) LoadOrbitCombo();
            // Both loaders return at once in preferences mode, leaving comboOrbit and
            // comboResetSignal null there.
            LoadResetSignal();
           
            // Each loader clamps the stored axis index, e.g. 3 axes and XAxis 5 give XAxis 2.
            LoadXAxis();
            LoadYAxis();

            numDrawPosition.Increment = 1;

            // fixate colors
            UpdateColorCombo(cbColorOrbit, -1);
            // -1 fills the combos without selecting anything; the real indices are applied in
            // LoadProperties through UpdateColorCombos.
            UpdateColorCombo(cbColorCenterline, -1);
            UpdateColorCombo(cbColorKeyphasor, -1);
            UpdateColorCombo(cbColorSpeedStep, -1);

            UpdateVisibility();

            bConstructingOrLoading = false;
        }

        /// <summary>
        /// The as-cast yields null for non-orbit specific settings, and every caller dereferences
        /// the result directly, so an orbit instance is a precondition.
        /// </summary>
        protected SpecificOrbitSettings SpecificOrbitSettings
        {
            get { return settings.SpecificSettings as SpecificOrbitSettings; }
        }

        private void UpdateColorCombos()
        {
            // The orbit color sits on CurveSettings itself; the other three live on the
            // orbit-specific settings.
            UpdateColorCombo(cbColorOrbit, settings.ColorIndexOrbit);
            UpdateColorCombo(cbColorCenterline, SpecificOrbitSettings.ColorIndexCenterline);
            UpdateColorCombo(cbColorKeyphasor, SpecificOrbitSettings.ColorIndexKeyphasor);
            UpdateColorCombo(cbColorSpeedStep, SpecificOrbitSettings.ColorIndexSpeedSteps);
        }

        /// <summary>
        /// Generates a combobox for the colors to be chosen.
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="selectedColorIndex"></param>
        private void UpdateColorCombo(ComboBox cb, int selectedColorIndex)
        {
            // Items are empty strings painted by owner draw, so item index equals palette index;
            // after Clear the selection is -1, and an out-of-range index keeps it -1, which
            // SaveProperties then writes back.
            cb.Items.Clear();
            cb.DrawItem += new DrawItemEventHandler(cbColor_DrawItem);

            // The counter is advanced inside the body; the loop adds one item per palette color.
            for (int n = 0; n < resSettings.colorPool.Length; )
            {
                cb.Items.Add("");
                n++;
            }

            if (selectedColorIndex >= 0 && selectedColorIndex < resSettings.colorPool.Length)
                cb.SelectedIndex = selectedColorIndex;
        }

        #region IViewProperyControl members

        public void Selected()
        {
            // Selected and UnSelected pair up: loading on entry, saving on exit.
            LoadProperties();
        }

        public void UnSelected()
        {
            SaveProperties();
        }

        #endregion

        #region Events

        private void view_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo info = view.CalcHitInfo(e.X, e.Y);
            // Clicking the row indicator first closes the editor so its value is posted, then
            // UpdateCurrentRow commits the row; in the other order the pending edit would not be
            // included.
            if (info.HitTest == GridHitTest.RowIndicator)
            {
                // fix opened editor so that it doesnt refresh the focused cell
                view.CloseEditor();
                view.UpdateCurrentRow();
            }
        }

        #endregion

        #region Custom Methods

        private void UpdateVisibility()
        {
            gbOrbit.Visible = true;
            // Axis combos are shown but never editable here; the name box is disabled offline.
            cbxAxis.Enabled = false;
            cbyAxis.Enabled = false;
            tbChangeName.Enabled = !info.Offline;

            if (info.Preferences)
            {
                tbOrbitModule.Visible = false;
                cbResetSignal.Visible = false;
                lbOrbitModule.Visible = false;
                gbMisc.Visible = false;
            }
        }

        /// <summary>
        /// Replaces the orbit module search box with an orbit module tree-combo.
        /// </summary>
        private void LoadOrbitCombo()
        {
            if (info.Preferences)
                return;

            // A direct cast, unlike the as-cast in ReplaceWithChannelTreeCombobox, so a host
            // without IViewHost2 throws here.
            comboOrbit = new ChannelTreeCombobox((IViewHost2)info.Host);
            comboOrbit.Tree.Filter = ChannelTreeFilter.OrbitOutputSignals;
            // The new combo copies the placeholder's layout and tab order and takes its slot;
            // afterwards tbOrbitModule is touched only by UpdateVisibility in preferences mode,
            // where this replacement never happens.
            comboOrbit.Bounds = tbOrbitModule.Bounds;
            comboOrbit.Anchor = tbOrbitModule.Anchor;
            comboOrbit.TabIndex = tbOrbitModule.TabIndex;
            gbOrbit.Controls.Remove(tbOrbitModule);
            gbOrbit.Controls.Add(comboOrbit);
            comboOrbit.Tree.AfterSelectionChanged += Tree_AfterOrbitSelectionChanged;

            tbOrbitModule.Dispose();
        }

        private void LoadResetSignal()
        {
            if (info.Preferences)
                return;

            // The special node gives the reset-signal picker an explicit "unassigned" entry next
            // to output and status signals.
            comboResetSignal = ReplaceWithChannelTreeCombobox(cbResetSignal, ChannelTreeFilter.OutputSignals | ChannelTreeFilter.StatusSignals, qualelia.View.Orbit.Properties.Resources.Unassigned, qualelia.View.Orbit.Properties.Resources.error_smaller, info.Host);
        }

        private ChannelTreeCombobox ReplaceWithChannelTreeCombobox(Control ctrl, ChannelTreeFilter filter, string specialNodeString, Image image, IViewHost host)
        {
            // With the as-cast a host lacking IViewHost2 passes null to the combo. The control
            // being replaced must already have a parent.
            ChannelTreeCombobox ctc = new ChannelTreeCombobox(host as IViewHost2);
            ctc.AddSpecialNode(string.Empty, specialNodeString, image);
            ctc.Location = ctrl.Location;
            ctc.Size = ctrl.Size;
            ctc.TabIndex = ctrl.TabIndex;
            ctc.Anchor = ctrl.Anchor;
            ctc.MultiSource = true;
            ctc.Tree.Filter = filter;

            // The placeholder is removed from its parent before being disposed, so the parent
            // never holds a disposed child.
            Control parent = ctrl.Parent;
            parent.Controls.Remove(ctrl);
            parent.Controls.Add(ctc);
            ctrl.Dispose();
            return ctc;
        }

        /// <summary>
        /// Checks validity of selection and forces refresh if needed.
        /// </summary>
        private void Tree_AfterOrbitSelectionChanged(object sender, EventArgs e)
        {
            // corner case: if no orbit module is selected
            // we managed to get here prior to exiting the console
            if (comboOrbit == null)
                return;

            string newModuleId = comboOrbit.ChannelId;
            // Reselecting the current module does nothing, which also ends any re-entry caused by
            // setting ChannelId below or in LoadProperties.
            if (settings.SpecificSettings.Id == newModuleId)
                return;

            IChannelIdParser parser = info.Host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            // Only ids the parser classifies as orbit modules are accepted; without a parser
            // service every choice is reverted.
            if (parser != null && parser.GetChannelType(newModuleId) == ChannelType.OrbitModule)
            {
                // save output values of current module ID; alike to save before closing the console
                SaveProperties();
                // SaveProperties has already copied comboOrbit.ChannelId into Id; this sets it
                // explicitly before RefreshOrbitInfo reads it, and LoadProperties then shows the
                // new module's values.
                settings.SpecificSettings.Id = newModuleId;
                // we might have a new ID now; refresh info
                RefreshOrbitInfo();
                LoadProperties();
            }
            else
            {
                // don't allow a branch to be selected
                // reset
                comboOrbit.ChannelId = settings.SpecificSettings.Id;
            }
        }

        /// <summary>
        /// Builds orbit info for the current module id through the host; during construction or
        /// loading it skips UpdateVisibility because both callers run it at their end.
        /// </summary>
        public void RefreshOrbitInfo()
        {
            OrbitClientInfo clientInfo = new OrbitClientInfo();
            AcManager.UpdateClientInfo(settings.SpecificSettings.Id, clientInfo, info.Host);
            orbitInfo = clientInfo.OrbitInfo;

            // update control visibility
            if (!bConstructingOrLoading)
                UpdateVisibility();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Nothing in this class assigns bValid after its initializer, so this returns true.
        /// </summary>
        public bool Valid
        {
            get { return bValid; }
        }

        #endregion

        #region IViewPropertyControl Members

        /// <summary>
        /// Loads all the relevant parameters from the curve settings.
        /// </summary>
        public void LoadProperties()
        {
            // Raised for the whole load; RefreshOrbitInfo checks it, but the ValueChanged and
            // TextChanged handlers do not.
            bConstructingOrLoading = true;

            // update the initial ticks (handling unit changes)
            // based on information from the unimpeached managerSettings
            if (info.Preferences == false)
            {
                // Ticks are updated before the axis combos are rebound so their entries reflect
                // current units.
                AbManager.UpdateInitialTicks(managerSettings.abSettings, managerSettings.acSettings, info.Host);

                // These two assignments fire numDrawPosition_ValueChanged and
                // tbChangeName_TextChanged, which write the same values back and refresh the
                // parent tree node.
                numDrawPosition.Value = settings.DrawPosition;
                tbChangeName.Text = settings.Name;

                // find the selected scale - update its labels if needed
                LoadXAxis();
                LoadYAxis();
                // With an empty axis list the clamp gives -1, which clears the combo's selection.
                if (settings.XAxis > cbxAxis.Items.Count - 1)
                    settings.XAxis = cbxAxis.Items.Count - 1;    // the fail safe
                cbxAxis.SelectedIndex = settings.XAxis;

                if (settings.YAxis > cbyAxis.Items.Count - 1)
                    settings.YAxis = cbyAxis.Items.Count - 1;    // the fail safe
                cbyAxis.SelectedIndex = settings.YAxis;
            }

            UpdateColorCombos();

            numPenWidthOrbit.SetValue(settings.PenWidthOrbit);
            numPenWidthCenterline.SetValue(SpecificOrbitSettings.PenWidthCenterline);
            numPenWidthKeyphasor.SetValue(SpecificOrbitSettings.PenWidthKeyphasor);
            numPenWidthSpeedStepColor.SetValue(SpecificOrbitSettings.PenwidthSpeedsteps);
            numCenterlineBufferSize.SetValue(settings.BufferSize);
            cbShowSensors.Checked = SpecificOrbitSettings.ShowSensors;

            cbShowOrbit.Checked = settings.ShowOrbitOrCircle;
            cbShowCenterline.Checked = SpecificOrbitSettings.ShowCenterline;
            cbShowKeyphasor.Checked = SpecificOrbitSettings.ShowKeyphasor;
            cbSpeedStepLabels.Checked = SpecificOrbitSettings.ShowSpeedStepLabels;
            cbEnableSpeedsteps.Checked = SpecificOrbitSettings.EnableSpeedSteps;
            numSpeedStepRPM.SetValue(SpecificOrbitSettings.SpeedStepRPM);
            // Both radios are set explicitly; if neither direction matches, both are cleared and
            // SaveProperties then stores Up, since it tests only radioRunDown.
            radioRunDown.Checked = SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Down;
            radioRunUp.Checked = SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Up;

            if (!info.Preferences)
            {
                if (comboOrbit != null)
                    comboOrbit.ChannelId = SpecificOrbitSettings.Id;

                // comboResetSignal exists only outside preferences mode, which this branch
                // guarantees.
                comboResetSignal.ChannelId = SpecificOrbitSettings.SpeedStepResetSignal;
            }

            numSkipResults.SetValue(settings.NrToSkip);
            cbEnableResultSkipping.Checked = settings.EnableResultSkipping;

            // Runs after the X-axis selection is set, since it reads cbxAxis.SelectedIndex.
            UpdateBaseAxisRangeLabels();
            UpdateVisibility();

            gbOverview.Text = qualelia.View.Orbit.Properties.Resources.Curve + " '" + settings.Name + "'";

            bConstructingOrLoading = false;
        }

        /// <summary>
        /// Saves all the properties of this control to the given curve settings.
        /// </summary>
        public void SaveProperties()
        {
            // Saves into the live settings, in the mode of this dialog.
            SaveProperties(settings, info.Preferences);
        }

        /// <summary>
        /// Called with live settings or, from ApplyToPreferences, with a fresh object; an empty
        /// name box keeps the old name.
        /// </summary>
        public void SaveProperties(CurveSettings curveSettings, bool bApplyToPreferences)
        {
            if (!bApplyToPreferences)
            {
                if (!string.IsNullOrEmpty(tbChangeName.Text))
                    curveSettings.Name = tbChangeName.Text;
                curveSettings.DrawPosition = (int)numDrawPosition.Value;
                curveSettings.XAxis = cbxAxis.SelectedIndex;
                curveSettings.YAxis = cbyAxis.SelectedIndex;
            }

            SpecificOrbitSettings sos = curveSettings.SpecificSettings as SpecificOrbitSettings;

            // A combo with no selection stores -1 here.
            curveSettings.ColorIndexOrbit = cbColorOrbit.SelectedIndex;
            // Pen-width boxes allow 0 to 90.
            curveSettings.PenWidthOrbit = (int)Convert.ToInt32(numPenWidthOrbit.Value);

            sos.ShowSensors = cbShowSensors.Checked;

            sos.ColorIndexCenterline = cbColorCenterline.SelectedIndex;
            sos.PenWidthCenterline = (int)Convert.ToInt32(numPenWidthCenterline.Value);

            sos.ColorIndexKeyphasor = cbColorKeyphasor.SelectedIndex;
            sos.PenWidthKeyphasor = (int)Convert.ToInt32(numPenWidthKeyphasor.Value);

            sos.ColorIndexSpeedSteps = cbColorSpeedStep.SelectedIndex;
            sos.PenwidthSpeedsteps = (int)Convert.ToInt32(numPenWidthSpeedStepColor.Value);

            // The buffer box allows 1 to 10000.
            curveSettings.BufferSize = (int)numCenterlineBufferSize.Value;

            curveSettings.ShowOrbitOrCircle = cbShowOrbit.Checked;
            sos.ShowCenterline = cbShowCenterline.Checked;
            sos.ShowKeyphasor = cbShowKeyphasor.Checked;
            sos.ShowSpeedStepLabels = cbSpeedStepLabels.Checked;
            sos.EnableSpeedSteps = cbEnableSpeedsteps.Checked;
            // The RPM box has 3 decimals, range 0.001 to 100000; the decimal is widened to double.
            sos.SpeedStepRPM = (double)numSpeedStepRPM.Value;
            sos.SpeedStepDirection = radioRunDown.Checked ? SpeedDirection.Down : SpeedDirection.Up;

            // Module and reset-signal channel ids belong to one concrete curve, so preferences
            // never receive them.
            if (!bApplyToPreferences)
            {
                if (comboOrbit != null)
                    curveSettings.SpecificSettings.Id = comboOrbit.ChannelId;

                sos.SpeedStepResetSignal = comboResetSignal.ChannelId;
            }

            // The skip box allows 0 to 99.
            curveSettings.NrToSkip = (int)numSkipResults.Value;
            curveSettings.EnableResultSkipping = cbEnableResultSkipping.Checked;

            // Only the preferences path persists; live settings are kept in memory by the caller.
            if (bApplyToPreferences)
                curveSettings.SaveToRegistry();
        }

        /// <summary>
        /// Is done, when user presses Cancel.
        /// </summary>
        public void CancelProperties()
        {
        }

        /// <summary>
        /// Neither cancel nor close undo anything; name and draw position were already written into
        /// settings when edited.
        /// </summary>
        public void CloseProperties()
        {
        }

        /// <summary>
        /// Loads the scaleSettings into the combobox.
        /// </summary>
        void LoadXAxis()
        {
            // first clear if necessary - needed for language change
            cbxAxis.DataSource = null;
            // Binding a list makes the combo select its first entry; the stored index then
            // overrides that.
            cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;

            if (settings.XAxis > cbxAxis.Items.Count - 1)
                settings.XAxis = cbxAxis.Items.Count - 1;    // the fail safe
            cbxAxis.SelectedIndex = settings.XAxis;
        }

        void LoadYAxis()
        {
            // first clear if necessary - needed for language change
            cbyAxis.DataSource = null;
            // Same clamp as for X, e.g. 2 axes and YAxis 4 give YAxis 1.
            cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;

            if (settings.YAxis > cbyAxis.Items.Count - 1)
                settings.YAxis = cbyAxis.Items.Count - 1;    // the fail safe
            cbyAxis.SelectedIndex = settings.YAxis;
        }

        #endregion

        #region widget events

        private void cbColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Indices outside the palette, including the -1 used for an empty edit area, draw
            // nothing.
            if (e.Index < 0 || e.Index >= resSettings.colorPool.Length)
                return;

            using (Brush brushColor = new SolidBrush(resSettings.colorPool[e.Index]))
            {
                // The swatch is inset 2 px per side, e.g. 100x16 bounds give a 96x12 rectangle.
                e.Graphics.FillRectangle(brushColor, Rectangle.Inflate(e.Bounds, -2, -2));
            }
        }

        private void ControlCurves_Leave(object sender, System.EventArgs e)
        {
            // Leaving the control saves, so edits are kept even without UnSelected.
            SaveProperties();
        }

        private void tbChangeName_TextChanged(object sender, System.EventArgs e)
        {
            // The name is written live; the caption doubles each & so a name like "A&B" shows
            // literally instead of as a mnemonic.
            settings.Name = tbChangeName.Text;
            gbOverview.Text = qualelia.View.Orbit.Properties.Resources.Curve + " '" + settings.Name.Replace("&", "&&") + "'";

            // Outside a properties form the tree refresh is skipped.
            FDPropertiesForm pf = this.ParentForm as FDPropertiesForm;
            if (pf != null)
                pf.UpdateItemNameOfSelectedNode();
        }

        /// <summary>
        /// Update base axis range labels.
        /// </summary>
        void UpdateBaseAxisRangeLabels()
        {
            // With no axis selected the previous range text stays.
            var selectedIndex = cbxAxis.SelectedIndex;
            if (selectedIndex >= 0)
            {
                var axisSettings = managerSettings.abSettings.AxisSettingsList[selectedIndex];
                // The range resource is formatted with the axis's manual minimum and maximum.
                lbRange.Text = string.Format(qualelia.View.Orbit.Properties.Resources.Range, axisSettings.ManualMin, axisSettings.ManualMax);
            }
        }

        private void numDrawPosition_ValueChanged(object sender, EventArgs e)
        {
            // Written immediately, like the name, so the tree node label can follow it.
            settings.DrawPosition = (int)numDrawPosition.Value;

            FDPropertiesForm pf = this.ParentForm as FDPropertiesForm;
            if (pf != null)
                pf.UpdateItemNameOfSelectedNode();
        }

        #endregion

        #region IControlItem

        public IItemSettings ItemSettings
        {
            // Returns the live object edited by this control, not a copy.
            get { return settings; }
        }

        public void ApplyToPreferences()
        {
            // A fresh orbit-mode CurveSettings receives only the look and behavior fields and is
            // persisted; the live settings stay untouched.
            SaveProperties(new CurveSettings(
                                new AcSettings(OrbitView.ViewMode.Orbit),
                                OrbitView.ViewMode.Orbit),
                            true);
        }

        public bool CanApplyToPreferences()
        {
            // Applying to preferences is offered unconditionally.
            return true;
        }

        #endregion

        #region Private members

        /// <summary>
        /// The live curve settings, shared with the caller and mutated both by SaveProperties and
        /// by the name and position handlers.
        /// </summary>
        private CurveSettings settings;
        private AbSettings xAxisSettings;
        private AcSettings yAxisSettings;
        private ResourceSettings resSettings;
        private ManagerSettings managerSettings;

        // true if constructing or loading properties, then events are disabled
        private bool bConstructingOrLoading = false;
        /// <summary>
        /// Backs Valid.
        /// </summary>
        private bool bValid = true;

        /// <summary>
        /// Null in preferences or offline mode.
        /// </summary>
        private ChannelTreeCombobox comboOrbit;
        /// <summary>
        /// Null in preferences mode.
        /// </summary>
        private ChannelTreeCombobox comboResetSignal;
        private ControlDialogInfo info;
        /// <summary>
        /// Set in Construct or by RefreshOrbitInfo.
        /// </summary>
        private cytaRio.Shared.Inspectra.OrbitInfo orbitInfo;

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbOverview;
		private System.Windows.Forms.Label lbName;
		private System.Windows.Forms.TextBox tbChangeName;
		private System.Windows.Forms.ComboBox cbyAxis;
		private System.Windows.Forms.ComboBox cbxAxis;
        private System.Windows.Forms.Label lbValueAxis;
		private System.Windows.Forms.Label lbBaseAxis;
		private System.Windows.Forms.GroupBox gbMisc;
		private System.Windows.Forms.Label lbDrawPos;
		/// <summary>
		/// Range -100000 to 100000, as set in InitializeComponent.
		/// </summary>
		private ImmediateNumericUpDown numDrawPosition;
		private System.Windows.Forms.Label lbRange;
        private System.Windows.Forms.GroupBox gbVisuals;
        private System.Windows.Forms.ComboBox cbColorOrbit;
		private System.Windows.Forms.GroupBox gbOrbit;
		private System.Windows.Forms.Label lbOrbitModule;
		private System.Windows.Forms.TextBox tbOrbitModule;
        private System.Windows.Forms.ToolTip tTOpacity;
        private FormattedNumericUpDown numPenWidthOrbit;
        private System.Windows.Forms.Label lbTicknessOrbit;
        private System.Windows.Forms.Label lbPx2;
        private FormattedNumericUpDown numSkipResults;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbColorCenterline;
        private System.Windows.Forms.GroupBox gbSpeedSteps;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private FormattedNumericUpDown numPenWidthKeyphasor;
        private FormattedNumericUpDown numPenWidthCenterline;
        private System.Windows.Forms.ComboBox cbColorKeyphasor;
        private System.Windows.Forms.CheckBox cbEnableSpeedsteps;
        private System.Windows.Forms.RadioButton radioRunDown;
        private System.Windows.Forms.RadioButton radioRunUp;
        private System.Windows.Forms.Label lbBufferSize;
        private System.Windows.Forms.CheckBox cbShowKeyphasor;
        private System.Windows.Forms.CheckBox cbShowCenterline;
        private System.Windows.Forms.CheckBox cbShowOrbit;
        private FormattedNumericUpDown numCenterlineBufferSize;
        private FormattedNumericUpDown numSpeedStepRPM;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbRPM;
        private System.Windows.Forms.CheckBox cbEnableResultSkipping;
        private System.Windows.Forms.CheckBox cbSpeedStepLabels;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbColorSpeedStep;
        private FormattedNumericUpDown numPenWidthSpeedStepColor;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbResetSignal;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbShowSensors;

        #endregion

        #region Form Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components such as the tooltip before the base control.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only numDrawPosition.ValueChanged, tbChangeName.TextChanged and Leave are wired here;
        /// color-combo drawing is attached in UpdateColorCombo.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCurvesOrbit));
			this.gbOverview = new System.Windows.Forms.GroupBox();
			this.gbSpeedSteps = new System.Windows.Forms.GroupBox();
			this.cbResetSignal = new System.Windows.Forms.ComboBox();
			this.cbSpeedStepLabels = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.cbColorSpeedStep = new System.Windows.Forms.ComboBox();
			this.numPenWidthSpeedStepColor = new qualelia.View.Utility.FormattedNumericUpDown();
			this.numSpeedStepRPM = new qualelia.View.Utility.FormattedNumericUpDown();
			this.cbEnableSpeedsteps = new System.Windows.Forms.CheckBox();
			this.radioRunDown = new System.Windows.Forms.RadioButton();
			this.radioRunUp = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.lbRPM = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.gbVisuals = new System.Windows.Forms.GroupBox();
			this.lbBufferSize = new System.Windows.Forms.Label();
			this.cbShowKeyphasor = new System.Windows.Forms.CheckBox();
			this.cbShowCenterline = new System.Windows.Forms.CheckBox();
			this.cbShowOrbit = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbPx2 = new System.Windows.Forms.Label();
			this.numPenWidthKeyphasor = new qualelia.View.Utility.FormattedNumericUpDown();
			this.numPenWidthCenterline = new qualelia.View.Utility.FormattedNumericUpDown();
			this.numCenterlineBufferSize = new qualelia.View.Utility.FormattedNumericUpDown();
			this.numPenWidthOrbit = new qualelia.View.Utility.FormattedNumericUpDown();
			this.lbTicknessOrbit = new System.Windows.Forms.Label();
			this.cbColorKeyphasor = new System.Windows.Forms.ComboBox();
			this.cbColorCenterline = new System.Windows.Forms.ComboBox();
			this.cbColorOrbit = new System.Windows.Forms.ComboBox();
			this.gbOrbit = new System.Windows.Forms.GroupBox();
			this.numSkipResults = new qualelia.View.Utility.FormattedNumericUpDown();
			this.lbOrbitModule = new System.Windows.Forms.Label();
			this.cbEnableResultSkipping = new System.Windows.Forms.CheckBox();
			this.tbOrbitModule = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gbMisc = new System.Windows.Forms.GroupBox();
			this.lbRange = new System.Windows.Forms.Label();
			this.numDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
			this.cbyAxis = new System.Windows.Forms.ComboBox();
			this.lbDrawPos = new System.Windows.Forms.Label();
			this.cbxAxis = new System.Windows.Forms.ComboBox();
			this.tbChangeName = new System.Windows.Forms.TextBox();
			this.lbValueAxis = new System.Windows.Forms.Label();
			this.lbName = new System.Windows.Forms.Label();
			this.lbBaseAxis = new System.Windows.Forms.Label();
			this.tTOpacity = new System.Windows.Forms.ToolTip(this.components);
			this.cbShowSensors = new System.Windows.Forms.CheckBox();
			this.gbOverview.SuspendLayout();
			this.gbSpeedSteps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthSpeedStepColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpeedStepRPM)).BeginInit();
			this.gbVisuals.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthKeyphasor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthCenterline)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCenterlineBufferSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthOrbit)).BeginInit();
			this.gbOrbit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSkipResults)).BeginInit();
			this.gbMisc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// gbOverview
			// 
			this.gbOverview.Controls.Add(this.gbSpeedSteps);
			this.gbOverview.Controls.Add(this.gbVisuals);
			this.gbOverview.Controls.Add(this.gbOrbit);
			this.gbOverview.Controls.Add(this.gbMisc);
			resources.ApplyResources(this.gbOverview, "gbOverview");
			this.gbOverview.Name = "gbOverview";
			this.gbOverview.TabStop = false;
			// 
			// gbSpeedSteps
			// 
			this.gbSpeedSteps.Controls.Add(this.cbResetSignal);
			this.gbSpeedSteps.Controls.Add(this.cbSpeedStepLabels);
			this.gbSpeedSteps.Controls.Add(this.label10);
			this.gbSpeedSteps.Controls.Add(this.label11);
			this.gbSpeedSteps.Controls.Add(this.label9);
			this.gbSpeedSteps.Controls.Add(this.cbColorSpeedStep);
			this.gbSpeedSteps.Controls.Add(this.numPenWidthSpeedStepColor);
			this.gbSpeedSteps.Controls.Add(this.numSpeedStepRPM);
			this.gbSpeedSteps.Controls.Add(this.cbEnableSpeedsteps);
			this.gbSpeedSteps.Controls.Add(this.radioRunDown);
			this.gbSpeedSteps.Controls.Add(this.radioRunUp);
			this.gbSpeedSteps.Controls.Add(this.label2);
			this.gbSpeedSteps.Controls.Add(this.label15);
			this.gbSpeedSteps.Controls.Add(this.lbRPM);
			this.gbSpeedSteps.Controls.Add(this.label8);
			resources.ApplyResources(this.gbSpeedSteps, "gbSpeedSteps");
			this.gbSpeedSteps.Name = "gbSpeedSteps";
			this.gbSpeedSteps.TabStop = false;
			// 
			// cbResetSignal
			// 
			this.cbResetSignal.FormattingEnabled = true;
			resources.ApplyResources(this.cbResetSignal, "cbResetSignal");
			this.cbResetSignal.Name = "cbResetSignal";
			// 
			// cbSpeedStepLabels
			// 
			resources.ApplyResources(this.cbSpeedStepLabels, "cbSpeedStepLabels");
			this.cbSpeedStepLabels.Name = "cbSpeedStepLabels";
			this.cbSpeedStepLabels.UseVisualStyleBackColor = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// cbColorSpeedStep
			// 
			this.cbColorSpeedStep.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbColorSpeedStep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbColorSpeedStep.FormattingEnabled = true;
			resources.ApplyResources(this.cbColorSpeedStep, "cbColorSpeedStep");
			this.cbColorSpeedStep.Name = "cbColorSpeedStep";
			// 
			// numPenWidthSpeedStepColor
			// 
			resources.ApplyResources(this.numPenWidthSpeedStepColor, "numPenWidthSpeedStepColor");
			this.numPenWidthSpeedStepColor.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.numPenWidthSpeedStepColor.Name = "numPenWidthSpeedStepColor";
			this.numPenWidthSpeedStepColor.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			// 
			// numSpeedStepRPM
			// 
			this.numSpeedStepRPM.DecimalPlaces = 3;
			resources.ApplyResources(this.numSpeedStepRPM, "numSpeedStepRPM");
			this.numSpeedStepRPM.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.numSpeedStepRPM.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.numSpeedStepRPM.Name = "numSpeedStepRPM";
			this.numSpeedStepRPM.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			this.numSpeedStepRPM.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// cbEnableSpeedsteps
			// 
			resources.ApplyResources(this.cbEnableSpeedsteps, "cbEnableSpeedsteps");
			this.cbEnableSpeedsteps.Name = "cbEnableSpeedsteps";
			this.cbEnableSpeedsteps.UseVisualStyleBackColor = true;
			// 
			// radioRunDown
			// 
			resources.ApplyResources(this.radioRunDown, "radioRunDown");
			this.radioRunDown.Name = "radioRunDown";
			this.radioRunDown.TabStop = true;
			this.radioRunDown.UseVisualStyleBackColor = true;
			// 
			// radioRunUp
			// 
			resources.ApplyResources(this.radioRunUp, "radioRunUp");
			this.radioRunUp.Name = "radioRunUp";
			this.radioRunUp.TabStop = true;
			this.radioRunUp.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// lbRPM
			// 
			resources.ApplyResources(this.lbRPM, "lbRPM");
			this.lbRPM.Name = "lbRPM";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// gbVisuals
			// 
			this.gbVisuals.Controls.Add(this.lbBufferSize);
			this.gbVisuals.Controls.Add(this.cbShowSensors);
			this.gbVisuals.Controls.Add(this.cbShowKeyphasor);
			this.gbVisuals.Controls.Add(this.cbShowCenterline);
			this.gbVisuals.Controls.Add(this.cbShowOrbit);
			this.gbVisuals.Controls.Add(this.label7);
			this.gbVisuals.Controls.Add(this.label6);
			this.gbVisuals.Controls.Add(this.label3);
			this.gbVisuals.Controls.Add(this.label4);
			this.gbVisuals.Controls.Add(this.lbPx2);
			this.gbVisuals.Controls.Add(this.numPenWidthKeyphasor);
			this.gbVisuals.Controls.Add(this.numPenWidthCenterline);
			this.gbVisuals.Controls.Add(this.numCenterlineBufferSize);
			this.gbVisuals.Controls.Add(this.numPenWidthOrbit);
			this.gbVisuals.Controls.Add(this.lbTicknessOrbit);
			this.gbVisuals.Controls.Add(this.cbColorKeyphasor);
			this.gbVisuals.Controls.Add(this.cbColorCenterline);
			this.gbVisuals.Controls.Add(this.cbColorOrbit);
			resources.ApplyResources(this.gbVisuals, "gbVisuals");
			this.gbVisuals.Name = "gbVisuals";
			this.gbVisuals.TabStop = false;
			// 
			// lbBufferSize
			// 
			resources.ApplyResources(this.lbBufferSize, "lbBufferSize");
			this.lbBufferSize.Name = "lbBufferSize";
			// 
			// cbShowKeyphasor
			// 
			resources.ApplyResources(this.cbShowKeyphasor, "cbShowKeyphasor");
			this.cbShowKeyphasor.Name = "cbShowKeyphasor";
			this.cbShowKeyphasor.UseVisualStyleBackColor = true;
			// 
			// cbShowCenterline
			// 
			resources.ApplyResources(this.cbShowCenterline, "cbShowCenterline");
			this.cbShowCenterline.Name = "cbShowCenterline";
			this.cbShowCenterline.UseVisualStyleBackColor = true;
			// 
			// cbShowOrbit
			// 
			resources.ApplyResources(this.cbShowOrbit, "cbShowOrbit");
			this.cbShowOrbit.Name = "cbShowOrbit";
			this.cbShowOrbit.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// lbPx2
			// 
			resources.ApplyResources(this.lbPx2, "lbPx2");
			this.lbPx2.Name = "lbPx2";
			// 
			// numPenWidthKeyphasor
			// 
			resources.ApplyResources(this.numPenWidthKeyphasor, "numPenWidthKeyphasor");
			this.numPenWidthKeyphasor.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.numPenWidthKeyphasor.Name = "numPenWidthKeyphasor";
			this.numPenWidthKeyphasor.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			// 
			// numPenWidthCenterline
			// 
			resources.ApplyResources(this.numPenWidthCenterline, "numPenWidthCenterline");
			this.numPenWidthCenterline.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.numPenWidthCenterline.Name = "numPenWidthCenterline";
			this.numPenWidthCenterline.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			// 
			// numCenterlineBufferSize
			// 
			resources.ApplyResources(this.numCenterlineBufferSize, "numCenterlineBufferSize");
			this.numCenterlineBufferSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numCenterlineBufferSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numCenterlineBufferSize.Name = "numCenterlineBufferSize";
			this.numCenterlineBufferSize.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			this.numCenterlineBufferSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// numPenWidthOrbit
			// 
			resources.ApplyResources(this.numPenWidthOrbit, "numPenWidthOrbit");
			this.numPenWidthOrbit.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.numPenWidthOrbit.Name = "numPenWidthOrbit";
			this.numPenWidthOrbit.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			// 
			// lbTicknessOrbit
			// 
			resources.ApplyResources(this.lbTicknessOrbit, "lbTicknessOrbit");
			this.lbTicknessOrbit.Name = "lbTicknessOrbit";
			// 
			// cbColorKeyphasor
			// 
			this.cbColorKeyphasor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbColorKeyphasor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbColorKeyphasor.FormattingEnabled = true;
			resources.ApplyResources(this.cbColorKeyphasor, "cbColorKeyphasor");
			this.cbColorKeyphasor.Name = "cbColorKeyphasor";
			// 
			// cbColorCenterline
			// 
			this.cbColorCenterline.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbColorCenterline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbColorCenterline.FormattingEnabled = true;
			resources.ApplyResources(this.cbColorCenterline, "cbColorCenterline");
			this.cbColorCenterline.Name = "cbColorCenterline";
			// 
			// cbColorOrbit
			// 
			this.cbColorOrbit.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbColorOrbit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbColorOrbit.FormattingEnabled = true;
			resources.ApplyResources(this.cbColorOrbit, "cbColorOrbit");
			this.cbColorOrbit.Name = "cbColorOrbit";
			// 
			// gbOrbit
			// 
			this.gbOrbit.Controls.Add(this.numSkipResults);
			this.gbOrbit.Controls.Add(this.lbOrbitModule);
			this.gbOrbit.Controls.Add(this.cbEnableResultSkipping);
			this.gbOrbit.Controls.Add(this.tbOrbitModule);
			this.gbOrbit.Controls.Add(this.label1);
			resources.ApplyResources(this.gbOrbit, "gbOrbit");
			this.gbOrbit.Name = "gbOrbit";
			this.gbOrbit.TabStop = false;
			// 
			// numSkipResults
			// 
			resources.ApplyResources(this.numSkipResults, "numSkipResults");
			this.numSkipResults.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.numSkipResults.Name = "numSkipResults";
			this.numSkipResults.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
			this.numSkipResults.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lbOrbitModule
			// 
			resources.ApplyResources(this.lbOrbitModule, "lbOrbitModule");
			this.lbOrbitModule.Name = "lbOrbitModule";
			// 
			// cbEnableResultSkipping
			// 
			resources.ApplyResources(this.cbEnableResultSkipping, "cbEnableResultSkipping");
			this.cbEnableResultSkipping.Name = "cbEnableResultSkipping";
			this.cbEnableResultSkipping.UseVisualStyleBackColor = true;
			// 
			// tbOrbitModule
			// 
			resources.ApplyResources(this.tbOrbitModule, "tbOrbitModule");
			this.tbOrbitModule.Name = "tbOrbitModule";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// gbMisc
			// 
			this.gbMisc.Controls.Add(this.lbRange);
			this.gbMisc.Controls.Add(this.numDrawPosition);
			this.gbMisc.Controls.Add(this.cbyAxis);
			this.gbMisc.Controls.Add(this.lbDrawPos);
			this.gbMisc.Controls.Add(this.cbxAxis);
			this.gbMisc.Controls.Add(this.tbChangeName);
			this.gbMisc.Controls.Add(this.lbValueAxis);
			this.gbMisc.Controls.Add(this.lbName);
			this.gbMisc.Controls.Add(this.lbBaseAxis);
			resources.ApplyResources(this.gbMisc, "gbMisc");
			this.gbMisc.Name = "gbMisc";
			this.gbMisc.TabStop = false;
			// 
			// lbRange
			// 
			resources.ApplyResources(this.lbRange, "lbRange");
			this.lbRange.Name = "lbRange";
			// 
			// numDrawPosition
			// 
			resources.ApplyResources(this.numDrawPosition, "numDrawPosition");
			this.numDrawPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.numDrawPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.numDrawPosition.Name = "numDrawPosition";
			this.numDrawPosition.ValueChanged += new System.EventHandler(this.numDrawPosition_ValueChanged);
			// 
			// cbyAxis
			// 
			this.cbyAxis.FormattingEnabled = true;
			resources.ApplyResources(this.cbyAxis, "cbyAxis");
			this.cbyAxis.Name = "cbyAxis";
			// 
			// lbDrawPos
			// 
			resources.ApplyResources(this.lbDrawPos, "lbDrawPos");
			this.lbDrawPos.Name = "lbDrawPos";
			// 
			// cbxAxis
			// 
			this.cbxAxis.FormattingEnabled = true;
			resources.ApplyResources(this.cbxAxis, "cbxAxis");
			this.cbxAxis.Name = "cbxAxis";
			// 
			// tbChangeName
			// 
			resources.ApplyResources(this.tbChangeName, "tbChangeName");
			this.tbChangeName.Name = "tbChangeName";
			this.tbChangeName.TextChanged += new System.EventHandler(this.tbChangeName_TextChanged);
			// 
			// lbValueAxis
			// 
			resources.ApplyResources(this.lbValueAxis, "lbValueAxis");
			this.lbValueAxis.Name = "lbValueAxis";
			// 
			// lbName
			// 
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.Name = "lbName";
			// 
			// lbBaseAxis
			// 
			resources.ApplyResources(this.lbBaseAxis, "lbBaseAxis");
			this.lbBaseAxis.Name = "lbBaseAxis";
			// 
			// cbShowSensors
			// 
			resources.ApplyResources(this.cbShowSensors, "cbShowSensors");
			this.cbShowSensors.Name = "cbShowSensors";
			this.cbShowSensors.UseVisualStyleBackColor = true;
			// 
			// ControlCurvesOrbit
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbOverview);
			this.Name = "ControlCurves";
			this.Leave += new System.EventHandler(this.ControlCurves_Leave);
			this.gbOverview.ResumeLayout(false);
			this.gbSpeedSteps.ResumeLayout(false);
			this.gbSpeedSteps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthSpeedStepColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpeedStepRPM)).EndInit();
			this.gbVisuals.ResumeLayout(false);
			this.gbVisuals.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthKeyphasor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthCenterline)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCenterlineBufferSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPenWidthOrbit)).EndInit();
			this.gbOrbit.ResumeLayout(false);
			this.gbOrbit.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSkipResults)).EndInit();
			this.gbMisc.ResumeLayout(false);
			this.gbMisc.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).EndInit();
            this.ResumeLayout(false);
		}

		#endregion
    }
}
