using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Settings page of an OPC UA client module (iocanq; its signals are iocanh, each addressed by a
/// tag of the server): the module page of iomjl, the connection page (iomanh) as the "Connection"
/// tab and the symbol browser of the server's address space (iooi), whose owner it is (iomanm):
/// picked tags go to the module's free signals, iory has the server read the address space again.
/// ioma: the module is a loggers module, whose browser offers tags instead of symbols; iomb: the
/// browser also offers 64-bit integers and time stamps (extended support).
/// </summary>
internal class iomann : iomjl, iomanm
{
    readonly iomanh connectionPage = new iomanh();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;
    OpcUAClientSymbolBrowser browser;
    readonly qualelia.Utility.OpcUAClientDiagnoseControl diagnosticsControl;
    Crownwood.DotNetMagic.Controls.TabPage diagnosticsTab;

    public iomann()
    {
        this.diagnosticsControl = new qualelia.Utility.OpcUAClientDiagnoseControl(this) { Dock = DockStyle.Fill };
    }

    public bool ioma
    {
        get { return this.iomcz != null && this.iomcz.iojn == ModuleType.OpcUALoggersModule; }
    }

    public bool iomb { get; set; }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        this.connectionPage.ioma(this.iomcz);
        this.diagnosticsControl.SetDataProvider(this.iomcz, SignalListMode.ecsalRealTime);
    }

    public override void iomay()
    {
        this.connectionPage.ioma();
        if (this.browser != null)
            this.browser.Hide();
        base.iomay();
    }

    protected override void ionk()
    {
        base.ionk();
        this.connectionPage.ioma(this.iomcz == null || this.iomcz.IsReadOnly);
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        if (this.connectionTab == null)
            this.connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), this.connectionPage, this.iomcv.ImageList, 89);
        // The connection page follows the general page.
        if (this.iomcv.TabPages.IndexOf(this.connectionTab) != 1)
        {
            if (this.iomcv.TabPages.Contains(this.connectionTab))
                this.iomcv.TabPages.Remove(this.connectionTab);
            this.iomcv.TabPages.Insert(Math.Min(1, this.iomcv.TabPages.Count), this.connectionTab);
        }
        // The diagnostics page (the signals' values as the server reads them) comes last.
        if (this.diagnosticsTab == null)
            this.diagnosticsTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Diagnostics"), this.diagnosticsControl, this.iomcv.ImageList, 56);
        if (!this.iomcv.TabPages.Contains(this.diagnosticsTab))
            this.iomcv.TabPages.Add(this.diagnosticsTab);
    }

    /// <summary>While the diagnostics page is shown, only its requests are registered.</summary>
    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnosticsControl.AddRequests(provider, requests, ref updateTime);
        else
            base.iomar(provider, requests, ref updateTime);
    }

    public override void iomac(string name, int id, object[] results)
    {
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
            this.diagnosticsControl.SetDiagnoseData(results);
        else
            base.iomac(name, id, results);
    }

    /// <summary>
    /// The symbol browser, made when first asked for. Pending connection edits are stored first, so
    /// the browser works against the settings on screen.
    /// </summary>
    public OpcUAClientSymbolBrowser iooi()
    {
        this.connectionPage.ioma();
        if (this.browser == null)
        {
            this.browser = new OpcUAClientSymbolBrowser(this);
            Form parent = this.ParentForm;
            if (parent != null)
                this.browser.Location = parent.Location + new Size(10, 10);
            this.browser.Disposed += this.OnBrowserDisposed;
            if (iomjp.ape != null)
                iomjp.ape.AddOwnedForm(this.browser);
        }
        // The browser reads the module's address book, "<module name>.adr", fetched from the server's books.
        iomanq.ioma.iolw(false);
        this.browser.SetSymbolFile(this.iomcz?.Name);
        return this.browser;
    }

    void OnBrowserDisposed(object sender, EventArgs e)
    {
        if (this.browser == null)
            return;
        this.browser.Disposed -= this.OnBrowserDisposed;
        if (iomjp.ape != null)
            iomjp.ape.RemoveOwnedForm(this.browser);
        this.browser = null;
    }

    /// <summary>
    /// Puts the picked tags on the module's signals without a tag, boolean tags on digital signals,
    /// the others on analog ones, in order; a tag without a free signal is refused with a message.
    /// </summary>
    public void iorg(List<OpcUATag> tags)
    {
        if (this.iomcz == null || this.iomcz.IsReadOnly || tags == null || tags.Count == 0)
            return;
        Queue<iocanh> freeAnalog = new Queue<iocanh>(FreeSignals(false));
        Queue<iocanh> freeDigital = new Queue<iocanh>(FreeSignals(true));
        foreach (OpcUATag tag in tags)
        {
            Queue<iocanh> free = tag.IsDigital ? freeDigital : freeAnalog;
            if (free.Count == 0)
            {
                MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm?.Text ?? "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
            }
            iocanh signal = free.Dequeue();
            signal.iolq(tag.GetFullNodeId());
            if (string.IsNullOrEmpty(signal.Name))
                signal.Name = tag.Name;
            signal.Active = true;
        }
        this.iomai();
    }

    IEnumerable<iocanh> FreeSignals(bool digital)
    {
        return this.iomcz.ioco<iocanh>(iocahb.All, !digital, digital, true)
            .Where(signal => string.IsNullOrEmpty(signal.DisplayName));
    }

    /// <summary>The address books were read again: an open browser shows the new address space.</summary>
    public void iook()
    {
        if (this.browser != null)
            this.browser.RefreshTree();
    }

    /// <summary>
    /// Has the server read the address space again through the connection page; a callback that
    /// can't show questions gets the end at once while the page shows the progress.
    /// </summary>
    public void iory(IQualeliaCallback callback)
    {
        this.connectionPage.ioma();
        IQualeliaDialogCallback dialogCallback = callback as IQualeliaDialogCallback;
        this.connectionPage.ioma(DiagCommandType.CreateAdbForOpcUAServer, dialogCallback);
        if (dialogCallback == null && callback != null)
            callback.Finished();
    }

    /// <summary>The connection of the module to browse; null without an OPC UA client module.</summary>
    public COpcUAClientConnectionArgs ioso()
    {
        iocanq module = this.iomcz as iocanq;
        return module != null ? new COpcUAClientConnectionArgs(module, null) : null;
    }
}
