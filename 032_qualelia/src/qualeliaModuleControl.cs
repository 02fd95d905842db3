using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// The module page the machine vision and screen capture module pages are written against: the generic module page
/// (ModuleControl) under their names (tabs, the module as Model, the layout page of its values, the request id) with
/// an error log page of its own, and their hooks: OnInit when a module is shown, OnUpdateData when it is left,
/// SetEnableCurrentModuleControls when the pages are laid out, AddQualeliaDiagnosticRequest to register the module's
/// requests (one value request per signal, FillQualeliaDiagnosticRequestListForQualifier) and DiagRequestChanged for
/// their answers, which become the signals' current values; an answer that is an error goes to the error log.
/// </summary>
internal class qualeliaModuleControl : ModuleControl
{
    protected CTabPage _tabPageErrorLog;
    private ListBox _errorLog;

    public qualeliaModuleControl()
    {
        _errorLog = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Name = "errorLog" };
        _tabPageErrorLog = new CTabPage(iomf.ioma("ErrorLog"), _errorLog) { Name = "errorLogPage" };
    }

    protected CTabControl tabs => iomcv;

    /// <summary>The layout of the module's values: the page of its analog signals.</summary>
    protected CTabPage _tabPageLayout => iomdb;

    /// <summary>The module shown.</summary>
    public iocalv Model => iomcz;

    protected int _diagRequestId
    {
        get { return iomdh; }
        set { iomdh = value; }
    }

    public override void SetModule(object otherConfiguratorBuddy, object module)
    {
        base.SetModule(otherConfiguratorBuddy, module);
        OnInit(otherConfiguratorBuddy, module);
    }

    /// <summary>A module is shown: the error log of the former one is emptied.</summary>
    public virtual void OnInit(object sender, object data)
    {
        _errorLog.Items.Clear();
    }

    public override void OnHide()
    {
        if (Model != null)
            OnUpdateData();
        base.OnHide();
    }

    /// <summary>The module is left: the page's settings go to the module.</summary>
    public virtual void OnUpdateData() { }

    protected override void OnCreationMode(bool creationmode)
    {
        base.OnCreationMode(creationmode);
        SetEnableCurrentModuleControls(Model != null && !Model.IsReadOnly);
    }

    /// <summary>The pages are laid out: the error log goes last; the settings can be changed only when enable.</summary>
    protected virtual void SetEnableCurrentModuleControls(bool enable)
    {
        iomcx.Enabled = enable;
        if (tabs.TabPages.Contains(_tabPageErrorLog))
            tabs.TabPages.Remove(_tabPageErrorLog);
        tabs.TabPages.Add(_tabPageErrorLog);
    }

    public override void RequestDiagnostics(IDiagnoseProvider diagnoseProvider)
    {
        AddQualeliaDiagnosticRequest(diagnoseProvider);
    }

    /// <summary>Registers the module's value requests with the provider in place of the former ones.</summary>
    public virtual void AddQualeliaDiagnosticRequest(IDiagnoseProvider sdk)
    {
        if (Model == null || Model.IsAllDeleted())
            return;
        int timeout = 200;
        List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
        FillQualeliaDiagnosticRequestListForQualifier(sdk, requests, ref timeout);
        if (requests.Count > 0)
            _diagRequestId = sdk.SetRequests(requests.ToArray(), timeout);
        else
            sdk.ClearRequests();
    }

    /// <summary>One value request (AnalogIn: the module's number, the signal's number) for each signal of the module.</summary>
    protected void FillQualeliaDiagnosticRequestListForQualifier(IDiagnoseProvider sdk, List<DiagnoseRequest> requests, ref int timeout)
    {
        foreach (DataValue value in Signals())
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.AnalogIn, Model.ModuleNr, value.SignalNr, 1));
    }

    private IEnumerable<DataValue> Signals()
    {
        return Model.Links.SelectMany(link => link.Entities);
    }

    public override void onDiagnosticValues(string IP, int id, object[] values)
    {
        base.onDiagnosticValues(IP, id, values);
        DiagRequestChanged(IP, id, values);
    }

    /// <summary>The answer of the module's requests: each value is its signal's current value, an error goes to the error log.</summary>
    public virtual void DiagRequestChanged(string traceMark, int diagReqId, object[] values)
    {
        if (diagReqId != _diagRequestId || Model == null || values == null)
            return;
        int i = 0;
        foreach (DataValue value in Signals())
        {
            if (i >= values.Length)
                break;
            Exception error = values[i++] as Exception;
            value.CurrentValue = error == null ? values[i - 1] : null;
            if (error != null)
                _errorLog.Items.Add(DateTime.Now.ToString("T") + " " + value.Name + ": " + error.Message);
        }
        if (!Disposing)
            thread_UpdateServerConfigControls();
    }

    /// <summary>Shows the module's values again (on the page's thread).</summary>
    protected void thread_UpdateServerConfigControls()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Action(thread_UpdateServerConfigControls));
            return;
        }
        iomdd.Refresh();
        iomde.Refresh();
    }

    /// <summary>The module's signals were made anew: the pages and grids follow.</summary>
    public void UpdateSignalTable()
    {
        iomai();
    }
}
