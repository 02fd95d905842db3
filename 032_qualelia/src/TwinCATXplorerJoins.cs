// Names the TwinCAT Xplorer module page (src/TwinCATXplorerModuleControl.cs) gives classes the I/O manager holds under
// others: its module is the TwinCAT module (iocbih: Config is its ADS connection), the direction of its signals the
// configuration's iocahb, a symbol of the picker the TwinCAT address book's variable (a label: a bool variable, which
// goes into the IEC 61131 table, the digital grid), the rows of its tables the module's signals (the symbol a row
// reads is the signal's source), and its Diagnostics tab the TwinCAT Xplorer diagnose page. The Symbol cells of its tables
// (TwinCATSymbolGridEditor) sit on the page's signal grids (TwinCATSymbolGridControl) whose rows are the signals.
global using TwinCATXplorerModule = iocbih;
global using SignalDirection = iocahb;
global using TwinCATSymbol = qualelia.TwinCATVariableSymbol;
global using SignalRow = iocbao;
global using TwinCATSignalRow = iocbao;
global using ModuleDiagnosticsPanel = qualelia.Client.TwinCATXplorerDiagnoseControl;
global using TwinCATSymbolGridControl = z;
global using SignalConfiguration = iocbao;

using System.Windows.Forms;
using qualelia.IoConfiguration;

internal static class TwinCATXplorerJoins
{
    extension(iocbih module)
    {
        /// <summary>The module's ADS connection.</summary>
        public CTwinCATConfig Config => module.ioce;
    }

    extension(qualelia.TwinCATVariableSymbol symbol)
    {
        /// <summary>A bool variable: it is read by a digital signal.</summary>
        public bool isLabel => symbol.IsBool;
    }

    extension(iocbao row)
    {
        /// <summary>The symbol the signal reads ("" while the row is free).</summary>
        public string Symbol
        {
            get { return row.Source ?? ""; }
            set { row.Source = value; }
        }

        /// <summary>The signal reads the symbol: it is named after it and active; an analog signal takes its data type.</summary>
        public void SetSymbol(qualelia.TwinCATVariableSymbol symbol)
        {
            string name = symbol.GetFullSymbolName();
            row.Name = name;
            row.Source = name;
            if (!row.Digital)
                row.iogt = symbol.DataType;
            row.Active = true;
        }
    }

    extension(z grid)
    {
        /// <summary>The grid view of the signals.</summary>
        public DevExpress.XtraGrid.Views.Grid.GridView m_grid => grid.iomb;

        /// <summary>The grid edits a process image, whose symbol cells take several symbols at once: no grid of this window does.</summary>
        public bool m_is_pic => false;
    }

    extension(qualelia.Client.TwinCATXplorerDiagnoseControl diagnostics)
    {
        /// <summary>The page shown as the Diagnostics tab.</summary>
        public Control Panel => diagnostics;

        /// <summary>The page diagnoses the module's signals of the direction.</summary>
        public void SetModule(iocalv module, iocahb direction) => diagnostics.InitControlModule(module, direction);

        public void GetDiagnosisValues(qualelia.IDiagnoseProvider provider, System.Collections.Generic.List<qualelia.DiagnoseRequest> requests, ref int maxSleepTime)
            => diagnostics.PrepareDiagnose(provider, requests, ref maxSleepTime);

        public void SetDiagnosticValues(object[] values) => diagnostics.SetDiagnoseResult(values);
    }
}
