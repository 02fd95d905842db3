using System;
using System.Collections.Generic;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// Module page of a PVI module (iocaxh): the generic page with the PVI connection page
/// (PVIConnControl) as its "Connection" tab and a "Select symbols" link that opens the PVI symbol
/// browser on the CPU's address book (iomaay). The browser's owner (iomabg): picked variables become
/// the module's next free signals of their kind, and its update command runs through the connection
/// page, as the connection test does. The last tab, "Diagnostics" (PVIXplorerDiagnoseControl), shows
/// the values of the module's signals as the server reads them.
/// </summary>
internal class iomPviModulePage : iomSymbolModulePage, iomabg
{
    readonly PVIConnControl connection = new PVIConnControl();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;
    PVISymbolBrowser browser;
    readonly qualelia.Client.PVIXplorerDiagnoseControl diagnosticsControl;
    Crownwood.DotNetMagic.Controls.TabPage diagnosticsTab;

    public iomPviModulePage()
    {
        this.diagnosticsControl = new qualelia.Client.PVIXplorerDiagnoseControl(this) { Dock = System.Windows.Forms.DockStyle.Fill };
    }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        if (this.iomcz is iocaxh)
        {
            this.connection.LoadData(this.iomcz);
            this.diagnosticsControl.CalData = this.iomcz;
        }
    }

    public override void iomay()
    {
        this.connection.SaveData();
        base.iomay();
    }

    protected override void ionk()
    {
        base.ionk();
        this.connection.SetReadOnly(this.iomcz == null || this.iomcz.IsReadOnly);
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        this.ShowConnectionTab(ref this.connectionTab, this.connection);
        // The diagnostics page comes last.
        if (this.diagnosticsTab == null)
            this.diagnosticsTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Diagnostics"), this.diagnosticsControl, this.iomcv.ImageList, 56);
        if (!this.iomcv.TabPages.Contains(this.diagnosticsTab))
            this.iomcv.TabPages.Add(this.diagnosticsTab);
    }

    /// <summary>While the diagnostics page is shown, only its requests are registered.</summary>
    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnosticsControl.SendRequests(provider, requests, ref updateTime);
        else
            base.iomar(provider, requests, ref updateTime);
    }

    public override void iomac(string name, int id, object[] results)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnosticsControl.AttachReceivedData(results);
        else
            base.iomac(name, id, results);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            this.browser?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>The browser works on the connection shown (its edits are stored first) and the server's books.</summary>
    protected override void OpenBrowser()
    {
        this.connection.SaveData();
        iomaay.ioma.ionu(false);
        if (this.browser == null || this.browser.IsDisposed)
            this.browser = new PVISymbolBrowser(this) { AddMode = true, DataTypeFilter = DataTypeMode.Auto };
        this.browser.SetConfiguration((this.iomcz as iocaxh)?.ioca);
        this.browser.Show(this.FindForm());
        this.browser.Activate();
    }

    public void iorg(List<iocaxc> items)
    {
        int added = 0;
        foreach (iocaxc variable in items)
        {
            if (!this.AddSignal(variable.GetFullSymbolName(), variable.ioca, CodesysSymbolSource.DataTypeOf(variable.iocy)))
                break;
            added++;
        }
        if (added > 0)
            this.SignalsAdded();
    }

    public void iorh(DiagCommandType command, IQualeliaCallback callback)
    {
        this.connection.ExecuteCommand(command, callback);
    }
}
