using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

// The module pages of the TwinCAT and Codesys modules: the owners the two symbol browsers
// (qualelia.Controls.TwinCATSymbolBrowser, CodesysSymbolBrowser) add their symbols to and send
// their update command through.

namespace qualelia
{
    /// <summary>Owner of the TwinCAT symbol browser: takes the picked variables, sends the browser's update command.</summary>
    public interface TwinCATSymbolOwner
    {
        void AddSymbols(List<TwinCATVariableSymbol> symbols);
        void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback);
    }
}

/// <summary>Owner of the Codesys symbol browser: takes a picked variable (false: no more), sends the browser's update command.</summary>
public interface IoConfigDialog
{
    bool AddSymbol(CodesysSymbolVariable symbol);
    void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback);
}

/// <summary>
/// Module page of a module whose signals read controller symbols: the generic page with a "Select
/// symbols" link on its general page that opens the module's symbol browser; a symbol picked there
/// becomes the next free signal of its kind (one without a source): its name, source and data type.
/// </summary>
public abstract class iomSymbolModulePage : iomjl
{
    readonly LinkLabel selectSymbols = new LinkLabel();
    IDiagnoseProvider diagProvider;

    protected iomSymbolModulePage()
    {
        this.selectSymbols.Name = "linkEditSymbols";
        this.selectSymbols.Text = iomf.ioma("SelectSymbols");
        this.selectSymbols.AutoSize = true;
        this.selectSymbols.LinkClicked += (sender, e) => this.OpenBrowser();
        this.iomcw.Controls.Add(this.selectSymbols);
        this.iomcw.Resize += (sender, e) => this.PlaceLink();
    }

    /// <summary>The link sits at the general page's bottom, under the property grid, which ends above it.</summary>
    void PlaceLink()
    {
        this.selectSymbols.Location = new Point(this.iomcx.Left + 5, this.iomcw.ClientSize.Height - 30);
        this.iomcx.Height = System.Math.Max(50, this.selectSymbols.Top - 11 - this.iomcx.Top);
    }

    /// <summary>The "Connection" tab (made on ui the first time) follows the general page.</summary>
    protected void ShowConnectionTab(ref Crownwood.DotNetMagic.Controls.TabPage tab, Control ui)
    {
        if (tab == null)
            tab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), ui, this.iomcv.ImageList, 89);
        if (this.iomcv.TabPages.IndexOf(tab) != 1)
        {
            if (this.iomcv.TabPages.Contains(tab))
                this.iomcv.TabPages.Remove(tab);
            this.iomcv.TabPages.Insert(Math.Min(1, this.iomcv.TabPages.Count), tab);
        }
    }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        this.selectSymbols.Enabled = this.iomcz != null && !this.iomcz.IsReadOnly;
    }

    public override void ionl(IDiagnoseProvider provider)
    {
        this.diagProvider = provider;
        base.ionl(provider);
    }

    /// <summary>Shows the module's symbol browser.</summary>
    protected abstract void OpenBrowser();

    /// <summary>Puts a symbol into the module's next free signal of its kind; false when none is free.</summary>
    protected bool AddSignal(string symbol, bool digital, DataType type)
    {
        foreach (iocbao signal in this.iomcz.iocl(iocahb.All, true))
        {
            if (signal.Digital != digital || !string.IsNullOrEmpty(signal.Source))
                continue;
            signal.Name = symbol;
            signal.Source = symbol;
            if (!digital)
                signal.iogt = type;
            signal.Active = true;
            return true;
        }
        MessageBox.Show(this.FindForm(), iomf.ioma("NoMoreFreeSignals"), this.iomcz.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
    }

    /// <summary>Signals were added: the grids and the module's node show them.</summary>
    protected void SignalsAdded()
    {
        this.iomag(false);
        this.iomba(this.iomcz);
    }

    /// <summary>
    /// Sends a command of the module's connection to the server (arguments: the connection and the
    /// callback); a server that does not take it ends the callback with the reason as failType.
    /// </summary>
    protected void SendCommand(DiagCommandType command, object connection, IQualeliaCallback callback, qualeliaMessageType failType)
    {
        IDiagnoseProvider2 provider = (this.diagProvider ?? iomjp.ape?.iomhb(false)) as IDiagnoseProvider2;
        if (provider == null || !provider.DoCommand(command, new object[] { connection, callback }))
        {
            callback.Report(failType, iomf.ioma("ServerCommandFailed", command), false);
            callback.Finished();
        }
    }
}

/// <summary>
/// Module page of a TwinCAT module (iocbih): its "Connection" tab (TwinCATConnControl) edits the module's
/// ADS connection; its symbol browser lists the address book of that connection, the local copy of the
/// server's book (TwinCATSymbolFileManager fetches the books on the first opening and again after the
/// browser's update); it shows them anew after a download.
/// </summary>
public class iomTwinCATModulePage : iomSymbolModulePage, TwinCATSymbolOwner, TwinCATGridControl
{
    qualelia.Controls.TwinCATSymbolBrowser browser;
    readonly TwinCATConnControl connection = new TwinCATConnControl();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;

