/*
 * Edits the interactive harmonic and sideband marker settings held in the shared settings object,
 * copying them between its WinForms controls and settings.markerSettings. The constructor swaps
 * the designer's offset text box for a dynamic value editor that accepts only float channels, and
 * sets the numeric ranges from ControlMarkers limits. The host calls Selected to set the selected
 * flag and load values into the controls, and UnSelected to write them back before clearing the
 * flag. LoadProperties and SaveProperties do nothing while the page is not selected, so the call
 * order matters. A static sideband offset is checked on validation against 0 and the maximum
 * offset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.View.FFT.Properties;

namespace qualelia.View.FFT.Dialogs
{
    /// <summary>
    /// Property page used through the view property control interfaces; it keeps no copy of the
    /// settings and writes straight into the ManagerSettings instance it was given.
    /// </summary>
    internal class ControlInteractiveMarker : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        #region Fields

        /// <summary>
        /// Control info
        /// </summary>
        private ControlDialogInfo info;

        /// <summary>
        /// Settings
        /// </summary>
        private ManagerSettings settings;

        /// <summary>
        /// Channel editor for the offset
        /// </summary>
        private DynValueEditor offsetEditor;

        /// <summary>
        /// Color dialog to use for the marker colors
        /// </summary>
        private ColorDialog colorDiag;

        /// <summary>
        /// Is this control currently selected
        /// </summary>
        private bool selected = false;

        /// <summary>
        /// Container that owns the error provider, so Dispose releases it.
        /// </summary>
        private IContainer components;
        private ErrorProvider offsetErrorProvider1;
        private GroupBox generalZone;
        private CheckBox checkBoxEnabled;
        private Label labelMarkerColor;
        private ButtonColorEdit btnColorMarkers;
        private GroupBox sidebandMarkersZone;
        /// <summary>
        /// Serves only as a layout placeholder. The constructor copies its bounds, anchor and tab
        /// index to the offset editor, then removes and disposes it, so it must not be used after
        /// construction.
        /// </summary>
        private TextBox textBoxOffset;
        private Label labelSidebandOffsetMarker;
        private NumericUpDown numericUpDownSidebandCountMarkers;
        private Label labelSidebandCountMarker;
        private GroupBox harmonicMarkersZone;
        private Label labelHarmonicAboveMarkers;
        private Label labelHarmonicBelowMarkers;
        private NumericUpDown numericUpDownAboveHarmMarkers;
        private NumericUpDown numericUpDownBelowHarmMarkers;
        private CheckBox cbShowSidebands;
        private CheckBox cbShowHarmonics;
        private CheckBox cbShowHarmonicLabels;
        private CheckBox cbShowMarkerLabel;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The view properties info</param>
        /// <param name="settings">The settings</param>
        /// <param name="addNew">Is this a new set of markers or not</param>
        public ControlInteractiveMarker(ControlDialogInfo info, ManagerSettings settings, bool addNew)
        {
            // Must run first, because the steps below read textBoxOffset's layout and use
            // offsetErrorProvider1, which are created here.
            InitializeComponent();

            //assign the settings to local variables
            this.settings = settings;

            //assign information to local variables
            this.info = info;

            //setup offset editor
            offsetEditor = new DynValueEditor(info.Host, false);
            // Restricts the channel tree to 4-byte and 8-byte float channels, so only a
            // floating-point channel can be bound as the offset.
            offsetEditor.Tree.Filter = ChannelTreeFilter.FLOAT8BYTE |
               ChannelTreeFilter.FLOAT4BYTE;// only FLOAT4 or FLOAT8
            // Placing the editor exactly where the text box was keeps the designer layout and tab
            // order without a designer entry for the editor.
            offsetEditor.Bounds = this.textBoxOffset.Bounds;
            offsetEditor.Anchor = this.textBoxOffset.Anchor;
            offsetEditor.TabIndex = this.textBoxOffset.TabIndex;
            // Puts the error icon to the right of the editor, since edit_Validating sets the error
            // on the editor and not on the text box.
            offsetErrorProvider1.SetIconAlignment(offsetEditor, ErrorIconAlignment.MiddleRight);
            offsetEditor.Validating += edit_Validating;
            // The text box is removed from its group before being disposed, and the editor takes
            // its place in the same group.
            this.sidebandMarkersZone.Controls.Remove(this.textBoxOffset);
            this.sidebandMarkersZone.Controls.Add(offsetEditor);
            this.textBoxOffset.Dispose();

            //setup color dialog to standard
            colorDiag = StandardColorDialog.GetInstance();

            //setup color edits
            this.btnColorMarkers.ColorDialog = colorDiag;

            //set number of harmonics
            this.numericUpDownAboveHarmMarkers.DecimalPlaces = 0;
            // These bounds matter later: NumericUpDown.Value throws ArgumentOutOfRangeException
            // outside Minimum..Maximum, so a stored count above these limits would fail in
            // LoadProperties.
            this.numericUpDownAboveHarmMarkers.Maximum = ControlMarkers.MaxHarmonicsAbove;
            this.numericUpDownAboveHarmMarkers.Minimum = 0;
            this.numericUpDownBelowHarmMarkers.DecimalPlaces = 0;
            this.numericUpDownBelowHarmMarkers.Maximum = ControlMarkers.MaxHarmonicsBelow;
            this.numericUpDownBelowHarmMarkers.Minimum = 0;

            //set up sideband count
            this.numericUpDownSidebandCountMarkers.Maximum = GetMaxSidebandCount();
            this.numericUpDownSidebandCountMarkers.Minimum = 0;
            this.numericUpDownSidebandCountMarkers.DecimalPlaces = 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Child controls, including the offset editor added to sidebandMarkersZone, are
            // disposed by the base Control.Dispose; components only holds the error provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region GUI interaction

        /// <summary>
        /// Validation method for the dynamic offset editor
        /// </summary>
        private void edit_Validating(object sender, CancelEventArgs e)
        {
            DynValueSettings value = offsetEditor.DynamicValue;
            double maxOffset = GetMaxOffset();

            // Only a static value is range-checked; a channel-bound value passes. With a maximum
            // of 100, the text "150", "-1" or "abc" fails, while "50" passes. Parsing uses the
            // current culture.
            if (offsetEditor.DynamicValue.IsStatic() && ((offsetEditor.Value == null) ||
              !double.TryParse(offsetEditor.Value, out var result) || result < 0 || result > maxOffset))
            {
                // Cancelling keeps focus in the editor until the value is fixed.
                e.Cancel = true;
                // The message is the resource text followed by the maximum, for example "... 100".
                offsetErrorProvider1.SetError(offsetEditor, Resources.InvalidMarkerOffset + " " + GetMaxOffset().ToString());
            }
            else
            {
                // Clears the icon once the value is accepted or not static.
                offsetErrorProvider1.Clear();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the maximum offset
        /// </summary>
        /// <returns></returns>
        private int GetMaxOffset()
        {
            // An int limit compared against the parsed double in edit_Validating.
            return ControlMarkers.MaxOffset;
        }

        /// <summary>
        /// Get the maximum sideband count
        /// </summary>
        /// <returns></returns>
        private int GetMaxSidebandCount()
        {
            return ControlMarkers.MaxSidebandCount;
        }

        #endregion

        #region IViewPropertyControl Members

        public void Selected()
        {
            // The flag is set before loading because LoadProperties returns early while it is
            // false.
            selected = true;
            //load the properties onto the controls
            LoadProperties();
        }

        public void UnSelected()
        {
            // Saving happens before the flag is cleared, because SaveProperties returns early once
            // it is false.
            SaveProperties();
            selected = false;
        }

        public void LoadProperties()
        {
            if (!selected)
            {
                return;
            }

            // load the above and below harmonics
            this.numericUpDownAboveHarmMarkers.Value = settings.markerSettings.InteractiveMarkerDefinition.HarmonicAbove;
            this.numericUpDownBelowHarmMarkers.Value = settings.markerSettings.InteractiveMarkerDefinition.HarmonicBelow;

            // load the sideband settings
            this.numericUpDownSidebandCountMarkers.Value = settings.markerSettings.InteractiveMarkerDefinition.SidebandCount;
            // A clone is given to the editor, so edits do not change the stored offset until
            // SaveProperties copies it back.
            this.offsetEditor.DynamicValue = (DynValueSettings)settings.markerSettings.InteractiveMarkerDefinition.SidebandOffset.Clone();

            // get the global marker settings
            this.checkBoxEnabled.Checked = settings.markerSettings.InteractiveMarkerEnabled;
            this.btnColorMarkers.SelectedColor = settings.markerSettings.InteractiveMarkerDefinition.Color;

            cbShowHarmonicLabels.Checked = settings.markerSettings.ShowHarmonicLabelsInteractive;
            cbShowHarmonics.Checked = settings.markerSettings.ShowHarmonicsInteractive;
            cbShowSidebands.Checked = settings.markerSettings.ShowSidebandsInteractive;
            cbShowMarkerLabel.Checked = settings.markerSettings.ShowMarkerLabelInteractive;
        }

        public void SaveProperties()
        {
            if (!selected)
            {
                return;
            }

            // set the amount of harmonic markers
            settings.markerSettings.InteractiveMarkerDefinition.HarmonicAbove = (int)this.numericUpDownAboveHarmMarkers.Value;
            settings.markerSettings.InteractiveMarkerDefinition.HarmonicBelow = (int)this.numericUpDownBelowHarmMarkers.Value;
            settings.markerSettings.InteractiveMarkerDefinition.SidebandCount = (int)this.numericUpDownSidebandCountMarkers.Value;
            // When the editor holds no value, the previously stored offset is kept.
            if (this.offsetEditor.DynamicValue != null)
            {
                settings.markerSettings.InteractiveMarkerDefinition.SidebandOffset = (DynValueSettings)this.offsetEditor.DynamicValue.Clone();
            }

            // is the harmonic/sideband marker enabled
            settings.markerSettings.InteractiveMarkerDefinition.Active = this.checkBoxEnabled.Checked;
            settings.markerSettings.InteractiveMarkerEnabled = this.checkBoxEnabled.Checked;
            settings.markerSettings.InteractiveMarkerDefinition.Color = this.btnColorMarkers.SelectedColor;

            settings.markerSettings.ShowHarmonicLabelsInteractive = cbShowHarmonicLabels.Checked;
            settings.markerSettings.ShowHarmonicsInteractive = cbShowHarmonics.Checked;
            settings.markerSettings.ShowSidebandsInteractive = cbShowSidebands.Checked;
            settings.markerSettings.ShowMarkerLabelInteractive = cbShowMarkerLabel.Checked;
        }

        /// <summary>
        /// Both are no-ops; settings change only through SaveProperties.
        /// </summary>
        public void CancelProperties() { }
        public void CloseProperties() { }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlInteractiveMarker));
            this.offsetErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.harmonicMarkersZone = new System.Windows.Forms.GroupBox();
            this.cbShowHarmonics = new System.Windows.Forms.CheckBox();
            this.cbShowHarmonicLabels = new System.Windows.Forms.CheckBox();
            this.labelHarmonicAboveMarkers = new System.Windows.Forms.Label();
            this.labelHarmonicBelowMarkers = new System.Windows.Forms.Label();
            this.numericUpDownAboveHarmMarkers = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownBelowHarmMarkers = new System.Windows.Forms.NumericUpDown();
            this.sidebandMarkersZone = new System.Windows.Forms.GroupBox();
            this.cbShowSidebands = new System.Windows.Forms.CheckBox();
            this.textBoxOffset = new System.Windows.Forms.TextBox();
            this.labelSidebandOffsetMarker = new System.Windows.Forms.Label();
            this.numericUpDownSidebandCountMarkers = new System.Windows.Forms.NumericUpDown();
            this.labelSidebandCountMarker = new System.Windows.Forms.Label();
            this.generalZone = new System.Windows.Forms.GroupBox();
            this.cbShowMarkerLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.labelMarkerColor = new System.Windows.Forms.Label();
            this.btnColorMarkers = new qualelia.View.Utility.ButtonColorEdit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetErrorProvider1)).BeginInit();
            this.harmonicMarkersZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAboveHarmMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBelowHarmMarkers)).BeginInit();
            this.sidebandMarkersZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSidebandCountMarkers)).BeginInit();
            this.generalZone.SuspendLayout();
            this.SuspendLayout();
            // 
            // offsetErrorProvider1
            // 
            this.offsetErrorProvider1.ContainerControl = this;
            // 
            // harmonicMarkersZone
            // 
            resources.ApplyResources(this.harmonicMarkersZone, "harmonicMarkersZone");
            this.harmonicMarkersZone.Controls.Add(this.cbShowHarmonics);
            this.harmonicMarkersZone.Controls.Add(this.cbShowHarmonicLabels);
            this.harmonicMarkersZone.Controls.Add(this.labelHarmonicAboveMarkers);
            this.harmonicMarkersZone.Controls.Add(this.labelHarmonicBelowMarkers);
            this.harmonicMarkersZone.Controls.Add(this.numericUpDownAboveHarmMarkers);
            this.harmonicMarkersZone.Controls.Add(this.numericUpDownBelowHarmMarkers);
            this.harmonicMarkersZone.Name = "harmonicMarkersZone";
            this.harmonicMarkersZone.TabStop = false;
            // 
            // cbShowHarmonics
            // 
            resources.ApplyResources(this.cbShowHarmonics, "cbShowHarmonics");
            this.cbShowHarmonics.Name = "cbShowHarmonics";
            this.cbShowHarmonics.UseVisualStyleBackColor = true;
            // 
            // cbShowHarmonicLabels
            // 
            resources.ApplyResources(this.cbShowHarmonicLabels, "cbShowHarmonicLabels");
            this.cbShowHarmonicLabels.Name = "cbShowHarmonicLabels";
            this.cbShowHarmonicLabels.UseVisualStyleBackColor = true;
            // 
            // labelHarmonicAboveMarkers
            // 
            resources.ApplyResources(this.labelHarmonicAboveMarkers, "labelHarmonicAboveMarkers");
            this.labelHarmonicAboveMarkers.Name = "labelHarmonicAboveMarkers";
            // 
            // labelHarmonicBelowMarkers
            // 
            resources.ApplyResources(this.labelHarmonicBelowMarkers, "labelHarmonicBelowMarkers");
            this.labelHarmonicBelowMarkers.Name = "labelHarmonicBelowMarkers";
            // 
            // numericUpDownAboveHarmMarkers
            // 
            resources.ApplyResources(this.numericUpDownAboveHarmMarkers, "numericUpDownAboveHarmMarkers");
            this.numericUpDownAboveHarmMarkers.Name = "numericUpDownAboveHarmMarkers";
            // 
            // numericUpDownBelowHarmMarkers
            // 
            resources.ApplyResources(this.numericUpDownBelowHarmMarkers, "numericUpDownBelowHarmMarkers");
            this.numericUpDownBelowHarmMarkers.Name = "numericUpDownBelowHarmMarkers";
            // 
            // sidebandMarkersZone
            // 
            resources.ApplyResources(this.sidebandMarkersZone, "sidebandMarkersZone");
            this.sidebandMarkersZone.Controls.Add(this.cbShowSidebands);
            this.sidebandMarkersZone.Controls.Add(this.textBoxOffset);
            this.sidebandMarkersZone.Controls.Add(this.labelSidebandOffsetMarker);
            this.sidebandMarkersZone.Controls.Add(this.numericUpDownSidebandCountMarkers);
            this.sidebandMarkersZone.Controls.Add(this.labelSidebandCountMarker);
            this.sidebandMarkersZone.Name = "sidebandMarkersZone";
            this.sidebandMarkersZone.TabStop = false;
            // 
            // cbShowSidebands
            // 
            resources.ApplyResources(this.cbShowSidebands, "cbShowSidebands");
            this.cbShowSidebands.Name = "cbShowSidebands";
            this.cbShowSidebands.UseVisualStyleBackColor = true;
            // 
            // textBoxOffset
            // 
            resources.ApplyResources(this.textBoxOffset, "textBoxOffset");
            this.textBoxOffset.Name = "textBoxOffset";
            // 
            // labelSidebandOffsetMarker
            // 
            resources.ApplyResources(this.labelSidebandOffsetMarker, "labelSidebandOffsetMarker");
            this.labelSidebandOffsetMarker.Name = "labelSidebandOffsetMarker";
            // 
            // numericUpDownSidebandCountMarkers
            // 
            resources.ApplyResources(this.numericUpDownSidebandCountMarkers, "numericUpDownSidebandCountMarkers");
            this.numericUpDownSidebandCountMarkers.Name = "numericUpDownSidebandCountMarkers";
            // 
            // labelSidebandCountMarker
            // 
            resources.ApplyResources(this.labelSidebandCountMarker, "labelSidebandCountMarker");
            this.labelSidebandCountMarker.Name = "labelSidebandCountMarker";
            // 
            // generalZone
            // 
            resources.ApplyResources(this.generalZone, "generalZone");
            this.generalZone.Controls.Add(this.cbShowMarkerLabel);
            this.generalZone.Controls.Add(this.checkBoxEnabled);
            this.generalZone.Controls.Add(this.labelMarkerColor);
            this.generalZone.Controls.Add(this.btnColorMarkers);
            this.generalZone.Name = "generalZone";
            this.generalZone.TabStop = false;
            // 
            // cbShowMarkerLabel
            // 
            resources.ApplyResources(this.cbShowMarkerLabel, "cbShowMarkerLabel");
            this.cbShowMarkerLabel.Name = "cbShowMarkerLabel";
            this.cbShowMarkerLabel.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            // 
            // labelMarkerColor
            // 
            resources.ApplyResources(this.labelMarkerColor, "labelMarkerColor");
            this.labelMarkerColor.Name = "labelMarkerColor";
            // 
            // btnColorMarkers
            // 
            this.btnColorMarkers.AllowTransparant = false;
            this.btnColorMarkers.ColorDialog = null;
            resources.ApplyResources(this.btnColorMarkers, "btnColorMarkers");
            this.btnColorMarkers.Name = "btnColorMarkers";
            this.btnColorMarkers.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorMarkers.UseVisualStyleBackColor = true;
            // 
            // ControlInteractiveMarker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.generalZone);
            this.Controls.Add(this.sidebandMarkersZone);
            this.Controls.Add(this.harmonicMarkersZone);
            this.Name = "ControlInteractiveMarker";
            ((System.ComponentModel.ISupportInitialize)(this.offsetErrorProvider1)).EndInit();
            this.harmonicMarkersZone.ResumeLayout(false);
            this.harmonicMarkersZone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAboveHarmMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBelowHarmMarkers)).EndInit();
            this.sidebandMarkersZone.ResumeLayout(false);
            this.sidebandMarkersZone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSidebandCountMarkers)).EndInit();
            this.generalZone.ResumeLayout(false);
            this.generalZone.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
