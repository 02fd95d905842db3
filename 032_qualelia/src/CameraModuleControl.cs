using System.Windows.Forms;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// The module page the Gocator module page is written against: the generic module page (ModuleControl) under that
/// page's names (its signal tabs m_cameraTab / m_displayTab with their grids baseOut1 / baseOut2, the property grid,
/// the module and its request id) and hooks (UpdateTabs when the pages are laid out, LoadData when a module is shown,
/// ApplyData when it is left, OnDiagnoseMessage for an answer, UpdateReadOnlyState for the read-only state). As the
/// owner of its connection tab (iomaic) it shows the module's signals again when the tab made them anew.
/// </summary>
internal class CameraModuleControl : ModuleControl, iomaic
{
    protected CTabPage m_cameraTab => iomdb;
    protected CTabPage m_displayTab => iomdc;
    protected z baseOut1 => iomdd;
    protected z baseOut2 => iomde;
    protected PropertyGrid m_propertyGrid => iomcx;
    protected iocalv m_module => iomcz;
    protected int m_cameraMsg => iomdh;

    /// <summary>The description pane of the property grid gets its fixed height (the pages call it with 190, as iomi).</summary>
    protected void SetMinimumWidth(int height) => iomi(height);

    protected override void UpdateTabPages(bool force)
    {
        base.UpdateTabPages(force);
        UpdateTabs(force);
    }

    protected virtual void UpdateTabs(bool enable) { }

    public override void SetModule(object otherConfiguratorBuddy, object module)
    {
        base.SetModule(otherConfiguratorBuddy, module);
        LoadData(otherConfiguratorBuddy, module);
    }

    public virtual void LoadData(object pSettings, object pInterface) { }

    public override void OnHide()
    {
        ApplyData();
        base.OnHide();
    }

    public virtual void ApplyData() { }

    public override void DiagnoseResponse(string networkId, int diagId, object[] data)
    {
        base.DiagnoseResponse(networkId, diagId, data);
        OnDiagnoseMessage(networkId, diagId, data);
    }

    public virtual void OnDiagnoseMessage(string pClientID, int pMsgID, object[] pContents) { }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        UpdateReadOnlyState();
    }

    protected virtual void UpdateReadOnlyState() { }

    void iomaic.ioma() => RefreshView();
}
