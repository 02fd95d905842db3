/*
 * Edits the drawing style of one slave curve, picked by its index in the slave curve settings
 * list, and for value curves also the band function that is shown. The constructor fills the
 * function combo according to the kind of curve settings. Selected copies the settings into the
 * combo boxes and UnSelected writes them back; both are guarded by the selected flag, so nothing
 * is copied while the control is inactive. Combo box positions map directly to CurveStyle and
 * FillStyle enum values, so the item order must match the enum order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.View.Utility;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT.Dialogs
{
    internal class ControlSlaveCurve : UserControl, IViewPropertyControl2
    {
        private SlaveGraphManagerSettings settings;
        /// <summary>
        /// Entry taken from settings.acSettings.slaveCurveSettingsList at curveIndex;
        /// LoadProperties reads it and SaveProperties writes the edits into it.
        /// </summary>
        private SlaveCurveSettings slaveCurveSettings;
        /// <summary>
        /// When false, the constructor removes the last entry of both style combos.
        /// </summary>
        private bool allowMainWindowStyles;
        private int curveIndex = -1;

        /// <summary>
        /// Indicates whether this control is selected.
        /// </summary>
        private bool selected;

        private IContainer components;
        private GroupBox gbVisuals;
        private Label lbFill;
        private Label lbStyle;
        private ComboBox comboFillStyle;
        private ComboBox comboCurveStyle;
        private GroupBox gbInput;
        private ComboBox comboDisplayedFunction;
        private Label lbFunction;

        public ControlSlaveCurve(ControlDialogInfo info, int curveIndex, bool allowMainWindowStyles, SlaveGraphManagerSettings settings)
        {
            InitializeComponent();
            this.settings = settings;
            this.curveIndex = curveIndex;
            // Must be assigned before FillComboWithFunctions, which reads it through
            // ValueSlaveCurveSettings to decide which functions to offer.
            slaveCurveSettings = settings.acSettings.slaveCurveSettingsList[curveIndex];
            this.allowMainWindowStyles = allowMainWindowStyles;
            FillComboWithFunctions();
            // Removing only the last item keeps the remaining indices aligned with the enum, e.g.
            // comboCurveStyle drops from 5 entries (0..4) to 4 (0..3) and comboFillStyle from 4 to
            // 3.
            if (!allowMainWindowStyles)
            {
                comboCurveStyle.Items.RemoveAt(comboCurveStyle.Items.Count - 1);
                comboFillStyle.Items.RemoveAt(comboFillStyle.Items.Count - 1);
            }
        }

        /// <summary>
        /// Null when the curve settings are not value settings; then no band function is edited and
        /// the input group is hidden.
        /// </summary>
        public ValueSlaveCurveSettings ValueSlaveCurveSettings
        {
            get { return slaveCurveSettings as ValueSlaveCurveSettings; }
        }

        #region IViewPropertyControl Members

        /// <summary>
        /// This method is called when a selection change in curveList to this IViewPropertyControl.
        /// </summary>
        public void Selected()
        {
            selected = true;
            LoadProperties();
        }

        /// <summary>
        /// This method is called when this IViewPropertyControl is no longer selected.
        /// </summary>
        public void UnSelected()
        {
            SaveProperties();
            selected = false;
        }

        /// <summary>
        /// Load all properties (Graph objects and Axis objects) and initialize
        /// all comboboxes and listboxes.
        /// </summary>
        public void LoadProperties()
        {
            if (!selected)
                return;

            // The enum value is used directly as the item index, e.g. CurveStyle value 2 selects
            // the third entry.
            comboCurveStyle.SelectedIndex = (int)slaveCurveSettings.CurveStyle;
            comboFillStyle.SelectedIndex = (int)slaveCurveSettings.FillStyle;

            if (ValueSlaveCurveSettings == null)
            {
                // Without a band function the input group is hidden, and the visuals group is
                // moved up by the vertical distance between the two group tops to close the gap.
                gbInput.Visible = false;
                gbVisuals.Location = new System.Drawing.Point(gbVisuals.Location.X, gbVisuals.Location.Y - (gbVisuals.Top - gbInput.Top));
            }
            else
            {
                InitComboWithFunction(ValueSlaveCurveSettings.BandFunction);
            }
        }

        /// <summary>
        /// Save all editor selections.
        /// </summary>
        public void SaveProperties()
        {
            if (!selected)
                return;
            // Reverses the index-to-enum mapping used in LoadProperties.
            slaveCurveSettings.CurveStyle = (CurveStyle)comboCurveStyle.SelectedIndex;
            slaveCurveSettings.FillStyle = (FillStyle)comboFillStyle.SelectedIndex;

            if (ValueSlaveCurveSettings != null)
            {
                ValueSlaveCurveSettings.BandFunction = GetSelectedDisplayedFunction();
            }
        }

        /// <summary>
        /// This method is called when the user clicks the cancel button.
        /// </summary>
        public void CancelProperties()
        {
        }

        /// <summary>
        /// This method is called when the dialog is closed
        /// </summary>
        public void CloseProperties()
        {
        }

        #endregion

        /// <summary>
        /// Selects the combo entry whose Function equals f; if no entry matches, the current
        /// selection is left as it is.
        /// </summary>
        private void InitComboWithFunction(InspectraAnalogSignalFunction f)
        {
            foreach (BandSpectrumFunctionForCombo item in comboDisplayedFunction.Items)
            {
                if (item.Function == f)
                {
                    comboDisplayedFunction.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Cycle settings get NO_BAND_CURVE plus seven cycle functions (8 entries); other value
        /// settings get NO_BAND_CURVE plus Average, Maximum and MaxAbs (4 entries); non-value
        /// settings leave the combo empty.
        /// </summary>
        private void FillComboWithFunctions()
        {
            comboDisplayedFunction.Items.Clear();
            if (ValueSlaveCurveSettings == null)
                return;

            List<InspectraAnalogSignalFunction> functions = new List<InspectraAnalogSignalFunction>();
            functions.Add(InspectraAnalogSignalFunction.NO_BAND_CURVE);
            if (ValueSlaveCurveSettings is CycleSlaveCurveSettings)
            {
                functions.Add(InspectraAnalogSignalFunction.CycleMinimum);
                functions.Add(InspectraAnalogSignalFunction.CycleMaximum);
                functions.Add(InspectraAnalogSignalFunction.CyclePeakToPeak);
                functions.Add(InspectraAnalogSignalFunction.CycleTrapezoid);
                functions.Add(InspectraAnalogSignalFunction.CycleTrapezoidBerkeley);
                functions.Add(InspectraAnalogSignalFunction.CycleRoof);
                functions.Add(InspectraAnalogSignalFunction.CycleRoofBerkeley);
            }
            else
            {
                functions.Add(InspectraAnalogSignalFunction.Average);
                functions.Add(InspectraAnalogSignalFunction.Maximum);
                functions.Add(InspectraAnalogSignalFunction.MaxAbs);
            }
            foreach (var f in functions)
            {
                comboDisplayedFunction.Items.Add(new BandSpectrumFunctionForCombo(f));
            }
        }

        /// <summary>
        /// With no selection, NO_BAND_CURVE is returned, the same function as the first combo
        /// entry.
        /// </summary>
        private InspectraAnalogSignalFunction GetSelectedDisplayedFunction()
        {
            var compareFunct = comboDisplayedFunction.SelectedItem as BandSpectrumFunctionForCombo;
            if (compareFunct != null)
                return compareFunct.Function;

            // fallback: not existing function
            return InspectraAnalogSignalFunction.NO_BAND_CURVE;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and applies texts, combo items and layout from the class
        /// resources, so the style entry order is defined there.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSlaveCurve));
            this.gbVisuals = new GroupBox();
            this.lbFill = new Label();
            this.lbStyle = new Label();
            this.comboFillStyle = new ComboBox();
            this.comboCurveStyle = new ComboBox();
            this.gbInput = new GroupBox();
            this.comboDisplayedFunction = new ComboBox();
            this.lbFunction = new Label();
            this.gbVisuals.SuspendLayout();
            this.gbInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbVisuals
            // 
            resources.ApplyResources(this.gbVisuals, "gbVisuals");
            this.gbVisuals.Controls.Add(this.lbFill);
            this.gbVisuals.Controls.Add(this.lbStyle);
            this.gbVisuals.Controls.Add(this.comboFillStyle);
            this.gbVisuals.Controls.Add(this.comboCurveStyle);
            this.gbVisuals.Name = "gbVisuals";
            this.gbVisuals.TabStop = false;
            // 
            // lbFill
            // 
            resources.ApplyResources(this.lbFill, "lbFill");
            this.lbFill.Name = "lbFill";
            // 
            // lbStyle
            // 
            resources.ApplyResources(this.lbStyle, "lbStyle");
            this.lbStyle.Name = "lbStyle";
            // 
            // comboFillStyle
            // 
            this.comboFillStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboFillStyle.FormattingEnabled = true;
            this.comboFillStyle.Items.AddRange(new object[] {
                resources.GetString("comboFillStyle.Items"),
                resources.GetString("comboFillStyle.Items1"),
                resources.GetString("comboFillStyle.Items2"),
                resources.GetString("comboFillStyle.Items3")});
            resources.ApplyResources(this.comboFillStyle, "comboFillStyle");
            this.comboFillStyle.Name = "comboFillStyle";
            // 
            // comboCurveStyle
            // 
            this.comboCurveStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboCurveStyle.FormattingEnabled = true;
            this.comboCurveStyle.Items.AddRange(new object[] {
                resources.GetString("comboCurveStyle.Items"),
                resources.GetString("comboCurveStyle.Items1"),
                resources.GetString("comboCurveStyle.Items2"),
                resources.GetString("comboCurveStyle.Items3"),
                resources.GetString("comboCurveStyle.Items4")});
            resources.ApplyResources(this.comboCurveStyle, "comboCurveStyle");
            this.comboCurveStyle.Name = "comboCurveStyle";
            // 
            // gbInput
            // 
            resources.ApplyResources(this.gbInput, "gbInput");
            this.gbInput.Controls.Add(this.comboDisplayedFunction);
            this.gbInput.Controls.Add(this.lbFunction);
            this.gbInput.Name = "gbInput";
            this.gbInput.TabStop = false;
            // 
            // comboDisplayedFunction
            // 
            this.comboDisplayedFunction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboDisplayedFunction.FormattingEnabled = true;
            resources.ApplyResources(this.comboDisplayedFunction, "comboDisplayedFunction");
            this.comboDisplayedFunction.Name = "comboDisplayedFunction";
            // 
            // lbFunction
            // 
            resources.ApplyResources(this.lbFunction, "lbFunction");
            this.lbFunction.Name = "lbFunction";
            // 
            // ControlSlaveCurve
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbInput);
            this.Controls.Add(this.gbVisuals);
            this.Name = "ControlSlaveCurve";
            this.gbVisuals.ResumeLayout(false);
            this.gbVisuals.PerformLayout();
            this.gbInput.ResumeLayout(false);
            this.gbInput.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
