using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The module page (iomjl) under the readable names the OPC module page (OPCModuleControl) uses:
/// the tab control and its general, analog and binary pages, the property grid, the module
/// picture, the signal grids and the module shown. The window's calls reach the readable virtuals:
/// a module shown (iomax) is OnActivated, leaving it (iomay) RemoveEventhandlers, a diagnose provider
/// set (ionl) WorkspaceOperation, its answer (iomac) OnDiagnoseAnswer, a changed property (iomae)
/// OnPropertyValueChanged.
/// </summary>
public class IOModuleControlPartial : iomjl
{
    protected Crownwood.DotNetMagic.Controls.TabControl tbControl => iomcv;
    protected Crownwood.DotNetMagic.Controls.TabPage tabPageGeneral => iomcw;
    protected Crownwood.DotNetMagic.Controls.TabPage tabPageAnalog => iomdb;
    protected Crownwood.DotNetMagic.Controls.TabPage tabPageBinary => iomdc;
    protected PropertyGrid propertyGrid => iomcx;
    protected PictureBox pbRead => iomcy;
    protected z m_grid => iomdd;
    protected z m_gridBin => iomde;

    /// <summary>The module shown.</summary>
    protected iocalv m_ModuleControl => iomcz;

    /// <summary>The configuration the page edits: the working one, or the running one in diagnostics.</summary>
    protected ConfigurationType m_type = ConfigurationType.Working;

    /// <summary>Id the provider gave the page's requests (-1: none).</summary>
    protected int myReqno
    {
        get { return iomdh; }
        set { iomdh = value; }
    }

    /// <summary>
    /// The tab control holds the general page; the page adds the analog and binary pages it has.
    /// The pages take the size the readable pages' designers place their controls in (about 706 x
    /// 515), so the controls they anchor keep their distances to the page's edges.
    /// </summary>
    public IOModuleControlPartial()
    {
        iomcv.TabPages.Remove(iomdb);
        iomcv.TabPages.Remove(iomdc);
        Size = new System.Drawing.Size(714, 545);
        PerformLayout();
        iomcv.PerformLayout();
    }

    /// <summary>The pages stay as the page put them up (a page shows its analog and binary tabs also while they are empty).</summary>
    protected override void iomag(bool flag = false)
    {
    }

    public override void iomax(object selectedObject, object module)
    {
        OnActivated(selectedObject, module);
    }

    /// <summary>Shows a module (args; sender: the selected object): property grid, pages and grids.</summary>
    public virtual void OnActivated(object sender, object args)
    {
        base.iomax(sender, args);
        BindGrids();
        UpdateGrid();
    }

    /// <summary>Fills the analog and binary grids with the module's signals.</summary>
    internal virtual void BindGrids()
    {
        m_grid.iombv(m_ModuleControl, true, true, iocahb.All);
        m_gridBin.iombv(m_ModuleControl, false, true, iocahb.Digital);
    }

    /// <summary>Reads the module's signals into the grids again.</summary>
    protected virtual void UpdateGrid()
    {
        m_grid.iombw();
        m_gridBin.iombw();
    }

    public override void iomay()
    {
        RemoveEventhandlers();
        base.iomay();
    }

    /// <summary>The module is left: what the page listens to is let go.</summary>
    public virtual void RemoveEventhandlers()
    {
    }

    public override void ionl(IDiagnoseProvider provider)
    {
        WorkspaceOperation(provider);
    }

    /// <summary>Registers the page's diagnose requests with the provider (null: none).</summary>
    public virtual void WorkspaceOperation(IDiagnoseProvider workspace)
    {
        base.ionl(workspace);
    }

    public override void iomac(string name, int id, object[] results)
    {
        OnDiagnoseAnswer(name, id, results);
    }

    /// <summary>Answer to the requests registered under reqno.</summary>
    public virtual void OnDiagnoseAnswer(string channel, int reqno, object[] answer)
    {
        base.iomac(channel, reqno, answer);
    }

    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        OnPropertyValueChanged(sender, e);
    }

    /// <summary>A property of the module was changed in the property grid.</summary>
    protected virtual void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
        base.iomae(sender, e);
    }
}
