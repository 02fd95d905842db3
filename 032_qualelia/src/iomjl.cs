using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Settings panel of a module (the generic module control): a tab control with the general page
/// (property grid of the selected object, module picture) and the analog and binary channel pages;
/// registers the module's diagnose requests while a provider is set. Subclasses add pages and
/// requests (compare Padu16MModuleControl's ShowModule/ClearModule/DiagnoseResult). It is the I/O manager's
/// control base (IOManagerControlBase) its readable pages are written against: GetConfigModule is the module shown.
/// </summary>
public partial class iomjl : qualelia.IOManagerControlBase, iomid, iomih
{
    protected Crownwood.DotNetMagic.Controls.TabControl iomcv;
    protected Crownwood.DotNetMagic.Controls.TabPage iomcw;
    protected PropertyGrid iomcx;
    protected PictureBox iomcy;
    protected Crownwood.DotNetMagic.Controls.TabPage iomdb;
    protected Crownwood.DotNetMagic.Controls.TabPage iomdc;

    /// <summary>The module shown.</summary>
    protected iocalv iomcz;

    public override IoModule GetConfigModule() => this.iomcz;

    /// <summary>Direction of the module's channels: Output for a module with output links only.</summary>
    protected iocahb iomdf = iocahb.Input;

    /// <summary>Id the provider gave the registered requests; answers with another id are not ours.</summary>
    protected int iomdh = -1;

    IDiagnoseProvider provider;

    public iomjl()
    {
        this.iomcv = new Crownwood.DotNetMagic.Controls.TabControl();
        this.iomcw = new Crownwood.DotNetMagic.Controls.TabPage();
        this.iomcx = new DevExpress.XtraVerticalGrid.PropertyGridControl(); // a property grid that can be initialised in batches (ISupportInitialize), as the text creator page does
        this.iomcy = new PictureBox();
        this.iomdb = new Crownwood.DotNetMagic.Controls.TabPage();
        this.iomdc = new Crownwood.DotNetMagic.Controls.TabPage();
        this.iomcv.SuspendLayout();
        this.iomcw.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.iomcy).BeginInit();
        this.SuspendLayout();
        this.iomcv.Dock = DockStyle.Fill;
        this.iomcv.Name = "xmcTab";
        this.iomcv.TabPages.AddRange(new[] { this.iomcw, this.iomdb, this.iomdc });
        this.iomcw.Title = iomf.ioma("General");
        this.iomcw.Name = "generalPage";
        this.iomcw.Size = new Size(560, 519); // its size in the control (less the tab strip): the controls a page's designer anchors to its bottom keep their distance
        this.iomcw.Controls.Add(this.iomcx);
        this.iomcw.Controls.Add(this.iomcy);
        this.iomcx.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        this.iomcx.Location = new Point(16, 10);
        this.iomcx.Size = new Size(338, 497);
        this.iomcx.Name = "propGrid";
        this.iomcx.ToolbarVisible = false;
        this.iomcx.PropertyValueChanged += this.iomae;
        this.iomcv.SelectionChanged += (tabs, previous, current) => this.iomaj();
        this.iomcy.Location = new Point(377, 10);
        this.iomcy.Size = new Size(160, 160);
        this.iomcy.SizeMode = PictureBoxSizeMode.Zoom;
        this.iomcy.Name = "pictureBox1";
        this.iomdb.Title = iomf.ioma("Analog");
        this.iomdb.Name = "analogPage";
        this.iomdc.Title = iomf.ioma("Digital");
        this.iomdc.Name = "digitalPage";
        this.Controls.Add(this.iomcv);
        this.Name = "GenericModuleControl";
        this.Size = new Size(560, 540);
        ((System.ComponentModel.ISupportInitialize)this.iomcy).EndInit();
        this.iomcw.ResumeLayout(false);
        this.iomcv.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>Shows a module: the selected object (the module or one of its items) in the property grid.</summary>
    public virtual void iomax(object selectedObject, object module)
    {
        this.ShowModule(selectedObject, module);
    }

    /// <summary>Shows a module (iomax under its readable name).</summary>
    public virtual void ShowModule(object selectedObject, object module)
    {
        this.iomcz = (module as iocalv) ?? (selectedObject as iocalv);
        this.iomdf = this.iomcz != null && this.iomcz.iocb(iocahb.Input) == 0 && this.iomcz.iocb(iocahb.Output) > 0
            ? iocahb.Output : iocahb.Input;
        // The node of a module is its link: the General grid shows the module's settings (as the module page's
        // property change handling expects), other items (sub-modules, profiles) themselves.
        this.iomcx.SelectedObject = selectedObject is iocals && this.iomcz != null ? this.iomcz : selectedObject ?? this.iomcz;
        this.iomag();
        this.ionk();
        this.ioml();
    }

    /// <summary>Leaves the module (ClearModule under its readable name).</summary>
    public virtual void iomay()
    {
        this.ClearModule();
    }

    /// <summary>Leaves the module: its diagnose requests are withdrawn.</summary>
    public virtual void ClearModule()
    {
        if (this.provider != null && this.iomdh >= 0)
            this.provider.ClearRequests();
        this.iomdh = -1;
    }

    /// <summary>Read-only modules can't be edited in the property grid.</summary>
    protected virtual void ionk()
    {
        this.iomcx.Enabled = this.iomcz == null || !this.iomcz.IsReadOnly;
    }