    public iomTwinCATModulePage()
    {
        TwinCATSymbolProvider.Instance.SymbolTablesChanged += this.OnSymbolTablesChanged;
    }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        if (this.iomcz is iocbih twinCat)
            this.connection.SetData(new CTwinCATConnection(twinCat));
    }

    protected override void ionk()
    {
        base.ionk();
        this.connection.SetReadOnly(this.iomcz == null || this.iomcz.IsReadOnly);
    }

    /// <summary>Leaving the page writes the connection's edits into the module.</summary>
    public override void iomay()
    {
        if (this.iomcz is iocbih)
            this.connection.GetData();
        base.iomay();
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        this.ShowConnectionTab(ref this.connectionTab, this.connection);
    }

    void OnSymbolTablesChanged(object sender, EventArgs e)
    {
        TwinCATSymbolFileManager.Instance.DownloadFiles(true);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            TwinCATSymbolProvider.Instance.SymbolTablesChanged -= this.OnSymbolTablesChanged;
            this.browser?.Dispose();
        }
        base.Dispose(disposing);
    }

    void TwinCATGridControl.UpdateSymbolComboBoxes()
    {
        this.browser?.ReloadSymbols();
    }

    protected override void OpenBrowser()
    {
        TwinCATSymbolFileManager.Instance.DownloadFiles(false);
        if (this.browser == null || this.browser.IsDisposed)
        {
            this.browser = new qualelia.Controls.TwinCATSymbolBrowser(this);
            this.browser.Backup = true;
            this.browser.Mode = DataTypeMode.Auto;
        }
        this.browser.SetConfig((this.iomcz as iocbih)?.ioce);
        this.browser.Show(this.FindForm());
        this.browser.Activate();
    }

    public void AddSymbols(List<TwinCATVariableSymbol> symbols)
    {
        int added = 0;
        foreach (TwinCATVariableSymbol symbol in symbols)
        {
            if (!symbol.IsLinkable())
                continue; // an array without its indices is no signal
            if (!this.AddSignal(symbol.GetFullSymbolName(), symbol.IsBool, symbol.DataType))
                break;
            added++;
        }
        if (added > 0)
            this.SignalsAdded();
    }

    public void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback)
    {
        this.SendCommand(command, (this.iomcz as iocbih)?.ioce, callback, qualeliaMessageType.CommandReceived);
    }
}

/// <summary>Module page of a Codesys module (CCodesysModuleConfig): its symbol browser lists the address book of its connection.</summary>
public class iomCodesysModulePage : iomSymbolModulePage, IoConfigDialog
{
    CodesysSymbolBrowser browser;
    // the Diagnostics tab: the values the server reads for the module's signals
    readonly qualelia.Driver.Controls.IDiagnoseControl diagnostics;
    Crownwood.DotNetMagic.Controls.TabPage diagnosticsTab;
    // the Connection tab: the module's PLC type and its connection panel
    readonly qualelia.Driver.Controls.IDriverConnectionControl connection = new qualelia.Driver.Controls.CodesysConnControl();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;

    public iomCodesysModulePage()
    {
        IoManagerApp.Instance.CodesysSymbolsChanged += this.OnCodesysSymbolsChanged;
        this.diagnostics = new qualelia.Driver.Controls.CodesysDiagControl(this);
        this.diagnostics.DiagnoseUI.Dock = DockStyle.Fill;
    }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        this.diagnostics.Module = this.iomcz;
        if (this.iomcz is CCodesysModuleConfig)
        {
            this.connection.LoadData(this.iomcz);
            this.connection.SetReadOnly(this.iomcz.IsReadOnly);
        }
    }

    /// <summary>Leaving the page writes the connection's edits into the module.</summary>
    public override void iomay()
    {
        if (this.iomcz is CCodesysModuleConfig)
            this.connection.SaveData();
        base.iomay();
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        this.ShowConnectionTab(ref this.connectionTab, this.connection.ConnectionUI);
        if (this.diagnosticsTab == null)
            this.diagnosticsTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Diagnostics"), this.diagnostics.DiagnoseUI, this.iomcv.ImageList, 56);
        if (!this.iomcv.TabPages.Contains(this.diagnosticsTab))
            this.iomcv.TabPages.Add(this.diagnosticsTab);
    }

    /// <summary>While the Diagnostics tab is shown, only its requests are registered and it reads the answers.</summary>
    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnostics.AddRequests(provider, requests, ref updateTime);
        else
            base.iomar(provider, requests, ref updateTime);
    }

    public override void iomac(string name, int id, object[] results)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnostics.HandleReplies(results);
        else
            base.iomac(name, id, results);
    }

    void OnCodesysSymbolsChanged(object sender, EventArgs e)
    {
        this.browser?.ReloadSymbols();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            IoManagerApp.Instance.CodesysSymbolsChanged -= this.OnCodesysSymbolsChanged;
            this.browser?.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void OpenBrowser()
    {
        if (this.browser == null || this.browser.IsDisposed)
        {
            this.browser = new CodesysSymbolBrowser(this);
            this.browser.ActionMode = true;
            this.browser.DataTypeFilter = DataTypeMode.All;
        }
        this.browser.SetCodesysConfig((this.iomcz as CCodesysModuleConfig)?.CodesysConfig);
        this.browser.Show(this.FindForm());
        this.browser.Activate();
    }

    public bool AddSymbol(CodesysSymbolVariable symbol)
    {
        if (!symbol.IsLinkable)
            return true; // an array without its indices is no signal: the next symbol is taken
        if (!this.AddSignal(symbol.GetFullSymbolName(), symbol.IsDigital, symbol.DataType))
            return false;
        this.SignalsAdded();
        return true;
    }

    public void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback)
    {
        this.SendCommand(command, (this.iomcz as CCodesysModuleConfig)?.CodesysConfig, callback, qualeliaMessageType.Result);
    }
}
