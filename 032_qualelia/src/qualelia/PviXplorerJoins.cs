// Names the readable PVI module page (qualelia/Module/Vdaq/PVIXplorerModuleControl.cs) and its Symbol cell editor
// give classes the tree holds: its module is the PVI module iocaxh (its PVI configuration Config = ioca), its
// window the I/O manager's iomjp, a row of its signal grids a symbol based module's signal (IOSignalGridRow, which
// iocbao is).
global using PVIConfigurationModule = iocaxh;
global using OpenClient = iomjp;
global using PVISignalRow = qualelia.IOSignalGridRow;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>A PVI variable picked in the PVI browser for a signal: its full symbol, its data type and whether it is a bit.</summary>
    public class PVISignalConfig
    {
        public PVISignalConfig(string symbol, bool isDigital, DataType dataType)
        {
            Symbol = symbol;
            IsDigital = isDigital;
            DataType = dataType;
        }

        public string Symbol { get; }
        public bool IsDigital { get; }
        public DataType DataType { get; }
    }
}

namespace qualelia.Module.Vdaq
{
    /// <summary>
    /// The owner of the PVI browser (PVIBrowserForm): the variables picked go into its signal grids
    /// (SetConfigSignals), the browser's server commands (reading the symbols again) run through its connection page.
    /// </summary>
    internal interface IPVIConfigForm
    {
        void SetConfigSignals(List<qualelia.Plugins.PVISignalConfig> selected);

        void ExecuteCommand(DiagCommandType cmd, IQualeliaCallback callback);
    }

    /// <summary>
    /// The PVI browser of the readable PVI page: the PVI symbol browser (PVISymbolBrowser) on the module's PVI
    /// configuration. Opened by the page's "Select symbols" link it stays open and adds the variables picked
    /// (IgnoreTabPageEvents set: every type is offered, AddMode); opened as a dialog by a Symbol cell it gives one
    /// variable (CommandLine) for the cell.
    /// </summary>
    internal class PVIBrowserForm : PVISymbolBrowser
    {
        public PVIBrowserForm(IPVIConfigForm owner) : base(new Owner(owner))
        {
        }

        /// <summary>The PVI configuration whose address book is browsed: the server's books are fetched first (once), as for the module page's browser.</summary>
        public void SetConfig(CPVIConfig config)
        {
            iomaay.ioma.ionu(false);
            SetConfiguration(config);
        }

        /// <summary>
        /// Mono's ShowDialog disables every form of Application.OpenForms before it runs the dialog, so a browser
        /// shown by "Select symbols" and only hidden by its Close (add mode) came up as a Symbol cell's dialog
        /// disabled itself: the dialog enables itself when it shows.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && Modal)
                Enabled = true;
            base.OnVisibleChanged(e);
        }

        /// <summary>Set: the browser adds the picked variables to the page's grids and stays open; cleared: one variable for a cell.</summary>
        public bool IgnoreTabPageEvents
        {
            get { return AddMode; }
            set { AddMode = value; }
        }

        /// <summary>The data types offered (Auto, or Analog/Digital for a cell of the analog/digital grid).</summary>
        public qualelia.IoManager.DataTypeMode DesiredDataTypeMode
        {
            get { return (qualelia.IoManager.DataTypeMode)DataTypeFilter; }
            set { DataTypeFilter = (qualelia.Client.IoManager.DataTypeMode)value; }
        }

        /// <summary>The symbol shown (the one to start at, the one picked).</summary>
        public string CommandLine
        {
            get { return SymbolName; }
            set { SymbolName = value; }
        }

        /// <summary>Drops the address book shown (the window is closing).</summary>
        public void ClearForm()
        {
            SetConfiguration(null);
        }

        /// <summary>The browser's owner as the PVI symbol browser asks for it.</summary>
        private class Owner : iomabg
        {
            private readonly IPVIConfigForm form;

            public Owner(IPVIConfigForm form)
            {
                this.form = form;
            }

            public void iorg(List<iocaxc> items)
            {
                var selected = new List<qualelia.Plugins.PVISignalConfig>();
                foreach (iocaxc variable in items)
                    selected.Add(new qualelia.Plugins.PVISignalConfig(variable.GetFullSymbolName(), variable.ioca, CodesysSymbolSource.DataTypeOf(variable.iocy)));
                form.SetConfigSignals(selected);
            }

            public void iorh(DiagCommandType command, IQualeliaCallback callback)
            {
                form.ExecuteCommand(command, callback);
            }
        }
    }

    /// <summary>
    /// The "Connection" tab of the readable PVI page: the PVI connection page (PVIConnControl) under the page's names.
    /// </summary>
    internal class PVIXplorerConnectionControl : PVIConnControl
    {
        public Control Control => this;

        /// <summary>Shows the module's PVI connection.</summary>
        public void SetModule(iocalv module)
        {
            LoadData(module);
        }

        /// <summary>Stores the edits in the module (the page is left, or the browser is opened on the connection).</summary>
        public void ClearData()
        {
            SaveData();
        }

        public void ReadOnlyChange(bool readOnly)
        {
            SetReadOnly(readOnly);
        }

        public void OnDiagTick(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
        {
            FillDiagnoseRequests(provider, requests, ref index);
        }

        public void TraceFromXml(object[] results)
        {
            SetParameters(results);
        }
    }

    /// <summary>
    /// The "Diagnostics" tab of the readable PVI page: the PVI diagnose control (the values of the module's signals
    /// as the server reads them) under the page's names.
    /// </summary>
    internal class PVIXplorerDiagControl : qualelia.Client.PVIXplorerDiagnoseControl
    {
        public PVIXplorerDiagControl(PVIXplorerModuleControl owner) : base(owner)
        {
        }

        public Control Control => this;

        /// <summary>The module whose signals are shown.</summary>
        public iocalv Module
        {
            get { return CalData; }
            set { CalData = value; }
        }

        public void OnDiagTick(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
        {
            SendRequests(provider, requests, ref index);
        }

        public void TraceFromXml(object[] results)
        {
            AttachReceivedData(results);
        }
    }

    /// <summary>The user's setting whether the PVI browser is closed when a configuration is loaded.</summary>
    internal sealed class PVIBrowserSettings
    {
        public static readonly PVIBrowserSettings Instance = new PVIBrowserSettings();

        /// <summary>Whether the browser is closed now: on the first module shown after a configuration was loaded.</summary>
        public bool CloseBrowserOnLoad(bool firstSinceLoad)
        {
            return firstSinceLoad && qualelia.Utility.Profiler.ReadProfileBool("PVI", "CloseBrowserOnLoad", true);
        }
    }
}

/// <summary>The members the readable PVI page calls on its signal grids' rows and its module.</summary>
internal static class PviXplorerPageMembers
{
    extension(qualelia.IOSignalGridRow row)
    {
        /// <summary>The signal takes the variable picked: its symbol and data type.</summary>
        public void SetSymbol(qualelia.Plugins.PVISignalConfig signal)
        {
            row.SetSymbol(new qualelia.IOSymbolItem { Name = signal.Symbol, DataType = signal.DataType }, signal.DataType);
        }
    }

    extension(iocaxh module)
    {
        /// <summary>The module's PVI configuration.</summary>
        public CPVIConfig Config => module.ioca;
    }
}