    /// <summary>A property of the selected object changed (modControl_ModControlChangedEvent under its readable name).</summary>
    protected virtual void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        this.modControl_ModControlChangedEvent(sender, e);
    }

    /// <summary>A property of the selected object changed: the grid and the read-only state follow.</summary>
    protected virtual void modControl_ModControlChangedEvent(object sender, PropertyValueChangedEventArgs e)
    {
        this.iomcx.Refresh();
        this.ionk();
        string name = e.ChangedItem == null || e.ChangedItem.PropertyDescriptor == null ? null : e.ChangedItem.PropertyDescriptor.Name;
        if (name == "Name" || name == "Enabled" || name == "Locked")
            this.iomba(this.iomcz);
        // A changed number of signals shows or hides the analog and binary pages and fills their grids anew.
        if (name == "NrAnalogSignals" || name == "NrDigitalSignals")
            this.iomag(false);
    }

    /// <summary>
    /// Lays out the pages: the general page first, then the analog and binary pages when the module
    /// has such channels, whose grids show its signals (subclasses place their own pages after this;
    /// the flag is theirs).
    /// </summary>
    protected virtual void iomag(bool flag = false)
    {
        bool analog = this.iomcz != null && this.iomcz.iocj(iocahb.All, true).Length > 0;
        bool digital = this.iomcz != null && this.iomcz.iocl(iocahb.Digital, true).Length > 0;
        // The general page goes first; a page that took it away (the Simadyn data page) keeps it away.
        if (this.iomcv.TabPages.Contains(this.iomcw) && this.iomcv.TabPages.IndexOf(this.iomcw) != 0)
        {
            this.iomcv.TabPages.Remove(this.iomcw);
            this.iomcv.TabPages.Insert(0, this.iomcw);
        }
        ShowPage(this.iomdb, analog, 1);
        ShowPage(this.iomdc, digital, analog ? 2 : 1);
        this.iomdd.iombv(this.iomcz, true, true, iocahb.All);
        this.iomde.iombv(this.iomcz, false, true, iocahb.Digital);
    }

    void ShowPage(Crownwood.DotNetMagic.Controls.TabPage page, bool show, int index)
    {
        bool shown = this.iomcv.TabPages.Contains(page);
        if (!show)
        {
            if (shown)
                this.iomcv.TabPages.Remove(page);
            return;
        }
        if (shown && this.iomcv.TabPages.IndexOf(page) == index)
            return;
        if (shown)
            this.iomcv.TabPages.Remove(page);
        this.iomcv.TabPages.Insert(System.Math.Min(index, this.iomcv.TabPages.Count), page);
    }

    /// <summary>Reloads what the pages show (after a setting that changes the lists).</summary>
    public virtual void iong()
    {
        this.iomcx.Refresh();
        this.iomag(false);
    }

    /// <summary>The module's channels were rebuilt: the pages follow.</summary>
    public virtual void iomai()
    {
        this.iomag(false);
        this.iomr();
    }

    /// <summary>Shows the values of the module again.</summary>
    protected void iomr()
    {
        this.iomcx.Refresh();
    }

    /// <summary>Another page was selected: the requests depend on the shown page.</summary>
    protected virtual void iomaj()
    {
        this.ioml();
    }

    /// <summary>Brings the page of a signal of the module to the front.</summary>
    public virtual void iomak(iocbao signal)
    {
        Crownwood.DotNetMagic.Controls.TabPage page = signal.Digital ? this.iomdc : this.iomdb;
        if (this.iomcv.TabPages.Contains(page))
            this.iomcv.SelectedTab = page;
    }

    /// <summary>Diagnose provider set (null: none); the module's requests are registered with it.</summary>
    public virtual void ionl(IDiagnoseProvider provider)
    {
        this.provider = provider;
        this.ioml();
    }

    /// <summary>Registers the requests of the shown pages again (e.g. after a page change).</summary>
    public void ioml()
    {
        if (this.provider == null || this.iomcz == null)
            return;
        this.RequestDiagnostics(this.provider);
    }

    /// <summary>Registers the page's requests (iomar) with the provider in place of the former ones.</summary>
    public virtual void RequestDiagnostics(IDiagnoseProvider diagnoseProvider)
    {
        List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
        int updateTime = 0;
        this.iomar(diagnoseProvider, requests, ref updateTime);
        diagnoseProvider.ClearRequests();
        this.iomdh = requests.Count > 0 ? diagnoseProvider.SetRequests(requests.ToArray(), updateTime) : -1;
    }

    /// <summary>Adds the diagnose requests of the control; updateTime in ms, 0 leaves it unchanged.</summary>
    protected virtual void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        this.AddDiagnoseRequests(provider, requests, ref updateTime);
    }

    /// <summary>Adds the diagnose requests of the page (iomar under its readable name); the base adds none.</summary>
    protected virtual void AddDiagnoseRequests(IDiagnoseProvider diagnoseProvider, List<DiagnoseRequest> requests, ref int requestId)
    {
    }

    /// <summary>Answer to the requests registered under id (see iomdh): DiagnoseResult under its readable name.</summary>
    public virtual void iomac(string name, int id, object[] results)
    {
        this.DiagnoseResult(name, id, results);
    }

    /// <summary>Answer to the requests registered under requestId; the base registers none.</summary>
    public virtual void DiagnoseResult(string diagnoseIdentifier, int requestId, object[] responses)
    {
    }
}
