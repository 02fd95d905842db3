using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.PQU;

namespace qualelia.IoConfiguration.Validation
{
    /// <summary>The checks of a configuration's PQU settings (the standards page names the namespace).</summary>
    internal static class NamespaceMarker { }
}

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>The settings of one PQU standard as a PQU module keeps them; IsSupported: the module's inputs allow the standard.</summary>
    public class PQUStandardSettingsBasedOnInformation
    {
        public bool Supported { get; set; }
        public bool IsSupported() => Supported;
    }

    /// <summary>The PQU standards a module keeps settings for (Settings, by standard).</summary>
    public class PquStandardSettingsHelper
    {
        public Dictionary<PQUStandard, PQUStandardSettingsBasedOnInformation> Settings { get; } = new Dictionary<PQUStandard, PQUStandardSettingsBasedOnInformation>();
    }

    /// <summary>Mains signalling detection of a PQU module.</summary>
    public class PquMainsSignalling
    {
        public bool Enabled { get; set; }
    }

    /// <summary>Which of a PQU module's inputs are filled; LineVoltagesRelevant: the line (not phase) voltages are measured.</summary>
    public class PquFilledInputs
    {
        public bool LineVoltagesRelevant { get; set; }
    }

    /// <summary>The PQU unit's control data: the measurement profiles as updated for it.</summary>
    public class PquDeviceControl
    {
        public qualelia.Client.IoManager.DAL.MIOManagerDataLayer UpdatedMeasurementProfiles { get; set; } = new qualelia.Client.IoManager.DAL.MIOManagerDataLayer();
    }

    /// <summary>
    /// A PQU module as the PADU-SIT standards page shows it: its standards' settings, mains signalling, filled inputs,
    /// the unit's control data and the cellular monitor's measurement bridge. NewStandardAdded is raised by
    /// AddStandard; ResetSignalGroupLimits drops the signal group limits each standard keeps (they follow the changed
    /// inputs); SetNonRelevantToDefault takes the settings of standards the inputs no longer support back to new ones.
    /// </summary>
    public class PquModuleInfo
    {
        public PquStandardSettingsHelper HelperPQUStandardSettings { get; } = new PquStandardSettingsHelper();
        public PquMainsSignalling MainsSignalling { get; } = new PquMainsSignalling();
        public PquFilledInputs FilledInputs { get; } = new PquFilledInputs();
        public PquDeviceControl PduControl { get; } = new PquDeviceControl();
        public CellularMonitorBridge CellularMonitorBasedOnMeasurementBridge { get; set; }
        public Dictionary<PQUStandard, Dictionary<PQUStandardSignalGroup, double>> SignalGroupLimits { get; } = new Dictionary<PQUStandard, Dictionary<PQUStandardSignalGroup, double>>();

        public event EventHandler NewStandardAdded;

        public void AddStandard(PQUStandard standard, PQUStandardSettingsBasedOnInformation settings)
        {
            HelperPQUStandardSettings.Settings[standard] = settings;
            NewStandardAdded?.Invoke(this, EventArgs.Empty);
        }

        public void ResetSignalGroupLimits() => SignalGroupLimits.Clear();

        public void SetNonRelevantToDefault()
        {
            foreach (PQUStandard standard in new List<PQUStandard>(HelperPQUStandardSettings.Settings.Keys))
                if (!HelperPQUStandardSettings.Settings[standard].IsSupported())
                    HelperPQUStandardSettings.Settings[standard] = new PQUStandardSettingsBasedOnInformation();
        }
    }

    /// <summary>The settings tab of one standard on the PADU-SIT page: its name and whether the module supports it.</summary>
    internal class PaduSitPQUSettingsControl : UserControl
    {
        readonly Label label = new Label { Dock = DockStyle.Top, Height = 24 };

        public PaduSitPQUSettingsControl()
        {
            Controls.Add(label);
        }

        public void Init(PaduSitSubModuleControl page, PQUStandard standard)
        {
            PquModuleInfo info = page.CpquSignal;
            PQUStandardSettingsBasedOnInformation settings = null;
            bool supported = info != null && info.HelperPQUStandardSettings.Settings.TryGetValue(standard, out settings) && settings.IsSupported();
            label.Text = qualelia.Client.IoManager.EnumHelper.GetLocalizedDescription(standard) + (supported ? "" : " -");
        }
    }

    /// <summary>A panel with a border line of its own colour.</summary>
    internal class PaduLinkPanel : Panel
    {
        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(BorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>The dialog that shows the measurement bridge the cellular monitor's frequencies are based on.</summary>
    internal class VisualizeBridgesAndFrequenciesDlg : Form
    {
        public VisualizeBridgesAndFrequenciesDlg(CellularMonitorBridge bridge)
        {
            Text = "Bridges and frequencies";
            ClientSize = new Size(320, 80);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = qualelia.Client.IoManager.EnumHelper.GetLocalizedDescription(bridge) });
        }
    }

    /// <summary>The property editors of a PQU module's settings, signals and module: each kind's handler, set by the page that shows them.</summary>
    internal static class PquSettingsEditor { public static object Handler { get; set; } }
    internal static class PquSignalsEditor { public static object Handler { get; set; } }
    internal static class PquModuleEditor { public static object Handler { get; set; } }

    /// <summary>What a PQU editor does after an edit: the page's property grid shows the values anew.</summary>
    internal class PquSettingsEditorHandler
    {
        readonly PropertyGrid grid;
        public PquSettingsEditorHandler(PropertyGrid grid, Control page) { this.grid = grid; }
        public void Edited() => grid.Refresh();
    }

    internal class PquSignalsEditorHandler
    {
        readonly PropertyGrid grid;
        public PquSignalsEditorHandler(PropertyGrid grid, Control page) { this.grid = grid; }
        public void Edited() => grid.Refresh();
    }

    /// <summary>After an edit of the module: the page lays out its standards' tabs again.</summary>
    internal class PquModuleEditorHandler
    {
        readonly PaduSitSubModuleControl page;
        public PquModuleEditorHandler(PaduSitSubModuleControl page) { this.page = page; }
        public void Edited() => page.InitTabs();
    }
}
