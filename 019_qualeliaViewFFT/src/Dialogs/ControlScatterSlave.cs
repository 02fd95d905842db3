/*
 * Lets the user pick the marker and harmonic that a scatter slave graph follows. The marker list
 * comes from the main manager's marker settings. The interactive marker comes first, and every
 * other marker is labelled with a group: linked Inspectra, Inspectra, or configured. The harmonic
 * list is rebuilt from the chosen marker's GetHarmonics. Both combos are bound to list fields that
 * are cleared and refilled in place. LoadProperties restores the stored marker, falling back to
 * the interactive one, and the stored harmonic, falling back to 0. SaveProperties writes both back
 * into ScatterSlaveGeneralSettings, and Selected/UnSelected gate both calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    [ToolboxItem(false)]
    internal class ControlScatterSlave : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        /// <summary>
        /// These lists are reused as combo data sources for the page's lifetime, refilled in place
        /// rather than replaced.
        /// </summary>
        private readonly List<MarkerDefForCombo> markerComboDatasource = new List<MarkerDefForCombo>();
        private readonly List<MarkerHarmonicCombo> harmonicComboDatasource = new List<MarkerHarmonicCombo>();

        private readonly ControlDialogInfo info;
        private readonly SlaveGraphManagerSettings settings;
        private readonly ManagerSettings mainManagerSettings;

        private bool selected = false;

        private IContainer components = null;
        private GroupBox gbScatterMarker;
        private Label lbHarmonic;
        private Label lbMarker;
        private ComboBox comboHarmonic;
        private ComboBox comboMarker;

        public ControlScatterSlave(ControlDialogInfo info, SlaveGraphManagerSettings settings, ManagerSettings mainManagerSettings)
        {
            InitializeComponent();

            this.mainManagerSettings = mainManagerSettings;
            this.info = info;
            this.settings = settings;

            comboMarker.SelectedIndexChanged += comboMarker_SelectedIndexChanged;
            comboMarker.DropDownStyle = ComboBoxStyle.DropDownList;

            comboHarmonic.DataSource = harmonicComboDatasource;
            comboHarmonic.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// The list is cleared before any check, so a missing marker or definition leaves an empty
        /// harmonic combo; the finally block rebinds in every case.
        /// </summary>
        public void FillHarmonicComboBox()
        {
            harmonicComboDatasource.Clear();
            try
            {
                MarkerDefForCombo markerDefCombo = comboMarker.SelectedItem as MarkerDefForCombo;
                if (markerDefCombo == null)
                    return;
                MarkerDefinition markerDef = markerDefCombo.MarkerDefinition;
                if (markerDef == null)
                    return;

                IEnumerable<int> harmonics = markerDef.GetHarmonics();
                foreach (int harmonic in harmonics)
                {
                    var harmonicCombo = new MarkerHarmonicCombo(harmonic);
                    harmonicComboDatasource.Add(harmonicCombo);
                }
            }
            finally
            {
                // Because the list object is the same, binding null first forces the combo to
                // re-read its contents.
                comboHarmonic.DataSource = null;
                comboHarmonic.DataSource = harmonicComboDatasource;
            }
        }

        public void FillGroupedMarkerComboBox()
        {
            markerComboDatasource.Clear();
            try
            {
                var markerSettings = mainManagerSettings.markerSettings;

                //interactive marker
                var interactiveMarker = new MarkerDefForCombo(markerSettings.InteractiveMarkerDefinition, Properties.Resources.Interactive, true);
                // The interactive marker is always the first entry and the only one flagged true;
                // the loop skips it so it appears once.
                markerComboDatasource.Add(interactiveMarker);

                foreach (var markerDef in markerSettings.AllMarkerDefinitions)
                {
                    bool bIsInteractive = markerDef == markerSettings.InteractiveMarkerDefinition;
                    if (bIsInteractive)
                        continue;

                    bool bIsLinked = markerDef.IsLinkedInspectraMarker();
                    bool bIsInspectra = markerDef.IsNonLinkedInspectraMarker();

                    string group;
                    // Linked markers are tested first, so a definition matching both tests is
                    // grouped as linked.
                    if (bIsLinked)
                        group = Properties.Resources.LinkedInspectraMarkers;
                    else if (bIsInspectra)
                        group = Properties.Resources.InspectraMarkers;
                    else
                        group = Properties.Resources.ConfiguredMarkers;

                    var definitionForCombo = new MarkerDefForCombo(markerDef, group, false);
                    markerComboDatasource.Add(definitionForCombo);
                }
            }
            finally
            {
                comboMarker.DataSource = null;
                comboMarker.DataSource = markerComboDatasource;
            }
        }

        /// <summary>
        /// Does nothing while no harmonic is selected, so initial selection is left to
        /// LoadProperties. Otherwise it keeps the same harmonic number if the new marker offers it.
        /// Failing that, it takes the first entry in list order whose number lies in -1..1; for
        /// example, with a stored 3 and harmonics 0, 1 and 2, the result is 0.
        /// </summary>
        private void comboMarker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var curHarmonic = comboHarmonic.SelectedItem as MarkerHarmonicCombo;
            if (curHarmonic == null)
                return;

            FillHarmonicComboBox(); //exchanging the datasource doesnt change selection

            bool bWasSelected = false;

            foreach (MarkerHarmonicCombo hc in harmonicComboDatasource)
            {
                if (hc.Harmonic == curHarmonic.Harmonic)
                {
                    comboHarmonic.SelectedItem = hc;
                    bWasSelected = true;
                    break;
                }
            }

            if (!bWasSelected)
            {
                foreach (MarkerHarmonicCombo hc in harmonicComboDatasource) //0 from MarkerDefinition.GetHarmonics()
                {
                    if ((hc.Harmonic >= -1) && (hc.Harmonic <= 1))
                    {
                        comboHarmonic.SelectedItem = hc;
                        bWasSelected = true;
                        break;
                    }
                }
            }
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
            //ignore if control is not part of info dialog
            if (!selected)
                return;

            FillGroupedMarkerComboBox();
            var markerSettings = mainManagerSettings.markerSettings;

            var generalSettings = settings.generalSettings as ScatterSlaveGeneralSettings;

            // The stored id is checked against AllCurrentMarkerDefinitions; if absent, the
            // interactive marker's id is used instead. For example, a removed marker resets the
            // page to the interactive marker.
            Guid curMarkerId = ((markerSettings.AllCurrentMarkerDefinitions.Find(x => x.Id == generalSettings.MarkerId)) == null) ? 
                markerSettings.InteractiveMarkerDefinition.Id : 
                generalSettings.MarkerId;

            // The combo list comes from AllMarkerDefinitions; if the id is not found there, the
            // selection stays as the rebinding left it.
            foreach (MarkerDefForCombo m in markerComboDatasource)
            {
                if (m.MarkerDefinition.Id == curMarkerId)
                {
                    comboMarker.SelectedItem = m;
                    break;
                }
            }
            FillHarmonicComboBox(); //need different datasource list each time
            // Clearing the selection first lets the null test below detect that no stored harmonic
            // matched.
            comboHarmonic.SelectedItem = null;

            foreach (MarkerHarmonicCombo hc in harmonicComboDatasource) //from settings file
            {
                if(hc.Harmonic == generalSettings.MarkerHarmonic)
                {
                    comboHarmonic.SelectedItem = hc;
                    break;
                }
            }

            // Falls back to harmonic 0 when the stored number is not offered; if 0 is absent too,
            // nothing is selected.
            if (comboHarmonic.SelectedItem == null)
            {
                foreach (MarkerHarmonicCombo hc in harmonicComboDatasource) //0 from MarkerDefinition.GetHarmonics()
                {
                    if (hc.Harmonic == 0)
                    {
                        comboHarmonic.SelectedItem = hc;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The marker id is written before the harmonic is checked. With no harmonic selected, the
        /// new marker is saved but the previous harmonic number is kept.
        /// </summary>
        public void SaveProperties()
        {
            //ignore if control is not part of info dialog
            if (!selected)
                return;

            ScatterSlaveGeneralSettings generalSettings = settings.generalSettings as ScatterSlaveGeneralSettings;

            MarkerDefForCombo markerCombo = comboMarker.SelectedItem as MarkerDefForCombo;
            if (markerCombo == null)
                return;
            MarkerDefinition markerDef = markerCombo.MarkerDefinition;
            if (markerDef == null)
                return;
            generalSettings.MarkerId = markerDef.Id;

            MarkerHarmonicCombo harmonicCombo = comboHarmonic.SelectedItem as MarkerHarmonicCombo;
            if (harmonicCombo == null)
                return;
            generalSettings.MarkerHarmonic = harmonicCombo.Harmonic;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlScatterSlave));
            this.gbScatterMarker = new GroupBox();
            this.lbHarmonic = new Label();
            this.lbMarker = new Label();
            this.comboHarmonic = new ComboBox();
            this.comboMarker = new ComboBox();
            this.gbScatterMarker.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbScatterMarker
            // 
            resources.ApplyResources(this.gbScatterMarker, "gbScatterMarker");
            this.gbScatterMarker.Controls.Add(this.lbHarmonic);
            this.gbScatterMarker.Controls.Add(this.lbMarker);
            this.gbScatterMarker.Controls.Add(this.comboHarmonic);
            this.gbScatterMarker.Controls.Add(this.comboMarker);
            this.gbScatterMarker.Name = "gbScatterMarker";
            this.gbScatterMarker.TabStop = false;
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
            // ControlScatterSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbScatterMarker);
            this.Name = "ControlScatterSlave";
            this.gbScatterMarker.ResumeLayout(false);
            this.gbScatterMarker.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
