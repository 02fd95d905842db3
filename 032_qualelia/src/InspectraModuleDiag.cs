using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Inspectra.EventBand;
using qualelia.IoConfiguration;

// What the Inspectra module diagnostics page (qualelia.Client.InspectraModuleDiagControl) calls: the diagnose result
// of its module, its signals table, the view of the module's band events and the module model it shows. Nothing
// creates the page (a spectrum module's Diagnostics tab on the Inspectra page iomaqj is InspectraDiagnosticsControl).
namespace cytaRioDriver
{
    internal static class NamespaceMarker { }
}

namespace cytaRio.Shared.Inspectra
{
    /// <summary>A band result that knows whether it has neither a result nor held values.</summary>
    public interface IResultEnableCalculations
    {
        bool NoResultAndNotHoldingValues { get; }
    }
}

namespace cytaRio.Shared.Inspectra.EventBand
{
    /// <summary>One band's row of the band events view: its values (each when active), its range and its four events.</summary>
    public class InspectraBandEventsItem
    {
        public int BandNumber { get; set; }
        public string BandName { get; set; } = "";
        public bool FirstCalculationReady { get; set; }
        public bool Valid { get; set; }
        public bool PeakActive { get; set; }
        public double PeakValue { get; set; }
        public bool PeakFreqActive { get; set; }
        public double PeakFreqValue { get; set; }
        public bool RMSActive { get; set; }
        public double RMSValue { get; set; }
        public double LowerFreq { get; set; }
        public double UpperFreq { get; set; }
        public List<BandEventStatus> StatusBandEvents { get; set; } = new List<BandEventStatus>();
        public List<double> EventsLimits { get; set; } = new List<double>();
        public List<double> EventsDeadbands { get; set; } = new List<double>();
        public List<double> EventsTimes { get; set; } = new List<double>();
    }

    /// <summary>One unit vector's row of the band events view.</summary>
    public class UnitvectorEventsItem
    {
    }
}

namespace qualelia.Client
{
    /// <summary>The diagnose result of an Inspectra module as the server hands it (DiagCommandType.UpdateInspectraDiagnoseResult).</summary>
    public class DiagnoseResult
    {
        public InspectraSpectrumProfile Profile { get; set; }
        public SignalId EventSignalId { get; set; }
        public SignalId TestSignalId { get; set; }
        public Dictionary<int, List<InspectraAnalogSignalFunction>> AnalogSignalFunctions { get; set; }
        public Dictionary<int, List<int>> ErrorRelevantInformation { get; set; }
        public string CompilationErrorAsXml { get; set; }
        public string ErrorAsXml { get; set; }
        public Dictionary<int, List<CInspectraMarker>> AverageMarkerInfo { get; set; }
        public Guid EventResultGuid { get; set; }
        public Dictionary<int, string> BandNamesUnitvector { get; set; }
    }

    /// <summary>The analog signal grid of an Inspectra module (the type its encoder settings take).</summary>
    public interface IInspectraSignalGridAnalogSignal
    {
    }

    /// <summary>An Inspectra module as its diagnostics pages see it; CheckIfParsingRequired notes that its expressions must be parsed anew.</summary>
    public class InspectraModuleObjectBase : iocalv
    {
        /// <summary>The module's expressions must be parsed again before it runs (a signal they read changed).</summary>
        public bool ParsingRequired { get; private set; }

        public void CheckIfParsingRequired()
        {
            ParsingRequired = true;
        }
    }

    /// <summary>An Inspectra module whose band events the diagnostics page shows.</summary>
    public class InspectraModuleObject : InspectraModuleObjectBase
    {
    }

    internal static class ModuleRemoved
    {
        /// <summary>The module is no longer in a configuration.</summary>
        public static bool IsRemoved(this iocalv module)
        {
            return module.iocc == null || !module.iocc.ioccm.Contains(module);
        }

        /// <summary>The module was deleted: it is no longer in a configuration (IsRemoved).</summary>
        public static bool IsDisposed(this iocalv module)
        {
            return module.IsRemoved();
        }
    }

    /// <summary>The signals table of the Inspectra module diagnostics page.</summary>
    public class InspectraDiagnoslSignalsControl : UserControl
    {
    }

    /// <summary>The view of a module's band events: one row per band with its values and its four events' status.</summary>
    public class InspectraBandEventsControl : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private iocalv module;

        public InspectraBandEventsControl()
        {
            grid.Columns.Add("Band", "Band");
            grid.Columns.Add("Peak", "Peak");
            grid.Columns.Add("PeakFreq", "Peak frequency");
            grid.Columns.Add("RMS", "RMS");
            for (int i = 0; i < 4; i++)
                grid.Columns.Add("Event" + i, "Event " + (i + 1));
            Controls.Add(grid);
        }

        /// <summary>Starts showing the band events of the module on the page.</summary>
        public void UpdateModule(Control page, InspectraModuleObject inspectraModule)
        {
            module = inspectraModule;
            grid.Rows.Clear();
        }

        /// <summary>Stops showing the module's band events.</summary>
        public void CleanupModuleControl()
        {
            module = null;
            grid.Rows.Clear();
        }

        /// <summary>Shows the bands' rows (an inactive value stays empty).</summary>
        public void UpdateBands(List<InspectraBandEventsItem> bands, List<UnitvectorEventsItem> unitvectors)
        {
            grid.Rows.Clear();
            foreach (var band in bands)
            {
                var cells = new List<object> { band.BandName, band.PeakActive ? band.PeakValue : null,
                    band.PeakFreqActive ? band.PeakFreqValue : null, band.RMSActive ? band.RMSValue : null };
                cells.AddRange(band.StatusBandEvents.Select(s => (object)s));
                grid.Rows.Add(cells.ToArray());
            }
        }
    }

    /// <summary>The diagnostics of an Inspectra module: its diagnose result and its band events.</summary>
    public class InspectraDiagnoseMultiObjectsControl : UserControl
    {
        private readonly DiagnoseTabPageControlBase page;
        private readonly Label result = new Label { Dock = DockStyle.Top, AutoSize = true };

        public InspectraDiagnoseMultiObjectsControl(DiagnoseTabPageControlBase page)
        {
            this.page = page;
            BandEventsControl.Dock = DockStyle.Fill;
            Controls.Add(BandEventsControl);
            Controls.Add(result);
        }

        public InspectraBandEventsControl BandEventsControl { get; } = new InspectraBandEventsControl();

        /// <summary>Shows the result: its profile, and its errors when it has any.</summary>
        public void SetDiagnoseResult(DiagnoseResult diagnoseResult)
        {
            string errors = string.IsNullOrEmpty(diagnoseResult.CompilationErrorAsXml) ? diagnoseResult.ErrorAsXml : diagnoseResult.CompilationErrorAsXml;
            result.Text = (diagnoseResult.Profile?.ProfileName ?? "") + (string.IsNullOrEmpty(errors) ? "" : "\n" + errors);
        }

        /// <summary>Shows the page's signals anew.</summary>
        public void RefreshSignals()
        {
            Refresh();
        }

        /// <summary>Takes the signals changed on the page over into the module.</summary>
        public void SaveChangedSignals()
        {
        }
    }
}
