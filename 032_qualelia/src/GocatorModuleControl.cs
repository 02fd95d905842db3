/*
 * Builds the settings page for a Gocator camera module on top of the generic camera module page.
 * The constructor creates a GocatorControl for this page, and that control supplies the
 * "Connection" tab, which UpdateTabs keeps at index 1. LoadData hands the module interface to that
 * control, and ApplyData commits the control's edits before the base applies its own. Leaving the
 * connection tab commits its edits too. Diagnose requests and replies are routed by which tab is
 * selected: the connection tab goes to the GocatorControl and the camera tab goes to the base
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

class GocatorModuleControl : CameraModuleControl
{
    /// <summary>
    /// Created once in the constructor with this page as its owner; its connection manager becomes
    /// the content of the connection tab.
    /// </summary>
    protected GocatorControl m_gocatorcontrol;
    protected TabPage m_gocatorTab;
    /// <summary>
    /// Result of casting the LoadData interface argument, so it is null when that argument is not a
    /// GocatorModule; it is passed to Init either way.
    /// </summary>
    private GocatorModule m_gocatorModule;
    private IContainer components;

    #region constructor
    public GocatorModuleControl()
    {
        InitializeComponent();

        m_gocatorcontrol = new GocatorControl(this);
        tabControl1.SelectedIndex = 0;
        tabControl1.SelectionChanged += tabControl1_SelectionChanged;
        tabControl1.AllowDrop = true;
        AutoScaleMode = AutoScaleMode.None;
        SetMinimumWidth(190);
        // Both outputs allow conversion, but only baseOut1 is recomputed when Resolution or
        // SensorWidth changes.
        baseOut1.m_AllowConversion = true;
        baseOut2.m_AllowConversion = true;
    }
    #endregion

    protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
        // These two properties recompute baseOut1's conversion and refresh the view, and then
        // return without calling the base handler.
        if (e.ChangedItem.PropertyDescriptor.Name == "Resolution"
            || e.ChangedItem.PropertyDescriptor.Name == "SensorWidth")
        {
            baseOut1.UpdateConversion();
            RefreshView();
            return;
        }
        else if (e.ChangedItem.PropertyDescriptor.Name == "Name")
        {
            // A name change refreshes the grid and then still runs the base handling.
            m_propertyGrid.Refresh();
            base.OnPropertyValueChanged(sender, e);
            return;
        }
        base.OnPropertyValueChanged(sender, e);
    }

    /// <summary>
    /// Performs the same recompute as a Resolution or SensorWidth edit, for callers outside the
    /// property grid.
    /// </summary>
    public void UpdateResolution()
    {
        baseOut1.UpdateConversion();
        RefreshView();
    }

    protected override void UpdateTabs(bool enable)
    {
        // The base update runs first, so the connection and display tab placement below is applied
        // to the base's result.
        base.UpdateTabs(enable);

        //Add gocator connection page
        if (m_gocatorTab == null)
        {
            m_gocatorTab = new TabPage(Translator.Translate("Connection"), this.m_gocatorcontrol.m_connMngr, tabControl1.ImageList, 89);
            tabControl1.TabPages.Insert(1, m_gocatorTab);
        }
        else if (tabControl1.TabPages.IndexOf(m_gocatorTab) != 1)
        {
            if (tabControl1.TabPages.Contains(m_gocatorTab))
                tabControl1.TabPages.Remove(m_gocatorTab);
            tabControl1.TabPages.Insert(1, m_gocatorTab);
        }

        // Moves the display tab right after the camera tab. Example: camera at 3 and display at 2;
        // removing display shifts camera to 2, and inserting at 3 gives camera 2, display 3.
        int index1 = tabControl1.TabPages.IndexOf(m_cameraTab);
        int index2 = tabControl1.TabPages.IndexOf(m_displayTab);
        // A tab that is missing (-1) or at index 0 skips the reordering.
        if (index1 > 0 && index2 > 0 && index1 > index2)
        {
            if (tabControl1.TabPages.Contains(m_displayTab))
                tabControl1.TabPages.Remove(m_displayTab);
            tabControl1.TabPages.Insert(index1, m_displayTab);
        }

    }

    public override void LoadData(object pSettings, object pInterface)
    {
        base.LoadData(pSettings, pInterface);

        m_gocatorModule = pInterface as GocatorModule;
        m_gocatorcontrol.Init(m_gocatorModule);
    }

    public override void ApplyData()
    {
        // The inner control's edits are committed before the base applies the data.
        m_gocatorcontrol.Apply();
        base.ApplyData();
    }

    protected override void AddDiagnoseRequests(qualelia.IDiagnoseProvider diagControl, List<qualelia.DiagnoseRequest> reqs, ref int id)
    {
        // Only the selected tab contributes requests; with neither tab selected, nothing is added.
        if (m_gocatorTab.Selected)
            m_gocatorcontrol.AddDiagnoseRequests(diagControl, reqs, ref id);
        else if (m_cameraTab.Selected)
            base.AddDiagnoseRequests(diagControl, reqs, ref id);
    }

    public override void OnDiagnoseMessage(string pClientID, int pMsgID, object[] pContents)
    {
        // Only the camera message id is handled, and it goes to the page whose tab is selected.
        if (pMsgID != m_cameraMsg)
            return;
        if (m_gocatorTab.Selected)
            m_gocatorcontrol.UpdateDiagnose(pContents);
        else if (m_cameraTab.Selected)
            base.OnDiagnoseMessage(pClientID, pMsgID, pContents);
    }

    /// <summary>
    /// Handles changing tabs.
    /// </summary>
    protected virtual void tabControl1_SelectionChanged(TabControl control, TabPage oldTab, TabPage newPage)
    {
        if (newPage != null)
            RefreshView();

        // Leaving the connection tab commits its edits and refreshes the property grid so it shows
        // them.
        if (oldTab == m_gocatorTab)
        {
            m_gocatorcontrol.Apply();
            m_propertyGrid.Refresh();
        }
        if (newPage == m_gocatorTab)
            m_gocatorcontrol.Activate();
    }

    protected override void UpdateReadOnlyState()
    {
        base.UpdateReadOnlyState();
        // The module's read-only flag is passed on to the inner Gocator control as well.
        m_gocatorcontrol.SetReadOnly(m_module.IsReadOnly);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(GocatorModuleControl));
        this.SuspendLayout();
        // 
        // GocatorModuleControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Name = "GocatorModuleControl";
        this.ResumeLayout(false);
    }
}
