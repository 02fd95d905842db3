using System.Collections.Generic;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// The symbol picker of the TwinCAT Xplorer module page: the TwinCAT symbol browser (the address book of the module's
/// connection) under the names the page uses; the symbols picked go to the page (PasteSymbols), the browser's update
/// command runs on the page's connection.
/// </summary>
internal class TwinCATSymbolPicker : qualelia.Controls.TwinCATSymbolBrowser
{
    public TwinCATSymbolPicker(ITwinCATSymbolPickerOwner owner) : base(new Owner(owner))
    {
        // The books are the server's: fetched into the client's TwinCAT folder (once unless forced, as the TwinCAT
        // module page does before its browser), and read anew when they were.
        if (TwinCATSymbolFileManager.Instance.DownloadFiles(false))
            TwinCATSymbolProvider.Instance.InvalidateSymbolTables(false);
    }

    /// <summary>The picker stays open and adds the selected symbols (false: OK closes it).</summary>
    public bool InsertMode
    {
        get { return Backup; }
        set { Backup = value; }
    }

    public DataTypeMode DataTypeMode
    {
        get { return Mode; }
        set { Mode = value; }
    }

    /// <summary>The symbol shown as selected.</summary>
    public string SelectedSignal
    {
        get { return Symbol; }
        set { Symbol = value; }
    }

    public void RefreshSymbols() => ReloadSymbols();

    class Owner : TwinCATSymbolOwner
    {
        readonly ITwinCATSymbolPickerOwner owner;

        public Owner(ITwinCATSymbolPickerOwner owner) { this.owner = owner; }

        public void AddSymbols(List<TwinCATVariableSymbol> symbols) => owner.PasteSymbols(symbols);

        public void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback) => owner.ResetDiagInfo(command, callback);
    }
}
