/*
 * Three property pages share one pattern. Selected sets a flag and loads the page, and UnSelected
 * saves it before clearing the flag. LoadProperties and SaveProperties do nothing unless the page
 * is selected. The base-axis page maps two radio buttons and an invert box onto four scale types
 * and keeps manual and synchronized scaling mutually exclusive. The bands page edits a clone in a
 * property grid and stores a clone back. The time-parameters page mirrors five flags of the slave
 * settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    /// <summary>Properties page of the main base axis: linear/logarithmic, inverted, manual range, units.</summary>
    internal class ControlAxesBase : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        private readonly ControlDialogInfo info;
        /// <summary>
        /// Settings object shared with the dialog; SaveProperties writes into it directly.
        /// </summary>
        private readonly ManagerSettings settings;
        private readonly RadioButton radioLin = new RadioButton { Text = "Linear", Location = new Point(12, 12), AutoSize = true };
        private readonly RadioButton radioLog = new RadioButton { Text = "Logarithmic", Location = new Point(120, 12), AutoSize = true };
        private readonly CheckBox cbInvertScale = new CheckBox { Text = "Invert scale", Location = new Point(12, 40), AutoSize = true };
        private readonly CheckBox cbShowUnits = new CheckBox { Text = "Show units", Location = new Point(12, 66), AutoSize = true };
        private readonly CheckBox checkSyncScale = new CheckBox { Text = "Synchronize scale", Location = new Point(12, 92), AutoSize = true };
        private readonly CheckBox checkManual = new CheckBox { Text = "Manual scale", Location = new Point(12, 118), AutoSize = true };
        /// <summary>
        /// Range of ±1e9 with three decimals; loaded limits are clamped into it.
        /// </summary>
        private readonly NumericUpDown udManualMin = new NumericUpDown { Location = new Point(30, 144), Width = 120, DecimalPlaces = 3, Minimum = -1000000000m, Maximum = 1000000000m };
        private readonly NumericUpDown udManualMax = new NumericUpDown { Location = new Point(160, 144), Width = 120, DecimalPlaces = 3, Minimum = -1000000000m, Maximum = 1000000000m };
        private bool selected;
        /// <summary>
        /// Set only while LoadProperties fills the controls, so the value handlers do not tick
        /// Manual during loading.
        /// </summary>
        private bool loading;

        public ControlAxesBase(ControlDialogInfo info, ManagerSettings settings)
        {
            this.info = info;
            this.settings = settings;
            Controls.AddRange(new Control[] { radioLin, radioLog, cbInvertScale, cbShowUnits, checkSyncScale, checkManual, udManualMin, udManualMax });
            // Inversion is offered only in the spectrum view; preferences carry no manual limits.
            cbInvertScale.Visible = info.ViewMode == FFTView.ViewMode.FFT;
            // In preferences, SaveProperties also returns before the manual fields, so disabled
            // controls are never saved.
            udManualMin.Enabled = udManualMax.Enabled = checkManual.Enabled = !info.Preferences;
            // Editing either limit switches to manual scaling.
            udManualMin.ValueChanged += (s, e) => { if (!loading) checkManual.Checked = true; };
            udManualMax.ValueChanged += (s, e) => { if (!loading) checkManual.Checked = true; };
            // Checking one box unchecks the other, while unchecking either leaves the other as it
            // is.
            checkManual.CheckedChanged += (s, e) => { if (checkManual.Checked) checkSyncScale.Checked = false; };
            checkSyncScale.CheckedChanged += (s, e) => { if (checkSyncScale.Checked) checkManual.Checked = false; };
        }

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
            loading = true;
            AbSettings ab = settings.abSettings;
            // Example: LogarithmicInverted checks Logarithmic and Invert; Linear checks Linear
            // with Invert cleared.
            radioLin.Checked = ab.scaleType == ScaleType.Linear || ab.scaleType == ScaleType.LinearInverted;
            radioLog.Checked = !radioLin.Checked;
            cbInvertScale.Checked = ab.scaleType == ScaleType.LinearInverted || ab.scaleType == ScaleType.LogarithmicInverted;
            cbShowUnits.Checked = ab.showUnits;
            // The CheckedChanged handlers are not blocked by loading: if both flags are stored
            // true, checking sync afterwards unchecks Manual.
            checkManual.Checked = ab.manualScale;
            checkSyncScale.Checked = ab.SyncScale;
            // Example: a stored minimum of 5e9 is shown as 1e9.
            udManualMin.Value = Math.Min(udManualMin.Maximum, Math.Max(udManualMin.Minimum, (decimal)ab.manualMin.DefaultValue));
            udManualMax.Value = Math.Min(udManualMax.Maximum, Math.Max(udManualMax.Minimum, (decimal)ab.manualMax.DefaultValue));
            loading = false;
        }

        public void SaveProperties()
        {
            if (!selected) return;
            AbSettings ab = settings.abSettings;
            // Uses the invert box even where it is hidden, so a loaded inversion is kept.
            ab.scaleType = radioLin.Checked
                ? (cbInvertScale.Checked ? ScaleType.LinearInverted : ScaleType.Linear)
                : (cbInvertScale.Checked ? ScaleType.LogarithmicInverted : ScaleType.Logarithmic);
            ab.showUnits = cbShowUnits.Checked;
            ab.SyncScale = checkSyncScale.Checked;
            // Preferences keep only scale type, units and sync; manual limits are not written.
            if (info.Preferences) return;
            ab.manualScale = checkManual.Checked;
            // The maximum stays above the minimum.
            decimal max = Math.Max(udManualMax.Value, udManualMin.Value + 0.000001m);
            // The limits are stored as static values.
            ab.manualMin.SetStatic((double)udManualMin.Value);
            ab.manualMax.SetStatic((double)max);
        }
    }

    /// <summary>
    /// Properties page of the Inspectra bands and events display (BandsAndEventsSettings) in a
    /// property grid. In the preferences the settings are written to the registry on save.
    /// </summary>
    internal class SpectrumSpecificBandsAndEventsControl : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        private readonly ControlDialogInfo info;
        private readonly ManagerSettings settings;
        private readonly FFTView view;
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.NoSort };
        /// <summary>
        /// Working copy shown in the grid; the shared settings change only when SaveProperties
        /// copies it back.
        /// </summary>
        private BandsAndEventsSettings edited;
        private bool selected;

        public SpectrumSpecificBandsAndEventsControl(ControlDialogInfo info, ManagerSettings settings, FFTView view)
        {
            this.info = info;
            this.settings = settings;
            this.view = view;
            Controls.Add(grid);
        }

        /// <summary>
        /// Constructor used without a view.
        /// </summary>
        public SpectrumSpecificBandsAndEventsControl(ControlDialogInfo info, ManagerSettings settings)
            : this(info, settings, null)
        {
        }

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
            // A clone is edited, so changes in the grid leave the settings untouched until they
            // are saved.
            edited = settings.acSettings.bandsAndEventsSettings.Clone();
            grid.SelectedObject = edited;
        }

        public void SaveProperties()
        {
            // edited stays null until the page has been loaded once.
            if (!selected || edited == null) return;
            // Stores a second clone, so later edits in the grid do not reach the saved settings.
            settings.acSettings.bandsAndEventsSettings = edited.Clone();
            // In preferences the values are also written to the registry.
            if (info.Preferences)
                settings.acSettings.bandsAndEventsSettings.SaveToRegistry();
        }
    }

    /// <summary>Properties page choosing which time parameters (average, min, max, RMS, crest) the time slave labels.</summary>
    internal class ControlTimeParametersSlave : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        private readonly ControlDialogInfo info;
        private readonly SlaveGraphManagerSettings settings;
        private readonly TimeManager timeManager;
        /// <summary>
        /// Boxes are placed 26 px apart in one column.
        /// </summary>
        private readonly CheckBox cbAverage = Box(Properties.Resources.Average, 12);
        private readonly CheckBox cbMin = Box(Properties.Resources.Min, 38);
        private readonly CheckBox cbMax = Box(Properties.Resources.Max, 64);
        private readonly CheckBox cbRMS = Box(Properties.Resources.RMS, 90);
        private readonly CheckBox cbCrest = Box(Properties.Resources.Crest, 116);
        private bool selected;

        public ControlTimeParametersSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings, TimeManager timeManager)
        {
            this.info = info;
            this.settings = settings;
            this.timeManager = timeManager;
            Controls.AddRange(new Control[] { cbAverage, cbMin, cbMax, cbRMS, cbCrest });
        }

        private static CheckBox Box(string text, int top) => new CheckBox { Text = text, Location = new Point(12, top), AutoSize = true };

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
            // Settings whose acSettings is not TimeSlaveAcSettings leave the page blank and
            // unsaved.
            var s = settings?.acSettings as TimeSlaveAcSettings;
            if (!selected || s == null) return;
            cbAverage.Checked = s.showAverage;
            cbMin.Checked = s.showMin;
            cbMax.Checked = s.showMax;
            cbRMS.Checked = s.showRMS;
            cbCrest.Checked = s.showCrest;
        }

        public void SaveProperties()
        {
            var s = settings?.acSettings as TimeSlaveAcSettings;
            if (!selected || s == null) return;
            // Copies the five boxes back into the shared slave settings object.
            s.showAverage = cbAverage.Checked;
            s.showMin = cbMin.Checked;
            s.showMax = cbMax.Checked;
            s.showRMS = cbRMS.Checked;
            s.showCrest = cbCrest.Checked;
        }
    }
}
