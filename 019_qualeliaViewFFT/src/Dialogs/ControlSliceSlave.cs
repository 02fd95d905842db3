/*
 * Lets the user pick the marker and harmonic a slice graph follows, whether the slice is taken
 * from the spectrum or from the marker, and whether the marker is linked to the main window. The
 * marker list comes from the main window's marker settings. Choosing a marker refills the harmonic
 * list from that marker's harmonics and tries to keep the previous harmonic. Selected loads the
 * controls from the slave's general and marker settings, and UnSelected writes them back; both do
 * nothing while the page is not selected. Two small wrapper classes give each combo entry its
 * display text.
 */
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.View.FFT.Dialogs
{
    internal class ControlSliceSlave : UserControl, IViewPropertyControl2
    {

        #region Window Controls
        private System.ComponentModel.IContainer components;
        private ControlDialogInfo info;
        private SlaveGraphManagerSettings settings;
        private ManagerSettings mainManagerSettings;
        /// <summary>
        /// Gates LoadProperties and SaveProperties; it is true only between Selected and
        /// UnSelected.
        /// </summary>
        private bool selected = false;

        /// <summary>
        /// Backing lists for the two combo boxes; they are cleared and refilled in place, then
        /// rebound.
        /// </summary>
        List<MarkerDefForCombo> markerComboDatasource = new List<MarkerDefForCombo>();
        List<MarkerHarmonicCombo> comboHarmonicDatasource = new List<MarkerHarmonicCombo>();

        private GroupBox gbSliceMarker;
        private Label lbHarmonic;
        private Label lbMarker;
        private ComboBox comboHarmonic;
        private ComboBox comboMarker;

        private GroupBox gbMarker;
        private CheckBox cbLinkMarker;
        private GroupBox gbMode;
        private RadioButton rbMarker;
        private RadioButton rbSpectrum;


        #endregion

        #region Constructors
        public ControlSliceSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings, ManagerSettings mainManagerSettings)
        {
            InitializeComponent();
            this.mainManagerSettings = mainManagerSettings;
            this.info = info;
            this.settings = settings;
            this.comboMarker.SelectedIndexChanged += markerCombo_SelectedItemChanged;
            // DropDownList limits the selection to entries of the bound list, so SelectedItem is
            // either a wrapper object or null.
            this.comboMarker.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboHarmonic.DataSource = this.comboHarmonicDatasource;
            this.comboHarmonic.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        #endregion

        public void FillHarmonicComboBox()
        {
            // The list is cleared first, so with no marker selected, or an entry without a
            // definition, the harmonic combo ends up empty.
            comboHarmonicDatasource.Clear();
            try
            {
                if (!(this.comboMarker.SelectedItem is MarkerDefForCombo md))
                    return;
                MarkerDefinition m = md.MarkerDefinition;
                if (m == null)
                    return;
                List<int> harmonics = m.GetHarmonics();

                foreach (int h in harmonics)
                {
                    MarkerHarmonicCombo mhc = new MarkerHarmonicCombo(h);
                    comboHarmonicDatasource.Add(mhc);
                }
            }
            finally
            {
                // List<T> raises no change notifications, so the binding is set to null and back
                // to make the combo re-read the refilled list; because this is in finally, it also
                // runs after the early returns.
                this.comboHarmonic.DataSource = null;
                this.comboHarmonic.DataSource = this.comboHarmonicDatasource;
            }
        }


        public void FillMarkerComboBox()
        {
            markerComboDatasource.Clear();

            try
            {
                var msettings = mainManagerSettings.markerSettings;
                // The interactive marker is added first, under its own group and with its flag
                // set, and is skipped in the loop below so it appears only once.
                var interactiveMarkerCombo = new MarkerDefForCombo(msettings.InteractiveMarkerDefinition, Properties.Resources.Interactive, true);
                markerComboDatasource.Add(interactiveMarkerCombo);
                foreach (var m in msettings.AllMarkerDefinitions)
                {
                    {
                        var isInteractive = m == msettings.InteractiveMarkerDefinition;
                        var isLinkedInspectraMarker = m.IsLinkedInspectraMarker();
                        var isNonLinkedInspectraMarker = m.IsNonLinkedInspectraMarker();
                        if (!isInteractive)
                        {
                            string group;
                            // The linked test comes first, so a definition that counts as linked
                            // goes into the linked group; a definition that is neither linked nor
                            // non-linked counts as configured.
                            if (isLinkedInspectraMarker)
                                group = Properties.Resources.LinkedInspectraMarkers;
                            else
                                if (isNonLinkedInspectraMarker)
                                group = Properties.Resources.InspectraMarkers;
                            else
                                group = Properties.Resources.ConfiguredMarkers;

                            var narwMarkerCombo = new MarkerDefForCombo(m, group, false);
                            markerComboDatasource.Add(narwMarkerCombo);

                        }
                    }
                }
            }
            finally
            {
                this.comboMarker.DataSource = null;
                this.comboMarker.DataSource = markerComboDatasource;
            }
        }



        /// <summary>
        /// Runs when the marker selection changes and does nothing unless a harmonic was already
        /// selected, so from here the harmonic list is never refilled while it has no selection.
        /// </summary>
        private void markerCombo_SelectedItemChanged(object sender, EventArgs e)
        {
            var oldSelHarm = comboHarmonic.SelectedItem as MarkerHarmonicCombo;
            if (oldSelHarm == null)
                return;

            this.FillHarmonicComboBox();
            bool bSelected = false;
            // Tries to keep the same harmonic number on the new marker; for example, harmonic 3
            // stays selected if the new marker also offers 3.
            foreach (MarkerHarmonicCombo h in comboHarmonicDatasource)
            {
                if (h.Harmonic == oldSelHarm.Harmonic)
                {
                    comboHarmonic.SelectedItem = h;
                    bSelected = true;
                    break;
                }
            }
            if (!bSelected)
            {

                // Otherwise the first entry from -1 to 1 is chosen; if the list has none, no entry
                // is chosen here.
                foreach (MarkerHarmonicCombo h in comboHarmonicDatasource)
                {
                    if (h.Harmonic <= 1 && h.Harmonic >= -1)
                    {
                        comboHarmonic.SelectedItem = h;
                        bSelected = true;
                        break;
                    }
                }

            }
        }

        private void rbSpectrum_CheckedChanged(object sender, EventArgs e)
        {
            // Each handler sets the other button to the opposite state. The pair does not loop,
            // because Checked raises CheckedChanged only when the value actually changes.
            rbMarker.Checked = !rbSpectrum.Checked;
        }

        private void rbMarker_CheckedChanged(object sender, EventArgs e)
        {
            rbSpectrum.Checked = !rbMarker.Checked;
        }

        #region IViewPropertyControl2 Member

        public void Selected()
        {
            this.selected = true;
            LoadProperties();
        }

        public void UnSelected()
        {
            SaveProperties();
            this.selected = false;
        }

        public void LoadProperties()
        {
            if (!selected)
                return;



            FillMarkerComboBox();


            MarkerSettings markerSett = this.mainManagerSettings.markerSettings;
            SliceSlaveGeneralSettings sliceGenSett = settings.generalSettings as SliceSlaveGeneralSettings;
            // The saved marker id is used only if that marker still exists among the current
            // definitions; otherwise the interactive marker's id is used, and FillMarkerComboBox
            // put that marker at index 0.
            Guid markerId = markerSett.AllCurrentMarkerDefinitions.Find(x => x.Id == sliceGenSett.MarkerId) != null ? sliceGenSett.MarkerId : markerSett.InteractiveMarkerDefinition.Id;
            // If no combo entry carries the id, the selection is left unchanged.
            for (int i = 0; i < markerComboDatasource.Count; ++i)
            {
                var markerCombo = markerComboDatasource[i];
                if (markerCombo.MarkerDefinition.Id == markerId)
                {
                    this.comboMarker.SelectedItem = markerCombo;
                    break;
                }
            }

            // The harmonic list is rebuilt here for the chosen marker, because the
            // selection-change handler skips refilling while no harmonic is selected.
            FillHarmonicComboBox();

            // Clearing the selection first lets the null test below notice that the saved harmonic
            // is missing; the fallback is harmonic 0, shown as the fundamental.
            this.comboHarmonic.SelectedIndex = -1;
            foreach (MarkerHarmonicCombo h in comboHarmonicDatasource)
            {
                if (h.Harmonic == sliceGenSett.MarkerHarmonic)
                {
                    comboHarmonic.SelectedItem = h;
                    break;
                }
            }
            if (comboHarmonic.SelectedItem == null)
            {
                foreach (MarkerHarmonicCombo h in comboHarmonicDatasource)
                {
                    if (h.Harmonic == 0)
                    {
                        comboHarmonic.SelectedItem = h;
                        break;
                    }
                }
            }

            SliceSlaveMarkerSettings sliceMarkerSett = settings.markerSettings as SliceSlaveMarkerSettings;
            cbLinkMarker.Checked = sliceMarkerSett.LinkMarkerWithMainWindow;
            rbSpectrum.Checked = sliceGenSett.SliceMode == SliceMode.Spectrum;
            rbMarker.Checked = sliceGenSett.SliceMode == SliceMode.Marker;
        }

        public void SaveProperties()
        {
            if (!selected) return;

            SliceSlaveGeneralSettings sliceGenSett = settings.generalSettings as SliceSlaveGeneralSettings;
            var markerCombo = comboMarker.SelectedItem as MarkerDefForCombo;
            // With no marker selected, nothing is written.
            if (markerCombo == null)
                return;
            var m = markerCombo.MarkerDefinition;
            if (m == null)
                return;
            sliceGenSett.MarkerId = m.Id;

            // If a marker is selected but no harmonic is, MarkerId has already been updated while
            // the harmonic, mode and link flag keep their old values.
            var markerHarmonicCombo = comboHarmonic.SelectedItem as MarkerHarmonicCombo;
            if (markerHarmonicCombo == null)
                return;

            sliceGenSett.MarkerHarmonic = markerHarmonicCombo.Harmonic;
            // Any state other than the marker button being checked is stored as Spectrum.
            if (rbMarker.Checked)
                sliceGenSett.SliceMode = SliceMode.Marker;
            else
                sliceGenSett.SliceMode = SliceMode.Spectrum;

            SliceSlaveMarkerSettings sliceMarkerSett = settings.markerSettings as SliceSlaveMarkerSettings;
            sliceMarkerSett.LinkMarkerWithMainWindow = cbLinkMarker.Checked;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSliceSlave));
            this.gbSliceMarker = new System.Windows.Forms.GroupBox();
            this.lbHarmonic = new System.Windows.Forms.Label();
            this.lbMarker = new System.Windows.Forms.Label();
            this.comboHarmonic = new System.Windows.Forms.ComboBox();
            this.comboMarker = new System.Windows.Forms.ComboBox();
            this.gbMarker = new System.Windows.Forms.GroupBox();
            this.cbLinkMarker = new System.Windows.Forms.CheckBox();
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.rbMarker = new System.Windows.Forms.RadioButton();
            this.rbSpectrum = new System.Windows.Forms.RadioButton();
            this.gbSliceMarker.SuspendLayout();
            this.gbMarker.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSliceMarker
            // 
            resources.ApplyResources(this.gbSliceMarker, "gbSliceMarker");
            this.gbSliceMarker.Controls.Add(this.lbHarmonic);
            this.gbSliceMarker.Controls.Add(this.lbMarker);
            this.gbSliceMarker.Controls.Add(this.comboHarmonic);
            this.gbSliceMarker.Controls.Add(this.comboMarker);
            this.gbSliceMarker.Name = "gbSliceMarker";
            this.gbSliceMarker.TabStop = false;
            // 
            // lbHarmonic
            // 
            resources.ApplyResources(this.lbHarmonic, "lbHarmonic");
            this.lbHarmonic.Name = "lbHarmonic";
            // 
            // lbMarker
            // 
            resources.ApplyResources(this.lbMarker, "lbMarker");
            this.lbMarker.Name = "lbMarker";
            // 
            // comboHarmonic
            // 
            this.comboHarmonic.FormattingEnabled = true;
            resources.ApplyResources(this.comboHarmonic, "comboHarmonic");
            this.comboHarmonic.Name = "comboHarmonic";
            // 
            // comboMarker
            // 
            this.comboMarker.FormattingEnabled = true;
            resources.ApplyResources(this.comboMarker, "comboMarker");
            this.comboMarker.Name = "comboMarker";
            // 
            // gbMarker
            // 
            resources.ApplyResources(this.gbMarker, "gbMarker");
            this.gbMarker.Controls.Add(this.cbLinkMarker);
            this.gbMarker.Name = "gbMarker";
            this.gbMarker.TabStop = false;
            // 
            // cbLinkMarker
            // 
            resources.ApplyResources(this.cbLinkMarker, "cbLinkMarker");
            this.cbLinkMarker.Name = "cbLinkMarker";
            this.cbLinkMarker.UseVisualStyleBackColor = true;
            // 
            // gbMode
            // 
            resources.ApplyResources(this.gbMode, "gbMode");
            this.gbMode.Controls.Add(this.rbMarker);
            this.gbMode.Controls.Add(this.rbSpectrum);
            this.gbMode.Name = "gbMode";
            this.gbMode.TabStop = false;
            // 
            // rbMarker
            // 
            resources.ApplyResources(this.rbMarker, "rbMarker");
            this.rbMarker.Name = "rbMarker";
            this.rbMarker.TabStop = true;
            this.rbMarker.UseVisualStyleBackColor = true;
            this.rbMarker.CheckedChanged += this.rbMarker_CheckedChanged;
            // 
            // rbSpectrum
            // 
            resources.ApplyResources(this.rbSpectrum, "rbSpectrum");
            this.rbSpectrum.Name = "rbSpectrum";
            this.rbSpectrum.TabStop = true;
            this.rbSpectrum.UseVisualStyleBackColor = true;
            this.rbSpectrum.CheckedChanged += this.rbSpectrum_CheckedChanged;
            // 
            // ControlSliceSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMode);
            this.Controls.Add(this.gbMarker);
            this.Controls.Add(this.gbSliceMarker);
            this.Name = "ControlSliceSlave";
            this.gbSliceMarker.ResumeLayout(false);
            this.gbSliceMarker.PerformLayout();
            this.gbMarker.ResumeLayout(false);
            this.gbMarker.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Combo entry for one harmonic number; ToString supplies the text the ComboBox shows.
    /// </summary>
    internal class MarkerHarmonicCombo
    {
        public int Harmonic;
        public MarkerHarmonicCombo(int harmonic)
        {
            Harmonic = harmonic;

        }

        public string HarmonicNumberName
        {
            get
            {
                // Harmonic 0 is shown as the fundamental; every other number, including negative
                // ones, gets its text from SliceManager.
                if (Harmonic != 0)
                    return SliceManager.GetHarmonicDescription(Harmonic);
                else
                    return Properties.Resources.Fundamental;
            }
        }

        public override string ToString()
        {
            return HarmonicNumberName;
        }
    }

    /// <summary>
    /// Combo entry that wraps a marker definition with a group label and an interactive flag; the
    /// display name depends on the flag before it looks at the definition.
    /// </summary>
    class MarkerDefForCombo
    {
        public MarkerDefinition MarkerDefinition;
        public bool InteractiveMarker;
        public MarkerDefForCombo(MarkerDefinition md, string group, bool interactiveMarker)
        {
            MarkerDefinition = md;
            this.group = group;
            InteractiveMarker = interactiveMarker;
        }
        public string Group
        {
            get { return group; }
        }
        public string group;
        public string MarkerName
        {
            get
            {
                if (this.InteractiveMarker)
                    return Properties.Resources.InteractiveMarker;
                else
                {
                    // A definition whose name is null or empty is shown with the nameless-marker
                    // text.
                    if (!string.IsNullOrEmpty(MarkerDefinition.Name))
                        return MarkerDefinition.Name;
                    return Properties.Resources.NamelessMarker;
                }
            }
        }
        public override string ToString()
        {
            return MarkerName;
        }
    }
}
