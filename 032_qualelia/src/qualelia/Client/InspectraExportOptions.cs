global using ConfigBandInformation = cytaRio.Shared.Inspectra.EventBand.InspectraBandEventsItem;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// What the Inspectra export options page (qualelia.Client.InspectraExportOptionsControl, iomaph.cs) calls: its
// diagnostics tab with the view of the module's band and marker results. Nothing creates the page (an Inspectra
// spectrum module's node opens the Inspectra page iomaqj).
namespace qualelia.Client
{
    /// <summary>One marker's row of the spectrum view: its name, frequency and value.</summary>
    public class ConfigMarkerInformation
    {
        public int MarkerNumber { get; set; }
        public string MarkerName { get; set; } = "";
        public bool FirstCalculationReady { get; set; }
        public bool Valid { get; set; }
        public double Freq { get; set; }
        public double Value { get; set; }
    }

    /// <summary>The view of an Inspectra module's band and marker results.</summary>
    public class InspectraSpectrumView : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private IocInspectra module;

        public InspectraSpectrumView()
        {
            grid.Columns.Add("Name", "Band / marker");
            grid.Columns.Add("Value", "Peak / value");
            grid.Columns.Add("Freq", "Peak frequency / frequency");
            grid.Columns.Add("RMS", "RMS");
            Controls.Add(grid);
        }

        /// <summary>Starts showing the results of the page's module.</summary>
        public void ConfigurationControlLink(qualelia.IOManagerControlBase parent, IocInspectra inspectraModule)
        {
            module = inspectraModule;
            grid.Rows.Clear();
        }

        /// <summary>Stops showing the module's results.</summary>
        public void ConfigurationControlUnlink()
        {
            module = null;
            grid.Rows.Clear();
        }

        /// <summary>Shows the bands' and markers' rows (an inactive value stays empty).</summary>
        public void HandleBandResults(List<ConfigBandInformation> bands, List<ConfigMarkerInformation> markers)
        {
            grid.Rows.Clear();
            if (module == null)
                return;
            foreach (var band in bands)
                grid.Rows.Add(band.BandName, band.PeakActive ? band.PeakValue : null,
                    band.PeakFreqActive ? band.PeakFreqValue : null, band.RMSActive ? band.RMSValue : null);
            foreach (var marker in markers)
                grid.Rows.Add(marker.MarkerName, marker.Value, marker.Freq, null);
        }

        /// <summary>Drops the shown results.</summary>
        public void Clear()
        {
            grid.Rows.Clear();
        }
    }

    /// <summary>The diagnostics tab of the Inspectra export options page: the edited profile and its results.</summary>
    public class InspectraDiagnosticsControlExAdv : UserControl
    {
        private readonly qualelia.IOManagerControlBase page;
        private readonly Label profile = new Label { Dock = DockStyle.Top, AutoSize = true };
        private EditedInspectraProfile edited;

        public InspectraDiagnosticsControlExAdv(qualelia.IOManagerControlBase page)
        {
            this.page = page;
            InspectraSpectrumView.Dock = DockStyle.Fill;
            Controls.Add(InspectraSpectrumView);
            Controls.Add(profile);
        }

        public InspectraSpectrumView InspectraSpectrumView { get; } = new InspectraSpectrumView();

        /// <summary>The profile the server reports the module edits.</summary>
        public void SetEditedProfile(EditedInspectraProfile editedProfile)
        {
            edited = editedProfile;
            profile.Text = editedProfile?.Profile?.ProfileName ?? "";
        }

        /// <summary>The page shows another module: its results so far are dropped.</summary>
        public void SetModule()
        {
            SetEditedProfile(null);
            InspectraSpectrumView.Clear();
        }

        /// <summary>A test run starts: the results shown are those it brings.</summary>
        public void DoTestRun()
        {
            InspectraSpectrumView.Clear();
        }
    }
}
